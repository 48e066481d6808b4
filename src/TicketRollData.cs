using UnityEngine;
using UnityEngine.UI;

//The number of tickets a roll of the ticket claw game holds, shown on the roll
public class TicketRollData : MonoBehaviour
{
    private Text m_ticketsText;

    public int NumberOfTicketsInRoll { get; set; }

    private void Awake()
    {
        m_ticketsText = GetComponentInChildren<Text>();
    }

    public void SetTicketsText()
    {
        m_ticketsText.text = NumberOfTicketsInRoll.ToString();
    }
}
