/*
 * Runs the KeyMaster prize game screen. On wake it writes the prize panel settings into GameData,
 * switches the background audio and fades in an input blocker. When the shared start event fires,
 * it fills three rows of prize slots from the current prize data, which happens only the first
 * time, and then fades the blocker out. The reset event sends an analytics event and brings the
 * blocker back. WonGame and GameOver each pause the background audio, play a one-shot sound and
 * open the victory or lost popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class KeyMasterScript : PrizeGameScreenScript
{
    [SerializeField]
    private Animator m_inputBlockerAnimator;
    [SerializeField]
    private CanvasGroup m_inputBlockerCanvasGroup;
    [SerializeField]
    private List<PrizeGroupData> m_upperPrizes, m_middlePrizes, m_lowerPrizes;
    /// <summary>
    /// Keeps AssignPrizeImages to a single run, so a replay after a reset reuses the images already
    /// given to the slots.
    /// </summary>
    private bool m_prizesAssigned;

    protected override void Awake()
    {
        // The GameData panel settings are written before base.Awake, so they are already set when
        // the base setup runs.
        SetRequiredGameData();
        m_prizesAssigned = false;
        base.Awake();
        m_gameManager.ChangeBackgroundAudio(Audio.KeyMaster);
        InitializeScript();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Added here and removed in OnDisable, so a disabled screen does not react to start or
        // reset events.
        GameData.StartButtonPressed.AddListener(StartGame);
        GameData.ResetCurrentGame.AddListener(ResetScript);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameData.StartButtonPressed.RemoveListener(StartGame);
        GameData.ResetCurrentGame.RemoveListener(ResetScript);
    }

    //initializes the script and activates the input blocker preventing interaction until user clicks the start button
    private void InitializeScript()
    {
        m_inputBlockerAnimator.SetTrigger("Fade_in");
        //make the input blocker interactable so the user can't instantly interact with the animations
        m_inputBlockerCanvasGroup.interactable = true;
    }

    private void SetRequiredGameData()
    {
        GameData.prizesPanelType = PanelType.Right;
        GameData.initialPrizesPanelState = PanelState.Open;
    }

    //when the user pressed start button, start game
    private void StartGame()
    {
        if (!m_prizesAssigned)
        {
            AssignPrizeImages();
            m_prizesAssigned = true;
        }

        // The blocker stops taking interaction as its fade-out begins, which lets the game
        // underneath take input.
        m_inputBlockerCanvasGroup.interactable = false;
        m_inputBlockerAnimator.SetTrigger("Fade_out");
    }

    private void AssignPrizeImages()
    {
        int counter = 0;
        // Each row indexes its serialized list with a running counter, so each list needs at least
        // as many entries as the matching row in CurrentPrizesData. For example, 4 upper prize
        // groups fill m_upperPrizes[0] through m_upperPrizes[3].
        foreach (PrizeGroups upPrizeGroup in GameData.CurrentPrizesData.UpperPrizes)
        {
            m_upperPrizes[counter].ImageLoaded(upPrizeGroup);
            counter++;
        }

        counter = 0;
        foreach (PrizeGroups middlePrizeGroup in GameData.CurrentPrizesData.MiddlePrizes)
        {
            m_middlePrizes[counter].ImageLoaded(middlePrizeGroup);
            counter++;
        }

        counter = 0;
        foreach (PrizeGroups lowerPrizeGroup in GameData.CurrentPrizesData.LowerPrizes)
        {
            m_lowerPrizes[counter].ImageLoaded(lowerPrizeGroup);
            counter++;
        }
    }

    //when the game is reset, the script needs to be set for replay
    private void ResetScript()
    {
        // The end-of-game analytics event is sent on reset, before the blocker is faded back in
        // for the next round.
        m_gameManager.SendAnalyticsData(AnalyticsEventType.KeyMasterGameEnded);
        InitializeScript();
    }

    public override void WonGame()
    {
        m_gameManager.PauseBackgroundAudio();
        m_gameManager.ChangeSFXAudio(Audio.Win, false, true, false);

        //game won, open the victory screen
        GameData.VictoryScreenType = VictoryScreenType.SingularOptionClaimAnyPrize;
        m_gameManager.OpenPopUpScreen(SceneType.Victory, 0f);
    }

    public void GameOver()
    {
        GameData.LostMessage = "Oops! You lost. Better luck next time!";
        m_gameManager.PauseBackgroundAudio();
        m_gameManager.ChangeSFXAudio(Audio.Lose, false, true, false);
        m_gameManager.OpenPopUpScreen(SceneType.LostScreen, 0f);
    }
}
