/*
 * Shows how many tickets the player won and adds them to the ticket balance through GameManager as
 * soon as the popup wakes. The reply updates the stored ticket count, reports an invalid account
 * or insufficient balance, or offers retry and go-home. Going home saves the tickets as a pending
 * amount in player data. ButtonClicked closes the popup and then goes home or restarts the current
 * game.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WonTicketScript : PopUpScript
{
    [SerializeField] private Text m_ticketValue = default;

    private long m_tickets = 0;

    private InGameCurrencyResponse m_inGameCurrencyResponse = default;
    private EndGameUserSelection m_endGameUserSelection = default;

    protected override void Awake()
    {
        base.Awake();
        // SetTicketValue must run first, because it copies GameData.CurrentlyWonTickets into
        // m_tickets, which the balance request sends.
        SetTicketValue();
        AddTicketsValueInDB();
    }

    private void AddTicketsValueInDB()
    {
        m_gameManager.ShowLoading("Adding into Ticket Balance");
        m_gameManager.ModifyTicketBalance(m_tickets, m_gameManager.GetCurrentGame(), TicketResponse);
    }

    private void SetTicketValue()
    {
        m_tickets = GameData.CurrentlyWonTickets;
        // Only exactly 1 takes the singular: 1 gives "1 Ticket", 5 gives "5 Tickets" and 0 gives
        // "0 Tickets".
        if (m_tickets == 1)
        {
            m_ticketValue.text = "1 Ticket";
        }
        else
        {
            m_ticketValue.text = m_tickets.ToString() + " Tickets";
        }
    }

    public void ButtonClicked(int endGameUserSelection)
    {
        m_endGameUserSelection = (EndGameUserSelection)endGameUserSelection;
        m_gameManager.UnpauseBackgroundAudio();
        m_gameManager.ClosePopUpScreen(SceneType.WonTicket, 0.3f);
        // The int is cast to EndGameUserSelection; other values only close the popup.
        switch (m_endGameUserSelection)
        {
            case EndGameUserSelection.GoToHome:
                m_gameManager.ChangeScene(SceneType.HomeScreen, 0.6f, 1);
                break;
            case EndGameUserSelection.PlayAgain:
                ResetExistingGame();
                break;
            default:
                break;
        }
    }

    private void TicketResponse(string responseString)
    {
        m_gameManager.HideLoading();
        // An exact match on the no-internet text offers retry or go home; any other reply is
        // parsed as JSON.
        if (!responseString.Equals("Internet not available. Try again later."))
        {
            print("Response: " + responseString);
            InGameCurrencyResponse inGameCurrencyResponse = JsonUtility.FromJson<InGameCurrencyResponse>(responseString);
            if (inGameCurrencyResponse.uniqueIDExists.Equals("1"))
            {
                // Insufficient balance is checked before Status and returns at once, so Status is
                // not examined in that case.
                if (inGameCurrencyResponse.InsufficientBalance.Equals("1"))
                {
                    m_gameManager.InsufficientTicketBalance();
                    return;
                }

                if (inGameCurrencyResponse.Status.Equals("1"))
                {
                    // The balance in the reply replaces the locally stored ticket count.
                    m_gameManager.SetIndividualPlayerData(
                        PlayerDataType.TicketCount,
                        inGameCurrencyResponse.Balance);
                }
                else
                {
                    // A Status other than "1" on a known account offers the same retry or go-home
                    // choice as a missing connection.
                    m_gameManager.OrderPlaceIssue(TryAgain, GoToHome);
                }
            }
            else
            {
                m_gameManager.InvalidGameAccount();
            }
        }
        else
        {
            m_gameManager.OrderPlaceIssue(TryAgain, GoToHome);
        }
    }

    private void GoToHome()
    {
        // Saves the won amount and game name as pending so they are kept after the change to the
        // home screen.
        m_gameManager.SetIndividualPlayerData(PlayerDataType.PendingTicketOrderStatus, "true");
        m_gameManager.SetIndividualPlayerData(PlayerDataType.PendingTicketsAmount, GameData.CurrentlyWonTickets.ToString());
        m_gameManager.SetIndividualPlayerData(PlayerDataType.PendingTicketsOrderGameName, m_gameManager.GetCurrentGame().ToString());
        m_gameManager.ChangeScene(SceneType.HomeScreen, 0.6f, 1);
    }

    private void TryAgain()
    {
        AddTicketsValueInDB();
    }

    public void ResetExistingGame()
    {
        GameData.ResetCurrentGame.Invoke();
    }
}
