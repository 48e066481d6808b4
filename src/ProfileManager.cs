/*
 * Keeps the local player's profile for the whole session. Awake builds a PlayerData from
 * PlayerPrefs keys, with a default for each missing key, and keeps the object alive across scene
 * loads. Each Set method writes its value to a PlayerPrefs key and to the cached PlayerData, and
 * most Get methods read only the cache. The unique ID and Facebook ID setters also copy the value
 * into static fields on WebServicesManager. The profile-created and Facebook-connected flags, and
 * the registration status read, go straight to PlayerPrefs. ResetProfile calls the setters in turn
 * to write default values back.
 */
using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class ProfileManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is still null while any Awake runs.
    /// </summary>
    GameManager m_gameManager;

    /// <summary>
    /// Created in Awake; the getters read this object, so calling them before Awake throws
    /// NullReferenceException.
    /// </summary>
    PlayerData m_playerData;

    /// <summary>
    /// Not cached: every get and set goes straight to the stored key.
    /// </summary>
    public bool IsProfileCreated
    {
        get { return PlayerPrefsX.GetBool("USER_IS_PROFILE_CREATED"); }
        set { PlayerPrefsX.SetBool("USER_IS_PROFILE_CREATED", value); }
    }

    void Awake()
    {
        // Keeps this object, and with it the cached profile, when a new scene loads.
        DontDestroyOnLoad(this);

        m_playerData = new PlayerData();
        m_playerData.FacebookID = PlayerPrefs.GetString("FACEBOOK_ID", string.Empty);
        // A missing ID reads as "0", the same value ResetProfile writes back.
        m_playerData.UniqueID = PlayerPrefs.GetString("UNIQUE_ID", "0");
        m_playerData.Name = PlayerPrefs.GetString("USER_NAME", string.Empty);
        // With no key saved, -1 is cast to GenderType whether or not the enum names that value.
        m_playerData.Sex = (GenderType)PlayerPrefs.GetInt("USER_GENDER", -1);
        m_playerData.Country = PlayerPrefs.GetString("USER_COUNTRY", string.Empty);
        m_playerData.Picture = PlayerPrefs.GetString("USER_PICTURE", string.Empty);
        m_playerData.CoinCount = PlayerPrefs.GetInt("USER_COIN_COUNT", 0);
        // Tickets are stored as text so the full long range survives, e.g. "1500" parses to 1500;
        // text that is not a whole number makes Convert.ToInt64 throw.
        m_playerData.TicketCount = Convert.ToInt64(PlayerPrefs.GetString("USER_TICKET_COUNT", "0"));
        // Booleans are stored as ints; the default 1 starts music on, and any nonzero value reads
        // as true.
        m_playerData.MusicState = Convert.ToBoolean(PlayerPrefs.GetInt("MUSIC_STATE", 1));
        m_playerData.SFXState = Convert.ToBoolean(PlayerPrefs.GetInt("SFX_STATE", 1));
        m_playerData.FirstName = PlayerPrefs.GetString("FIRST_NAME", string.Empty);
        m_playerData.LastName = PlayerPrefs.GetString("LAST_NAME", string.Empty);
        m_playerData.AddressLine1 = PlayerPrefs.GetString("ADDRESS1", string.Empty);
        m_playerData.AddressLine2 = PlayerPrefs.GetString("ADDRESS2", string.Empty);
        m_playerData.AreaCode = PlayerPrefs.GetString("CONTACT_AREA_CODE", string.Empty);
        m_playerData.ContactNumber = PlayerPrefs.GetString("CONTACT_NUMBER", string.Empty);
        m_playerData.EmailID = PlayerPrefs.GetString("EMAIL_ID", string.Empty);
        m_playerData.BirthDate = PlayerPrefs.GetString("BIRTH_DATE", string.Empty);
        m_playerData.BirthMonth = PlayerPrefs.GetString("BIRTH_MONTH", string.Empty);
        // One slot per Game enum name, each defaulting to true, so SetFirstGameplayBools can index
        // by (int)game.
        m_playerData.FirstGameplay = PlayerPrefsX.GetBoolArray("FIRST_GAMEPLAY", true, Enum.GetNames(typeof(Game)).Length);
        m_playerData.PendingPrizeOrderStatus = PlayerPrefsX.GetBool("PENDING_ORDER_STATUS", false);
        m_playerData.PendingOrderID = PlayerPrefs.GetString("PENDING_ORDER_ID", string.Empty);
        m_playerData.PendingOrderType = PlayerPrefs.GetString("PENDING_ORDER_TYPE", string.Empty);
        m_playerData.PendingPrizeOrderGameName = PlayerPrefs.GetString("PENDING_ORDER_GAME_NAME", string.Empty);
        m_playerData.PendingTicketOrderStatus = PlayerPrefsX.GetBool("PENDING_TICKET_ORDER_STATUS", false);
        // Stored as text like the ticket count, and parsed the same way.
        m_playerData.PendingNumberOfTickets = Convert.ToInt64(PlayerPrefs.GetString("PENDING_TICKET_AMOUNT", "0"));
        m_playerData.PendingTicketsOrderGameName = PlayerPrefs.GetString("PENDING_TICKET_ORDER_GAME_NAME", string.Empty);
        m_playerData.IsRegistered = PlayerPrefsX.GetBool("USER_IS_REGISTERED", false);
        m_playerData.State = PlayerPrefs.GetString("STATE", string.Empty);
        m_playerData.ZipCode = PlayerPrefs.GetString("ZIPCODE", string.Empty);
        m_playerData.City = PlayerPrefs.GetString("CITY", string.Empty);
        m_playerData.Claw2dGamePlayCount = PlayerPrefs.GetInt("CLAW2D_GAMEPLAY_COUNT", 0);
        // The three status flags default to true when no key has been saved.
        m_playerData.BombStatus = PlayerPrefsX.GetBool("BOMB_STATUS", true);
        m_playerData.EarthquakeStatus = PlayerPrefsX.GetBool("EARTHQUAKE_STATUS", true);
        m_playerData.MilkStatus = PlayerPrefsX.GetBool("MILK_STATUS", true);
    }

    // Use this for initialization
    void Start()
    {
        // Looked up in Start, by which time the Awake calls of objects already in the scene have
        // run.
        m_gameManager = FindObjectOfType<GameManager>();
    }

    #region Profile Fetching
    /// <summary>
    /// Three copies are updated here: PlayerPrefs, the cached profile and the static
    /// WebServicesManager.m_uniqueID. PlayerPrefs writes are not saved with PlayerPrefs.Save here,
    /// so they reach disk when Unity flushes them, such as on a normal quit.
    /// </summary>
    public void SetUniqueID(string uniqueID)
    {
        PlayerPrefs.SetString("UNIQUE_ID", uniqueID);
        m_playerData.UniqueID = uniqueID;

        WebServicesManager.m_uniqueID = uniqueID;
    }

    public string GetUniqueID()
    {
        return m_playerData.UniqueID;
    }

    public void SetPlayerName(string name)
    {
        PlayerPrefs.SetString("USER_NAME", name);
        m_playerData.Name = name;
    }

    public string GetPlayerName()
    {
        return m_playerData.Name;
    }

    public void SetPlayerGender(GenderType gender)
    {
        // Stored as the enum's int value, the form Awake casts back to GenderType.
        PlayerPrefs.SetInt("USER_GENDER", Convert.ToInt32(gender));
        m_playerData.Sex = gender;
    }

    public GenderType GetPlayerGender()
    {
        return m_playerData.Sex;
    }

    public void SetPlayerCountry(string country)
    {
        PlayerPrefs.SetString("USER_COUNTRY", country);
        m_playerData.Country = country;
    }

    public string GetPlayerCountry()
    {
        return m_playerData.Country;
    }

    /// <summary>
    /// Like SetUniqueID, also copies the value into the static WebServicesManager.m_facebookID.
    /// </summary>
    public void SetFacebookID(string facebookID)
    {
        PlayerPrefs.SetString("FACEBOOK_ID", facebookID);
        m_playerData.FacebookID = facebookID;

        WebServicesManager.m_facebookID = facebookID;
    }

    public string GetFacebookID()
    {
        return m_playerData.FacebookID;
    }
    #endregion

    public long GetTicketCount()
    {
        return m_playerData.TicketCount;
    }

    /// <summary>
    /// Saved as a decimal string, e.g. 1500 becomes "1500", which Awake turns back into a long.
    /// </summary>
    public void SetTicketCount(long count)
    {
        PlayerPrefs.SetString("USER_TICKET_COUNT", count.ToString());
        m_playerData.TicketCount = count;
    }

    public int GetCoinCount()
    {
        return m_playerData.CoinCount;
    }

    /// <summary>
    /// Coins fit an int, so they use SetInt directly, unlike tickets.
    /// </summary>
    public void SetCoinCount(int count)
    {
        PlayerPrefs.SetInt("USER_COIN_COUNT", count);
        m_playerData.CoinCount = count;
    }

    public string GetFirstName()
    {
        return m_playerData.FirstName;
    }

    public void SetFirstName(string firstName)
    {
        m_playerData.FirstName = firstName;
        PlayerPrefs.SetString("FIRST_NAME", firstName);
    }

    public string GetLastName()
    {
        return m_playerData.LastName;
    }

    public void SetLastName(string lastName)
    {
        PlayerPrefs.SetString("LAST_NAME", lastName);
        m_playerData.LastName = lastName;
    }

    public string GetEmailID()
    {
        return m_playerData.EmailID;
    }

    public void SetEmailID(string emailID)
    {
        PlayerPrefs.SetString("EMAIL_ID", emailID);
        m_playerData.EmailID = emailID;
    }

    public string GetAreaCode()
    {
        return m_playerData.AreaCode;
    }

    public void SetAreaCode(string areaCode)
    {
        PlayerPrefs.SetString("CONTACT_AREA_CODE", areaCode);
        m_playerData.AreaCode = areaCode;
    }

    public string GetContactNumber()
    {
        return m_playerData.ContactNumber;
    }

    public void SetContactNumber(string contactNumber)
    {
        PlayerPrefs.SetString("CONTACT_NUMBER", contactNumber);
        m_playerData.ContactNumber = contactNumber;
    }

    public void SetPlayerPicture(string picture)
    {
        PlayerPrefs.SetString("USER_PICTURE", picture);
        m_playerData.Picture = picture;
    }

    public string GetPlayerPicture()
    {
        return m_playerData.Picture;
    }

    /// <summary>
    /// true is saved as 1 and false as 0, the ints Awake converts back.
    /// </summary>
    public void SetMusicState(bool state)
    {
        PlayerPrefs.SetInt("MUSIC_STATE", Convert.ToInt32(state));
        m_playerData.MusicState = state;
    }

    public bool GetMusicState()
    {
        return m_playerData.MusicState;
    }

    /// <summary>
    /// Same int encoding as the music flag, under its own key.
    /// </summary>
    public void SetSFXState(bool state)
    {
        PlayerPrefs.SetInt("SFX_STATE", Convert.ToInt32(state));
        m_playerData.SFXState = state;
    }

    public bool GetSFXState()
    {
        return m_playerData.SFXState;
    }

    public void SetBirthDate(string birthDate)
    {
        // Set PlayerPref
        PlayerPrefs.SetString("BIRTH_DATE", birthDate);

        // Update profile
        m_playerData.BirthDate = birthDate;
    }

    public string GetBirthDate()
    {
        return m_playerData.BirthDate;
    }

    public void SetBirthMonth(string birthMonth)
    {
        PlayerPrefs.SetString("BIRTH_MONTH", birthMonth);
        m_playerData.BirthMonth = birthMonth;
    }

    public string GetBirthMonth()
    {
        return m_playerData.BirthMonth;
    }

    /// <summary>
    /// Changes one slot, then rewrites the whole array under FIRST_GAMEPLAY. (int)game must be
    /// below the array length, the count of Game names, or the index throws.
    /// </summary>
    public void SetFirstGameplayBools(Game game, bool state)
    {
        m_playerData.FirstGameplay[(int)game] = state;
        PlayerPrefsX.SetBoolArray("FIRST_GAMEPLAY", m_playerData.FirstGameplay);
    }

    /// <summary>
    /// Reads the cached array only; same index rule as the setter.
    /// </summary>
    public bool GetFirstGameplayBools(Game game)
    {
        return m_playerData.FirstGameplay[(int)game];
    }

    /// <summary>
    /// Calls the setter once for each of seven named games, so the array is written out seven
    /// times.
    /// </summary>
    public void ResetAllFirstGameplayBools()
    {
        SetFirstGameplayBools(Game.Stacker, true);
        SetFirstGameplayBools(Game.TicketClaw, true);
        SetFirstGameplayBools(Game.KeyMaster, true);
        SetFirstGameplayBools(Game.Claw2d, true);
        SetFirstGameplayBools(Game.Claw, true);
        SetFirstGameplayBools(Game.BigBassWheel, true);
        SetFirstGameplayBools(Game.BallDrop, true);
    }

    /// <summary>
    /// The cache is set first and the stored key is copied from it; both end up equal.
    /// </summary>
    public void SetAddressLine1(string addressLine)
    {
        m_playerData.AddressLine1 = addressLine;
        PlayerPrefs.SetString("ADDRESS1", m_playerData.AddressLine1);
    }

    public string GetAddressLine1()
    {
        return m_playerData.AddressLine1;
    }

    public void SetAddressLine2(string addressLine)
    {
        m_playerData.AddressLine2 = addressLine;
        PlayerPrefs.SetString("ADDRESS2", m_playerData.AddressLine2);
    }

    public string GetAddressLine2()
    {
        return m_playerData.AddressLine2;
    }

    public void SetState(string state)
    {
        PlayerPrefs.SetString("STATE", state);
        m_playerData.State = state;
    }

    public string GetState()
    {
        return m_playerData.State;
    }

    public void SetZipcode(string zipCode)
    {
        PlayerPrefs.SetString("ZIPCODE", zipCode);
        m_playerData.ZipCode = zipCode;
    }

    public string GetZipcode()
    {
        return m_playerData.ZipCode;
    }

    public void SetCity(string city)
    {
        PlayerPrefs.SetString("CITY", city);
        m_playerData.City = city;
    }

    public string GetCity()
    {
        return m_playerData.City;
    }

    /// <summary>
    /// Lives only in PlayerPrefs through IsProfileCreated; PlayerData has no field for it, and the
    /// next line writes the same value again.
    /// </summary>
    public void SetProfileCreatedStatus(bool status)
    {
        IsProfileCreated = status;

        PlayerPrefsX.SetBool("USER_IS_PROFILE_CREATED", IsProfileCreated);
    }

    /// <summary>
    /// Reads the stored key each call, not a cached value.
    /// </summary>
    public bool GetProfileCreatedStatus()
    {
        return IsProfileCreated;
    }

    /// <summary>
    /// Prize-order status, ID, type and game name are separate keys; setting one leaves the others
    /// unchanged, and ResetProfile clears each in turn.
    /// </summary>
    public void SetPendingPrizeOrderStatus(bool state)
    {
        m_playerData.PendingPrizeOrderStatus = state;

        PlayerPrefsX.SetBool("PENDING_ORDER_STATUS", state);
    }

    public bool GetPendingPrizeOrderStatus()
    {
        return m_playerData.PendingPrizeOrderStatus;
    }

    /// <summary>
    /// Ticket orders keep their own status, count and game name, apart from the prize-order fields.
    /// </summary>
    public void SetPendingTicketsOrderStatus(bool state)
    {
        m_playerData.PendingTicketOrderStatus = state;

        PlayerPrefsX.SetBool("PENDING_TICKET_ORDER_STATUS", state);
    }

    public bool GetPendingTicketsOrderStatus()
    {
        return m_playerData.PendingTicketOrderStatus;
    }

    public long GetPendingTicketCount()
    {
        return m_playerData.PendingNumberOfTickets;
    }

    /// <summary>
    /// Text storage as for USER_TICKET_COUNT, so the long range is kept.
    /// </summary>
    public void SetPendingTicketCount(long count)
    {
        PlayerPrefs.SetString("PENDING_TICKET_AMOUNT", count.ToString());
        m_playerData.PendingNumberOfTickets = count;
    }

    public void SetPendingOrderID(string pendingOrderID)
    {
        m_playerData.PendingOrderID = pendingOrderID;
        PlayerPrefs.SetString("PENDING_ORDER_ID", pendingOrderID);
    }

    public string GetPendingOrderID()
    {
        return m_playerData.PendingOrderID;
    }

    public void SetPendingOrderType(string pendingOrderType)
    {
        m_playerData.PendingOrderType = pendingOrderType;
        PlayerPrefs.SetString("PENDING_ORDER_TYPE", pendingOrderType);
    }

    public string GetPendingOrderType()
    {
        return m_playerData.PendingOrderType;
    }

    public void SetPendingPrizeOrderGameName(string pendingOrderGameName)
    {
        m_playerData.PendingPrizeOrderGameName = pendingOrderGameName;
        PlayerPrefs.SetString("PENDING_ORDER_GAME_NAME", pendingOrderGameName);
    }

    public string GetPendingPrizeOrderGameName()
    {
        return m_playerData.PendingPrizeOrderGameName;
    }

    public void SetPendingTicketsOrderGameName(string pendingOrderGameName)
    {
        m_playerData.PendingTicketsOrderGameName = pendingOrderGameName;
        PlayerPrefs.SetString("PENDING_TICKET_ORDER_GAME_NAME", pendingOrderGameName);
    }

    public string GetPendingTicketsOrderGameName()
    {
        return m_playerData.PendingTicketsOrderGameName;
    }

    public int GetClaw2dGamePlayCount()
    {
        return m_playerData.Claw2dGamePlayCount;
    }

    /// <summary>
    /// Stored with SetInt, so it is bounded by int.
    /// </summary>
    public void SetClaw2dGamePlayCount(int count)
    {
        m_playerData.Claw2dGamePlayCount = count;
        PlayerPrefs.SetInt("CLAW2D_GAMEPLAY_COUNT", m_playerData.Claw2dGamePlayCount);
    }

    public bool GetBombStatus()
    {
        return m_playerData.BombStatus;
    }

    /// <summary>
    /// Bomb, earthquake and milk flags each use their own key and default to true in Awake.
    /// </summary>
    public void SetBombStatus(bool status)
    {
        m_playerData.BombStatus = status;
        PlayerPrefsX.SetBool("BOMB_STATUS", m_playerData.BombStatus);
    }

    public bool GetEarthquakeStatus()
    {
        return m_playerData.EarthquakeStatus;
    }

    public void SetEarthquakeStatus(bool status)
    {
        m_playerData.EarthquakeStatus = status;
        PlayerPrefsX.SetBool("EARTHQUAKE_STATUS", m_playerData.EarthquakeStatus);
    }

    public bool GetMilkStatus()
    {
        return m_playerData.MilkStatus;
    }

    public void SetMilkStatus(bool status)
    {
        m_playerData.MilkStatus = status;
        PlayerPrefsX.SetBool("MILK_STATUS", m_playerData.MilkStatus);
    }

    /// <summary>
    /// Read from PlayerPrefs on each call; a missing key gives 0, which reads as false. PlayerData
    /// has no matching field.
    /// </summary>
    public bool IsFacebookConnected()
    {
        return Convert.ToBoolean(PlayerPrefs.GetInt("USER_FACEBOOK_CONNECTED", 0));
    }

    /// <summary>
    /// Only sets the stored flag; no Facebook ID is stored or cleared here.
    /// </summary>
    public void FacebookConnected()
    {
        PlayerPrefs.SetInt("USER_FACEBOOK_CONNECTED", 1);
    }

    public void FacebookDisconnected()
    {
        PlayerPrefs.SetInt("USER_FACEBOOK_CONNECTED", 0);
    }

    /// <summary>
    /// Writes both the cache and the key, but GetRegistrationStatus reads only the key.
    /// </summary>
    public void SetRegistrationStatus(bool status)
    {
        m_playerData.IsRegistered = status;
        PlayerPrefsX.SetBool("USER_IS_REGISTERED", status);
    }

    /// <summary>
    /// Reads PlayerPrefsX, not m_playerData.IsRegistered; both hold the same value after Awake or
    /// SetRegistrationStatus.
    /// </summary>
    public bool GetRegistrationStatus()
    {
        return PlayerPrefsX.GetBool("USER_IS_REGISTERED");
    }

    /// <summary>
    /// Works through the setters rather than deleting keys, so each value is written to
    /// PlayerPrefs, the cache and, for the two IDs, WebServicesManager. The unique ID returns to
    /// "0", gender to NotDefine, and music, sound effects and the three status flags to true.
    /// </summary>
    public void ResetProfile()
    {
        SetFacebookID(string.Empty);
        SetUniqueID("0");
        SetPlayerName(string.Empty);
        SetPlayerGender(GenderType.NotDefine);
        SetPlayerCountry(string.Empty);
        SetPlayerPicture(string.Empty);
        SetCoinCount(0);
        SetTicketCount(0);
        SetMusicState(true);
        SetSFXState(true);

        SetFirstName(string.Empty);
        SetLastName(string.Empty);
        SetAddressLine1(string.Empty);
        SetAddressLine2(string.Empty);
        SetAreaCode(string.Empty);
        SetContactNumber(string.Empty);
        SetEmailID(string.Empty);

        SetBirthDate(string.Empty);
        SetBirthMonth(string.Empty);

        // Restores the seven games listed in ResetAllFirstGameplayBools; other slots in the array
        // are left as they are.
        ResetAllFirstGameplayBools();

        SetPendingPrizeOrderStatus(false);
        SetPendingOrderID(string.Empty);
        SetPendingOrderType(string.Empty);
        SetPendingPrizeOrderGameName(string.Empty);
        SetPendingTicketsOrderStatus(false);
        SetPendingTicketCount(0);
        SetPendingTicketsOrderGameName(string.Empty);

        SetRegistrationStatus(false);

        SetState(string.Empty);
        SetZipcode(string.Empty);
        SetCity(string.Empty);

        SetClaw2dGamePlayCount(0);

        SetBombStatus(true);
        SetEarthquakeStatus(true);
        SetMilkStatus(true);

        // Clears the profile-created key, which is not held in PlayerData.
        SetProfileCreatedStatus(false);

        // Sets the Facebook-connected flag to 0 after the Facebook ID was already cleared above.
        FacebookDisconnected();
    }
}
