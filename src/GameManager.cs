/*
 * Acts as a persistent hub that finds the other managers in the first scene and routes calls to
 * them. Profile data passes as strings through a switch keyed by PlayerDataType into
 * ProfileManager. Screens and pop-ups go to ViewManager, network calls to WebServicesManager, and
 * sound to AudioManager. Coin purchases arrive as IAPManager events and become coin-balance POST
 * requests, and the server's JSON reply writes the new balance into the profile. Each frame,
 * Update polls the profile's coin and ticket counts and pushes any change to the view until the
 * view reports that it accepted it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// The manager references below are looked up only once, in Awake. Every forwarding method
    /// assumes they were found, so calling through a null reference throws a
    /// NullReferenceException.
    /// </summary>
    private ViewManager m_viewManager;
    private FacebookManager m_facebookManager;
    private ProfileManager m_profileManager;
    private IAPManager m_iapManager;
    private WebServicesManager m_webServicesManager;
    private AudioManager m_audioManager;
    /// <summary>
    /// Starts empty and changes only through SetDeviceToken. Nothing here sends it; GetDeviceToken
    /// only hands it back.
    /// </summary>
    private string m_deviceToken = string.Empty;
    private AnalyticsManager m_analyticsManager;


    /// <summary>
    /// The endpoint strings are assigned in Start, not Awake, so they stay null until Start has run
    /// on this object.
    /// </summary>
    private string m_modifyCoinBalanceWebServicesURL;
    private string m_getCoinBalanceWebServicesURL;

    private string m_modifyTicketBalanceWebServicesURL;
    private string m_getTicketBalanceWebServicesURL;

    /// <summary>
    /// The Last* fields hold the value the view last accepted, and the Current* fields hold the
    /// value read from the profile. All four start at -1 in Awake, so the first poll of any count
    /// other than -1 counts as a change.
    /// </summary>
    private int m_LastCoinCount;
    private int m_CurrentCoinCount;
    private long m_CurrentTicketCount;
    private long m_LastTicketCount;

    /// <summary>
    /// Set from the loaded scene's name in NewSceneLoaded. onSceneLoaded reads this field rather
    /// than its own sceneType argument.
    /// </summary>
    private SceneType m_currentScreenType;

    #endregion Variables

    private void OnEnable()
    {
        // Unity runs Awake before OnEnable on the same object, so m_iapManager has already been
        // found when these subscriptions run.
        m_iapManager.iapSuccessful += IAPPurchaseSucessful;
        m_iapManager.iapFailed += IAPPurchaseFailed;
    }

    private void OnDisable()
    {
        // Mirrors OnEnable, so a disabled manager receives no purchase callbacks.
        m_iapManager.iapSuccessful -= IAPPurchaseSucessful;
        m_iapManager.iapFailed -= IAPPurchaseFailed;
    }

    private void Awake()
    {
        // Keeps the device screen from dimming or locking while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Keeps this object alive across scene loads, so the references and the scene-event
        // subscriptions made below outlive the starting scene.
        DontDestroyOnLoad(this);

        //Finding instances of all mangers in starting scene
        m_viewManager = FindObjectOfType<ViewManager>();
        // FindObjectOfType returns the first active instance of the type, or null if none is
        // loaded yet.
        m_facebookManager = FindObjectOfType<FacebookManager>();
        m_profileManager = FindObjectOfType<ProfileManager>();
        m_iapManager = FindObjectOfType<IAPManager>();
        m_webServicesManager = FindObjectOfType<WebServicesManager>();
        m_audioManager = FindObjectOfType<AudioManager>();
        m_analyticsManager = FindObjectOfType<AnalyticsManager>();

        // The -1 sentinels make the first Update poll push real counts to the view.
        m_CurrentCoinCount = -1;
        m_LastCoinCount = -1;
        m_CurrentTicketCount = -1;
        m_LastTicketCount = -1;

        // Scene events drive the view updates and the profile-check pop-up in onSceneLoaded.
        SceneManager.sceneLoaded += NewSceneLoaded;
        SceneManager.sceneUnloaded += SceneUnloaded;
    }

    private void Start()
    {
        // The four balance endpoints are used by ModifyCoinBalance, ModifyTicketBalance,
        // GetCoinBalance and GetTicketBalance.
        m_modifyCoinBalanceWebServicesURL = "https://arcade-backend.example/admin/api/update_coin_balance";
        m_modifyTicketBalanceWebServicesURL = "https://arcade-backend.example/admin/api/update_ticket_balance";
        m_getCoinBalanceWebServicesURL = "https://arcade-backend.example/admin/api/get_coin_balance";
        m_getTicketBalanceWebServicesURL = "https://arcade-backend.example/admin/api/get_ticket_balance";

        // Opens HomeScreen after a one-second delay with a switchDuration of 1.
        StartGameAfter(1f);
    }

    private void StartGameAfter(float startDelay)
    {
        // Starting the game by opening home screen
        m_viewManager.ChangeScene(SceneType.HomeScreen, startDelay, 1);
    }

    #region Profile Manager Functions

    /// <summary>
    /// Forwards ProfileManager's flag unchanged.
    /// </summary>
    public bool IsPlayerProfileCreated()
    {
        return m_profileManager.IsProfileCreated;
    }

    // Setting individual player data
    public void SetIndividualPlayerData(PlayerDataType playerDataType, string value)
    {
        // Every value arrives as a string and is parsed to the setter's type. Conversion errors
        // are not caught and reach the caller. A PlayerDataType without a case here has no default
        // branch, so it is silently ignored.
        switch (playerDataType)
        {
            case PlayerDataType.UniqueID:
                m_profileManager.SetUniqueID(value);
                break;

            case PlayerDataType.Name:
                m_profileManager.SetPlayerName(value);
                break;

            case PlayerDataType.Sex:
                // A null or empty gender becomes "NotDefine" before parsing. That name must
                // therefore be a GenderType member, or Enum.Parse throws.
                if (value == string.Empty || string.IsNullOrEmpty(value))
                {
                    value = "NotDefine";
                }
                // Enum.Parse is case-sensitive and throws ArgumentException for an unknown name.
                // It also accepts a numeric string and casts it to the enum.
                GenderType parsedGenderType = (GenderType)Enum.Parse(typeof(GenderType), value);
                m_profileManager.SetPlayerGender(parsedGenderType);
                break;

            case PlayerDataType.Country:
                m_profileManager.SetPlayerCountry(value);
                break;

            case PlayerDataType.Picture:
                m_profileManager.SetPlayerPicture(value);
                break;

            case PlayerDataType.FacebookID:
                m_profileManager.SetFacebookID(value);
                break;

            case PlayerDataType.FirstName:
                m_profileManager.SetFirstName(value);
                break;

            case PlayerDataType.LastName:
                m_profileManager.SetLastName(value);
                break;

            case PlayerDataType.EmailID:
                m_profileManager.SetEmailID(value);
                break;

            case PlayerDataType.AreaCode:
                m_profileManager.SetAreaCode(value);
                break;

            case PlayerDataType.ContactNumber:
                m_profileManager.SetContactNumber(value);
                break;

            case PlayerDataType.CoinCount:
                // Convert.ToInt32 turns "12" into 12, returns 0 for null, and throws
                // FormatException for "12.5" or "abc".
                int intValueCoin = Convert.ToInt32(value);
                m_profileManager.SetCoinCount(intValueCoin);
                break;

            case PlayerDataType.TicketCount:
                // The text is parsed as a 32-bit int and then widened to long. A count beyond the
                // int range throws OverflowException before the widening happens.
                long intValueNormalTicket = Convert.ToInt32(value);
                m_profileManager.SetTicketCount(intValueNormalTicket);
                break;

            case PlayerDataType.MusicState:
                // Convert.ToBoolean accepts "True" or "false" in any case. That matches the
                // bool.ToString output of GetIndividualPlayerData, so values written back from a
                // getter parse cleanly.
                bool boolValueMusic = Convert.ToBoolean(value);
                m_profileManager.SetMusicState(boolValueMusic);
                break;

            case PlayerDataType.SFXState:
                bool boolValueSFX = Convert.ToBoolean(value);
                m_profileManager.SetSFXState(boolValueSFX);
                break;

            case PlayerDataType.BirthMonth:
                m_profileManager.SetBirthMonth(value);
                break;

            case PlayerDataType.BirthDate:
                m_profileManager.SetBirthDate(value);
                break;

            case PlayerDataType.RegistrationStatus:
                bool boolValueRegistered = Convert.ToBoolean(value);
                m_profileManager.SetRegistrationStatus(boolValueRegistered);
                break;

            case PlayerDataType.ProfileCreated:
                bool boolValueProfileCreated = Convert.ToBoolean(value);
                m_profileManager.SetProfileCreatedStatus(boolValueProfileCreated);
                break;

            case PlayerDataType.PendingPrizeOrderStatus:
                bool parsedPendingPrizeOrderStatus = Convert.ToBoolean(value);
                m_profileManager.SetPendingPrizeOrderStatus(parsedPendingPrizeOrderStatus);
                break;

            case PlayerDataType.PendingTicketOrderStatus:
                bool parsedPendingTicektsOrderStatus = Convert.ToBoolean(value);
                m_profileManager.SetPendingTicketsOrderStatus(parsedPendingTicektsOrderStatus);
                break;

            case PlayerDataType.PendingTicketsAmount:
                // Same 32-bit parse as TicketCount: the text must fit in an int even though the
                // stored count is a long.
                long parsedPendingTicketsCount = Convert.ToInt32(value);
                m_profileManager.SetPendingTicketCount(parsedPendingTicketsCount);
                break;

            case PlayerDataType.PendingTicketsOrderGameName:
                m_profileManager.SetPendingTicketsOrderGameName(value);
                break;

            case PlayerDataType.PendingOrderID:
                m_profileManager.SetPendingOrderID(value);
                break;

            case PlayerDataType.PendingOrderType:
                m_profileManager.SetPendingOrderType(value);
                break;

            case PlayerDataType.PendingOrderGameName:
                m_profileManager.SetPendingPrizeOrderGameName(value);
                break;

            case PlayerDataType.State:
                m_profileManager.SetState(value);
                break;

            case PlayerDataType.City:
                m_profileManager.SetCity(value);
                break;

            case PlayerDataType.AddressLine1:
                m_profileManager.SetAddressLine1(value);
                break;

            case PlayerDataType.AddressLine2:
                m_profileManager.SetAddressLine2(value);
                break;

            case PlayerDataType.Zipcode:
                m_profileManager.SetZipcode(value);
                break;

            case PlayerDataType.Claw2dGamePlayCount:
                // Parsed as an int, so non-numeric text throws here before the profile is touched.
                int parsedValueClaw2dPlayCount = Convert.ToInt32(value);
                m_profileManager.SetClaw2dGamePlayCount(parsedValueClaw2dPlayCount);
                break;

            case PlayerDataType.BombStatus:
                bool boolValueBomb = Convert.ToBoolean(value);
                m_profileManager.SetBombStatus(boolValueBomb);
                break;

            case PlayerDataType.EarthquakeStatus:
                bool boolValueEarthquake = Convert.ToBoolean(value);
                m_profileManager.SetEarthquakeStatus(boolValueEarthquake);
                break;

            case PlayerDataType.MilkStatus:
                bool boolValueMilk = Convert.ToBoolean(value);
                m_profileManager.SetMilkStatus(boolValueMilk);
                break;
        }
    }

    // Returning a particular processed player data
    public string GetIndividualPlayerData(PlayerDataType playerDataType)
    {
        // Returns everything as a string. Numbers and bools go through ToString, so the result can
        // be fed straight back into SetIndividualPlayerData.
        switch (playerDataType)
        {
            case PlayerDataType.UniqueID:
                return m_profileManager.GetUniqueID();

            case PlayerDataType.Name:
                return m_profileManager.GetPlayerName();

            case PlayerDataType.Sex:
                // Enum ToString gives the member name, which is the form Enum.Parse in the setter
                // expects.
                return m_profileManager.GetPlayerGender().ToString();

            case PlayerDataType.Country:
                return m_profileManager.GetPlayerCountry();

            case PlayerDataType.Picture:
                return m_profileManager.GetPlayerPicture();

            case PlayerDataType.FacebookID:
                return m_profileManager.GetFacebookID();

            case PlayerDataType.FirstName:
                return m_profileManager.GetFirstName();

            case PlayerDataType.LastName:
                return m_profileManager.GetLastName();

            case PlayerDataType.EmailID:
                return m_profileManager.GetEmailID();

            case PlayerDataType.AreaCode:
                return m_profileManager.GetAreaCode();

            case PlayerDataType.ContactNumber:
                return m_profileManager.GetContactNumber();

            case PlayerDataType.CoinCount:
                return m_profileManager.GetCoinCount().ToString();

            case PlayerDataType.TicketCount:
                return m_profileManager.GetTicketCount().ToString();

            case PlayerDataType.MusicState:
                return m_profileManager.GetMusicState().ToString();

            case PlayerDataType.SFXState:
                return m_profileManager.GetSFXState().ToString();

            case PlayerDataType.BirthMonth:
                return m_profileManager.GetBirthMonth();

            case PlayerDataType.BirthDate:
                return m_profileManager.GetBirthDate();

            case PlayerDataType.RegistrationStatus:
                return m_profileManager.GetRegistrationStatus().ToString();

            case PlayerDataType.ProfileCreated:
                return m_profileManager.GetProfileCreatedStatus().ToString();

            case PlayerDataType.PendingPrizeOrderStatus:
                return m_profileManager.GetPendingPrizeOrderStatus().ToString();

            case PlayerDataType.PendingOrderID:
                return m_profileManager.GetPendingOrderID();

            case PlayerDataType.PendingOrderGameName:
                return m_profileManager.GetPendingPrizeOrderGameName();

            case PlayerDataType.PendingOrderType:
                return m_profileManager.GetPendingOrderType();

            case PlayerDataType.State:
                return m_profileManager.GetState();

            case PlayerDataType.City:
                return m_profileManager.GetCity();

            case PlayerDataType.AddressLine1:
                return m_profileManager.GetAddressLine1();

            case PlayerDataType.AddressLine2:
                return m_profileManager.GetAddressLine2();

            case PlayerDataType.Zipcode:
                return m_profileManager.GetZipcode();

            case PlayerDataType.Claw2dGamePlayCount:
                return m_profileManager.GetClaw2dGamePlayCount().ToString();

            case PlayerDataType.BombStatus:
                return m_profileManager.GetBombStatus().ToString();

            case PlayerDataType.EarthquakeStatus:
                return m_profileManager.GetEarthquakeStatus().ToString();

            case PlayerDataType.MilkStatus:
                return m_profileManager.GetMilkStatus().ToString();

            case PlayerDataType.PendingTicketOrderStatus:
                return m_profileManager.GetPendingTicketsOrderStatus().ToString();

            case PlayerDataType.PendingTicketsAmount:
                return m_profileManager.GetPendingTicketCount().ToString();

            case PlayerDataType.PendingTicketsOrderGameName:
                // Calling ToString on a string result is a no-op. The value comes back as stored.
                return m_profileManager.GetPendingTicketsOrderGameName().ToString();

            // Returns null for an unhandled type. Convert.ToBoolean of null gives false, so
            // onSceneLoaded would read such a value as "profile not created".
            default:
                Debug.LogError("Pass a proper PlayerDataType Enum value.");
                return null;
        }
    }

    // Gets if first gameplay has occured of a particular game on this device
    public bool GetFirstGameplayStatus()
    {
        // Keyed by whatever game ViewManager reports at call time, so calling this after the
        // current game changes reads a different game's flag.
        return m_profileManager.GetFirstGameplayBools(GetCurrentGame());
    }

    // Sets if first gameplay has occured of a particular game on this device
    public void SetFirstGameplayStatus(bool status)
    {
        // Uses the same ViewManager-supplied game key as GetFirstGameplayStatus, so set and get
        // must happen while the same game is current.
        m_profileManager.SetFirstGameplayBools(GetCurrentGame(), status);
    }

    #endregion Profile Manager Functions

    public void UpdatePlayerProfileUI()
    {
        m_viewManager.UpdatePlayerProfileUI();
    }

    #region Facebook Manager Functions

    public void ConnectWithFacebook()
    {
        // checking for internet connection
        StartCoroutine(m_webServicesManager.CheckInternetConnection("None", delegate (bool status)
        {
            // The connectivity coroutine runs on this object with the same "None" request argument
            // that PurchaseCoins uses. Connect is only attempted after a positive result.
            if (status)
            {
                m_facebookManager.Connect();
            }
            else
            {
                InternetNotAvailable();
            }
        }));
    }

    //Disconnect from Facebook
    public void LogoutFacebook()
    {
        m_facebookManager.Logout();
    }

    // Processing recieved Facebook data
    public void FacebookDataRecieved()
    {
        m_viewManager.FacebookDataRecieved();
    }

    // Checks whether the profile is connected with facebook
    public bool IsFacebookConnected()
    {
        return m_profileManager.IsFacebookConnected();
    }

    // Things to do after facebook connection was successful
    public void FacebookConnect()
    {
        m_profileManager.FacebookConnected();
    }

    // Things to do after facebook disconnect was successful
    public void FacebookDisconnect()
    {
        m_profileManager.FacebookDisconnected();
    }

    #endregion Facebook Manager Functions

    private void NewSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The scene name must match a SceneType member exactly. Otherwise Enum.Parse throws and
        // ViewManager is never told about the load.
        m_currentScreenType = (SceneType)Enum.Parse(typeof(SceneType), scene.name);
        // onSceneLoaded is handed over as a callback, so ViewManager decides when the post-load
        // work below runs.
        m_viewManager.NewSceneLoaded(scene, mode, onSceneLoaded);
    }

    private void onSceneLoaded(SceneType sceneType)
    {
        // On HomeScreen with no created profile, the registration pop-up is forced to be
        // non-closeable and is queued 0.3 s later. The GameData flag is set before the pop-up is
        // queued.
        if (m_currentScreenType == SceneType.HomeScreen)
        {
            bool profileCreated = Convert.ToBoolean(GetIndividualPlayerData(PlayerDataType.ProfileCreated));
            if (profileCreated == false)
            {
                GameData.profileCreationPopUpType = PopupExistenceType.NotCloseable;
                OpenPopUpScreen(SceneType.InitialLoginRegistration, 0.3f);
            }
        }

        // Screens that show currency get the cached counts pushed again, because their UI is new
        // after the load. These are the values from the latest Update poll, and they may still be
        // -1 before the first poll.
        if (m_currentScreenType == SceneType.HomeScreen || m_currentScreenType == SceneType.Shop || m_currentScreenType == SceneType.MyOrdersScreen || m_currentScreenType == SceneType.BeforeGame || m_currentScreenType == SceneType.WonTicket)
        {
            m_viewManager.UpdateCoins(m_CurrentCoinCount);
            m_viewManager.UpdateTickets(m_CurrentTicketCount);
        }

    }

    private void SceneUnloaded(Scene unloadedScene)
    {
        m_viewManager.SceneUnloaded(unloadedScene);
    }

    public void ChangeScene(SceneType destinationScreen, float startDelay, float switchDuration = 1)
    {
        m_viewManager.ChangeScene(destinationScreen, startDelay, switchDuration);
    }

    //Opening a Pop-up which can overlap on another screen
    public void OpenPopUpScreen(SceneType destinationScreen, float startDelay = 0)
    {
        // Opens and closes both go through one ViewManager queue, so pop-up changes are applied in
        // the order they were requested.
        m_viewManager.AddPopUpLoadUnloadToQueue(SceneChangeType.Open, destinationScreen, startDelay);
    }

    //Closing pop-ups, returns to the screens which were overlapped by pop-ups earlier
    public void ClosePopUpScreen(SceneType currentScreen, float startDelay = 0.3f)
    {
        m_viewManager.AddPopUpLoadUnloadToQueue(SceneChangeType.Close, currentScreen, startDelay);
    }

    #region IAPPurchases

    /// Call this function to start a purchase (using default product IDs)
    public void PurchaseCoins(int purchaseID)
    {
        //checking for internet connection
        StartCoroutine(m_webServicesManager.CheckInternetConnection("None", delegate (bool status)
        {
            // purchaseID 1, 2 and 3 map to the 4-, 25- and 60-coin packs in
            // IAPManager.BuyConsumable. Any other ID starts no purchase and raises no event.
            if (status)
            {
                m_iapManager.BuyConsumable(purchaseID);
            }
            else
            {
                InternetNotAvailable();
            }
        }));
    }

    private void IAPPurchaseSucessful(int addCoins)
    {
        // The purchase is credited on the server. CoinResponseHandler then writes the returned
        // balance into the profile, and Update shows it.
        ModifyCoinBalance(addCoins, CoinUpdateType.purchase, CoinResponseHandler);

        // The analytics event depends on pack size and on whether the coin screen was opened from
        // HomeScreen. For example, 25 coins bought after a non-home scene sends
        // CoinPack25PurchasedInGame. Amounts other than 4, 25 and 60 send no event.
        if (addCoins == 4)
        {
            if (GameData.PreviousSceneToCoinPurchase == SceneType.HomeScreen)
            {
                SendAnalyticsData(AnalyticsEventType.CoinPack4PurchasedHome);
            }
            else
            {
                SendAnalyticsData(AnalyticsEventType.CoinPack4PurchasedInGame);
            }
        }
        else if (addCoins == 25)
        {
            if (GameData.PreviousSceneToCoinPurchase == SceneType.HomeScreen)
            {
                SendAnalyticsData(AnalyticsEventType.CoinPack25PurchasedHome);
            }
            else
            {
                SendAnalyticsData(AnalyticsEventType.CoinPack25PurchasedInGame);
            }
        }
        else if (addCoins == 60)
        {
            if (GameData.PreviousSceneToCoinPurchase == SceneType.HomeScreen)
            {
                SendAnalyticsData(AnalyticsEventType.CoinPack60PurchasedHome);
            }
            else
            {
                SendAnalyticsData(AnalyticsEventType.CoinPack60PurchasedInGame);
            }
        }
    }

    private void IAPPurchaseFailed()
    {
        // Clears any loading pop-up before showing the single-button failure message.
        HideLoading();
        CreateGeneralPopUp("Purchase failed.\nPlease try again later.", GeneralPopUpOptions.ok, GeneralPopUpOptions.none);
    }

    #endregion IAPPurchases

    /// <summary>
    /// Handles replies to coin-balance requests. Loading is hidden first on every path. The text
    /// must equal the web layer's exact "internet not available" message to be treated as a
    /// connectivity failure; any other text is parsed as JSON.
    /// </summary>
    private void CoinResponseHandler(string responseText)
    {
        //Deligate to act upon the response recieved for coins
        HideLoading();

        //Check internet issue
        if (responseText.Equals("Internet not available. Try again later."))
        {
            InternetNotAvailable();
        }
        else
        {
            //Converting the recieved string to the data file
            InGameCurrencyResponse result =
                JsonUtility.FromJson<InGameCurrencyResponse>(responseText);
            //Check if the unique ID matches on Database to validate the Account Exsistance
            if (result.uniqueIDExists.Equals("1"))
            {
                //Checking if it has any balance
                if (result.InsufficientBalance.Equals("1"))
                {
                    InsufficientCoinBalance();
                }
                else if (result.Status.Equals("1"))
                {
                    // Balance is a string parsed with Convert.ToInt32 inside
                    // SetIndividualPlayerData, so a non-integer balance throws here.
                    SetIndividualPlayerData(PlayerDataType.CoinCount, result.Balance);
                }
                else
                {
                    ServicesFailedToLoad();
                }
            }
            else
            {
                InvalidGameAccount();
            }
        }
    }

    #region AudioButtons

    public void ShowLoading(string loadingText = "Loading")
    {
        // Starts the loading sound effect looping with the background music faded, but not
        // stopped.
        ChangeSFXAudio(Audio.Loading, true, false, true);
        // The text is stored before the Loading pop-up is queued, so it is in place when that
        // pop-up is opened.
        GameData.loadingText = loadingText;
        OpenPopUpScreen(SceneType.Loading, 0);
    }

    public void HideLoading()
    {
        // Reverses ShowLoading's audio changes. The close is queued 0.3 s later through the same
        // pop-up queue.
        m_audioManager.PauseSFXAudio();
        m_audioManager.IncreaseBGVolume();
        ClosePopUpScreen(SceneType.Loading, 0.3f);
    }

    #endregion AudioButtons

    #region WebServices

    /// <summary>
    /// Posts form fields "coins" and "updateType". For example, (25, CoinUpdateType.purchase) sends
    /// coins=25 and updateType=purchase. The reply goes to responseHandler as raw text.
    /// </summary>
    public void ModifyCoinBalance(int difference, CoinUpdateType updateType, Action<string> responseHandler)
    {
        Dictionary<string, string> otherData = new Dictionary<string, string>();
        otherData.Add("coins", difference.ToString());
        otherData.Add("updateType", updateType.ToString());
        SendPostRequest(m_modifyCoinBalanceWebServicesURL, responseHandler, otherData);
    }

    /// <summary>
    /// gameName is the Game enum member name, and tickets is the long difference as decimal text.
    /// </summary>
    public void ModifyTicketBalance(long difference, Game WonFromGame, Action<string> responseHandler)
    {
        Dictionary<string, string> otherData = new Dictionary<string, string>();
        otherData.Add("tickets", difference.ToString());
        otherData.Add("gameName", WonFromGame.ToString());
        SendPostRequest(m_modifyTicketBalanceWebServicesURL, responseHandler, otherData);
    }

    /// <summary>
    /// Both balance reads send no form fields of their own.
    /// </summary>
    public void GetCoinBalance(Action<string> ResponseHandler)
    {
        SendPostRequest(m_getCoinBalanceWebServicesURL, ResponseHandler);
    }

    public void GetTicketBalance(Action<string> ResponseHandler)
    {
        SendPostRequest(m_getTicketBalanceWebServicesURL, ResponseHandler);
    }

    public Game GetCurrentGame()
    {
        // Used as the key for the first-gameplay flags and available to ticket requests that need
        // the game.
        return m_viewManager.GetCurrentGameValue();
    }

    #endregion WebServices

    #region ErrorPopUps

    public void CreateGeneralPopUp(string message, GeneralPopUpOptions optionOne, GeneralPopUpOptions optionTwo, UnityAction firstOptionCallback = null, UnityAction secondOptionCallback = null)
    {
        m_viewManager.CreateGeneralPopUp(message, optionOne, optionTwo, firstOptionCallback, secondOptionCallback);
    }

    /// <summary>
    /// ServicesFailedToLoad, InternetNotAvailable and ReachedTimeout share one teardown order:
    /// close loading, pause sound effects, restore background volume, then show the message.
    /// </summary>
    public void ServicesFailedToLoad()
    {
        CloseLoadingPopUpIfOpen();
        PauseSFXAudio();
        m_audioManager.IncreaseBGVolume();
        CreateGeneralPopUp("Services Not available. Please try again later", GeneralPopUpOptions.ok, GeneralPopUpOptions.none);
    }

    public void InternetNotAvailable()
    {
        CloseLoadingPopUpIfOpen();
        PauseSFXAudio();
        m_audioManager.IncreaseBGVolume();
        CreateGeneralPopUp("Internet not available. Try again later.", GeneralPopUpOptions.ok, GeneralPopUpOptions.none);
    }

    /// <summary>
    /// A low coin balance opens the coin purchase pop-up rather than showing a message.
    /// </summary>
    public void InsufficientCoinBalance()
    {
        OpenPopUpScreen(SceneType.CoinPurchaseScreen, 0);
    }

    public void InsufficientTicketBalance()
    {
        CreateGeneralPopUp("Insufficient ticket balance! You need to play more Ticket games.", GeneralPopUpOptions.ok, GeneralPopUpOptions.none);
    }

    public void ReachedTimeout()
    {
        CloseLoadingPopUpIfOpen();
        PauseSFXAudio();
        m_audioManager.IncreaseBGVolume();
        // The single Home button's callback switches to HomeScreen after one second.
        CreateGeneralPopUp("Problem connecting to server. Please check your internet connection", GeneralPopUpOptions.home, GeneralPopUpOptions.none, delegate { ChangeScene(SceneType.HomeScreen, 1, 1); });
    }
    #endregion ErrorPopUps

    private void CloseLoadingPopUpIfOpen()
    {
        // Queues a Loading close without checking whether Loading is open.
        ClosePopUpScreen(SceneType.Loading, 0.3f);
    }

    public void InvalidGameAccount()
    {
        OpenPopUpScreen(SceneType.InvalidAccount, 0);
    }

    public void OrderPlaceIssue(UnityAction TryAgainNow, UnityAction GoToHome)
    {
        PauseSFXAudio();
        // The caller supplies both actions: retry for the first button and go home for the second.
        CreateGeneralPopUp("Connectivity issues in placing your order. Tap on notification at home to try placing order again.", GeneralPopUpOptions.tryagain, GeneralPopUpOptions.home, TryAgainNow, GoToHome);
    }

    public void PendingOrderGameStart()
    {
        CreateGeneralPopUp("You cannot start a new game if you have pending orders.", GeneralPopUpOptions.ok, GeneralPopUpOptions.none);
    }

    /// <summary>
    /// All POST traffic funnels through here, and otherData may be null when a request has no extra
    /// fields.
    /// </summary>
    public void SendPostRequest(string requestURL, Action<string> responseHandler, Dictionary<string, string> otherData = null)
    {
        m_webServicesManager.Post(requestURL, responseHandler, otherData);
    }

    public void SendGetRequest(string requestURL, Action<string> responseHandler)
    {
        m_webServicesManager.Get(requestURL, responseHandler);
    }

    public void SendImageRequest(string requestURL, Action<Sprite> responseHandler, string imageID = "")
    {
        m_webServicesManager.LoadImage(requestURL, responseHandler, imageID);
    }

    #region Audio Manager Functions

    public void SetInitialAudioStates()
    {
        // Applies the stored music preference with playNow false, so music is not started here.
        m_audioManager.SetBackgroundMusicState(m_profileManager.GetMusicState(), false);
        SetSFXState(m_profileManager.GetSFXState());
    }

    public void ChangeSFXAudio(Audio audio, bool fadeBackgroundAudio, bool stopBackgroundAudio, bool loopState = false)
    {
        m_audioManager.ChangeSFXAudio(audio, fadeBackgroundAudio, stopBackgroundAudio, loopState);
    }

    public void ChangeBackgroundAudio(Audio audio)
    {
        m_audioManager.ChangeBackgroundMusic(audio);
    }

    public void PauseSFXAudio()
    {
        m_audioManager.PauseSFXAudio();
    }

    public void PauseBackgroundAudio()
    {
        m_audioManager.PauseBackgroundMusic();
    }

    public void ReduceBGVolume()
    {
        m_audioManager.ReduceBGVolume();
    }

    public void IncreaseBGVolume()
    {
        m_audioManager.IncreaseBGVolume();
    }

    public void UnpauseSFXAudio()
    {
        m_audioManager.UnpauseSFXAudio();
    }

    public void UnpauseBackgroundAudio()
    {
        m_audioManager.UnpauseBackgroundAudio();
    }

    // Toggle state for background music playback
    public void SetBackgroundMusicState(bool state, bool playNow)
    {
        m_audioManager.SetBackgroundMusicState(state, playNow);
    }

    // Toggle state for sound effect playback
    public void SetSFXState(bool status)
    {
        m_audioManager.SetSFXStatus(status);
    }

    public void PlayBackgroundMusic()
    {
        m_audioManager.PlayBackgroundMusic();
    }

    public void PlaySFXMusic()
    {
        m_audioManager.PlaySFXMusic();
    }

    #endregion Audio Manager Functions

    /// <summary>
    /// The back-key check runs first, then the two currency polls.
    /// </summary>
    private void Update()
    {
        CheckForNavigation();

        m_CurrentCoinCount = m_profileManager.GetCoinCount();
        if (m_CurrentCoinCount != m_LastCoinCount)
        {
            // m_LastCoinCount advances only when UpdateCoins returns true, so a rejected value is
            // retried every frame. For example, with the profile at 10 and last at -1,
            // UpdateCoins(10) is called each frame until it returns true; after that, no call is
            // made until the count changes.
            if (m_viewManager.UpdateCoins(m_CurrentCoinCount))
            {
                m_LastCoinCount = m_CurrentCoinCount;
            }
        }

        m_CurrentTicketCount = m_profileManager.GetTicketCount();
        if (m_CurrentTicketCount != m_LastTicketCount)
        {
            // Same retry-until-accepted rule for tickets, compared as long values.
            if (m_viewManager.UpdateTickets(m_CurrentTicketCount))
            {
                m_LastTicketCount = m_CurrentTicketCount;
            }
        }
    }

    /// <summary>
    /// Using this to close the game through physical back button
    /// </summary>
    private void CheckForNavigation()
    {
        // In Unity, the Android back button arrives as KeyCode.Escape, so this one check covers
        // both the back button and the keyboard key.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Calling the view mangaer to tell what screen we are currently present on and thus send directions to loaded screen
            m_viewManager.CheckForNavigation();
        }
    }

    public void PlaceOrder(Action<string> PlaceOrderResponse, Dictionary<string, string> otherRequestData)
    {
        // The caller builds every order field, and the raw reply goes to PlaceOrderResponse.
        string placeOrderURL = "https://arcade-backend.example/admin/api/create_order";
        SendPostRequest(placeOrderURL, PlaceOrderResponse, otherRequestData);
    }

    public void CheckInternetConnection(string requestURL, Action<bool> action)
    {
        // Runs the connectivity coroutine on this object and passes the result to the caller's
        // action.
        StartCoroutine(m_webServicesManager.CheckInternetConnection(requestURL, delegate (bool status) { action(status); }));
    }

    public void ResetProfile()
    {
        // The UI is refreshed after the reset so it shows the cleared profile, and the next
        // profile pop-up cannot be dismissed.
        m_profileManager.ResetProfile();
        UpdatePlayerProfileUI();
        GameData.profileCreationPopUpType = PopupExistenceType.NotCloseable;
    }

    public void SetDeviceToken(string token)
    {
        m_deviceToken = token;
    }

    public string GetDeviceToken()
    {
        return m_deviceToken;
    }

    public void SendAnalyticsData(AnalyticsEventType analyticsEventType)
    {
        // Forwards the event type unchanged to AnalyticsManager.
        m_analyticsManager.SendAnalyticsEvent(analyticsEventType);
    }
}
