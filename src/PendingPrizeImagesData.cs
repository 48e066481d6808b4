/*
 * Pairs a prize group's head GameObject with its PrizeGroups data.
 */
using UnityEngine;

internal class PendingPrizeImagesData
{
    public GameObject prizeGroupHeadGameObject;
    public PrizeGroups prizeGroup;
}
