using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// This Script manages all the views(screens and popups) of the app using additive scene feature of unity that allows you to connect multiple scenes.
/// </summary>
public class ViewManager : MonoBehaviour
{
	/// <summary>
	/// Tracks the full-screen scene; SceneUnloaded also writes the unloaded screen's type here, so
	/// it can name a screen that is going away.
	/// </summary>
	private SceneType m_currentScreenType;

	/// <summary>
	/// SceneType.None when no popup is open; otherwise the type that back navigation and
	/// OpenPopUpScreen's duplicate check treat as topmost.
	/// </summary>
	private SceneType m_currentPopUpType;

	private ScreenScript m_currentScreenScript;

	private PopUpScript m_currentPopUpScript;

	/// <summary>
	/// The list contains the popUps stacked one above the other.
	/// </summary>
	private List<SceneType> m_popUpStack = new List<SceneType> ();

	/// <summary>
	/// Kept parallel to m_popUpStack: NewSceneLoaded appends to both, and SceneUnloaded removes
	/// from both.
	/// </summary>
	private List<PopUpScript> m_popUpScriptStack = new List<PopUpScript> ();

	/// <summary>
	/// Every popup scene that OpenPopUpScreen may receive must have an entry here, or the
	/// dictionary lookup there throws KeyNotFoundException.
	/// </summary>
	private Dictionary<SceneType,PopUpType> m_allPopUpsTypeData = new Dictionary<SceneType, PopUpType> ();

	private Game m_currentGame;

	/// <summary>
	/// Queue contains the all the popUps scenes to be loaded or unloaded. A call has been made to implement the concept of load unload queue to prevent stacking of one unload animation over another, incase user clicks a button multiple times or his devices are lagging. The time duration for switching between popup is fixed I hopw its not a bad approach.
	/// </summary>
	private Queue<LoadUnloadParameterData> m_sceneLoadUnloadQueue;

	/// <summary>
	/// Gate for the queue coroutine: set when an item is dequeued, cleared only by NewSceneLoaded,
	/// SceneUnloaded, or an early return in Open/ClosePopUpScreen. If a transition never ends in a
	/// load or unload, the queue stalls.
	/// </summary>
	private bool m_loadUnloadInProgress;

	private Coroutine m_queueProcessingCoroutine;

	/// <summary>
	/// Guards against stacking several quit-game confirmations when back is pressed repeatedly
	/// during a game; reset by the Home and Close callbacks.
	/// </summary>
	private bool m_quitGamePopUpAlreadyOpen;

	private void Awake ()
	{
		// Keeps the manager alive across single-mode scene loads, so the popup stack and queue
		// survive screen switches.
		DontDestroyOnLoad (this);

		m_currentScreenType = SceneType.SplashScreen;

		m_currentPopUpType = SceneType.None;

		m_sceneLoadUnloadQueue = new Queue<LoadUnloadParameterData> ();

		// Dictionary.Add throws on a duplicate key, so each popup type may appear only once.
		// Critical popups skip the already-open check for normal popups in OpenPopUpScreen.
		m_allPopUpsTypeData.Add (SceneType.AboutGame, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.AboutItem, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.BeforeGame, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.GamePrizes, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.GeneralPopup, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.InvalidAccount, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.Loading, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.LostScreen, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.PlayerProfileCreation, PopUpType.CriticalPopUp);
		m_allPopUpsTypeData.Add (SceneType.InitialLoginRegistration, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.RepeatedProfile, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.EmailRepeatedProfile, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.Settings, PopUpType.CriticalPopUp);
		m_allPopUpsTypeData.Add (SceneType.UserRegistration, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.Victory, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.WonPrize, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.WonTicket, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.CoinPurchaseScreen, PopUpType.CriticalPopUp);
		m_allPopUpsTypeData.Add (SceneType.HelpScreens, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.ContactUs, PopUpType.NormalPopUp);
		m_allPopUpsTypeData.Add (SceneType.WonBirthdaySurprise, PopUpType.NormalPopUp);
	}

	// To start the transition from currentScreenType to destinationScreen after certain delay, switchDuration is the total duration it takes to transition fully.
	public void ChangeScene (SceneType destinationScreen, float startDelay, float switchDuration)
	{
		// Requests to switch to the screen already shown are ignored, so repeated taps do not
		// restart the transition.
		if (m_currentScreenType == destinationScreen) {
			return;
		}

		StartCoroutine (SwitchScene (destinationScreen, startDelay, switchDuration));
	}

