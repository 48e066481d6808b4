/*
 * Popup for a player who has a birthday reward. Start logs an analytics event, shows the ticket
 * amount and finds the home screen. The claim button shows a loader and posts the offer type
 * through GameManager. The reply leads to one of four outcomes: network failure, unknown account,
 * refusal, or success, which stores the new ticket balance, closes the popup and shows the
 * birthday info on the home screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WonBirthdaySurpriseScript : PopUpScript
{
    [SerializeField] Text m_ticketsText;
    ClaimBirthdayResponseData m_claimBirthdayResponseData;
    string m_claimBirthdayGiftRequestURL;

    HomeScreenScript m_homeScreenScript;

    void Start()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.BirthdayScreenOpened);
        m_ticketsText.text = GameData.BirthdayGift_TicketsAmount.ToString();
        m_claimBirthdayGiftRequestURL = "https://arcade.example/admin/api/claim_birthday_gift";
        m_homeScreenScript = FindObjectOfType<HomeScreenScript>();
    }

    public void ClaimButtonPressed()
    {
        m_gameManager.ShowLoading("update_ticket_balance");
        Dictionary<string, string> otherData = new Dictionary<string, string>();
        otherData.Add("offerType", OfferType.birthday.ToString());
        m_gameManager.SendPostRequest(m_claimBirthdayGiftRequestURL, BirthdayClaimResponse, otherData);
    }

    /// <summary>
    /// The request layer sends its failure message as the response string, so that text is checked
    /// before any JSON parsing.
    /// </summary>
    void BirthdayClaimResponse(string responseString)
    {
        m_gameManager.HideLoading();
        if (responseString.Equals("Internet not available. Try again later."))
        {
            m_gameManager.ServicesFailedToLoad();
            return;
        }
        else
        {
            m_claimBirthdayResponseData = JsonUtility.FromJson<ClaimBirthdayResponseData>(responseString);

            if (m_claimBirthdayResponseData.uniqueIDExists.Equals("1"))
            {
                // Any one of these counts as a refusal and shows the generic failure: no offer, no
                // birthday on the account, a status other than "1", or a gift already obtained.
                // The balance is applied only when all four checks pass.
                if (m_claimBirthdayResponseData.offerExists.Equals(0.ToString()) || m_claimBirthdayResponseData.UserHasBirthday.Equals(0.ToString()) || !m_claimBirthdayResponseData.Status.Equals("1") || m_claimBirthdayResponseData.AlreadyObtainedGift.Equals(1.ToString()))
                {
                    m_gameManager.ServicesFailedToLoad();
                    return;
                }

                m_gameManager.SendAnalyticsData(AnalyticsEventType.BirthdayRewardClaimed);

                m_gameManager.SetIndividualPlayerData(PlayerDataType.TicketCount, m_claimBirthdayResponseData.Balance);
                UnloadScene();

                // The home screen is told only after the popup starts closing, and only on a
                // successful claim.
                m_homeScreenScript.SetBirthdayInfoVisibility(true);
            }
            else
            {
                m_gameManager.InvalidGameAccount();
            }
        }
    }

    void UnloadScene()
    {
        m_gameManager.ClosePopUpScreen(SceneType.WonBirthdaySurprise, 0.3f);
    }

    /// <summary>
    /// Filled by JsonUtility, which matches fields to JSON keys by exact name. Every flag is a
    /// string, so the checks compare against the text "0" or "1".
    /// </summary>
    public class ClaimBirthdayResponseData
    {
        public string uniqueIDExists;
        public string offerExists;
        public string UserHasBirthday;
        public string AlreadyObtainedGift;
        public string Balance;
        public string Status;
    }
}
