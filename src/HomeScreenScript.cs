/*
 * Runs the home screen: on start it sets audio, fetches the coin balance and then the ticket
 * balance from the server, fills the player name and picture, shows a badge when an order is
 * pending, and asks the server whether a birthday ticket gift applies. Button handlers send an
 * analytics event and then open a popup, change scene or start a game, where a game start is
 * refused while a prize or ticket order is pending and otherwise waits for an internet check. An
 * input blocker is raised by these handlers and lowered at start, after a failed check, or when a
 * popup reports it closed through the GameData.PopUpClosed event. Pending orders can be retried
 * from the badge, and a successful retry clears the stored flag and hides the badge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class HomeScreenScript : UIScreenScript {

    // ------------------------- Private Variables -------------------------

    private GameChoicesPanel m_currentlyChosenPanel;
    /// <summary>
    /// Panel that was current before the last change; DisableUnchosenPanels keeps it active next to
    /// the current one. Both fields start at GameCategories, the enum default.
    /// </summary>
    private GameChoicesPanel m_previouslyChosenPanel;

    /// <summary>
    /// Indexed by the GameChoicesPanel values cast to int, so element 0 is the categories panel, 1
    /// the prize games and 2 the ticket games.
    /// </summary>
    [Tooltip("Make sure the panels are added in the same order as that present in the GameChoicesPanel enum in this script")]
    [SerializeField]
    private GameObject[] m_gameChoicesPanel;

    [SerializeField]
    private Text m_playerNameText;

    [SerializeField]
    private Image m_playerPictureImage;

    [SerializeField]
    private AnimationSequence m_backButtonAnimationSequence;

    /// <summary>
    /// Badge shown whenever either pending-order flag is true; hidden again after a successful
    /// retry.
    /// </summary>
    [SerializeField] private GameObject m_pendingObject;
    /// <summary>
    /// Its raycastTarget is toggled to swallow taps; SetInputBlocker tolerates it being unassigned.
    /// </summary>
    [SerializeField] private Image m_inputBlocker;

    private GameManager m_gameManager;
    /// <summary>
    /// Replaced by each parse in PlaceOrderResponse; the instance made in Awake is only a starting
    /// value.
    /// </summary>
    private PlaceOrderResponseData m_placeOrderResponseData;


    [SerializeField]
    private Sprite m_defaultProfileImage;

    [SerializeField] private GameObject m_birthdayInfo;

    private string m_checkUserBirthdayRequestURL;
    private BirthdayResponseData m_birthdayResponse;

    // ------------------------- NESTED CLASSES -------------------------
    public class BirthdayResponseData
    {
        /// <summary>
        /// Every field arrives as a string code: BirthdayResponse compares the flags with "0" and
        /// "1", and NumOfTicketsAsGift must hold digits for Convert.ToInt64.
        /// </summary>
        public string UserHasBirthday;
        public string BirthdayGiftSetting;
        public string NumOfTicketsAsGift;
        public string AlreadyObtainedGift;
	}
    


    /// <summary>
    /// Order must match m_gameChoicesPanel, because the values are used directly as array indices.
    /// </summary>
    private enum GameChoicesPanel
    {
        GameCategories,
        PrizeGames,
        TicketGames,
    }

    /// <summary>
    /// Stops a second quit popup from stacking while one is showing; both popup callbacks reset it.
    /// </summary>
    private bool quitPopUpOpened = false;

    private void Awake()
    {
        // Finds the scene's GameManager before Start runs; every later call on m_gameManager
        // depends on this lookup having found one.
        m_gameManager = FindObjectOfType<GameManager>();
        m_placeOrderResponseData = new PlaceOrderResponseData();
        m_checkUserBirthdayRequestURL = "https://game-backend.example/admin/api/check_user_birthday";
    }

    private void Start()
    {
        // The birthday object starts hidden so only a server reply can show it; the blocker is
        // lowered once setup calls are made, and CheckForBirthday runs last because it may open a
        // popup.
        SetBirthdayInfoVisibility(false);
        m_gameManager.SetInitialAudioStates();
        m_gameManager.ChangeBackgroundAudio(Audio.BackgroundMain);
        GetInitialCoinAndTicketBalance();
        UpdatePlayerProfileUI();
        PendingOrderManager();

        SetInputBlocker(false);

	    CheckForBirthday();
	}


    public void CheckForBirthday()
    {
        // Sends no form fields (null); the reply goes to BirthdayResponse.
        m_gameManager.SendPostRequest(m_checkUserBirthdayRequestURL, BirthdayResponse, null);
    }

    void BirthdayResponse(string responseString)
    {

        // The no-connection message re-sends the request at once, so this keeps retrying until
        // some other reply arrives.
        if (responseString.Equals("Internet not available. Try again later."))
        {
            CheckForBirthday();
            return;
        }
        m_birthdayResponse = JsonUtility.FromJson<BirthdayResponseData>(responseString);

        // Checks run in order: gift setting off, then user has no birthday, then gift already
        // obtained; only when all pass is the gift popup opened. Example: setting "1", birthday
        // "1", obtained "0" and gift "50" stores 50 and opens WonBirthdaySurprise.
        if (m_birthdayResponse.BirthdayGiftSetting.Equals("0"))
        {
            return;
        }

        if (m_birthdayResponse.UserHasBirthday.Equals("0"))
        {
            return;
        }

        // An already obtained gift shows the birthday info object instead of the popup.
        if (m_birthdayResponse.AlreadyObtainedGift.Equals("1"))
        {
            SetBirthdayInfoVisibility(true);
            return;
        }

        SetBirthdayInfoVisibility(false);
        // Stored in GameData before the popup opens; Convert.ToInt64 throws FormatException on
        // non-digit text and gives 0 for null.
        GameData.BirthdayGift_TicketsAmount = Convert.ToInt64(m_birthdayResponse.NumOfTicketsAsGift);
        m_gameManager.OpenPopUpScreen(SceneType.WonBirthdaySurprise);


    }

    public void SetBirthdayInfoVisibility(bool state)
    {
        m_birthdayInfo.SetActive(state);
    }

    private void OnEnable()
    {
        // Each enable adds one listener and each disable removes it, so PopUpClosed is registered
        // once while the screen is enabled and not called while it is disabled.
        GameData.PopUpClosed.AddListener(PopUpClosed);
    }
    private void OnDisable()
    {
        GameData.PopUpClosed.RemoveListener(PopUpClosed);
    }



    // ------------------------- PLAYER PROFILE MANAGEMENT METHODS -------------------------

    private void GetInitialCoinAndTicketBalance()
    {
        // The flag is stored as text; Convert.ToBoolean accepts "True" or "False" in any case,
        // gives false for null and throws on other text.
        bool isProfileCreated = Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.ProfileCreated));
        if (isProfileCreated) {
            SetInitialCoinAndTicketValue ();
		}
    }

    private void SetInitialCoinAndTicketValue()
    {
        // Starts a chain: the coin reply, when successful, requests the ticket balance.
        m_gameManager.GetCoinBalance(GetCoinResponse);
    }

    private void GetCoinResponse(string responseString)
    {
        // Without a connection the stored balances stay as they are and nothing is retried.
        if (responseString.Equals("Internet not available. Try again later."))
        {
            return;
        }
        InGameCurrencyResponse coinResponse = JsonUtility.FromJson<InGameCurrencyResponse>(responseString);
        // uniqueIDExists other than "1" means the account is unknown, and Status other than "1"
        // means the lookup failed; only with both "1" is the coin balance stored and the ticket
        // request sent.
        if (coinResponse.uniqueIDExists.Equals("1")) {
            if (coinResponse.Status.Equals ("1")) {
                m_gameManager.SetIndividualPlayerData (PlayerDataType.CoinCount, coinResponse.Balance);
                m_gameManager.GetTicketBalance (GetTicketResponse);
			} else {
                m_gameManager.ServicesFailedToLoad ();
			}
		} else {
            m_gameManager.InvalidGameAccount ();
		}
    }

    private void GetTicketResponse(string responseString)
    {
        if (responseString.Equals("Internet not available. Try again later."))
        {
            return;
        }
        InGameCurrencyResponse ticketResponse = JsonUtility.FromJson<InGameCurrencyResponse>(responseString);
        // Same checks as the coin reply; storing the ticket balance ends the chain.
        if (ticketResponse.uniqueIDExists.Equals("1"))
        {
            if (ticketResponse.Status.Equals("1"))
            {
                m_gameManager.SetIndividualPlayerData(PlayerDataType.TicketCount, ticketResponse.Balance);
            }
            else
            {
                m_gameManager.ServicesFailedToLoad();
            }
        }
        else
        {
            m_gameManager.InvalidGameAccount();
        }
    }

    public void UpdatePlayerProfileUI()
    {
        // Resets to defaults first, so a player without a profile shows no name and the default
        // picture.
        m_playerPictureImage.sprite = m_defaultProfileImage;
        m_playerNameText.text = string.Empty;
        if (m_gameManager.IsPlayerProfileCreated ()) {
            m_playerNameText.text = m_gameManager.GetIndividualPlayerData (PlayerDataType.Name);
            SetPictureUI ();
		}
    }

    private void SetPictureUI()
    {
        // Only a Facebook-connected player gets a picture loaded; others keep the default.
        if (m_gameManager.IsFacebookConnected ()) {
            AssignProfilePicture(m_gameManager.GetIndividualPlayerData(PlayerDataType.UniqueID));


        }
    }

    private void AssignProfilePicture(string uniqueID)
    {
        // Spaces are removed before building the file name, so an ID of "ab 12" loads ab12.jpg
        // from persistentDataPath.
        uniqueID = uniqueID.Replace(" ", string.Empty);
        string path = Path.Combine(Application.persistentDataPath, uniqueID + ".jpg");
        m_gameManager.SendImageRequest("file://" + path, (responseSprite) => { m_playerPictureImage.sprite = responseSprite; }, string.Empty);
    }

    // ------------------------- AVAILABLE GAMES METHODS -------------------------

    public void ChangeGameChoicePanel(int choice)
    {
        // The int is cast without a range check; the old choice is kept so both panels stay active
        // after the switch.
        SetInputBlocker(true);
        m_previouslyChosenPanel = m_currentlyChosenPanel;
        m_currentlyChosenPanel = (GameChoicesPanel)choice;

        DisableUnchosenPanels();
    }

    private void DisableUnchosenPanels()
    {
        // Example: moving from PrizeGames (1) to TicketGames (2) leaves panels 1 and 2 active and
        // 0 inactive; choosing the panel that is already current leaves only that one active.
        for (int i = 0; i < m_gameChoicesPanel.Length; i++)
        {
            if (i != (int)m_currentlyChosenPanel && i != (int)m_previouslyChosenPanel)
            {
                m_gameChoicesPanel[i].SetActive(false);
            }
            else
            {
                m_gameChoicesPanel[i].SetActive(true);
            }
        }
    }

    public override void DoTransition(TransitionType transitionType, SceneType destinationScreen, float duration)
    {
        base.DoTransition(transitionType, destinationScreen, duration);
    }

    // ------------------------- 3D PROCEDURALLY GENERATED BUTTONS -------------------------

    public void OpenSettings()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.SettingsOpened);
        SetInputBlocker(true);
        m_gameManager.OpenPopUpScreen(SceneType.Settings);
    }

    public void OpenEditProfilePopup()
    {
        SetInputBlocker(true);
        m_gameManager.OpenPopUpScreen(SceneType.PlayerProfileCreation);
    }

    public void OpenMyOrders()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.OrderScreenOpened);
        SetInputBlocker(true);

        m_gameManager.ChangeScene(SceneType.MyOrdersScreen, 0.1f);
    }

    public void OpenTicketsTrading()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.ShopOpened);
        SetInputBlocker(true);
        m_gameManager.ChangeScene(SceneType.Shop, 0.1f);
    }

    public void OpenCoinPurchase()
    {
        // Records home as the scene that opened coin purchase, before the popup opens.
        GameData.PreviousSceneToCoinPurchase = SceneType.HomeScreen;

        m_gameManager.SendAnalyticsData(AnalyticsEventType.CoinPurchaseOpenedFromHome);
        SetInputBlocker(true);
        m_gameManager.OpenPopUpScreen(SceneType.CoinPurchaseScreen);
    }

    public void OpenStacker()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.StackerGameOpened);

        StartCoroutine(OpenGameCoroutine(SceneType.Stacker));
    }

    public void OpenClaw3D()
    {

        m_gameManager.SendAnalyticsData(AnalyticsEventType.PrizeClawGameOpened);

        StartCoroutine(OpenGameCoroutine(SceneType.Claw));
    }

    public void OpenTicketClaw()
    {

        m_gameManager.SendAnalyticsData(AnalyticsEventType.TicketClawGameOpened);

        StartCoroutine(OpenGameCoroutine(SceneType.TicketClaw));
    }

    public void OpenBigBassWheel()
    {

        m_gameManager.SendAnalyticsData(AnalyticsEventType.BigCowWheelGameOpened);
        StartCoroutine(OpenGameCoroutine(SceneType.BigBassWheel));
    }

    public void OpenKeyMaster()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.KeyMasterGameOpened);
        StartCoroutine(OpenGameCoroutine(SceneType.KeyMaster));

    }

    public void OpenBallDrop()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.BalldropGameOpened);
        StartCoroutine(OpenGameCoroutine(SceneType.BallDrop));
    }

    public void OpenClaw2d()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.Claw2dGameOpened);
        StartCoroutine(OpenGameCoroutine(SceneType.Claw2d));
    }

    /// <summary>
    /// The only yield is the early exit, so everything up to the internet check runs in the frame
    /// StartCoroutine is called.
    /// </summary>
    IEnumerator OpenGameCoroutine(SceneType sceneType)
    {
        SetInputBlocker(true);
        // A pending prize or ticket order blocks every game start; the player is told through
        // PendingOrderGameStart and the blocker is lowered again.
        bool hasPendingPrizeOrder = Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingPrizeOrderStatus));

        bool hasPendingTicketOrder = Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingTicketOrderStatus));

        if (hasPendingPrizeOrder || hasPendingTicketOrder)
        {
            m_gameManager.PendingOrderGameStart();
            SetInputBlocker(false);
            yield break;
        }

        m_gameManager.ShowLoading("Checking Internet");
        // On success the scene changes with the blocker still raised; on failure the blocker is
        // lowered so the player can tap again.
        m_gameManager.CheckInternetConnection("None", (status) =>
        {
            if (status)
            {
                ChangeScene(sceneType);
            }
            else
            {
                m_gameManager.InternetNotAvailable();
                SetInputBlocker(false);
            }
        });
    }

    // ------------------------- PANEL SCENE TRANSITION METHODS -------------------------

    public void ChangeScene(SceneType sceneType)
    {
        m_gameManager.ChangeScene(sceneType, 0.1f);
    }

    // ------------------------- OTHER METHODS -------------------------

    public void CheckNavigation()
    {
        // m_currentlyChosenPanel starts as GameCategories, so a back press on the main panel asks
        // to quit; from any other panel it returns to panel 0 and plays the back-button animation.
        switch (m_currentlyChosenPanel)
        {
            case GameChoicesPanel.GameCategories:

                if (!quitPopUpOpened)
                {
                    quitPopUpOpened = true;

                    m_gameManager.CreateGeneralPopUp("Are you sure you want to quit?", GeneralPopUpOptions.yes, GeneralPopUpOptions.no,
                     () => {
                         quitPopUpOpened = false;
                         Application.Quit();
                     },
                     () =>
                     {
                         quitPopUpOpened = false;
                     }
                    );
                }
                break;
            default:
                ChangeGameChoicePanel(0);
                m_backButtonAnimationSequence.PlayAnimationSequence();
                break;
        }
    }

    public void PopUpClosed()
    {
        SetInputBlocker(false);
    }

    /// <summary>
    /// A raised blocker takes pointer raycasts, so UI beneath it gets no taps; the Unity null check
    /// skips a missing image.
    /// </summary>
    public void SetInputBlocker(bool state)
    {
        if (m_inputBlocker)
        {
            m_inputBlocker.raycastTarget = state;
        }
    }

	private void PendingOrderManager()
    {
        // Same flags OpenGameCoroutine checks; either one being true shows the badge.
        bool hasPendingPrizeOrder = Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingPrizeOrderStatus));

        bool hasPendingTicketOrder = Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingTicketOrderStatus));

        if (hasPendingPrizeOrder||hasPendingTicketOrder)
        {
            m_pendingObject.SetActive(true);
        }
        else
        {
            m_pendingObject.SetActive(false);
        }
    }

    public void PendingOrderButtonPressed()
    {
        bool hasPendingPrizeOrder = Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingPrizeOrderStatus));
        bool hasPendingTicketOrder = Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingTicketOrderStatus));

        // A pending prize order is retried before a pending ticket order; with both set, only the
        // prize order is sent on this press.
        if (hasPendingPrizeOrder)
        {
            m_gameManager.ShowLoading("Retrying Item Order");
            Dictionary<string, string> orderRequestData = new Dictionary<string, string>();
            // Rebuilds the order request from the stored pending item ID, order type and game
            // name.
            orderRequestData.Add("itemID", m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingOrderID));
            orderRequestData.Add("orderType", m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingOrderType));
            orderRequestData.Add("gameName", m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingOrderGameName));
            m_gameManager.PlaceOrder(PlaceOrderResponse, orderRequestData);
        }
        else if (hasPendingTicketOrder)
        {
            m_gameManager.ShowLoading("Retrying to add Tickets");
            
            // Convert.ToInt64 throws FormatException if the stored amount isn't digits.
            long tickets = Convert.ToInt64(m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingTicketsAmount));
            // Enum.Parse needs the stored text to be a Game member name and throws
            // ArgumentException otherwise.
            Game gameName = (Game)Enum.Parse(typeof(Game), m_gameManager.GetIndividualPlayerData(PlayerDataType.PendingTicketsOrderGameName));
         
            m_gameManager.ModifyTicketBalance(tickets, gameName, TicketsResponse);
        }
    }

    private void TicketsResponse(string responseData)
    {
        // Loading is hidden first for every outcome of the retry.
        m_gameManager.HideLoading();

        if (!responseData.Equals("Internet not available. Try again later."))
        {
            InGameCurrencyResponse ticketsResponse = JsonUtility.FromJson<InGameCurrencyResponse>(responseData);
            if (ticketsResponse.uniqueIDExists.Equals("1"))
            {
                // An insufficient balance is reported before Status is looked at, and the pending
                // flag stays set.
                if (ticketsResponse.InsufficientBalance.Equals("1"))
                {
                    m_gameManager.InsufficientTicketBalance();
                }
                else
                {
                    if (ticketsResponse.Status.Equals("1"))
                    {
                        m_gameManager.SetIndividualPlayerData(PlayerDataType.TicketCount, ticketsResponse.Balance);

                        // Stored as "false" so the next Convert.ToBoolean read sees no pending
                        // order and games can start.
                        m_gameManager.SetIndividualPlayerData(PlayerDataType.PendingTicketOrderStatus, "false");
                        m_pendingObject.SetActive(false);
                    }
                    else
                    {
                        m_gameManager.ServicesFailedToLoad();
                    }
                }
            }
            else
            {
                m_gameManager.InvalidGameAccount();
            }
        }
        else
        {
            // A connection failure offers TryAgain, which runs PendingOrderButtonPressed again.
            m_gameManager.OrderPlaceIssue(TryAgain, GoToHome);
        }
    }
    private void PlaceOrderResponse(string responseData)
    {
        print("Response DatA: "+responseData);
        m_gameManager.HideLoading();

        if (!responseData.Equals("Internet not available. Try again later."))
        {
             // The parsed reply replaces the field; Status "1" clears the prize flag and hides the
             // badge.
             m_placeOrderResponseData = JsonUtility.FromJson<PlaceOrderResponseData>(responseData);
            if (m_placeOrderResponseData.uniqueIDExists.Equals("1"))
            {
                if (m_placeOrderResponseData.Status.Equals("1"))
                {
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.PendingPrizeOrderStatus, "false");
                    m_pendingObject.SetActive(false);
                    
                }
                else
                {
                    // A failed status both offers a retry and reports that services failed to
                    // load.
                    m_gameManager.OrderPlaceIssue(TryAgain, GoToHome);
                    m_gameManager.ServicesFailedToLoad();
                }
            }
            else
            {
                m_gameManager.InvalidGameAccount();
            }
        }
        else
        {
            m_gameManager.OrderPlaceIssue(TryAgain, GoToHome);
        }
    }
    private void GoToHome()
    {
        
    }

    /// <summary>
    /// Retries whichever pending order is still flagged, prize order first.
    /// </summary>
    private void TryAgain()
    {
        PendingOrderButtonPressed();
    }

    public void SendPrizeGamesClickedAnalytic()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.PrizeGamesTapped);
    }

    public void SendTicketGamesClickedAnalytic()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.TicketGamesTapped);
    }

}
