using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//In list of columns the contained list of light images
//Light image at the start of column gives information regarding the blocks which is light same or dark same. left side light image for left pointing column and right side light image for right poitning column
[System.Serializable]
public struct LightImage{
   //Gives the list of images which is in two 1x2 format
    public List<Image> coloumn;
}