	private IEnumerator SwitchScene (SceneType destinationScreen, float delaytoStartSwitching, float transitionDuration)
	{
		yield return new WaitForSeconds (delaytoStartSwitching);

		LevelLoadingStarted (destinationScreen, transitionDuration);

		// The transition itself runs on the screen script; this coroutine only waits out the delay
		// before starting it.
		yield return null;
	}

	// duration, is the period it takes from start to full screen cover, though it doesn contains the black time factor.
	private void LevelLoadingStarted (SceneType destinationScreen, float duration)
	{
		// With no screen script (for example the lookup found nothing), no transition starts and
		// the scene never changes.
		if (m_currentScreenScript) {
			m_currentScreenScript.DoTransition (TransitionType.Mask, destinationScreen, duration);
		}
	}

	/// <summary>
	/// Called when new Scene is loaded, it allows us to accordingly manage currentScreenType & currentPopUpType to keep track of the current scene.
	/// </summary>
	public void NewSceneLoaded (Scene scene, LoadSceneMode mode, Action<SceneType> onSceneLoaded)
	{
		// Scene names must match SceneType member names exactly, or Enum.Parse throws
		// ArgumentException.
		SceneType loadedSceneType = (SceneType)Enum.Parse (typeof(SceneType), scene.name);

		// Additive loads are popups pushed on top of the stack; single-mode loads replace the
		// current screen.
		if (mode == LoadSceneMode.Additive) {
			m_popUpStack.Add (loadedSceneType);
			m_currentPopUpType = loadedSceneType;

			m_currentPopUpScript = GetPopUpScript (m_currentPopUpType);
			m_popUpScriptStack.Add (m_currentPopUpScript);

			onSceneLoaded (loadedSceneType);
		} else {
			m_currentScreenType = loadedSceneType;
			m_currentScreenScript = GetScreenScript ();
			m_currentGame = GetCurrentGame ();

			onSceneLoaded (loadedSceneType);
		}

		m_loadUnloadInProgress = false;
	}

	/// <summary>
	/// Called after scene is unloaded, it allows us to accordingly manage currentScreenType & currentPopUpType variable to keep track of the current scene.
	/// </summary>
	/// <param name="unloadedScene">Scene.</param>
	public void SceneUnloaded (Scene unloadedScene)
	{
		SceneType unloadedSceneType = (SceneType)Enum.Parse (typeof(SceneType), unloadedScene.name);

		switch (unloadedSceneType) {
		case SceneType.SplashScreen:
		case SceneType.HomeScreen:
		case SceneType.MyOrdersScreen:
		case SceneType.Shop:
		case SceneType.Stacker:
		case SceneType.Claw:
		case SceneType.TicketClaw:
		case SceneType.BigBassWheel:
		case SceneType.KeyMaster:
		case SceneType.Claw2d:
			{ // Current Screen Scene get unloaded
				// Unloading a screen sets the current type to that same screen. The lookups that
				// follow then search for the outgoing screen's script.
				m_currentScreenType = unloadedSceneType;
				m_currentScreenScript = GetScreenScript ();
				m_currentGame = GetCurrentGame ();
				break;
			}

		case SceneType.InitialLoginRegistration:
		case SceneType.PlayerProfileCreation:
		case SceneType.CoinPurchaseScreen:
		case SceneType.AboutGame:
		case SceneType.Settings:
		case SceneType.UserRegistration:
		case SceneType.Loading:
		case SceneType.AboutItem:
		case SceneType.GeneralPopup:
		case SceneType.BeforeGame:
		case SceneType.GamePrizes:
		case SceneType.Victory:
		case SceneType.WonPrize:
		case SceneType.RepeatedProfile:
		case SceneType.WonTicket:
		case SceneType.LostScreen:
		case SceneType.HelpScreens:
		case SceneType.InvalidAccount:
		case SceneType.ContactUs:
		case SceneType.WonBirthdaySurprise:
		case SceneType.EmailRepeatedProfile:
			{ // Critical & Popups scene
				bool isTopPopUp = false;
				// Indexing the last element assumes the stack is non-empty; an unload of a popup
				// scene when the stack is empty throws ArgumentOutOfRangeException.
				if (m_popUpStack [m_popUpStack.Count - 1] == unloadedSceneType) {
					isTopPopUp = true;
				}

				// The script list runs parallel to the popup stack, so the unloaded popup's script
				// is at its place there, below the top when a lower popup is unloaded.
				m_popUpScriptStack.RemoveAt (m_popUpStack.IndexOf (unloadedSceneType));
				// List.Remove drops only the first match, so with two GeneralPopup entries, the
				// lower one is removed.
				m_popUpStack.Remove (unloadedSceneType);

				if (m_popUpStack.Count == 0) {
					m_currentPopUpType = SceneType.None;
				} else if (isTopPopUp) {
					m_currentPopUpType = m_popUpStack [m_popUpStack.Count - 1];
				}

				m_currentPopUpScript = GetPopUpScript (m_currentPopUpType);
				break;
			}

		default:
			{
				break;
			}
		}

		m_loadUnloadInProgress = false;
	}

