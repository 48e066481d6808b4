using UnityEngine;

//Turns the joystick's direction into the claw's operation, in the 3D claw games (ClawLogic) and in the 2D one (Claw2dScript)
public class JoystickResult : MonoBehaviour
{
    [SerializeField] private DigitalRubyShared.FingersJoystickScript m_fingersJoystickScript;

    private ClawLogic m_clawLogic;
    private Claw2dScript m_claw2dScript;
    private bool m_isInteractable;
    private Direction m_currentDirection = Direction.None;

    private void Start()
    {
        m_clawLogic = FindObjectOfType<ClawLogic>();
        m_claw2dScript = FindObjectOfType<Claw2dScript>();
    }

    private void OnEnable()
    {
        m_fingersJoystickScript.JoystickExecuted += JoystickExecuted;
    }

    private void OnDisable()
    {
        m_fingersJoystickScript.JoystickExecuted -= JoystickExecuted;
    }

    public void SetJoystickInteractivity(bool state)
    {
        m_isInteractable = state;
        m_currentDirection = Direction.None;
    }

    public void Initializer()
    {
        m_currentDirection = Direction.None;
        m_fingersJoystickScript.ResetImage();
    }

    private void JoystickExecuted(DigitalRubyShared.FingersJoystickScript script, Vector2 amount)
    {
        // The joystick reports every frame it is held; the claw hears only a change of direction
        Direction direction = GetDirection(amount);
        if (!m_isInteractable || direction == m_currentDirection)
        {
            return;
        }
        m_currentDirection = direction;

        if (m_clawLogic)
        {
            m_clawLogic.ChangeClawOperation(GetClawOperation(direction));
        }
        else
        {
            m_claw2dScript.ChangeClawOperation((int)GetClaw2DOperation(direction));
        }
    }

    // The stronger axis wins; a released joystick (zero) is no direction
    private static Direction GetDirection(Vector2 amount)
    {
        if (amount.x == 0 && amount.y == 0)
        {
            return Direction.None;
        }
        if (Mathf.Abs(amount.x) >= Mathf.Abs(amount.y))
        {
            return amount.x > 0 ? Direction.Right : Direction.Left;
        }
        return amount.y > 0 ? Direction.Up : Direction.Down;
    }

    // In the 3D machine, up on the joystick moves the claw in (away from the player), down moves it out
    private ClawOperation GetClawOperation(Direction direction)
    {
        switch (direction)
        {
            case Direction.Right:
                return ClawOperation.MoveRight;
            case Direction.Left:
                return ClawOperation.MoveLeft;
            case Direction.Up:
                return ClawOperation.MoveIn;
            case Direction.Down:
                return ClawOperation.MoveOut;
            default:
                return ClawOperation.None;
        }
    }

    private Claw2dScript.Claw2DOperation GetClaw2DOperation(Direction direction)
    {
        switch (direction)
        {
            case Direction.Right:
                return Claw2dScript.Claw2DOperation.MoveRight;
            case Direction.Left:
                return Claw2dScript.Claw2DOperation.MoveLeft;
            case Direction.Up:
                return Claw2dScript.Claw2DOperation.MoveUp;
            case Direction.Down:
                return Claw2dScript.Claw2DOperation.MoveDown;
            default:
                return Claw2dScript.Claw2DOperation.None;
        }
    }
}
