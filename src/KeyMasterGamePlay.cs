/*
 * Runs a key-guiding mini-game on a UI canvas. The left and right buttons slide the key's parent
 * between limits, and the up button raises it until it is released or passes the upper limit,
 * which ends the game. On release, the key may be pushed higher until its detector meets an
 * obstacle. It then grows, its collider is switched on, and after two seconds
 * KeyCollisionManager.m_isColliding decides the result. A loss rotates the key, shrinks it and
 * sends it back before GameOver, while a win shrinks it slightly and calls WonGame. The fields
 * m_keyState and m_gameState gate which inputs have an effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeyMasterGamePlay : MonoBehaviour
{
    enum GameState
    {
        Idle,
        Playing,
        Auto,
        GameOver,
        Won
    }

    enum KeyDirection
    {
        Left,
        Right,
        Up
    }

    enum KeyState
    {
        Moving,
        NotMoving,
        Auto
    }

    [SerializeField]
    RectTransform m_key;

    [SerializeField]
    RectTransform m_keyParent;

    [SerializeField]
    float m_leftKeyLimit;

    [SerializeField]
    float m_rightKeyLimit;

    [SerializeField]
    float m_upperKeyLimit;

    [SerializeField]
    float m_upwardsSpeed;

    [SerializeField]
    float m_horizontalSpeed;

    [SerializeField]
    RectTransform[] m_obstacles;

    [SerializeField]
    KeyMasterScript m_keyMasterScript;

    [SerializeField]
    Button m_leftButton;

    [SerializeField]
    Button m_rightButton;

    [SerializeField]
    Button m_upButton;
    
    [SerializeField]
    Button m_stopButton;

    [SerializeField]
    Image m_leftButtonImage;

    [SerializeField]
    Image m_rightButtonImage;

    [SerializeField]
    Image m_upButtonImage;

    [SerializeField]
    Image m_stopButtonImage;

    /// <summary>
    /// m_keyWinScale is Vector3.one, the size reached in the auto phase. m_keyScale is the authored
    /// scale, restored on reset.
    /// </summary>
    Vector3 m_keyWinScale;
    Vector3 m_keyScale;
    /// <summary>
    /// Handle of the active horizontal or vertical movement coroutine. StopKeyMovement stops it.
    /// </summary>
    Coroutine m_keyMovement;
    Coroutine m_leftMovement;
    Coroutine m_rightMovement;

    PolygonCollider2D m_keyCollider;

    KeyDirection m_keyDirection;
    KeyState m_keyState;
    GameState m_gameState;
    Vector2 m_initialKeyPosition;

    /// <summary>
    /// The row and column change as KeyCollisionManager reports changer crossings. The row indexes
    /// GameData.CurrentGameOpportunity.
    /// </summary>
    int m_currentRow;
    int m_currentColoumn;
    bool m_keyWinning;

    void Awake()
    {
        m_keyCollider = m_key.GetComponent<PolygonCollider2D>();

        // Captured before any movement, so both Initialization and the loss return path go back to
        // this point.
        m_initialKeyPosition = m_keyParent.anchoredPosition;

        m_keyScale = m_key.localScale;
        m_keyWinScale = Vector3.one;
    }

    void OnEnable()
    {
        // Listeners are added here and removed in OnDisable, so a disabled object ignores start
        // and reset.
        GameData.StartButtonPressed.AddListener(StartGame);
        GameData.ResetCurrentGame.AddListener(Initialization);
    }

    void OnDisable()
    {
        GameData.StartButtonPressed.RemoveListener(StartGame);
        GameData.ResetCurrentGame.RemoveListener(Initialization);
    }

    void Start()
    {
        Initialization();
    }

    void Initialization()
    {
        m_currentRow = 0;
        m_currentColoumn = 0;
        m_keyParent.anchoredPosition = m_initialKeyPosition;
        m_key.localScale = m_keyScale;

        m_keyState = KeyState.NotMoving;
        m_gameState = GameState.Idle;
        // The detector starts clear of the obstacles; entering one clears this, leaving it sets it again.
        m_keyWinning = true;

        // The collider stays off until KeyAutoMovement finishes growing the key. All buttons stay
        // locked until StartGame.
        ChangeKeyColliderState(false);
        ToggleHorizontalMovementButtons(false);
        ToggleVerticalMovementButton(false);
    }
    

    void StartGame()
    {
        ToggleHorizontalMovementButtons(true);
        ToggleVerticalMovementButton(true);
    }

    public void MoveKeyLeft()
    {
        m_leftMovement = StartCoroutine(MoveKeyLeftCoroutine());
    }

    IEnumerator MoveKeyLeftCoroutine()
    {
        if (!m_leftButton.interactable)
        {
            yield break;
        }

        // Waits for any earlier movement to end, so a press made while the key moves starts only
        // after it stops.
        while (m_keyState != KeyState.NotMoving)
        {
            yield return new WaitForEndOfFrame();
        }

        m_keyDirection = KeyDirection.Left;
        KeyMovement();
    }

    public void MoveKeyRight()
    {
        m_rightMovement = StartCoroutine(MoveKeyRightCoroutine());
    }

    IEnumerator MoveKeyRightCoroutine()
    {
        if (!m_rightButton.interactable)
        {
            yield break;
        }

        while (m_keyState != KeyState.NotMoving)
        {
            yield return new WaitForEndOfFrame();
        }

        m_keyDirection = KeyDirection.Right;
        KeyMovement();
    }

    public void StopLeftMovement()
    {
        // Acts only while the key is moving left. Releasing left during a rightward move does
        // nothing.
        if ((m_keyState == KeyState.Moving) && m_leftButton.interactable && (m_keyDirection == KeyDirection.Left))
        {
            if (m_leftMovement != null)
            {
                StopCoroutine(m_leftMovement);
            }
            StopKeyMovement();
        }
    }

    public void StopRightMovement()
    {
        if ((m_keyState == KeyState.Moving) && m_rightButton.interactable && (m_keyDirection == KeyDirection.Right))
        {
            if (m_rightMovement != null)
            {
                StopCoroutine(m_rightMovement);
            }
            StopKeyMovement();
        }
    }



    public void UpButtonPressed()
    {
        if (m_upButton.interactable)
        {
            // The direction is still horizontal here, so the state drops to NotMoving before
            // KeyMovement sets Moving for the climb.
            StopKeyMovement();
            m_keyDirection = KeyDirection.Up;
            // Disabling these also makes StopLeftMovement and StopRightMovement ignore releases
            // during the climb.
            ToggleHorizontalMovementButtons(false);
            KeyMovement();
        }

    }

    public void StopGoingUpwards()
    {
        if (m_upButton.interactable)
        {
            // The up button is switched off here, which allows only one climb per round.
            ToggleVerticalMovementButton(false);
            StartCoroutine(StopGoingUpwardsCoroutine());
        }
    }

    IEnumerator StopGoingUpwardsCoroutine()
    {
        if (m_keyState == KeyState.Moving)
        {
            StopKeyMovement();

            // When the current row's entry is "0", the key keeps rising until the detector touches
            // an obstacle, and only then does the auto phase start.
            if (GameData.CurrentGameOpportunity[m_currentRow].Equals("0"))
            {
                yield return StartCoroutine(CheckKeyPosition());
            }

            // StopKeyMovement set the state to Idle. Playing is needed so that KeyAutoMovement
            // decides the result after its wait.
            m_gameState = GameState.Playing;
            StartCoroutine(KeyAutoMovement(m_keyScale, m_keyWinScale, 2.0f));
        }
        else
        {
            Debug.LogError("The Key is not moving at all");
        }
    }

    public void StopKeyMovement()
    {
        StopCoroutine(m_keyMovement);
        m_gameState = GameState.Idle;

        // An Up stop sets Auto, which keeps any queued left or right coroutine waiting for
        // NotMoving.
        if (m_keyDirection != KeyDirection.Up)
        {
            m_keyState = KeyState.NotMoving;
        }
        else
        {
            m_keyState = KeyState.Auto;
        }
    }

    IEnumerator CheckKeyPosition()
    {
        while (m_keyWinning)
        {
            // Unlike VerticalMovement, this push does not check the upper limit.
            m_keyParent.anchoredPosition = new Vector2(m_keyParent.anchoredPosition.x, m_keyParent.anchoredPosition.y + (1.0f * (Time.deltaTime * m_upwardsSpeed)));
            yield return new WaitForEndOfFrame();
        }
    }

    public void SetKeyWinning(bool keyWin)
    {
        m_keyWinning = keyWin;
    }

    void KeyMovement()
    {
        m_keyState = KeyState.Moving;
        m_gameState = GameState.Playing;

        switch (m_keyDirection)
        {
            case KeyDirection.Left:
                m_keyMovement = StartCoroutine(HorizontalMovement(-1));
                break;
            case KeyDirection.Right:
                m_keyMovement = StartCoroutine(HorizontalMovement(1));
                break;
            case KeyDirection.Up:
                m_keyMovement = StartCoroutine(VerticalMovement());
                break;
            default:
                break;
        }
    }

    IEnumerator HorizontalMovement(float direction)
    {
        while (true)
        {
            // direction is -1 or 1, and x stays within the left and right limits. For example, a speed
            // of 200 at 0.016 s per frame moves the key 3.2 units.
            Vector2 newPosition = new Vector2(Mathf.Clamp(m_keyParent.anchoredPosition.x + direction * (Time.deltaTime * m_horizontalSpeed), m_leftKeyLimit, m_rightKeyLimit), m_keyParent.anchoredPosition.y);
            m_keyParent.anchoredPosition = newPosition;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator VerticalMovement()
    {
        while (true)
        {
            Vector2 newPosition = new Vector2(m_keyParent.anchoredPosition.x, m_keyParent.anchoredPosition.y + (Time.deltaTime * m_upwardsSpeed));

            // Crossing the limit ends the game without moving the key past it.
            if (newPosition.y > m_upperKeyLimit)
            {
                m_keyMasterScript.GameOver();
                yield break;
            }
            else
            {
                m_keyParent.anchoredPosition = newPosition;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// timer runs from 0 to 1 at a rate of speed per second. A speed of 2 takes about 0.5 s and a
    /// speed of 1 about 1 s. The final assignment snaps to endScale because the last lerp stops
    /// short of 1.
    /// </summary>
    IEnumerator KeyAutoMovement(Vector3 startScale, Vector3 endScale, float speed)
    {
        m_keyState = KeyState.Auto;

        float timer = 0.0f;

        while (timer <= 1.0f)
        {
            m_key.localScale = Vector3.Lerp(startScale, endScale, timer);
            timer += Time.deltaTime * speed;
            yield return new WaitForFixedUpdate();
        }

        m_key.localScale = endScale;

        ChangeKeyColliderState(true);

        yield return new WaitForSeconds(2.0f);
        // EndCurrentGame reuses this coroutine after setting the state to GameOver or Won, so
        // those later runs skip the check instead of repeating it.
        if (m_gameState == GameState.Playing)
        {
            CheckWin();
            EndCurrentGame();
        }

    }

    void ToggleHorizontalMovementButtons(bool state)
    {
        // The chained assignment gives both buttons and both images the same value.
        m_leftButton.interactable = m_rightButton.interactable = state;
        m_leftButtonImage.raycastTarget = m_rightButtonImage.raycastTarget = state;
    }

    void ToggleVerticalMovementButton(bool state)
    {
        m_upButton.interactable = m_upButtonImage.raycastTarget = state;
    }

    void ChangeKeyColliderState(bool state)
    {
        m_keyCollider.enabled = state;
    }

    void EndCurrentGame()
    {
        if (m_gameState == GameState.GameOver)
        {
            // The key parent needs an Animator with a "Rotate" trigger.
            m_keyParent.GetComponent<Animator>().SetTrigger("Rotate");

            // The shrink back to the authored scale runs alongside the delayed ResetKeyPosition
            // call.
            StartCoroutine(KeyAutoMovement(m_keyWinScale, m_keyScale, 1.0f));
            MonobehaviourExtended.WaitAndCall(this, 3.0f, ResetKeyPosition);
        }
        else
        {
            // A win shrinks the key by 0.3 per axis, for example from (1,1,1) to (0.7,0.7,0.7).
            StartCoroutine(KeyAutoMovement(m_keyWinScale, m_keyWinScale-Vector3.one*0.3f, 1.0f));
            MonobehaviourExtended.WaitAndCall(this, 3.0f, WonGame);
        }
    }

    void CheckWin()
    {
        // Still overlapping an obstacle when the decision is made means a loss.
        if (KeyCollisionManager.m_isColliding)
        {
            m_gameState = GameState.GameOver;
        }
        else
        {
            m_gameState = GameState.Won;
        }
    }

    void WonGame()
    {
        m_keyMasterScript.WonGame();
    }

    void ResetKeyPosition()
    {
        StartCoroutine(MoveKeyToInitialPosition(m_keyParent.anchoredPosition, m_initialKeyPosition));
    }

    IEnumerator MoveKeyToInitialPosition(Vector2 fromPosition, Vector2 toPosition)
    {
        // The per-frame step is deltaTime / (distance / 5) × 80, which equals deltaTime × 400 /
        // distance, so each leg takes about distance / 400 seconds. For example, 200 units at 0.02
        // s per frame adds 0.04 per frame, taking 25 frames or about 0.5 s. A zero distance makes
        // the step infinite, so that loop runs once.
        float speed = 5.0f;
        float scaler = 80.0f;

        float timer = 0.0f;
        float distance = (fromPosition.y - toPosition.y);

        Vector2 changedPosition = m_keyParent.anchoredPosition;

        while (timer < 1.0f)
        {
            changedPosition.y = Mathf.Lerp(fromPosition.y, toPosition.y, timer);
            m_keyParent.anchoredPosition = changedPosition;

            timer += (Time.deltaTime / (distance / speed)) * scaler;
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact target because the last lerp step ends below 1.
        changedPosition.y = toPosition.y;
        m_keyParent.anchoredPosition = changedPosition;


        // The horizontal leg starts only after the vertical one is done.
        timer = 0.0f;
        changedPosition = m_keyParent.anchoredPosition;
        distance = Mathf.Abs(fromPosition.x - toPosition.x);

        while (timer < 1.0f)
        {
            changedPosition.x = Mathf.Lerp(fromPosition.x, toPosition.x, timer);
            m_keyParent.anchoredPosition = changedPosition;

            timer += (Time.deltaTime / (distance / speed)) * scaler;
            yield return new WaitForEndOfFrame();
        }

        changedPosition.x = toPosition.x;
        m_keyParent.anchoredPosition = changedPosition;

        // GameOver is reported only after the key is back at its start.
        m_keyMasterScript.GameOver();
    }

    public void IncrementRow()
    {
        m_currentRow++;
    }

    public void ModifyColoumn()
    {
        // The column goes up when moving right and down when moving left. An Up direction leaves
        // it unchanged.
        if (m_keyDirection == KeyDirection.Right)
        {
            m_currentColoumn++;
        }
        else if (m_keyDirection == KeyDirection.Left)
        {
            m_currentColoumn--;
        }
    }



}
