/// <summary>
/// Serializable holder for a currency reply; every field, Balance included, is a string.
/// </summary>
[System.Serializable]
public class InGameCurrencyResponse
{
    public string uniqueIDExists;
    public string Balance;
    public string Status;
    public string InsufficientBalance;
}
