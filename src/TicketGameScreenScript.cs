using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

///<summary>
///Script for Game Screen
///</summary>
public class TicketGameScreenScript : GameScreenScript
{
    private string m_ticketsDataWebServicesURL;                 //Link to the Tickets Data webservice
    protected TicketsDataResponse m_ticketsDataResponse;        //Object holding the Tickets Data

    /// <summary>
    /// Read by the derived EndGame to pick win or loss; set in WonPrize and cleared on reset.
    /// </summary>
    protected bool m_wonPrize;                                  //Set when the player wins a prize 

    /// <summary>
    /// Open desired popup screens based on the type of game
    /// </summary>
    protected override void Start()
    {
        // The help pop-up is opened before the base Start runs, so it appears ahead of the rest of
        // the screen setup.
        OpenHelpPanel();

        base.Start();
    }

    /// <summary>
    /// Assigning Objects
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //Reset variables
        m_wonPrize = false;

        // Set in Awake so it is ready before Start sends the ticket request.
        m_ticketsDataWebServicesURL = "https://games.example/admin/api/get_game_details";
    }

    /// <summary>
    /// Adding event listeners
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        //AdD event listners
        GameData.ResetCurrentGame.AddListener(ResetScript);
    }

    /// <summary>
    /// Removing event listeners
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        //Remove event listners
        GameData.ResetCurrentGame.RemoveListener(ResetScript);
    }

    /// <summary>
    /// Ending game
    /// </summary>
    public override void EndGame()
    {
    }

    /// <summary>
    /// On Winning
    /// </summary>
    public override void WonGame()
    {
    }

    /// <summary>
    /// On winning Prize
    /// </summary>
    /// <param name="prizeGameObject">Prize Game Object</param>
    public override void WonPrize(GameObject prizeGameObject)
    {
        // Only the flag is recorded here; derived classes add the award and remove the prize
        // themselves.
        m_wonPrize = true;
    }

    /// <summary>
    /// Getting the ticket roll data from the server
    /// </summary>
    /// <param name="response">On Response </param>
    protected void RequestTicketsData(System.Action<string>  response)
    {
        //Creating post dictionary
        Dictionary<string, string> postTicketData = new Dictionary<string, string>();
        // The server picks the ticket set from the current game's name, sent as a plain string.
        postTicketData.Add("gameName", m_gameManager.GetCurrentGame().ToString());

        m_gameManager.SendPostRequest(m_ticketsDataWebServicesURL, response, postTicketData);
    }

    /// <summary>
    /// Reseting Game
    /// </summary>
    public void ResetScript()
    {
        m_wonPrize = false;
    }

    /// <summary>
    /// To open the help pop up panel
    /// </summary>
    private void OpenHelpPanel()
    {
        //Closed tips panel parameters
        GameData.tipsPanelType = PanelType.Left;

        //Check for first time tips pop up
        if (m_gameManager.GetFirstGameplayStatus())
        {
            // Tips start expanded only on the player's first gameplay.
            GameData.initialTipsPanelState = PanelState.Open;
        }
        else
        {
            GameData.initialTipsPanelState = PanelState.Closed;
        }

        //Create pop up
        m_gameManager.OpenPopUpScreen(SceneType.HelpScreens, 0f);

        //Delaying activation of the play button
        this.WaitAndCall(2, () => m_playButton.interactable = true);
    }
}
