/*
 * Stacker prize game screen that handles start, win, loss and reset around StackerGameLogic. Start
 * presses go to the game logic. A minor or major win plays the win sound, lights the animator with
 * the matching trigger, and opens the victory popup after 2 seconds. A loss stops pending
 * coroutines and opens the lost screen after 1.5 seconds. A game reset logs the end of the game
 * and turns the lights off again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StackerScript : PrizeGameScreenScript
{
    [SerializeField] private StackerGameLogic m_stackerGameLogic;
    [SerializeField] private Animator m_lightAnimator;

    protected override void Awake()
    {
        base.Awake();

        // The light animator starts disabled and is enabled only while a win is being shown.
        InitializeScript();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // These are added in addition to the base class listeners and removed in OnDisable, so
        // each event reaches this script once.
        GameData.StartButtonPressed.AddListener(StartGame);
        GameData.ResetCurrentGame.AddListener(ResetScript);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        GameData.StartButtonPressed.RemoveListener(StartGame);
        GameData.ResetCurrentGame.RemoveListener(ResetScript);
    }

    void InitializeScript()
    {
        m_lightAnimator.enabled = false;
    }

    public void StartGame()
    {
        m_stackerGameLogic.StartGame();
    }

    /// <summary>
    /// Only the minor win pauses the background audio before the win sound.
    /// </summary>
    public void WonMinorPrize()
    {
        m_gameManager.PauseBackgroundAudio();
        m_gameManager.ChangeSFXAudio(Audio.Win, false, true);

        m_lightAnimator.enabled = true;

        m_lightAnimator.SetTrigger("Minor");

        StartCoroutine(OpenVictoryPopUp(VictoryScreenType.StackerWinMinorPrize));
    }

    public void WonMajorPrize()
    {
        m_gameManager.ChangeSFXAudio(Audio.Win, false, true);

        m_lightAnimator.enabled = true;

        m_lightAnimator.SetTrigger("Major");

        StartCoroutine(OpenVictoryPopUp(VictoryScreenType.StackerSelectMajorPrize));
    }

    /// <summary>
    /// GameData.VictoryScreenType is set before the popup opens, so the victory scene can read
    /// which case to show.
    /// </summary>
    IEnumerator OpenVictoryPopUp(VictoryScreenType victoryScreenType)
    {
        yield return new WaitForSeconds(2f);

        m_lightAnimator.enabled = false;

        GameData.VictoryScreenType = victoryScreenType;
        if (victoryScreenType == VictoryScreenType.StackerSelectMajorPrize)
        {
            StopAllCoroutines();
        }
        m_gameManager.OpenPopUpScreen(SceneType.Victory);
    }

    /// <summary>
    /// Stopping coroutines first cancels any victory popup still waiting to open.
    /// </summary>
    public void GameOver(bool timeout)
    {
        StopAllCoroutines();
        StartCoroutine(OpenGeneralPopUp(timeout));
    }

    IEnumerator OpenGeneralPopUp(bool timeout)
    {
        yield return new WaitForSeconds(1.5f);

        // The message depends on whether the loss came from a timeout: a timeout gets the time-out
        // text, any other loss gets the lost text.
        if (!timeout)
        {
            GameData.LostMessage = "Oops! You lost. Better luck next time!";
        }
        else
        {
            GameData.LostMessage = "Oops! Time Out. Try faster next time!";
        }

        m_gameManager.PauseBackgroundAudio();
        m_gameManager.ChangeSFXAudio(Audio.Lose, false, true);
        m_gameManager.OpenPopUpScreen(SceneType.LostScreen);
    }

    /// <summary>
    /// Runs on GameData.ResetCurrentGame. It sends the game-ended event and turns the light
    /// animator off.
    /// </summary>
    public void ResetScript()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.StackerGameEnded);

        InitializeScript();
    }
}
