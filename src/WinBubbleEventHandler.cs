/*
 * Handles a ball-drop win bubble: WinBubbledPopped shows the prize for a ticket type and records
 * the pending tickets or bonus balls, and UpdateTicketsWon, subscribed to WinBubblePopEvent while
 * enabled, applies them to the BallDropScreenScript and hides the bubble. Enabling clears the
 * pending values, so each showing starts from zero, and the limits and jackpot values are re-read
 * on every pop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class WinBubbleEventHandler : MonoBehaviour 
{
	public delegate void WinBubblePop ();
	public event WinBubblePop WinBubblePopEvent;

	private Text m_ticketsText;
	private string m_ticketsValue;
	private long m_currentTicketWinValues;
	private int m_mysteryValue;
	private BallDropScreenScript m_ballDropScreenScript;
	private int m_minorJackpotTicketsValue;
	private int m_mysteryValueUpperLimit;
	private int m_mysteryValueLowerLimit;
	private long m_garlaRioJackpotValue;
	private Animator m_ticketsWonPopOut;
	private int m_currentBonusBallsToAdd;

	private void Awake()
	{
		m_ticketsText = GetComponentInChildren<Text>();
		m_ballDropScreenScript = FindObjectOfType<BallDropScreenScript>();
		m_ticketsWonPopOut = GetComponent<Animator>();
		m_mysteryValue = 1;
	}

	void Start () 
	{

	}

	void OnEnable()
	{
		// The subscription is paired with the removal in OnDisable so it is not added twice across
		// showings.
		m_currentTicketWinValues = 0;
		m_currentBonusBallsToAdd = 0;
		WinBubblePopEvent += UpdateTicketsWon;
	}

	public void UpdateTicketsValue()
	{
		m_minorJackpotTicketsValue = m_ballDropScreenScript.GetMinorJackPotTicketsValue();
		print("m_minorJackpotTicketsValue " +  m_minorJackpotTicketsValue);
		m_mysteryValueLowerLimit = m_ballDropScreenScript.GetMysteryValueLowerLimit();
		m_mysteryValueUpperLimit = m_ballDropScreenScript.GetMysteryValueUpperLimit();
		m_garlaRioJackpotValue = m_ballDropScreenScript.GetGarlaRioJackpotTicketsValue();
	}

	void OnDisable()
	{
		WinBubblePopEvent -= UpdateTicketsWon;
	}

	public void WinBubbledPopped(BallDrop_TicketData ticketData)
	{
		// Limits and jackpot values are read fresh on each pop, before any case uses them.
		UpdateTicketsValue();

		switch (ticketData)
		{
		case BallDrop_TicketData.None:
		case BallDrop_TicketData.Ticket_1:
		case BallDrop_TicketData.Tickets_2:
		case BallDrop_TicketData.Tickets_3:
		case BallDrop_TicketData.Tickets_4:
		case BallDrop_TicketData.Tickets_5:
		case BallDrop_TicketData.Tickets_7:
		case BallDrop_TicketData.Tickets_8:
		case BallDrop_TicketData.Tickets_10:
		case BallDrop_TicketData.Tickets_15:
		case BallDrop_TicketData.Tickets_25:
		case BallDrop_TicketData.Tickets_50:
			// Takes the digits from the enum member's name, so Tickets_25 shows "25"; None has no
			// digits, giving an empty string and no tickets.
			m_ticketsText.text = Regex.Match(ticketData.ToString(), @"\d+").Value;
			// An empty match, as for None, gives 0; otherwise the digits are parsed, e.g. "25"
			// becomes 25.
			m_currentTicketWinValues = string.IsNullOrEmpty(m_ticketsText.text) ? 0 : System.Convert.ToInt64(m_ticketsText.text);
			break;

		case BallDrop_TicketData.MinorJackpot:
			m_ticketsText.text = m_minorJackpotTicketsValue.ToString();
			print("HERE: m_minorJackpotTicketsValue" + m_minorJackpotTicketsValue);
			m_currentTicketWinValues = m_minorJackpotTicketsValue;
			break;

		case BallDrop_TicketData.MysteryValue:
			// Nothing is recorded now; DisplayMysteryValue sets the win two seconds later, so
			// until then m_currentTicketWinValues keeps its earlier value.
			StartCoroutine(DisplayMysteryValue());
			break;

		case BallDrop_TicketData.GarlaRioJackpot:
			// Read again just before use, then the jackpot is marked as won.
			m_garlaRioJackpotValue = m_ballDropScreenScript.GetGarlaRioJackpotTicketsValue();
			m_ticketsText.text = m_garlaRioJackpotValue.ToString();
			m_currentTicketWinValues = m_garlaRioJackpotValue;
			m_ballDropScreenScript.SetGarlaRioJackpotWonStatus(true);
			break;

		case BallDrop_TicketData.DropBonusBalls:
			// A bonus drop starts only when none is in progress; this case adds no tickets.
			if(m_ballDropScreenScript.GetbonusBallDropProgressStatus() == false)
			{
				m_ticketsText.text = "BONUS DROP";
				m_ballDropScreenScript.DropBonusBalls();
			}
			break;

		case BallDrop_TicketData.AddBonusBalls:
			m_ticketsText.text = "BONUS BALL ADDED";
			// One ball is queued and applied later in UpdateTicketsWon.
			m_currentBonusBallsToAdd = 1;
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Cycles random values for two seconds, then keeps the last one shown as the win.
	/// </summary>
	private IEnumerator DisplayMysteryValue()
	{
		Coroutine randomValuesCoroutine = StartCoroutine(ShowRandomValues());
		yield return new WaitForSeconds(2.0f);
		StopCoroutine(randomValuesCoroutine);
		Debug.LogError(m_mysteryValue.ToString());
		m_currentTicketWinValues = m_mysteryValue;
	}

	IEnumerator ShowRandomValues()
	{
		while(true)
		{
			// Integer Random.Range excludes the upper limit, e.g. limits 10 and 20 give 10 to 19;
			// a new value appears every 0.4 s.
			m_mysteryValue = Random.Range(m_mysteryValueLowerLimit, m_mysteryValueUpperLimit);
			m_ticketsText.text = m_mysteryValue.ToString();
			yield return new WaitForSeconds(0.4f);
		}
	}

	private void CallWinPopupsEvents()
	{
		// Subscribers are those added in OnEnable; while enabled this runs UpdateTicketsWon.
		WinBubblePopEvent();
	}

	public void UpdateTicketsWon()
	{
		// Zero amounts are skipped, so a None bubble changes nothing on the scoreboard.
		if(m_currentTicketWinValues != 0)
		{
			m_ballDropScreenScript.ModifyTicketsOnScoredBoard(m_currentTicketWinValues);
		}

		if(m_currentBonusBallsToAdd != 0)
		{
			m_ballDropScreenScript.ModifyBonusBalls(m_currentBonusBallsToAdd);
		}

		// Deactivating triggers OnDisable, which drops the subscription; the next enable resets
		// the pending values.
		gameObject.SetActive(false);
	}
}