	private void OpenPopUpScreen (SceneType destinationScreen, float startDelay)
	{
		// GeneralPopup is exempt, here and below, so a new confirmation can be requested while one
		// is already showing or closing.
		if (m_currentPopUpType == destinationScreen && m_currentPopUpType != SceneType.GeneralPopup) {
			m_loadUnloadInProgress = false;
			return;
		}

		// A normal popup that is already stacked is not opened again: the request is dropped and
		// the gate is released. Critical popups skip this check.
		if (m_allPopUpsTypeData [destinationScreen] == PopUpType.NormalPopUp && destinationScreen != SceneType.GeneralPopup) {
			bool isOtherNormalPopUpOpen = false;

			foreach (SceneType element in m_popUpStack) {
				if (element == destinationScreen) {
					isOtherNormalPopUpOpen = true;
					break;
				}
			}

			if (isOtherNormalPopUpOpen) {
				m_loadUnloadInProgress = false;
				return;
			}
		}

		// The screen script drives the popup load. Without one, nothing loads and
		// m_loadUnloadInProgress stays true, stalling the queue.
		if (m_currentScreenScript) { // Always call transition on currentScreen
            m_currentScreenScript.DoTransition(TransitionType.LoadPopUp, destinationScreen, startDelay);
		} else {
		}
	}

	private void ClosePopUpScreen (SceneType currentScreen, float startDelay)
	{
		PopUpScript popUpScript = GetPopUpScript (currentScreen);

		// Input is disabled before the close animation, so taps during it do not reach the popup.
		if (popUpScript) {
			popUpScript.DisableCanvasInputs ();
			popUpScript.CloseAnimation ();
		}

		bool existingPopUp = false;
		foreach (SceneType element in m_popUpStack) {
			if (element == currentScreen) {
				existingPopUp = true;
			}
		}

		// A close for a popup that is not in the stack is dropped and the gate is released, so
		// duplicate close requests do not block the queue.
		if (!existingPopUp) {
			m_loadUnloadInProgress = false;
			return;
		}

		if (m_currentScreenScript) {  // Always call transition on currentScreen
            m_currentScreenScript.DoTransition(TransitionType.UnloadPopUp, currentScreen, startDelay);
		} else {
		}
	}

	/// <summary>
	/// Adds to popUp load-unload queue.
	/// </summary>
	/// <param name="sceneChangeType">Scene change type: Open or Close.</param>
	/// <param name="sceneType">Scene type.</param>
	/// <param name="delay">Delay.</param>
	public void AddPopUpLoadUnloadToQueue (SceneChangeType sceneChangeType, SceneType sceneType, float delay)
	{
		LoadUnloadParameterData loadUnloadParameterData;
		loadUnloadParameterData.sceneChangeType = sceneChangeType;
		loadUnloadParameterData.sceneTypeToLoadOrUnload = sceneType;
		loadUnloadParameterData.delay = delay;

		m_sceneLoadUnloadQueue.Enqueue (loadUnloadParameterData);

		// Only one processing coroutine runs at a time; later enqueues are picked up by the
		// running loop.
		if (m_queueProcessingCoroutine == null) {
			m_queueProcessingCoroutine = StartCoroutine (StartQueueProcessing ());
		}
	}

	private IEnumerator StartQueueProcessing ()
	{
		while (m_sceneLoadUnloadQueue.Count != 0) {
			// At most one open or close is dispatched at a time; the next waits until the previous
			// load or unload callback clears the flag.
			if (!m_loadUnloadInProgress) {
				m_loadUnloadInProgress = true;

				LoadUnloadParameterData loadUnloadParameterData = m_sceneLoadUnloadQueue.Dequeue ();
				if (loadUnloadParameterData.sceneChangeType == SceneChangeType.Open) {
					OpenPopUpScreen (loadUnloadParameterData.sceneTypeToLoadOrUnload, loadUnloadParameterData.delay);
				} else {
					ClosePopUpScreen (loadUnloadParameterData.sceneTypeToLoadOrUnload, loadUnloadParameterData.delay);
				}
			}

			yield return new WaitForEndOfFrame ();
		}

		// Cleared only after the queue drains, so the next enqueue starts a new coroutine.
		m_queueProcessingCoroutine = null;
	}

