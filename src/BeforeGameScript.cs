using UnityEngine;

/// <summary>
/// BeforeGameScript script goes on the before game screen, which opens when the hand click coin starts appearing. It takes care of the pop up options.
/// </summary>
public class BeforeGameScript : PopUpScript
{
    [SerializeField]
    private RectTransform m_coinsHUD;//the hud containing the coin information

    [SerializeField]
    private Animator m_canvasGroupAnimator;//the animantor that fades the screen in and out

    [SerializeField]
    private GameObject m_ticketsHUD; //The extra hud for the games that have tickets - Set Active
    #region MonoBehaviour

    /// <summary>
    /// Gets called before Start. Set's the required variables
    /// </summary>
    protected override void Awake()
    {
        // The fade in must run after the base setup, because the base class supplies
        // m_gameManager.
        base.Awake();
        SetInitialData();
        SetTicketsHUDVisibility();
    }

    /// <summary>
    /// Gets called everytime the gameobject is enabled. Subscribes to the events
    /// </summary>
    private void OnEnable()
    {
        // Listeners attach on enable and detach on disable, so a hidden overlay never fades on
        // these events.
        GameData.ResetCurrentGame.AddListener(ResetScript);
        GameData.StartButtonPressed.AddListener(GameStart);
    }

    /// <summary>
    /// Gets called everytime the gameobject is disabled. Unscribes to the events.
    /// </summary>
    private void OnDisable()
    {
        GameData.ResetCurrentGame.RemoveListener(ResetScript);
        GameData.StartButtonPressed.RemoveListener(GameStart);
    }
    #endregion

    /// <summary>
    /// Sets the initial data for the scene.
    /// </summary>
    void SetInitialData()
    {
        m_canvasGroupAnimator.SetTrigger("Fade_in");
    }

    /// <summary>
    /// Sets the visibility of the tickets hud, depending on the game.
    /// </summary>
    void SetTicketsHUDVisibility()
    {
        // Game.None and unlisted games leave the HUD in its scene state.
        switch (m_gameManager.GetCurrentGame())
        {
            case Game.None:

                break;

            case Game.Stacker:
            case Game.KeyMaster:
            case Game.Claw:
            case Game.Claw2d:
                m_ticketsHUD.SetActive(false);
                break;

            case Game.BigBassWheel:
            case Game.BallDrop:
            case Game.TicketClaw:
                m_ticketsHUD.SetActive(true);
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// Open the coin purchase screen.
    /// </summary>
    public void OpenCoinPurchase()
    {
        // Records where to come back to after the purchase screen closes.
        GameData.PreviousSceneToCoinPurchase = SceneType.BeforeGame;
        m_gameManager.SendAnalyticsData(AnalyticsEventType.CoinPurchaseOpenedFromGame);
        m_gameManager.OpenPopUpScreen(SceneType.CoinPurchaseScreen);
    }

    /// <summary>
    /// Confirmation for going home.
    /// </summary>
    public void HomeButtonPressed()
    {
        // GoToHome runs only if the player confirms.
        m_gameManager.CreateGeneralPopUp("Are you sure you want to quit the game? All the progress will be lost!", GeneralPopUpOptions.yes, GeneralPopUpOptions.no, GoToHome);
    }

    /// <summary>
    /// Reset the scene and change the scene variables. Go to home screen.
    /// </summary>
    void GoToHome()
    {
        // Unpauses the background audio one frame later rather than right away.
        MonobehaviourExtended.WaitAndCall(this, Time.deltaTime, () => m_gameManager.UnpauseBackgroundAudio());

        switch (m_gameManager.GetCurrentGame())
        {
            case Game.None:

                break;

            case Game.Stacker:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.StackerToHome);
                break;

            case Game.KeyMaster:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.KeyMasterToHome);
                break;
            case Game.BigBassWheel:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.BigCowWheelToHome);
                break;
            case Game.BallDrop:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.BalldropToHome);
                break;
            case Game.Claw:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.PrizeClawToHome);
                break;
            case Game.Claw2d:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.Claw2dToHome);
                break;
            case Game.TicketClaw:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.TicketClawToHome);
                break;
            default:

                break;
        }
        // Every case above only sends analytics; the scene change runs for all games.
        m_gameManager.ChangeScene(SceneType.HomeScreen, 0.1f);
    }

    /// <summary>
    /// Closes the before game pop up screen.
    /// </summary>
    void UnloadScene()
    {
        PopUpClosed();
        m_gameManager.ClosePopUpScreen(SceneType.BeforeGame);
    }

    /// <summary>
    /// When Start button is pressed. Before game screen should fade.
    /// </summary>
    void GameStart()
    {
         m_canvasGroupAnimator.SetTrigger("Fade_out");
    }

    /// <summary>
    /// Resets the scene
    /// </summary>
    public void ResetScript()
    {
        // A reset replays the fade in used on first open.
        SetInitialData();
    }
}
