/*
 * Gives game screens a shared start-of-game flow. Awake finds the GameManager and makes the play
 * button's object active, and Start opens the BeforeGame pop-up. Pressing play posts a start
 * request naming the current game; GameStartedResposne parses the reply into StartGameResponse and
 * either reports a problem through the game manager or hides the play button, sends a game-started
 * analytic, stores any opportunity list and runs ModifyUIElements. That coroutine writes the new
 * coin balance, waits one second, hides loading and raises GameData.StartButtonPressed. A
 * ResetCurrentGame event makes the play button active again, and subclasses fill in WonPrize,
 * EndGame and WonGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

//This class would provide all the common functionality for game screens
public class StartGameResponse
{
    /// <summary>
    /// The handler treats the three flag fields as set only when they equal "1"; Balance is written
    /// to the coin count exactly as received.
    /// </summary>
    public string uniqueIDExists;
    public string Balance;
    public string InsufficientBalance;
    public string[] opportunity;
    public string Status;
}
public class GameScreenScript : ScreenScript
{
    protected GameManager m_gameManager;
    //All buttons and UI elements
    [SerializeField] protected Button m_playButton;
    protected string m_startGameWebServicesURL;
    protected StartGameResponse m_startGameResponse;
    protected virtual void Awake()
    {
        //Initializing
        m_playButton.interactable = false;
        m_gameManager = FindObjectOfType<GameManager>();
        m_startGameWebServicesURL = "https://game-services.example/admin/api/start_a_game";
        Initialization();
    }
    protected virtual void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a disabled screen does not react to
        // resets.
        GameData.ResetCurrentGame.AddListener(ResetScript);
    }
    protected virtual void OnDisable()
    {
        GameData.ResetCurrentGame.RemoveListener(ResetScript);
    }
    private void Initialization()
    {
        SwitchStartButtonInteractivity(true);
    }
    protected virtual void Start()
    {
        m_gameManager.OpenPopUpScreen(SceneType.BeforeGame, 0f);
    }
    public void PlayButtonPressed()
    {
        CallStartGameRequest();
    }
    private void CallStartGameRequest()
    {
        m_gameManager.ShowLoading("Processing");
        StartCoroutine(StartRequestCoroutine());
    }
    IEnumerator StartRequestCoroutine()
    {
        Dictionary<string, string> startGameRequestHeader = new Dictionary<string, string>();
        // Form fields of the POST: a coins value of -1 and the current game's enum name.
        startGameRequestHeader.Add("coins", (-1).ToString());
        startGameRequestHeader.Add("gameName", m_gameManager.GetCurrentGame().ToString());
        m_gameManager.SendPostRequest(m_startGameWebServicesURL, GameStartedResposne, startGameRequestHeader);
        // The coroutine only sends the request and waits a frame; the reply arrives later through
        // GameStartedResposne.
        yield return new WaitForEndOfFrame();
    }
    protected void GameStartedResposne(string responseString)
    {
        try
        {
            // If the object test fails or the reply is the no-internet text, the else branch
            // reports no internet.
            if (this.gameObject && !responseString.Equals("Internet not available. Try again later."))
            {
                m_startGameResponse = JsonUtility.FromJson<StartGameResponse>(responseString);
                // Checked in order: account exists, then balance, then status; the game starts
                // only when uniqueIDExists is "1", InsufficientBalance is not "1" and Status is
                // "1". Any exception raised while parsing or checking is caught below and reported
                // as a services failure.
                if (m_startGameResponse.uniqueIDExists.Equals("1"))
                {
                    if (m_startGameResponse.InsufficientBalance.Equals("1"))
                    {
                        m_gameManager.InsufficientCoinBalance();
                        m_gameManager.HideLoading();

                    }
                    else
                    {
                        if (m_startGameResponse.Status.Equals("1"))
                        {
                            SwitchStartButtonInteractivity(false);
                            SendStartGameAnalytics();
                            // A null opportunity leaves whatever GameData already held.
                            if (m_startGameResponse.opportunity != null)
                            {
                                GameData.CurrentGameOpportunity = m_startGameResponse.opportunity;
                            }
                            StartCoroutine(ModifyUIElements());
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
                m_gameManager.InternetNotAvailable();
            }
        }
        catch (Exception exception)
        {
            Debug.LogException(exception);
            m_gameManager.ServicesFailedToLoad();
        }
    }

    private void SendStartGameAnalytics()
    {
        // Game.None and unlisted values send nothing, and BigBassWheel reports under the
        // BigCowWheel event.
        switch (m_gameManager.GetCurrentGame())
        {
            case Game.None:
                break;
            case Game.Stacker:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.StackerGameStarted);
                break;
            case Game.KeyMaster:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.KeyMasterGameStarted);
                break;
            case Game.BigBassWheel:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.BigCowWheelGameStarted);
                break;
            case Game.BallDrop:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.BalldropGameStarted);
                break;
            case Game.Claw:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.PrizeClawGameStarted);
                break;
            case Game.Claw2d:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.Claw2dGameStarted);
                break;
            case Game.TicketClaw:
                m_gameManager.SendAnalyticsData(AnalyticsEventType.TicketClawGameStarted);
                break;
            default:
                break;
        }
    }

    public IEnumerator ModifyUIElements()
    {
        // The new coin count is written before the one-second wait; StartButtonPressed listeners
        // run only after that wait, once loading is hidden.
        m_gameManager.SetIndividualPlayerData(PlayerDataType.CoinCount, m_startGameResponse.Balance);
        yield return new WaitForSeconds(1f);
        m_gameManager.HideLoading();
        GameData.StartButtonPressed.Invoke();
    }
    private void SwitchStartButtonInteractivity(bool switchState)
    {
        // Without an assigned button only an error is logged and nothing is toggled.
        if (m_playButton)
        {
            m_playButton.gameObject.SetActive(switchState);
        }
        else
        {
            Debug.LogError("Assign play button to Play Button Canvas in the local manager");
        }
    }
    //To define to any extended classes
    public virtual void WonPrize(GameObject prizeGameObject) { }
    //To define to any extended classes
    public virtual void EndGame() { }
    //To define to any extended classes
    public virtual void WonGame() { }
    //Event based methods
    private void ResetScript()
    {
        // A reset makes the play button active again, as Awake does.
        Initialization();
    }
}
