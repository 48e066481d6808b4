/*
 * Plain serializable containers that JsonUtility fills from the categories response: a
 * CategoriesData holds a list of Category entries, and each Category holds its list of Item
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Item{
    public string ID;
    public string name;
    public string description;
    public string imageName;
    public Sprite imageSprite;
    public int price;
}
[System.Serializable]
public class Category{
    public string categoryName;
    public int categoryID;
    public List<Item> items;
}
[System.Serializable]
public class CategoriesData{
    public List<Category> categories;
}
