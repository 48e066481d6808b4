/// <summary>
/// Parsed registration reply; the handler treats "1" in both uniqueIDExists and Status as success.
/// </summary>
public class UserRegistrationResponse
{
    public string uniqueIDExists;
    public string UniqueID;
    public string Status;
}
