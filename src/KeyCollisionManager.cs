/*
 * Turns 2D trigger contacts between tagged key parts and the board into shared flags and calls on
 * KeyMasterGamePlay. Each instance's behaviour depends on its own tag. A "Key" object tracks
 * overlap with obstacles, and a "KeyCollisionDetector" object switches the winning flag. A
 * "KeyChild" object advances the row and column counters, and an object touched by a KeyChild
 * records its own PrizeGroupData as the current prize group.
 */
using UnityEngine;

public class KeyCollisionManager : MonoBehaviour
{
    KeyMasterGamePlay m_keyMasterGamePlay;
    /// <summary>
    /// Static, so every instance shares it. KeyMasterGamePlay.CheckWin reads it to decide between a
    /// win and a loss.
    /// </summary>
    public static bool m_isColliding = false;
    PrizeGroupData m_prizeGroupData;
    /// <summary>
    /// Static, so an open area entered through any instance stops detector updates on all
    /// instances.
    /// </summary>
    static bool m_inOpenArea;

    void Awake()
    {
        m_keyMasterGamePlay = FindObjectOfType<KeyMasterGamePlay>();
    }

    void Start()
    {
        m_prizeGroupData = GetComponent<PrizeGroupData>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if ((collision.CompareTag("KeyObstacle") && tag.Equals("Key")))
        {
            m_isColliding = true;
        }

        if ((collision.CompareTag("KeyOpenArea")))
        {
            m_isColliding = true;
            m_inOpenArea = true;
        }

        // Entering an obstacle clears the winning flag, which ends
        // KeyMasterGamePlay.CheckKeyPosition's upward push.
        if ((collision.CompareTag("KeyObstacle") && tag.Equals("KeyCollisionDetector")) && !m_inOpenArea)
        {
            m_keyMasterGamePlay.SetKeyWinning(false);
        }


        if ((collision.CompareTag("RowChanger") && tag.Equals("KeyChild")))
        {
            m_keyMasterGamePlay.IncrementRow();
        }

        if ((collision.CompareTag("ColoumnChanger") && tag.Equals("KeyChild")))
        {
            m_keyMasterGamePlay.ModifyColoumn();
        }

        // Here the other collider is the KeyChild, so this object stores its own prize group.
        if (collision.CompareTag("KeyChild"))
        {
            GameData.CurrentSelectedPrizeGroup = m_prizeGroupData;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving the obstacle sets the flag again, unless the key is inside an open area.
        if ((collision.CompareTag("KeyObstacle") && tag.Equals("KeyCollisionDetector")) && !m_inOpenArea)
        {
            m_keyMasterGamePlay.SetKeyWinning(true);
        }

        if ((collision.CompareTag("KeyObstacle") && tag.Equals("Key")))
        {
            m_isColliding = false;
        }

        if ((collision.CompareTag("KeyOpenArea")))
        {
            m_isColliding = false;
            m_inOpenArea = false;
        }
    }
}
