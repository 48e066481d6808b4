/*
 * Fields of the user-profile server reply; flags like Status are string codes such as "1".
 */
using System;

[Serializable]
public class UserProfileDetails
{
    public string uniqueIDExists;
    public string UniqueID;
    public string name;
    public string coins;
    public string tickets;
    public string orders_count;
    public string Status;
    public string emailAlreadyExist;
}
