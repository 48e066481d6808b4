using System.Collections.Generic;
using UnityEngine;

///<summary>
///Script for Claw Ticket game
///</summary>
public class TicketClawScript : TicketGameScreenScript
{
    [SerializeField]
    private ClawLogic m_clawLogic;                              //Reference to the claw logic script

    [SerializeField]
    private List<Transform> m_ticketRollPlaces;                 //List of transform to place the ticket rolls randomly at the start of the game

    private int m_gameCountInSession;                           //Game count for the current session
    private List<GameObject> m_ticketRollGameObjects;           //List of ticket roll objects that are in the claw game at the start of each game
    /// <summary>
    /// Working copy that shrinks as spots are used, so no two rolls share a spot; the serialized
    /// list is never modified.
    /// </summary>
    private List<Transform> m_ticketRollPlacesDuplicate;        //List of transform to place the ticket rolls randomly at the start of the game

    /// <summary>
    /// Setting up the game display
    /// </summary>
    protected override void Start()
    {
        base.Start();

        //Display the loading screen
        m_gameManager.ShowLoading("Loading");

        //Get the ticket roll data from the server
        RequestTicketsData(TicketResponeData);
    }

    /// <summary>
    /// Assigning objects
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //Create a new list of the ticket rolls used in this game
        m_ticketRollGameObjects = new List<GameObject>();

