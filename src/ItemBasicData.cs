/*
 * Groups an item's name, description text and Unity sprite into one value.
 */
using UnityEngine;

public struct ItemBasicData{
	public string name;
	public string description;
	public Sprite image;
}
