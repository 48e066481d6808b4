/*
 * Runs the ball drop game: the player drops pooled balls onto a spinning board, each hole a ball
 * lands in reports a ticket result, and bonus balls are dropped automatically until their count
 * runs out. Start fetches the minor jackpot and mystery limits once, while a coroutine polls the
 * GarlaRio jackpot for as long as the object's coroutines run. The start and reset events move the
 * main camera to and from an upper view. Tries, pending bonus balls and the balls still in the
 * scene together decide when the drop button is enabled and when the last ball has landed. The
 * game over step reports the jackpot outcome and opens the won-ticket popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class BallDropScreenScript : TicketGameScreenScript
{
    [SerializeField]
    private Button m_dropButton;
    [SerializeField]
    private Image m_startButtonPanel;
    [SerializeField]
    private Text m_totalTicketsWonText;
    [SerializeField]
    private Text m_minorJackpotText, m_garlaRioJackpotText;
    [SerializeField]
    private Text m_bonusBallsText;
    [SerializeField]
    private Transform m_ballsParent, m_ballPositionBeforeDrop;
    [SerializeField]
    private GameObject m_ballPrefab;
    [SerializeField]
    private Transform m_rotatorTranform;
    [SerializeField]
    private Rigidbody m_rotatorRigidBody;
    /// <summary>
    /// Number of balls the player may drop in one game; it is also the starting value of
    /// m_totalBallsInGameplay.
    /// </summary>
    [SerializeField]
    private int m_numberOfTries;
    [SerializeField]
    private Text m_numberOfTriesText;
    [SerializeField]
    private Animator m_bonusBallBlinkAnimator, m_totalTicketsWonBlinkAnimator;
    [SerializeField]
    private Camera m_mainCamera, m_upperViewCamera;
    [SerializeField]
    private Animator m_upperViewCameraCanvasGroup;
    [SerializeField]
    private Transform m_cameraInitialTransform;
    [SerializeField]
    private float m_rotatorSpeed, m_transitionTime, m_ballDropForce;
    [SerializeField]
    private Vector3 m_gravity;
    [SerializeField]
    private Transform m_wonTicketsPopOutTransform, m_wonTicketsPopOutTransformParent;
    /// <summary>
    /// Seconds between the jackpot polls made by RequestMooJackPotValue.
    /// </summary>
    [SerializeField]
    private float m_garlaRioJackpotRefreshRate;
    [SerializeField]
    private Vector3 m_EulerAngleVelocity;

    /// <summary>
    /// m_totalBallsInGameplay is the number of balls expected to land (tries plus bonus balls added
    /// later); m_totalBallsInHoles counts landings, and IsLastBall compares the two.
    /// </summary>
    private int m_totalBallsInGameplay,m_totalBallsInHoles;
    private long m_totalTicketsWonValue;
    private int m_bonusBallsCount;
    /// <summary>
    /// Tries used in this game; bonus drops never add to it.
    /// </summary>
    private int m_numberOfGameSession;
    /// <summary>
    /// True while DropBonusBallsCoroutine runs; it lets DropBall ignore the tries limit and keeps
    /// IsLastBall false.
    /// </summary>
    private bool m_bonusBallDropProgressStatus=false;
    /// <summary>
    /// Global gravity saved in OnEnable so that OnDisable can put it back.
    /// </summary>
    private Vector3 m_initialGravity;

    Queue<long> m_currentTicketsWonValue;
    
    private BallDropResponse m_ballDropResponse;
    
    private GetGarlaRioJackpotResponse m_getGarlaRioJackpotResponse;
    private SetGarlaRioJackpotResponse m_setGarlaRioJackpotResponse;

    private int m_mysteryValueUpperLimit, m_mysteryValueLowerLimit, m_minorJackPotTicketsValue;

    private string m_getGarlaRioJackpotWebServiceURL, m_setGarlaRioJackpotWebServiceURL;
    private long m_garlaRioJackpotTicketsValue;
    private bool m_wonGarlaRioJackpot;
    private long m_mysteryValue;
    private string m_ticketsWonString;

    private Canvas m_helpScreenCanvas;
    /// <summary>
    /// Balls dropped but not yet reported by BallInHole; the drop button only comes back when this
    /// list is empty.
    /// </summary>
    private List<GameObject> m_ballsYetInScene;

    #region Mono Methods
    protected override void Awake()
    {
        base.Awake();
        // Initialization only reads serialized fields, so it can run before the fields below are
        // set.
        Initialization();
        m_bonusBallsCount = 0;
        m_bonusBallsText.text = m_bonusBallsCount.ToString();
        m_getGarlaRioJackpotWebServiceURL = "https://games.example/admin/api/get_garlario_jackpot_value";
        m_setGarlaRioJackpotWebServiceURL = "https://games.example/admin/api/set_garlario_jackpot_value";
        m_currentTicketsWonValue = new Queue<long>();
        m_ballsYetInScene = new List<GameObject>();
        // Polling starts at wake and never ends on its own; it stops only when Unity stops this
        // object's coroutines.
        StartCoroutine(RequestMooJackPotValue());
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        m_gameManager.ShowLoading("Loading");
        // The loading overlay stays up until TicketsDataReceived hides it.
        RequestTicketsData(TicketsDataReceived);
    }

    void AssignHelpScreenCanvas()
    {
        m_helpScreenCanvas = GameObject.FindWithTag("HelpScreenCanvas").GetComponent<Canvas>();
    }

    void TicketsDataReceived(string responseString)
    {
        m_gameManager.HideLoading();
        // The exact offline message is a sentinel that replaces JSON; any other text is parsed as
        // a BallDropResponse.
        if (!responseString.Equals("Internet not available. Try again later."))
        {
            m_ballDropResponse = JsonUtility.FromJson<BallDropResponse>(responseString);
            m_minorJackPotTicketsValue = m_ballDropResponse.MinorJackpot;
            // The n0 format gives a group-separated whole number under the current culture, e.g.
            // 25000 becomes 25,000.
            m_minorJackpotText.text = m_minorJackPotTicketsValue.ToString("n0");
            m_mysteryValueUpperLimit = m_ballDropResponse.MysteryValueUpperLimit;
            m_mysteryValueLowerLimit = m_ballDropResponse.MysteryValueLowerLimit;
        }
        else
        {
            m_gameManager.InternetNotAvailable();
        }
    }
    
    private IEnumerator RequestMooJackPotValue()
    {
        while (true)
        {
            // Each response arrives through GarlaRioJackPotValueUpdate; the next request goes out
            // after the wait whether or not the previous one has answered.
            m_gameManager.SendPostRequest(m_getGarlaRioJackpotWebServiceURL,GarlaRioJackPotValueUpdate);
            yield return new WaitForSeconds(m_garlaRioJackpotRefreshRate);
        }
    }

    void GarlaRioJackPotValueUpdate(string responseString)
    {
        if (!responseString.Equals("Internet not available. Try again later."))
        {
            m_getGarlaRioJackpotResponse = JsonUtility.FromJson<GetGarlaRioJackpotResponse>(responseString);
            // When the backend reports no jackpot details, m_garlaRioJackpotTicketsValue and the
            // shown text keep their last values.
            if (m_getGarlaRioJackpotResponse.is_jackpot_details_set == 1)
            {
                m_garlaRioJackpotTicketsValue = m_getGarlaRioJackpotResponse.garlario_jackpot_value;
                m_garlaRioJackpotText.text = m_garlaRioJackpotTicketsValue.ToString("n0");
            }
        }
    }

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        // Listeners are removed again in OnDisable, so a disabled screen does not react to start
        // or reset events.
        GameData.StartButtonPressed.AddListener(StartButtonPressed);
        GameData.ResetCurrentGame.AddListener(ResetGame);
        // Physics.gravity is global, so the current value is saved before it is overridden and
        // restored in OnDisable.
        m_initialGravity = Physics.gravity;
        Physics.gravity = m_gravity;
    }

    /// <summary>
    /// This function is called when the behaviour becomes disabled or inactive.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        GameData.StartButtonPressed.RemoveListener(StartButtonPressed);
        GameData.ResetCurrentGame.RemoveListener(ResetGame);
        Physics.gravity = m_initialGravity;
    }
    #endregion Mono Methods

    #region Private Methods
    void Initialization()
    {
        // The expected landings start at the number of tries; each bonus ball adds one later.
        m_totalBallsInGameplay = m_numberOfTries;
        m_totalTicketsWonValue = 0;
        m_totalBallsInHoles = 0;
        m_numberOfTriesText.text = m_numberOfTries.ToString();
        m_totalTicketsWonText.text = m_totalTicketsWonValue.ToString();
        m_wonGarlaRioJackpot = false;
        m_startButtonPanel.CrossFadeAlpha(1, 1f, false);
        m_startButtonPanel.raycastTarget = true;
        m_dropButton.interactable = true;
        m_bonusBallDropProgressStatus = false;
    }
    #endregion Private Methods

    #region Restricted Methods

    public void StartButtonPressed()
    { 
        m_startButtonPanel.CrossFadeAlpha(0, 1f, false);
        m_startButtonPanel.raycastTarget = false;
        // The session count is cleared before Initialization, so the tries text and the DropBall
        // limit start from the full number.
        m_numberOfGameSession = 0;
        Initialization();
        // The camera moves from the saved initial pose to the upper view; the upper camera takes
        // over only after the move ends.
        StartCoroutine(MoveCamera(m_cameraInitialTransform, m_upperViewCamera.transform, CameraTransition.Starting));
    }

    public void DropBall()
    {
        // The button is disabled for every drop; BallInHole turns it back on once all dropped
        // balls have landed.
        m_dropButton.interactable = false;
        // Example: with 5 tries and 3 used, 5 - 3 = 2 allows a drop; once all 5 are used, only a
        // running bonus drop gets through.
        if (m_numberOfTries - m_numberOfGameSession > 0 || m_bonusBallDropProgressStatus)
        {
            GameObject ball = BallPoolManager.m_ballPoolManagerInstance.GetObjectFromPool();
            ball.transform.SetParent(m_ballsParent);
            ball.transform.position = m_ballPositionBeforeDrop.position;
            ball.transform.rotation = m_ballPositionBeforeDrop.rotation;
            ball.transform.localScale = m_ballPositionBeforeDrop.localScale;
            ball.SetActive(true);
            Rigidbody ballRigidbody = ball.GetComponent<Rigidbody>();
            // A pooled ball may keep velocity from earlier use, so it is zeroed before the
            // downward impulse of m_ballDropForce.
            ballRigidbody.velocity = Vector3.zero;
            ballRigidbody.AddForce(Vector3.down * m_ballDropForce, ForceMode.Impulse);
            m_ballsYetInScene.Add(ball);
            // Bonus drops leave the tries count and its text unchanged.
            if (!m_bonusBallDropProgressStatus)
            {
                m_numberOfGameSession++;
                m_numberOfTriesText.text = (m_numberOfTries - m_numberOfGameSession).ToString();
            }
            if (m_numberOfGameSession == m_numberOfTries)
            {
                m_dropButton.interactable = false;
            }
        }
    }

    public void BallInHole(GameObject ball)
    {
        // The hole result is read from a HoleData component on the object passed in.
        BallDrop_TicketData ticket = ball.gameObject.GetComponent<HoleData>().GetHoleData();
        m_ballsYetInScene.Remove(ball);
        m_totalBallsInHoles++;
        // The button returns only when this was not the last ball, tries remain and no other
        // dropped ball is still in play.
        if(!IsLastBall() && m_numberOfTries - m_numberOfGameSession > 0 && m_ballsYetInScene.Count == 0)
        {
            m_dropButton.interactable = true;
        }

        // A bonus-ball result while bonus balls are pending keeps the button off, because the
        // coroutine drops those balls itself.
        if (ticket == BallDrop_TicketData.DropBonusBalls && m_bonusBallsCount > 0)
        {
            m_dropButton.interactable = false;
        }
        // Every landing shows a pop-out bubble, and its WinBubbleEventHandler receives the hole
        // result.
        SetPopOutPoolManager(ticket);
    }

    void SetPopOutPoolManager(BallDrop_TicketData ticketData)
    {
        GameObject ticketPopOut = TicketPopOutPoolManager.m_ticketPopOutPoolManager.GetObjectFromPool();
        ticketPopOut.transform.SetParent(m_wonTicketsPopOutTransformParent);
        ticketPopOut.transform.localPosition = m_wonTicketsPopOutTransform.localPosition;
        ticketPopOut.transform.localRotation = m_wonTicketsPopOutTransform.localRotation;
        ticketPopOut.transform.localScale = Vector3.one;
        ticketPopOut.SetActive(true);
        ticketPopOut.GetComponent<Animator>().SetTrigger("WonTickets");
        ticketPopOut.GetComponent<WinBubbleEventHandler>().WinBubbledPopped(ticketData);
    }

    public void ModifyBonusBalls(int modification)
    {
        // The change may be positive or negative; DropBonusBallsCoroutine passes -1 for each ball
        // it drops.
        m_bonusBallsCount += modification;
        m_bonusBallBlinkAnimator.SetTrigger("Blink");
        m_bonusBallsText.text = m_bonusBallsCount.ToString();
    }

    internal void DropBonusBalls()
    {
        StartCoroutine(DropBonusBallsCoroutine());
    }

    /// <summary>
    /// Drops one bonus ball every 3 seconds until the count reaches zero. Each drop is added to
    /// m_totalBallsInGameplay, so with 5 tries and 2 bonus balls IsLastBall needs 7 landings. The
    /// flag stays true until the loop ends, so landings in between never count as the last ball.
    /// </summary>
    public IEnumerator DropBonusBallsCoroutine()
    {
        m_bonusBallDropProgressStatus = true;
        while (m_bonusBallsCount > 0)
        {
            // The wait comes first, so the first bonus ball falls 3 seconds after the call.
            yield return new WaitForSeconds(3f);
            DropBall();
            AddInTotalBallsInGameplay(1);
            ModifyBonusBalls(-1);
        }
        m_bonusBallDropProgressStatus = false;
    }

    IEnumerator MoveCamera(Transform initialTransform, Transform finalTransform, CameraTransition cameraTransition)
    {
        // The canvas is looked up by tag on every move, so an object tagged HelpScreenCanvas must
        // exist.
        AssignHelpScreenCanvas();
        Vector3 initialPosition = initialTransform.position;
        Vector3 initialRotation = initialTransform.eulerAngles;

        Vector3 finalPosition = finalTransform.position;
        Vector3 finalRotation = finalTransform.eulerAngles;

        // When resetting, the upper view fades out over half a second and the main camera is
        // switched back on before it moves.
        if(cameraTransition == CameraTransition.Resetting)
        {
            m_upperViewCameraCanvasGroup.SetTrigger("Fade_out");
            yield return new WaitForSeconds(.5f);
            m_mainCamera.gameObject.SetActive(true);
            m_helpScreenCanvas.worldCamera = m_mainCamera;
            m_upperViewCamera.gameObject.SetActive(false);
        }
        

        // timer runs from 0 to 1 over m_transitionTime seconds; with 0.5 s at 60 frames a second
        // it gains about 0.033 per frame, so the move takes about 30 frames.
        float timer = 0;
        while (timer <= 1f)
        {
            m_mainCamera.transform.position = Vector3.Lerp(initialPosition, finalPosition, timer);
            m_mainCamera.transform.eulerAngles = Vector3.Lerp(initialRotation, finalRotation, timer);
            timer += Time.deltaTime / m_transitionTime;

            yield return new WaitForEndOfFrame();
        }
        // The loop ends once timer passes 1, so the pose is set exactly to the target afterwards.
        m_mainCamera.transform.position = finalPosition;
        m_mainCamera.transform.eulerAngles = finalRotation;
        // When starting, the upper camera takes over only after the main camera has reached the
        // upper view.
        if (cameraTransition == CameraTransition.Starting)
        {
            m_upperViewCamera.gameObject.SetActive(true);
            m_helpScreenCanvas.worldCamera = m_upperViewCamera;
            m_mainCamera.gameObject.SetActive(false);
            m_upperViewCameraCanvasGroup.SetTrigger("Fade_in");
        }
    }

    /// <summary>
    /// True only when every expected ball has landed and no bonus drop is running, e.g. 5 of 5
    /// landed with no bonus balls pending.
    /// </summary>
    public bool IsLastBall()
    {
        if (m_totalBallsInHoles == m_totalBallsInGameplay && !m_bonusBallDropProgressStatus)
        {
            return true;
        }
        return false;
    }

    public void GameOver()
    {
        // The jackpot outcome is sent before the won-ticket popup opens;
        // GameData.CurrentlyWonTickets carries the total to that popup.
        SetGarlaRioJackpotValueInBackend();
        GameData.CurrentlyWonTickets = m_totalTicketsWonValue;
        m_gameManager.PauseBackgroundAudio();
        m_gameManager.ChangeSFXAudio(Audio.Win, false, true, false);
        m_gameManager.OpenPopUpScreen(SceneType.WonTicket);
    }

    /// <summary>
    /// Posts wonGame as 1 or 0 from m_wonGarlaRioJackpot, which SetGarlaRioJackpotWonStatus sets
    /// and Initialization clears.
    /// </summary>
    private void SetGarlaRioJackpotValueInBackend()
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        if (m_wonGarlaRioJackpot)
        {
            postData.Add("wonGame","1");
        }
        else
        {
            postData.Add("wonGame", "0");
        }
        m_gameManager.SendPostRequest(m_setGarlaRioJackpotWebServiceURL, SetGarlaRioJackpotResponse, postData);
    }

    void SetGarlaRioJackpotResponse(string responseString)
    {
        if (!responseString.Equals("Internet not available. Try again later."))
        {
            m_setGarlaRioJackpotResponse = JsonUtility.FromJson<SetGarlaRioJackpotResponse>(responseString);
            // Success needs both is_jackpot_details_set equal to 1 and status "1"; anything else
            // reports a service failure.
            if (m_setGarlaRioJackpotResponse.is_jackpot_details_set == 1)
            {
                if (m_setGarlaRioJackpotResponse.status != "1")
                {
                    m_gameManager.ServicesFailedToLoad();
                }
            }
            else
            {
                m_gameManager.ServicesFailedToLoad();
            }
        }
        else
        {
            m_gameManager.InternetNotAvailable();
        }
    }

    void ResetGame()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.BalldropGameEnded);
        // Reverses the start transition, moving from the upper view back to the saved initial
        // pose.
        StartCoroutine(MoveCamera(m_upperViewCamera.transform, m_cameraInitialTransform, CameraTransition.Resetting));
    }

    /// <summary>
    /// This function is called every fixed framerate frame.
    /// </summary>
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the rotator turns
        // m_rotatorSpeed degrees per second about its own up axis.
        m_rotatorTranform.Rotate(Vector3.up * m_rotatorSpeed * Time.deltaTime);
    }

    #endregion Restricted Methods

    #region Public Methods

    public void HomeButtonPressed()
    {
        // GoToHome runs only if the player confirms.
        m_gameManager.CreateGeneralPopUp("Are you sure you want to quit the game? All the progress will be lost!", GeneralPopUpOptions.yes, GeneralPopUpOptions.no,GoToHome);
    }

    /// <summary>
    /// This function is used to notify the game screen that it should go to the home screen
    /// as the user exited the game.
    /// </summary>
    private void GoToHome()
    {
        // Leaving mid-game also reports the jackpot outcome before the scene changes.
        SetGarlaRioJackpotValueInBackend();
        m_gameManager.ChangeScene(SceneType.HomeScreen, 0.1f);
    }
    public int GetMinorJackPotTicketsValue()
    {
        return m_minorJackPotTicketsValue;
    }

    public int GetBonusBallsCount()
    {
        return m_bonusBallsCount;
    }

    public long GetGarlaRioJackpotTicketsValue()
    {
        return m_garlaRioJackpotTicketsValue;
    }

    public int GetMysteryValueUpperLimit()
    {
        return m_mysteryValueUpperLimit;
    }

    public int GetMysteryValueLowerLimit()
    {
        return m_mysteryValueLowerLimit;
    }

    public void SetGarlaRioJackpotWonStatus(bool status)
    {
        m_wonGarlaRioJackpot = status;
    }

    public bool GetbonusBallDropProgressStatus()
    {
        return m_bonusBallDropProgressStatus;
    }

    public void SetBonusBallDropProgressStatus(bool status)
    {
        m_bonusBallDropProgressStatus = status;
    }

    /// <summary>
    /// Called once per bonus ball so that IsLastBall waits for that ball too.
    /// </summary>
    public void AddInTotalBallsInGameplay(int addedBalls)
    {
        m_totalBallsInGameplay += addedBalls;
    }

    public void ModifyTicketsOnScoredBoard(long addedTickets)
    {
        // Adds to the running total, which GameOver copies into GameData.
        m_totalTicketsWonValue += addedTickets;
        m_totalTicketsWonBlinkAnimator.SetTrigger("Blink");
        m_totalTicketsWonText.text = m_totalTicketsWonValue.ToString("n0");
    }

    #endregion Public Methods
}
