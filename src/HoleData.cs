using UnityEngine;

//The tickets a hole of the ball drop game pays. A ball carries one too: the hole that catches it writes its own data there
public class HoleData : MonoBehaviour
{
    [SerializeField] private BallDrop_TicketData m_holeData = BallDrop_TicketData.None;

    private BallDropScreenScript m_ballDropScreenScript;

    private void Start()
    {
        m_ballDropScreenScript = FindObjectOfType<BallDropScreenScript>();
    }

    public BallDrop_TicketData GetHoleData()
    {
        return m_holeData;
    }

    private void OnTriggerEnter(Collider ball)
    {
        // Only the hole (a trigger) catches; the ball's own copy hears the hole's trigger and does nothing
        if (ball.isTrigger)
        {
            return;
        }

        ball.GetComponent<HoleData>().m_holeData = m_holeData;
        // Back to the ball pool
        ball.gameObject.SetActive(false);
        m_ballDropScreenScript.BallInHole(ball.gameObject);

        // The last ball's tickets are counted when its win bubble pops, so the round ends a little later
        if (m_ballDropScreenScript.IsLastBall())
        {
            m_ballDropScreenScript.WaitAndCall(3f, m_ballDropScreenScript.GameOver);
        }
    }
}
