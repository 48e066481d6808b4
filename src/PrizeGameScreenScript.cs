/*
 * Base for prize games. It sets the shared GameData panel settings and then opens the help and
 * prize popups before the normal screen start. It also tracks whether a prize was won in the
 * current round. The flag is cleared on Awake and again whenever GameData.ResetCurrentGame fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeGameScreenScript : GameScreenScript
{
    protected bool m_wonPrize;

    /// <summary>
    /// Panels are opened before base.Start runs, so the popups are already requested when the base
    /// start logic runs.
    /// </summary>
    protected override void Start()
    {
        OpenPrizesPanel();

        base.Start();
    }

    protected override void Awake()
    {
        base.Awake();

        Initialization();
    }

    void Initialization()
    {
        m_wonPrize = false;
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps exactly one listener while enabled, so
    /// a re-enable does not add a second reset call.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        GameData.ResetCurrentGame.AddListener(Initialization);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        GameData.ResetCurrentGame.RemoveListener(Initialization);
    }

    public override void WonPrize(GameObject prizeGameObject)
    {
        m_wonPrize = true;
    }

    public override void EndGame()
    {
    }

    public override void WonGame()
    {
    }

    /// <summary>
    /// The GameData panel values must be set before the popups open, because the panel scripts read
    /// them in their own Awake. The tips panel starts open only on the first gameplay; the prizes
    /// panel always starts open.
    /// </summary>
    protected void OpenPrizesPanel()
    {
        GameData.tipsPanelType = PanelType.Left;

        if (m_gameManager.GetFirstGameplayStatus())
        {
            GameData.initialTipsPanelState = PanelState.Open;
        }
        else
        {
            GameData.initialTipsPanelState = PanelState.Closed;
        }

        GameData.prizesPanelType = PanelType.Right;

        GameData.initialPrizesPanelState = PanelState.Open;

        m_gameManager.OpenPopUpScreen(SceneType.HelpScreens);

        m_gameManager.OpenPopUpScreen(SceneType.GamePrizes);

        // The play button is made interactable through WaitAndCall with a 2.5 second argument,
        // after the popups have been requested.
        this.WaitAndCall(2.5f, () => { m_playButton.interactable = true; });
    }
}
