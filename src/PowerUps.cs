using UnityEngine;

//The red area of the 2D claw machine: while the claw is inside it the power-ups cannot be used
public class PowerUps : MonoBehaviour
{
    [SerializeField] private string m_clawTag;

    private Claw2dScript m_claw2DScript;
    private bool m_detectTrigger;

    private void Start()
    {
        m_claw2DScript = FindObjectOfType<Claw2dScript>();
    }

    // Switched off while the claw grabs and returns, so its way back does not bring the power-ups back
    public void SetDetectTrigger(bool state)
    {
        m_detectTrigger = state;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (m_detectTrigger && collision.CompareTag(m_clawTag))
        {
            m_claw2DScript.SetAllPowerUpsVisibility(false);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (m_detectTrigger && collision.CompareTag(m_clawTag))
        {
            m_claw2DScript.SetAllPowerUpsVisibilityAccordingToUsedUpStatus();
        }
    }
}
