using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Contains data structure related to block.

//Data structure related to block
[System.Serializable]
public struct BlockGrid{
    //We have column and inside each column we have blocks...each block is a unity image
	public List<Image>	coloumns;
}