        //Create a copy of the script placements
        m_ticketRollPlacesDuplicate = new List<Transform>();
    }

    /// <summary>
    /// Adding event listeners
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        //Adding game listeners
        GameData.StartButtonPressed.AddListener(StartGame);
        GameData.ResetCurrentGame.AddListener(ResetGame);
    }

    /// <summary>
    /// Removing event listeners
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        //Remove game listeners
        GameData.StartButtonPressed.RemoveListener(StartGame);
        GameData.ResetCurrentGame.RemoveListener(ResetGame);
    }

    /// <summary>
    /// Gets the respose from the server when ticket roll data is requested
    /// </summary>
    private void TicketResponeData(string responseString)
    {
        //Hide the loading screen
        m_gameManager.HideLoading();

        // The comparison is against the exact string the request path hands back when offline, so
        // changing that wording elsewhere would send it to the JSON parser instead.
        if (responseString.Equals("Internet not available. Try again later."))
        {
            m_gameManager.InternetNotAvailable();
        }
        else
        {
            //Save data
            m_ticketsDataResponse = JsonUtility.FromJson<TicketsDataResponse>(responseString);
        }
    }

    /// <summary>
    /// Start a new game of the claw game
    /// </summary>
    private void StartGame()
    {
        // Rolls are placed only once while any remain; won rolls are removed from the list, so a
        // new set is spawned only after every roll has been grabbed.
        if (m_ticketRollGameObjects.Count == 0)
        {
            DisplayTicketRolls();
        }

        // Cleared before the claw starts so a prize from the previous game cannot turn this one
        // into a win.
        m_wonPrize = false;
        m_clawLogic.StartGame();
    }

    /// <summary>
    /// Displaying the Ticket Rolls
    /// </summary>
    private void DisplayTicketRolls()
    {
        //Create a duplicate of placed containers
        m_ticketRollPlacesDuplicate.AddRange(m_ticketRollPlaces);

        //Create Ticket Roll GameObject from the Pool
        for (int ticketRollsNumber = m_ticketsDataResponse.Tickets.Count, i = 0; i < ticketRollsNumber; i++)
        {
            //Get a random spot from the available placements 
            int randomSpot = Random.Range(0, m_ticketRollPlacesDuplicate.Count);

            //Get the ticket roll from the pool
            var ticketRoll = ClawPrizesPoolManager.m_clawPrizesPoolManager.GetObjectFromPool();

            //Assigning the ticket roll object
            ticketRoll.transform.SetParent(m_ticketRollPlacesDuplicate[randomSpot]);
            // The roll is snapped onto its spot and reset to world rotation zero before physics is
            // turned back on.
            ticketRoll.transform.localPosition = Vector3.zero;
            ticketRoll.transform.eulerAngles = Vector3.zero;
            ticketRoll.transform.localScale = new Vector3(0.87f, 0.97f, 0.87f);
            ticketRoll.SetActive(true);

            // Pooled rolls may come back kinematic from an earlier win, so physics is re-enabled
            // here for the claw to move them.
            ticketRoll.GetComponent<Rigidbody>().isKinematic = false;

            //Adding the ticket roll to the game list
            m_ticketRollGameObjects.Add(ticketRoll);

            //Remove the assigned roll
            m_ticketRollPlacesDuplicate.Remove(m_ticketRollPlacesDuplicate[randomSpot]);

            //Get ticket roll script for data
            TicketRollData ticketRollData = ticketRoll.GetComponentInChildren<TicketRollData>();

            //Set the number of tickets in the roll
            ticketRollData.NumberOfTicketsInRoll = m_ticketsDataResponse.Tickets[i];
            // The label is refreshed after the count is set, so it matches the tickets awarded on
            // a grab.
            ticketRollData.SetTicketsText();
        }

        //Clear the Duplicate
        m_ticketRollPlacesDuplicate.Clear();
    }

    /// <summary>
    /// Gets the game object with the given tag
    /// </summary>
    public GameObject GetChildObject(Transform parentTransform, string _tag)
    {
        //Get all the children of the container
        MeshRenderer[] allChildren = parentTransform.GetComponentsInChildren<MeshRenderer>(true);

        //Loop trhough all the children to find the one with the tag
        foreach (MeshRenderer child in allChildren)
        {
            // Only objects carrying a MeshRenderer are searched, including inactive ones, and the
            // first match in hierarchy order is returned.
            if (child.tag == _tag)
            {
                return child.gameObject;
            }
        }

        Debug.LogError("No GameObject found with the same tag as " + _tag);
        // Callers get null when no child has the tag and must check for it.
        return null;
    }

    /// <summary>
    /// Chcek is a prize won
    /// </summary>
    /// <param name="prizeGameObject">Prize Game Object</param>
    public override void WonPrize(GameObject prizeGameObject)
    {
        //Prize Won
        base.WonPrize(prizeGameObject);

        //Remove prize from game list
        m_ticketRollGameObjects.Remove(prizeGameObject);

        //Update player data
        GameData.CurrentlyWonTickets = prizeGameObject.GetComponentInChildren<TicketRollData>().NumberOfTicketsInRoll;

        // Made kinematic before deactivation so the roll sits still when the pool hands it out
        // again.
        prizeGameObject.GetComponent<Rigidbody>().isKinematic = true;
        prizeGameObject.SetActive(false);
    }

    /// <summary>
    /// Ending Game of the game
    /// </summary>
    public override void EndGame()
    {
        base.EndGame();

        // m_wonPrize is set by base.WonPrize during this game, so it decides which pop-up and
        // sound follow.
        if (!m_wonPrize)
        {
            LostGame();
        }
        else
        {
            WonGame();
        }
    }

    /// <summary>
    /// Holding code to call when you lose game
    /// </summary>
    private void LostGame()
    {
        //Set lost PopUp message
        GameData.LostMessage = "Oops! You lost. Better luck next time!";

        m_gameManager.PauseBackgroundAudio();
        m_gameManager.ChangeSFXAudio(Audio.Lose, false, true, false);

        //Open lost pop up
        m_gameManager.OpenPopUpScreen(SceneType.LostScreen, 0);
    }

    /// <summary>
    /// Holding code to call when you win game
    /// </summary>
    public override void WonGame()
    {
        base.WonGame();

        m_gameManager.PauseBackgroundAudio();
        m_gameManager.ChangeSFXAudio(Audio.Win, false, true, false);

        //Open won pop up
        m_gameManager.OpenPopUpScreen(SceneType.WonTicket, 0);
    }

    /// <summary>
    /// Resetting game data
    /// </summary>
    public void ResetGame()
    {
        // Only reports analytics here; clearing m_wonPrize on reset is done by the base class
        // listener on the same event.
        m_gameManager.SendAnalyticsData(AnalyticsEventType.TicketClawGameEnded);
    }

    public void PlayClawSound()
    {
        m_gameManager.ChangeSFXAudio(Audio.ClawGrab, false, false, false);
    }
}
