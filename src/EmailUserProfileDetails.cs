/*
 * Hold the JSON replies of email registration and OTP confirmation, the user record the
 * confirmation carries, and an earlier order's item name and images; the flag fields are string
 * codes such as "0" and "1".
 */
using System;

[Serializable]
public class RegisterUsingEmailResponseData
{
	public string dataMissing;
	public string userExist;
	public string otpSend;
}

[Serializable]
public class EmailUserProfileDetails
{
    public string UniqueID;
    public string name;
    public string coins;
    public string tickets;
    public int orders_count;
    public int status;
}

[Serializable]
public class VerifyOTPResponseData
{
    public string dataMissing;
    public string matchResult;
    public string userExist;
    /// <summary>
    /// Read only when userExist isn't "0", then kept in GameData for the repeated-profile popup.
    /// </summary>
    public EmailUserProfileDetails userDetails;
}

[Serializable]
public class PreviousAccountOrder
{
    public int itemID;
    public string name;
    public string artificialImageName;
    public string realImageName;
}
