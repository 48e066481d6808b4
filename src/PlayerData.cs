/*
 * In-memory copy of one player's profile, sound settings, per-game flags and pending-order state.
 * ProfileManager fills every property from PlayerPrefs in Awake, and its Set methods write the
 * PlayerPrefs key and the matching property together, so the two agree as long as changes go
 * through ProfileManager.
 */
using UnityEngine;

[SerializeField]
public class PlayerData
{
    public string UniqueID { get; set; }
    public string Name { get; set; }
    public GenderType Sex { get; set; }
    public string Country { get; set; }
    public string Picture { get; set; }
    public string FacebookID { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string AddressLine1 { get; set; }
    public string AddressLine2 { get; set; }
    public string EmailID { get; set; }
    public string AreaCode { get; set; }
    public string ContactNumber { get; set; }
    public int CoinCount { get; set; }
    /// <summary>
    /// A long, unlike CoinCount; ProfileManager saves it as text because PlayerPrefs has no 64-bit
    /// integer setter.
    /// </summary>
    public long TicketCount { get; set; }
    public bool MusicState { get; set; }
    public bool SFXState { get; set; }
    public string BirthMonth { get; set; }
    public string BirthDate { get; set; }
    /// <summary>
    /// One flag per Game enum name, read and written by casting a Game to int as the index.
    /// </summary>
    public bool[] FirstGameplay { get; set; }
    public bool PendingPrizeOrderStatus { get; set; }
    public string PendingOrderID { get; set; }
    public string PendingOrderType { get; set; }
    public string PendingPrizeOrderGameName { get; set; }
    public bool PendingTicketOrderStatus { get; set; }
    public long PendingNumberOfTickets { get; set; }
    public string PendingTicketsOrderGameName { get; set; }
    public bool IsRegistered { get; set; }

    public string State { get; set; }
    public string ZipCode { get; set; }
    public string City { get; set; }

    public int Claw2dGamePlayCount { get; set; }

    public bool BombStatus { get; set; }
    public bool EarthquakeStatus { get; set; }
    public bool MilkStatus { get; set; }

    public override string ToString()
    {
        // Only four fields are printed; Sex appears as its enum text.
        return Name + " , " + Sex + " , " + Country + " , " + Picture;
    }
}