	public void FacebookDataRecieved ()
	{
		// Access the current login panel for updating UI based on facebook data response.
		InitialLoginAndRegistration initialLoginRegistrationScript = FindObjectOfType<InitialLoginAndRegistration> ();
		// Throws NullReferenceException if no InitialLoginAndRegistration object is in the loaded
		// scenes.
		initialLoginRegistrationScript.FacebookDataReceived ();
	}

	#region Scripts Accessors

	/// <summary>
	/// Uses FindObjectOfType, which searches all loaded scenes and returns the first active match,
	/// or null.
	/// </summary>
	private ScreenScript GetScreenScript ()
	{
		ScreenScript screenScript;
		switch (m_currentScreenType) {
		case SceneType.SplashScreen:
			{
				screenScript = FindObjectOfType<SplashScreenScript> ();
				break;
			}

		case SceneType.HomeScreen:
			{
				screenScript = FindObjectOfType<HomeScreenScript> ();
				break;
			}

		case SceneType.MyOrdersScreen:
			{
				screenScript = FindObjectOfType<MyOrdersScreenScript> ();
				break;
			}

		case SceneType.Shop:
			{
				screenScript = FindObjectOfType<ShopScreenScript> ();
				break;
			}

		case SceneType.Stacker:
			{
				screenScript = FindObjectOfType<StackerScript> ();
				break;
			}

		case SceneType.Claw:
			{
				screenScript = FindObjectOfType<Claw3DScript> ();
				break;
			}

		case SceneType.TicketClaw:
			{
				screenScript = FindObjectOfType<TicketClawScript> ();
				break;
			}

		case SceneType.BigBassWheel:
			{
				screenScript = FindObjectOfType<BigBassWheelScript> ();
				break;
			}

		case SceneType.KeyMaster:
			{
				screenScript = FindObjectOfType<KeyMasterScript> ();
				break;
			}

		case SceneType.BallDrop:
			{
				screenScript = FindObjectOfType<BallDropScreenScript> ();
				break;
			}

		case SceneType.Claw2d:
			{
				screenScript = FindObjectOfType<Claw2dScript> ();
				break;
			}

		default:
			{
				screenScript = null;
				Debug.LogError ("Screen script is null");
				break;
			}
		}

		return screenScript;
	}

	private PopUpScript GetPopUpScript (SceneType sceneType)
	{
		PopUpScript popUpScript;
		switch (sceneType) {
		case SceneType.PlayerProfileCreation:
			{
				popUpScript = FindObjectOfType<PlayerProfileCreationScript> ();
				break;
			}

		case SceneType.InitialLoginRegistration:
			{
				popUpScript = FindObjectOfType<InitialLoginAndRegistration> ();
				break;
			}

		case SceneType.AboutGame:
			{
				popUpScript = FindObjectOfType<AboutGameScript> ();
				break;
			}

		case SceneType.CoinPurchaseScreen:
			{
				popUpScript = FindObjectOfType<CoinPurchaseScript> ();
				break;
			}

		case SceneType.Settings:
			{
				popUpScript = FindObjectOfType<SettingsScript> ();
				break;
			}

		case SceneType.GeneralPopup:
			{
				popUpScript = FindObjectOfType<GeneralPopupScript> ();
				break;
			}

		case SceneType.AboutItem:
			{
				popUpScript = FindObjectOfType<AboutItemScript> ();
				break;
			}

		case SceneType.UserRegistration:
			{
				popUpScript = FindObjectOfType<UserRegistrationScript> ();
				break;
			}

		case SceneType.GamePrizes:
			{
				popUpScript = FindObjectOfType<PrizePanelScreenScript> ();
				break;
			}

		case SceneType.BeforeGame:
			{
				popUpScript = FindObjectOfType<BeforeGameScript> ();
				break;
			}

		case SceneType.Victory:
			{
				popUpScript = FindObjectOfType<VictoryScript> ();
				break;
			}

		case SceneType.WonPrize:
			{
				popUpScript = FindObjectOfType<WonPrizeScript> ();
				break;
			}

		case SceneType.WonTicket:
			{
				popUpScript = FindObjectOfType<WonTicketScript> ();
				break;
			}

		case SceneType.RepeatedProfile:
			{
				popUpScript = FindObjectOfType<RepeatedProfileScript> ();
				break;
			}

		case SceneType.EmailRepeatedProfile:
			{
				popUpScript = FindObjectOfType<EmailRepeatedProfileScript> ();
				break;
			}

		case SceneType.Loading:
			{
				popUpScript = FindObjectOfType<LoadingScript> ();
				break;
			}

		case SceneType.LostScreen:
			{
				popUpScript = FindObjectOfType<LosePopUpScript> ();
				break;
			}

		case SceneType.HelpScreens:
			{
				popUpScript = FindObjectOfType<HelpPanelScreenScript> ();
				break;
			}

		case SceneType.InvalidAccount:
			{
				popUpScript = FindObjectOfType<InvalidAccountScript> ();
				break;
			}

		case SceneType.ContactUs:
			{
				popUpScript = FindObjectOfType<ContactUsScript> ();
				break;
			}

		case SceneType.WonBirthdaySurprise:
			{
				popUpScript = FindObjectOfType<WonBirthdaySurpriseScript> ();
				break;
			}

		case SceneType.None:
		case SceneType.SplashScreen:
		default:
			{
				popUpScript = null;
				break;
			}
		}
		return popUpScript;
	}

