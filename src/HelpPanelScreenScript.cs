/*
 * Runs the help and tips panel on top of PanelScreenScript. Awake sets up the panel from GameData
 * tips settings and, on a first play, turns off prize interactivity. Start finds the play and skip
 * buttons by tag and wires them; on later plays it sends the skip button down at once. Pressing
 * either button clears the first-gameplay status, sends both buttons down, disables them, opens
 * the prizes view with its scroll snap and pagination set up, and turns prize interactivity back
 * on. OnEnable and OnDisable add and remove these listeners together with the open and close
 * analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

//The implementation of info panel screen
public class HelpPanelScreenScript : PanelScreenScript
{
    //Special PanelTypes like Help, NewYearsEveEnd will have special functions to implement
    private void Start()
    {
        // The buttons are found by tag, so both tags must exist in the scene when Start runs; each
        // animator comes from its button's parent object.
        m_playButton = GameObject.FindWithTag("PlayButtonInTipsScreen").GetComponent<Button>();
        m_skipButton = GameObject.FindWithTag("SkipButtonInTipsScreen").GetComponent<Button>();
        // OnEnable runs before the first Start, when the buttons are not yet found, so this flag
        // stops it from wiring them until Start has done so once.
        m_buttonsInTipsScreenInitialized = true;
        m_playButton.onClick.AddListener(PlayButtonInTipsScreenPressed);
        // Skip shares the play handler and also sends the skip analytic.
        m_skipButton.onClick.AddListener(PlayButtonInTipsScreenPressed);
        m_skipButton.onClick.AddListener(InstructionsScreenSkippedAnalyticsEvent);
        m_skipButtonAnimator = m_skipButton.gameObject.transform.parent.GetComponent<Animator>();
        m_playButtonAnimator = m_playButton.gameObject.transform.parent.GetComponent<Animator>();
        if (!IsFirstGamePlay())
        {
            m_skipButtonAnimator.SetTrigger("Down");
        }
    }
    protected override void Awake()
    {
        base.Awake();
        // The panel type and initial state come from GameData; the four flags are passed as true,
        // false, true, true in the base method's parameter order.
        InitializePanel(GameData.tipsPanelType, GameData.initialTipsPanelState, true, false, true, true);
        if (IsFirstGamePlay())
        {
            SwitchPrizeInteractivity(false);
        }
    }
    protected override void InitializePanel(PanelType panelType, PanelState initialState, bool panelOpenOnFirstGameplay, bool panelOpenOnResetGame, bool panelButtonsStateAtStart, bool panelButtonStatusAtReset)
    {
        base.InitializePanel(panelType, initialState, panelOpenOnFirstGameplay, panelOpenOnResetGame, panelButtonsStateAtStart, panelButtonStatusAtReset);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (m_buttonsInTipsScreenInitialized)
        {
            m_playButton.onClick.AddListener(PlayButtonInTipsScreenPressed);
            m_skipButton.onClick.AddListener(PlayButtonInTipsScreenPressed);
            m_skipButton.onClick.AddListener(InstructionsScreenSkippedAnalyticsEvent);
        }
        m_openButton.onClick.AddListener(SendHelpScreenOpenedAnalyticEvent);
        m_closeButton.onClick.AddListener(SendHelpScreenClosedAnalyticEvent);
    }
    protected override void OnDisable()
    {
        // Each removal matches a listener added in OnEnable or Start.
        m_playButton.onClick.RemoveListener(PlayButtonInTipsScreenPressed);
        m_skipButton.onClick.RemoveListener(PlayButtonInTipsScreenPressed);
        m_skipButton.onClick.RemoveListener(InstructionsScreenSkippedAnalyticsEvent);
        m_openButton.onClick.RemoveListener(SendHelpScreenOpenedAnalyticEvent);
        m_closeButton.onClick.RemoveListener(SendHelpScreenClosedAnalyticEvent);
    }
    //Local variables
    private Button m_playButton;
    private Button m_skipButton;
    private bool m_buttonsInTipsScreenInitialized = false;
    private HorizontalScrollSnap m_horizontalScrollSnap;
    private PaginationManager m_paginationManager;
    private Animator m_skipButtonAnimator;
    private Animator m_playButtonAnimator;
    public bool IsFirstGamePlay()
    {
        // The first-gameplay status is kept by the game manager, not by this panel.
        return m_gameManager.GetFirstGameplayStatus();
    }
    public void SetFirstGameplayStatus(bool state)
    {
        m_gameManager.SetFirstGameplayStatus(state);
    }
    public override void PrizesButtonClicked()
    {
        base.PrizesButtonClicked();
        // The scroll snap and pagination are looked up on first use and then cached; each prizes
        // open initialises both again.
        if (!m_horizontalScrollSnap)
        {
            m_horizontalScrollSnap = FindObjectOfType<HorizontalScrollSnap>();
        }
        m_horizontalScrollSnap.Initialization();
        if (!m_paginationManager)
        {
            m_paginationManager = FindObjectOfType<PaginationManager>();
        }
        m_paginationManager.Initialization();
    }

    public void PlayButtonInTipsScreenPressed()
    {
        SetFirstGameplayStatus(false);
        m_skipButtonAnimator.SetTrigger("Down");
        m_playButtonAnimator.SetTrigger("Down");
        // Both buttons are disabled together, so neither can start this sequence again until
        // something enables them.
        m_playButton.interactable = m_skipButton.interactable = false;
        PrizesButtonClicked();
        SwitchPrizeInteractivity(true);
    }

    public void InstructionsScreenSkippedAnalyticsEvent()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.InstructionsScreenSkipped);
    }

    private void SendHelpScreenOpenedAnalyticEvent()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.InstructionsScreenOpened);
    }
    private void SendHelpScreenClosedAnalyticEvent()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.InstructionsScreenClosed);
    }
}
