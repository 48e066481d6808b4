using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script that handles the game for the big bass wheel game.
/// </summary>
public class BigBassWheelScript : TicketGameScreenScript
{
    [SerializeField]
    private Slider m_powerSlider; // The slider which tells the power of the spin

    [SerializeField]
    private float m_maxSpeed; //The max speed to spin the wheel

    [SerializeField]
    private float m_minSpeed; //The min speed to spin the wheel

    [SerializeField]
    private int m_maxTurns; //The max number of turns the wheel will spin

    [SerializeField]
    private int m_minTurns; //The min number of turns the wheel will spin

    [SerializeField]
    private Transform m_wheelTransform; //The wheel whose orientaion is to be changed

    [SerializeField]
    private Text m_ticketScoreText; //This text tells the current balance tickets the player has.

    [SerializeField]
    private Image m_startButtonPanel; //this panel fades away when start button is pressed.

    [SerializeField]
    private Button m_spinButton; // The button that spins the wheel.

    [SerializeField]
    private TicketSlotData[] m_ticketsSlotData;//This array holds the information about tickets and their corresponding angles

    [SerializeField]
    private ResetCountData[] m_resetCountData;//This array holds the information about tickets and their corresponding total counts

    private SpinWinTicketType m_winningTicketType;//This variable holds the information of the type of ticket won.
    private int m_ticketsWon; //This variable holds the information about the number of tickets won.

    //the animation for the power slider.
    private Coroutine m_animatePowerSliderCoroutine;
    private float m_speed; //the speed of the wheel at a particular instance.
    private int m_numberOfTurns; //the number of turns that the wheel is going to take
    private Vector3 m_initialRotation; //the initial rotation of the wheel
    private Vector3 m_currentRotation; //the rotation of the wheel at a particular instance.
    private bool m_AnimatePowerSlider; //whether to animate the power slider
    private bool m_PowerSliderGoRight; //whether the power slider is going right
    private SpinWinTicketType[] m_TotalSpinWinTicketTypes;
    private SpinWinTicketType[] m_SpinWinTicketArray; //An array which holds all the types of tickets that the player can win in the game.
    private Dictionary<string, int> m_ProbablityMapping; //A dictionary whose 'Key' is the string of the enum 'SpinWinTicketType'
    //and 'Value' is the number of tickets remaining of that type.

    private float m_finalWheelAngle; //The final angle where the wheel will stop.

    private Animator m_powerSliderCanvasGroupAnimator; //The animator of the power slider which fades the slider in and out.

