/*
 * Serializable shapes that JsonUtility fills from the orders reply, so field names must match the
 * JSON keys.
 */
using System;
using UnityEngine;

[Serializable]
public class Order
{
    public string itemID;
    public string type;
    public string name;
    public string description;
    public string imageName;
    public int price;
    public string orderDate;
    public string status;
    public string gameName;
}

[Serializable]
public class OrdersData
{
    public string uniqueIDExists;
    public System.Collections.Generic.List<Order> Orders;
    public string Status;
}
