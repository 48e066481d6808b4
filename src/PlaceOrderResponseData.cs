/*
 * Serializable shape of a place-order reply, with each field held as a string.
 */
using System;

[Serializable]
public class PlaceOrderResponseData
{
    public string uniqueIDExists;
    public string UniqueID;
    public string Balance;
    public string Status;
    public string InsufficientBalance;
}
