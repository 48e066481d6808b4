/*
 * Prize side panel. At Awake it reads the side and initial state that
 * PrizeGameScreenScript.OpenPrizesPanel stored in GameData, then hands them to the base panel with
 * fixed open and button flags. Taps on the panel's open and close buttons each send their own
 * analytics event. The listeners are added on enable and removed on disable, so each tap sends
 * exactly one event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizePanelScreenScript : PanelScreenScript
{
    protected override void Awake()
    {
        base.Awake();

        // The flags passed are: open on first gameplay, open on reset, buttons enabled at start,
        // and button status false at reset.
        InitializePanel(GameData.prizesPanelType, GameData.initialPrizesPanelState, true, true, true, false);
    }

    /// <summary>
    /// Forwards to the base unchanged, so the panel behaves like any other panel.
    /// </summary>
    protected override void InitializePanel(PanelType panelType, PanelState initialState, bool panelOpenOnFirstGamePlay, bool panelOpenOnResetGame, bool panelButtonsStateAtStart, bool panelButtonStatusAtReset)
    {
        base.InitializePanel(panelType, initialState, panelOpenOnFirstGamePlay, panelOpenOnResetGame, panelButtonsStateAtStart, panelButtonStatusAtReset);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        m_openButton.onClick.AddListener(SendPrizePanelOpenedAnalyticEvent);
        m_closeButton.onClick.AddListener(SendPrizePanelClosedAnalyticEvent);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        m_openButton.onClick.RemoveListener(SendPrizePanelOpenedAnalyticEvent);
        m_closeButton.onClick.RemoveListener(SendPrizePanelClosedAnalyticEvent);
    }

    void SendPrizePanelOpenedAnalyticEvent()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.GamePrizePanelOpened);
    }

    void SendPrizePanelClosedAnalyticEvent()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.GamePrizePanelClosed);
    }
}
