/*
 * Serializable containers that JsonUtility fills from the profile-replace response. Fields are
 * matched to JSON keys by name, so renaming a field stops it from being filled. Every value,
 * including balances and flags, arrives as a string.
 */
using System;

[Serializable]
public class UserDetail
{
    public string name;
    public string first_name;
    public string last_name;
    public string sex;
    public string city;
    public string country;
    public string state;
    public string shipping_address;
    public string shipping_address2;
    public string zip_code;
    public string email;
    public string area_code;
    public string contact_no;
    public string coin_balance;
    public string ticket_balance;
    public string unique_user_id;
    public string facebook_id;
    public string fb_image_id;
    public string birth_date;
    public string birth_month;
    public string device_token;
}

[Serializable]
public class FinalUserProfileDetails
{
    /// <summary>
    /// Holds "1" when the server recognised the unique ID. RepeatedProfileScript checks this before
    /// it checks Status.
    /// </summary>
    public string uniqueIDExists;
    public UserDetail UserDetails;
    public string Status;
}