    #region MonoBehaviour
    /// <summary>
    /// Called at the very first. Sets the references of the variables.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        //set the power slider canvad group animator
        m_powerSliderCanvasGroupAnimator = m_powerSlider.GetComponent<Animator>();
    }

    /// <summary>
    /// Called after Awake. Sets the data of the variables. Sets the wheel orientation and speed.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        print("Starting");
        m_gameManager.ShowLoading("Loading");
        m_initialRotation = m_wheelTransform.localRotation.eulerAngles;
        m_currentRotation = Vector3.zero;
        m_speed = 0;
        m_powerSliderCanvasGroupAnimator.SetTrigger("Fade_out");
        m_AnimatePowerSlider = true;
        m_PowerSliderGoRight = true;

        m_SpinWinTicketArray = new SpinWinTicketType[13];
        m_TotalSpinWinTicketTypes = new SpinWinTicketType[13];
        // Defaults to true, so a device with no stored flag refills the pools once before the flag
        // is cleared.
        bool DoesUpdatedBuildRequireReset = PlayerPrefsX.GetBool("UpdatedBuild", true);
        SetSpinWinTicketsArray();
        // The totals written just after this check become the reference that HasResetCountChanged
        // compares against on the next start.
        if (DoesUpdatedBuildRequireReset == true || HasResetCountChanged() == true)
        {
            print("I am reaching here");
            ResetRemainingCount();
            PlayerPrefsX.SetBool("UpdatedBuild", false);
        }

        // Runs after the check above so that the next start sees the current reset counts.
        SetTotalResetCountInPlayerPrefs();
        m_ProbablityMapping = new Dictionary<string, int>();
        SetProbablityArray();
        CheckFirstInstall();
        //seed the random number generator with something unique
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);

        Initialization();
        m_gameManager.HideLoading();
    }

    private void SetTotalResetCountInPlayerPrefs()
    {
        foreach (SpinWinTicketType item in m_TotalSpinWinTicketTypes)
        {
            PlayerPrefs.SetInt("BigBassWheelTotal_" + item.ToString(), GetResetTicketCount(item));
        }
    }
    /// <summary>
    /// Initializes the game for the first time.
    /// </summary>
    private void Initialization()
    {
        // Shows the start panel and makes it block input again until Start is pressed.
        m_startButtonPanel.CrossFadeAlpha(1f, 1f, false);
        m_startButtonPanel.raycastTarget = true;
        // The spin button stays disabled until StartGame, so the coroutine handle is set before
        // SpinWheelPressed can stop it.
        m_spinButton.interactable = false;
        m_ticketsWon = 0;
        m_ticketScoreText.text = m_ticketsWon.ToString();
        m_powerSliderCanvasGroupAnimator.SetTrigger("Fade_out");
    }

    /// <summary>
    /// Registers events.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        GameData.StartButtonPressed.AddListener(StartButtonPressed);
        GameData.ResetCurrentGame.AddListener(ResetGame);
    }

    /// <summary>
    /// UnRegisters Events.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        GameData.StartButtonPressed.RemoveListener(StartButtonPressed);
        GameData.ResetCurrentGame.RemoveListener(ResetGame);
    }
    #endregion

    /// <summary>
    /// Mehod gets called when start button is pressed.
    /// </summary>
    void StartButtonPressed()
    {
        //disable and fade the start panel
        m_startButtonPanel.CrossFadeAlpha(0, 1f, false);
        m_startButtonPanel.raycastTarget = false;
        //start the game
        StartGame();
    }

    /// <summary>
    /// Method to start the game.
    /// </summary>
    void StartGame()
    {
        //enable and animate the power slider
        m_spinButton.interactable = true;
        //slowly up the animation of the power slider
        m_powerSliderCanvasGroupAnimator.SetTrigger("Fade_in");
        m_animatePowerSliderCoroutine = StartCoroutine(AnimatePowerSlider());
    }

    /// <summary>
    /// Checks if its first install. The reset every time code is failsafe for all cases.
    /// </summary>
    void CheckFirstInstall()
    {
        // A zero or negative sum means no prize can be drawn, so the pools are refilled.
        if (GetTotalRemainingCount() <= 0)
        {
            ResetRemainingCount();
        }
    }

    /// <summary>
    /// Sets the array of the types of tickets that the player can win
    /// </summary>
    private void SetSpinWinTicketsArray()
    {
        //Initialized the array of the number of types of tickets that the player can win.
        m_SpinWinTicketArray[0] = SpinWinTicketType.Tickets_10;
        m_SpinWinTicketArray[1] = SpinWinTicketType.Tickets_40;
        m_SpinWinTicketArray[2] = SpinWinTicketType.Tickets_50;
        m_SpinWinTicketArray[3] = SpinWinTicketType.Tickets_70;
        m_SpinWinTicketArray[4] = SpinWinTicketType.Tickets_80;
        m_SpinWinTicketArray[5] = SpinWinTicketType.Tickets_100;
        m_SpinWinTicketArray[6] = SpinWinTicketType.Tickets_500;
        m_SpinWinTicketArray[7] = SpinWinTicketType.Tickets_1000;
        m_SpinWinTicketArray[8] = SpinWinTicketType.Tickets_1500;
        m_SpinWinTicketArray[9] = SpinWinTicketType.Tickets_1000_4_upper;
        m_SpinWinTicketArray[10] = SpinWinTicketType.Tickets_1000_4_lower;
        m_SpinWinTicketArray[11] = SpinWinTicketType.Tickets_1500_4_upper;
        m_SpinWinTicketArray[12] = SpinWinTicketType.Tickets_1500_4_lower;

        m_TotalSpinWinTicketTypes[0] = SpinWinTicketType.Tickets_10;
        m_TotalSpinWinTicketTypes[1] = SpinWinTicketType.Tickets_40;
        m_TotalSpinWinTicketTypes[2] = SpinWinTicketType.Tickets_50;
        m_TotalSpinWinTicketTypes[3] = SpinWinTicketType.Tickets_70;
        m_TotalSpinWinTicketTypes[4] = SpinWinTicketType.Tickets_80;
        m_TotalSpinWinTicketTypes[5] = SpinWinTicketType.Tickets_100;
        m_TotalSpinWinTicketTypes[6] = SpinWinTicketType.Tickets_500;
        m_TotalSpinWinTicketTypes[7] = SpinWinTicketType.Tickets_1000;
        m_TotalSpinWinTicketTypes[8] = SpinWinTicketType.Tickets_1500;
        m_TotalSpinWinTicketTypes[9] = SpinWinTicketType.Tickets_1000_4_upper;
        m_TotalSpinWinTicketTypes[10] = SpinWinTicketType.Tickets_1000_4_lower;
        m_TotalSpinWinTicketTypes[11] = SpinWinTicketType.Tickets_1500_4_upper;
        m_TotalSpinWinTicketTypes[12] = SpinWinTicketType.Tickets_1500_4_lower;
    }

    /// <summary>
    /// Sets the probability mapping dictionary.
    /// </summary>
    private void SetProbablityArray()
    {
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_10.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_10));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_40.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_40));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_50.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_50));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_70.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_70));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_80.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_80));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_100.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_100));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_500.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_500));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_1000.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_1000));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_1500.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_1500));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_1000_4_upper.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_1000_4_upper));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_1000_4_lower.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_1000_4_lower));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_1500_4_upper.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_1500_4_upper));
        m_ProbablityMapping.Add(SpinWinTicketType.Tickets_1500_4_lower.ToString(), GetRemainingTicketCount(SpinWinTicketType.Tickets_1500_4_lower));
    }

    /// <summary>
    /// Gets the remaining ticket count.
    /// </summary>
    /// <value>The remaining ticket count.</value>
    /// <param name="ticketType">Ticket type.</param>
    private int GetRemainingTicketCount(SpinWinTicketType ticketType)
    {
        int remainingCount = -1;
        remainingCount = PlayerPrefs.GetInt("BigBassWheel_" + ticketType.ToString(), -1);
        return remainingCount;
    }

    /// <summary>
    /// Decrease the remaining ticket count and sets it in the player prefs.
    /// </summary>
    /// <param name="ticketType">Ticket type.</param>
    private void DecreaseRemainingTicketCount(SpinWinTicketType ticketType)
    {
        int remainingCount = PlayerPrefs.GetInt("BigBassWheel_" + ticketType.ToString(), -1);
        PlayerPrefs.SetInt("BigBassWheel_" + ticketType.ToString(), remainingCount - 1);
        PrintRemainingCount();
        int totalCount = GetTotalRemainingCount();
        // Once every pool is used up, all pools refill from the reset counts, so a draw always has
        // at least one prize left while any reset count is positive.
        if (totalCount <= 0)
        {
            ResetRemainingCount();
        }
    }

    void PrintRemainingCount()
    {
        foreach (SpinWinTicketType item in m_TotalSpinWinTicketTypes)
        {
            int countOfTickets = PlayerPrefs.GetInt("BigBassWheel_" + item.ToString(), 0);
        }
    }

    /// <summary>
    /// Resets the remaining ticket count. For every ticket type. set the reset count for them
    /// </summary>
    private void ResetRemainingCount()
    {
        foreach (SpinWinTicketType item in m_TotalSpinWinTicketTypes)
        {
            PlayerPrefs.SetInt("BigBassWheel_" + item.ToString(), GetResetTicketCount(item));
        }
    }

    bool HasResetCountChanged()
    {
        bool hasCountChanged = false;
        foreach (SpinWinTicketType item in m_TotalSpinWinTicketTypes)
        {
            print("First " + PlayerPrefs.GetInt("BigBassWheelTotal_" + item.ToString()));
            // m_resetCountData is indexed by the enum's integer value, so its order and length
            // must match SpinWinTicketType.
            print("Second " + m_resetCountData[(int)item].resetCount);
            // A stored total that differs from the serialized reset count, or is missing (-1),
            // means the configured pools changed, so the remaining counts are refilled.
            if (PlayerPrefs.GetInt("BigBassWheelTotal_" + item.ToString(), -1) != m_resetCountData[(int)item].resetCount)
            {
                hasCountChanged = true;
                print("Here");
                break;
            }
        }

        return hasCountChanged;
    }
    /// <summary>
    /// Gets the total remaining count of all tickets.
    /// </summary>
    /// <returns>The total remaining count.</returns>
    private int GetTotalRemainingCount()
    {
        int remainingCount = 0;
        foreach (SpinWinTicketType item in m_TotalSpinWinTicketTypes)
        {
            remainingCount += PlayerPrefs.GetInt("BigBassWheel_" + item.ToString(), 0);
        }
        return remainingCount;
    }

    /// <summary>
    /// Animates the power slider.
    /// </summary>
    /// <returns>The power slider.</returns>
    private IEnumerator AnimatePowerSlider(float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        while (m_AnimatePowerSlider == true)
        {
            if (m_PowerSliderGoRight == true)
            {
                // Moves one slider unit per second, bouncing between min and max.
                m_powerSlider.value += Time.deltaTime;
                if (m_powerSlider.value >= m_powerSlider.maxValue)
                {
                    m_PowerSliderGoRight = false;
                }
            }
            else
            {
                m_powerSlider.value -= Time.deltaTime;
                if (m_powerSlider.value <= m_powerSlider.minValue)
                {
                    m_PowerSliderGoRight = true;
                }
            }
            // Yields once per frame.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Gets called when spin wheel button is pressed.
    /// </summary>
    public void SpinWheelPressed()
    {
        // The oscillating slider coroutine is stopped so the value read below stays fixed for this
        // spin.
        StopCoroutine(m_animatePowerSliderCoroutine);
        m_spinButton.interactable = false;
        // Maps the slider value linearly between min and max. With a 0..1 slider, 0.5, min 100 and
        // max 300 give 200.
        m_speed = (m_powerSlider.value * (m_maxSpeed - m_minSpeed)) + m_minSpeed;
        // Turns are truncated toward zero. Example: 0.5 with min 2 and max 5 gives (int)1.5 + 2 =
        // 3.
        m_numberOfTurns = (int)(m_powerSlider.value * (m_maxTurns - m_minTurns)) + m_minTurns;
        DecideSpinWheelWinTickets();
    }

    /// <summary>
    /// Find out which tickets have been won.
    /// </summary>
    private void DecideSpinWheelWinTickets()
    {
        // Draws a value from 1 to the sum of all remaining pools; the upper bound of the int Range
        // overload is exclusive, hence the +1. Example: pools 3, 0 and 2 give 1..5, where 1-3 pick
        // the first type and 4-5 the third.
        int randomRange = UnityEngine.Random.Range(1, GetTotalRemainingCount() + 1);
        // Fallback result used only if the loop never drops to zero, which happens when the stored
        // counts sum to zero or less.
        m_winningTicketType = SpinWinTicketType.Tickets_40;
        // Walks the types in array order subtracting each pool, so a type's chance equals its
        // remaining count over the total. Empty pools subtract zero and can never be picked.
        foreach (SpinWinTicketType item in m_TotalSpinWinTicketTypes)
        {
            randomRange -= GetRemainingTicketCount(item);
            if (randomRange <= 0)
            {
                m_winningTicketType = item;
                break;
            }
        }

        // The drawn prize is taken out of its pool before the spin plays, so the stored counts
        // change even if the animation is interrupted.
        DecreaseRemainingTicketCount(m_winningTicketType);
        FindResultantAngle(m_winningTicketType);
        RotateWheel();
    }

    private int GetResetTicketCount(SpinWinTicketType ticketType)
    {
        int remainingCount = -1;
        remainingCount = m_resetCountData[(int)ticketType].resetCount;
        return remainingCount;
    }
    /// <summary>
    /// Finds the resultant ticket angle.
    /// </summary>
    /// <param name="winSpinWicketType"></param>
    private void FindResultantAngle(SpinWinTicketType winSpinWicketType)
    {
        int wonTickets = m_ticketsSlotData[(int)winSpinWicketType].numberOfTickets;
        // The float overload of Range is inclusive, so the stop angle can be any value inside the
        // slot's min..max.
        m_finalWheelAngle = UnityEngine.Random.Range(m_ticketsSlotData[(int)winSpinWicketType].minimumAngle, m_ticketsSlotData[(int)winSpinWicketType].maximumAngle);
        m_ticketsWon += wonTickets;
    }

    /// <summary>
    /// Change the orientation of the wheel
    /// </summary>
    void RotateWheel()
    {
        // Adds whole turns to the slot angle so the wheel lands inside the winning slot's angle
        // range. Example: 3 turns and an angle of 40 give a target of 1120 on the x axis.
        StartCoroutine(RotateWheel(m_wheelTransform.localRotation.eulerAngles, Vector3.right * (m_finalWheelAngle + (m_numberOfTurns * 360))));
    }

    /// <summary>
    /// Rotates the wheel.
    /// </summary>
    /// <returns>The wheel.</returns>
    /// <param name="initialRotation">Initial rotation.</param>
    /// <param name="finalRotation">Final rotation.</param>
    private IEnumerator RotateWheel(Vector3 initialRotation, Vector3 finalRotation)
    {
        float timer = 0f;
        float distance = Vector3.Distance(initialRotation, initialRotation + Vector3.right * 360);

        float upperSpeed = m_speed;
        //only consider x and not y and z
        initialRotation.y = initialRotation.z = 0;
        finalRotation.y = finalRotation.z = 0;
        distance = Vector3.Distance(initialRotation, finalRotation);
        while (timer <= 1f)
        {
            m_currentRotation = Vector3.Lerp(initialRotation, finalRotation, timer);
            // The speed eases from the power-based value down to 5, so the wheel slows as it nears
            // the stop.
            m_speed = Mathf.Lerp(upperSpeed, 5, timer);
            m_wheelTransform.localRotation = Quaternion.Euler(m_currentRotation);
            // The step is the frame time divided by the time the remaining distance takes at the
            // current speed, which keeps progress proportional to angular speed.
            timer = timer + ((Time.deltaTime) / (distance / m_speed));
            yield return new WaitForEndOfFrame();
        }
        // Snaps to the exact target, since the loop may end with the timer just past 1.
        m_wheelTransform.localRotation = Quaternion.Euler(finalRotation);
        m_initialRotation = Vector3.right * m_wheelTransform.localRotation.eulerAngles.x;
        yield return new WaitForSeconds(1f);
        AddScore();
    }

    /// <summary>
    /// Adds the score.
    /// </summary>
    void AddScore()
    {
        m_ticketScoreText.text = m_ticketsWon.ToString();
        // These two prizes grant an extra spin. Their tickets stay in m_ticketsWon and keep adding
        // up until a spin ends without one.
        if (m_winningTicketType == SpinWinTicketType.Tickets_1000 || m_winningTicketType == SpinWinTicketType.Tickets_1500)
        {
            m_gameManager.CreateGeneralPopUp("Congrats! You just earned an extra turn. Spin again!", GeneralPopUpOptions.ok, GeneralPopUpOptions.none, StartGame);
        }
        else
        {
            // Publishes the total accumulated over all spins of this round, not just the last win.
            GameData.CurrentlyWonTickets = m_ticketsWon;
            //play sfx and open the score screen.
            m_gameManager.PauseBackgroundAudio();
            m_gameManager.ChangeSFXAudio(Audio.Win, false, true, false);
            m_gameManager.OpenPopUpScreen(SceneType.WonTicket);
        }
    }

    /// <summary>
    /// Resets the game.
    /// </summary>
    void ResetGame()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.BigCowWheelGameEnded);
        Initialization();
    }
}