	/// <summary>
	/// Screens that are not games, such as Home, Shop and MyOrders, map to Game.None.
	/// </summary>
	private Game GetCurrentGame ()
	{
		Game game;

		switch (m_currentScreenType) {
		case SceneType.Stacker:
			{
				game = Game.Stacker;
				break;
			}

		case SceneType.Claw:
			{
				game = Game.Claw;
				break;
			}

		case SceneType.TicketClaw:
			{
				game = Game.TicketClaw;
				break;
			}

		case SceneType.BigBassWheel:
			{
				game = Game.BigBassWheel;
				break;
			}

		case SceneType.KeyMaster:
			{
				game = Game.KeyMaster;
				break;
			}

		case SceneType.BallDrop:
			{
				game = Game.BallDrop;
				break;
			}

		case SceneType.Claw2d:
			{
				game = Game.Claw2d;
				break;
			}
			
		default:
			{
				game = Game.None;
				break;
			}
		}
		return game;
	}

	public Game GetCurrentGameValue ()
	{
		return m_currentGame;
	}

	#endregion

	public void UpdatePlayerProfileUI ()
	{
		if (m_currentScreenScript is HomeScreenScript) { // Always update on HomeScreen script.
			(m_currentScreenScript as HomeScreenScript).UpdatePlayerProfileUI ();
		}
	}

	public bool UpdateCoins (int coins)
	{
		bool result = false;
		// The result reflects only the last script updated, not whether all of them succeeded.
		{
			ScreenScript screenScript = m_currentScreenScript;
			if (screenScript) {
				result = screenScript.UpdateCoins (coins);
			}

			foreach (PopUpScript element in m_popUpScriptStack) {
				if (element) {
					result = element.UpdateCoins (coins);
				}
			}

			return result;
		}
	}

	public bool UpdateTickets (long tickets)
	{
		{
			bool result = false;

			ScreenScript screenScript = m_currentScreenScript;
			if (screenScript) {
				result = screenScript.UpdateTickets (tickets);
			}

			foreach (PopUpScript element in m_popUpScriptStack) {
				if (element) {
					result = element.UpdateTickets (tickets);
				}
			}

			return result;
		}
	}

