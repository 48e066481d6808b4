/*
 * Data shapes for the prize-details JSON read with JsonUtility; [Serializable] lets it fill the
 * nested lists, while the sprite fields are set at runtime after download.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Prize
{
    public string ID;
    public string name;
    public string imageName;

    public Sprite imageSprite;
}

[System.Serializable]
public class PrizeGroups
{
    public string name;
    public string prizeGroupImage;
    public Sprite prizeGroupSprite;

    public List<Prize> prizes;
}

[System.Serializable]
public class PrizesDetails
{
    public List<PrizeGroups> MajorPrizes;
    public List<PrizeGroups> MinorPrizes;
    public List<PrizeGroups> Prizes;
    
    public List<PrizeGroups> UpperPrizes;
    public List<PrizeGroups> MiddlePrizes;
    public List<PrizeGroups> LowerPrizes;
}