	/// <summary>
	/// Checks whether any popup is open and close or not, and if not then asks screen script to handle the flow when On Back button is pressed again.
	/// </summary>
	public void CheckForNavigation ()
	{
		// The popup branch dereferences m_currentPopUpScript, so it throws if the current popup's
		// script could not be found.
		if (m_popUpStack.Count > 0 && m_currentPopUpScript.GetPopUpType () != PopupExistenceType.NotCloseable) {

			HomeScreenScript screen = m_currentScreenScript as HomeScreenScript;

			if (screen) {
				screen.PopUpClosed ();
			}

			// Closed by back, a quit prompt gives no callback, so its guard is released here.
			if (m_currentPopUpType == SceneType.GeneralPopup) {
				m_quitGamePopUpAlreadyOpen = false;
			}

			// The 0.3 second delay goes to the screen's UnloadPopUp transition.
			AddPopUpLoadUnloadToQueue (SceneChangeType.Close, m_currentPopUpType, 0.3f);
		} else if (m_currentScreenType == SceneType.HomeScreen) {
			HomeScreenScript screen = m_currentScreenScript as HomeScreenScript;

			// The home screen handles back itself when no popup is open; the cast result is not
			// null-checked.
			screen.CheckNavigation ();
		} else {

			// Only game screens ask for confirmation; other screens ignore back.
			switch (m_currentScreenType) {
			case SceneType.BigBassWheel:
			case SceneType.KeyMaster:
			case SceneType.BallDrop:
			case SceneType.Claw2d:
			case SceneType.Stacker:
			case SceneType.Claw:
			case SceneType.TicketClaw:
				{
					if (!m_quitGamePopUpAlreadyOpen) {
						m_quitGamePopUpAlreadyOpen = true;
						CreateGeneralPopUp ("Are you sure you want to quit the game? All the progress will be lost!", GeneralPopUpOptions.yes, GeneralPopUpOptions.cancel, Home, Close);
					}
					break;
				}
			}
		}
	}

	private void Close ()
	{
		m_quitGamePopUpAlreadyOpen = false;
	}

	private void Home ()
	{
		// Waits 1 second, then runs a 1 second mask transition to the home screen.
		ChangeScene (SceneType.HomeScreen, 1.0f, 1.0f);
		m_quitGamePopUpAlreadyOpen = false;
	}

	#region General Pop Up Management

	/// <summary>
	/// This methods allows you to create and maintain a general popup that has 2 options in it.
	/// </summary>
	/// <param name="message">Message on the popup.</param>
	/// <param name="optionOne">Button1 name.</param>
	/// <param name="optionTwo">Button2 name</param>
	/// <param name="firstOptionCallback">optionOne callback functions(OnClick).</param>
	/// <param name="secondOptionCallback">optionTwo callback function(OnClick).</param>
	public void CreateGeneralPopUp (string message, GeneralPopUpOptions optionOne, GeneralPopUpOptions optionTwo, UnityAction firstOptionCallback = null, UnityAction secondOptionCallback = null)
	{
		// Popup content goes through static GameData, so a second request before the popup reads
		// it overwrites the first message and options.
		GameData.generalPopUpData.message = message;
		GameData.generalPopUpData.firstOption = optionOne;
		GameData.generalPopUpData.secondOption = optionTwo;

		AssignRespectiveCallback (optionOne, firstOptionCallback);
		AssignRespectiveCallback (optionTwo, secondOptionCallback); 

		OpenGeneralPopUp ();
	}

	private void AssignRespectiveCallback (GeneralPopUpOptions option, UnityAction optionCallback)
	{
		switch (option) {
		case GeneralPopUpOptions.yes:
			{
				// Each call replaces the event with a fresh one, so listeners from an earlier
				// popup never fire again for this option.
				GameData.ConfirmYes = new UnityEvent ();

				if (optionCallback != null) {
					GameData.ConfirmYes.AddListener (optionCallback);
				}

				break;
			}

		case GeneralPopUpOptions.no:
			{
				GameData.ConfirmNo = new UnityEvent ();

				if (optionCallback != null) {
					GameData.ConfirmNo.AddListener (optionCallback);
				}
				break;
			}

		case GeneralPopUpOptions.ok:
			{
				GameData.ConfirmOk = new UnityEvent ();

				if (optionCallback != null) {
					GameData.ConfirmOk.AddListener (optionCallback);
				}
				break;
			}

		case GeneralPopUpOptions.cancel:
			{
				GameData.ConfirmCancel = new UnityEvent ();

				if (optionCallback != null) {
					GameData.ConfirmCancel.AddListener (optionCallback);
				}
				break;
			}

		case GeneralPopUpOptions.tryagain:
			{
				GameData.ConfirmTryAgain = new UnityEvent ();

				if (optionCallback != null) {
					GameData.ConfirmTryAgain.AddListener (optionCallback);
				}
				break;
			}

		case GeneralPopUpOptions.home:
			{
				GameData.ConfirmHome = new UnityEvent ();

				if (optionCallback != null) {
					GameData.ConfirmHome.AddListener (optionCallback);
				}
				break;
			}

		case GeneralPopUpOptions.none:
			{
				break;
			}
		}
	}

	private void OpenGeneralPopUp ()
	{
		// Calls OpenPopUpScreen directly rather than through the queue, so it skips the
		// serialization and does not set the in-progress flag.
		OpenPopUpScreen (SceneType.GeneralPopup, 0f);
	}

	#endregion

}
