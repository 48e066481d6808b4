/*
 * Shows the prize the player won and places an order for it through GameManager. Awake dims the
 * prize image and starts a spinner, requests the full-size image, shows the name, sends the order
 * and reports a PrizeWon analytics event. An unregistered player first gets a non-closeable
 * registration popup, and a coroutine polls each frame until registration is recorded before the
 * order is sent. The order reply needs nothing more on success, reports an invalid account, or
 * offers retry and go-home. Going home saves the order as pending in player data, while the
 * closing buttons call UnloadScene to go home or restart the current game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WonPrizeScript : PopUpScript
{
    private string m_placeOrderWebServicesURL;
    private PlaceOrderResponseData m_placeOrderResponseData;

    [SerializeField] private Image m_prizeImage = default;
    [SerializeField] private Text m_prizeName = default;
    [SerializeField] private Image m_loadingImage = default;

    private EndGameUserSelection m_endGameUserSelection = default;
    /// <summary>
    /// Order fields itemID, orderType and gameName, kept between calls and reused by the
    /// registration wait and by GoToHome.
    /// </summary>
    private Dictionary<string, string> m_otherRequestData = default;
    private Coroutine m_loadingCoroutine = default;

    protected override void Awake()
    {
        base.Awake();
        m_otherRequestData = new Dictionary<string, string>();
        // Half alpha marks the image as loading; StopLoadingImage restores full alpha.
        m_prizeImage.color = new Color(m_prizeImage.color.r, m_prizeImage.color.g, m_prizeImage.color.b, 0.5f);
        if (m_loadingImage)
        {
            m_loadingCoroutine = StartCoroutine(RotateLoadingImage());
        }
        SetPrizeImage();
        SetPrizeName();
        PlaceOrder();
        m_gameManager.SendAnalyticsData(AnalyticsEventType.PrizeWon);
    }

    private void PlaceOrder()
    {
        string itemID = GameData.CurrentSelectedPrize.GetItemID();
        string orderType = OrderType.WonAsPrize.ToString();
        // Cleared first because Dictionary.Add throws on a key already present, and TryAgain calls
        // PlaceOrder again.
        m_otherRequestData.Clear();
        m_otherRequestData.Add("itemID", itemID);
        m_otherRequestData.Add("orderType", orderType);
        m_otherRequestData.Add("gameName", m_gameManager.GetCurrentGame().ToString());

        if (Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.RegistrationStatus)))
        {
            m_gameManager.ShowLoading("Ordering Item");
            m_gameManager.PlaceOrder(PlaceOrderResponse, m_otherRequestData);
        }
        else
        {
            // The registration popup cannot be closed until the player registers.
            // WaitForRegistration sets the flag back to Closeable after the order is sent.
            GameData.RegistrationPopUpType = PopupExistenceType.NotCloseable;
            m_gameManager.OpenPopUpScreen(SceneType.UserRegistration, 0);
            StartCoroutine(WaitForRegistration());
        }
    }

    private IEnumerator WaitForRegistration()
    {
        // Checks once per frame. The loop has no time limit and ends only when registration is
        // recorded.
        while(!Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.RegistrationStatus)))
        {
            yield return new WaitForEndOfFrame();
        }
        // Any loading indicator is hidden before the ordering one is shown.
        m_gameManager.HideLoading();
        m_gameManager.ShowLoading("Ordering Item");
        m_gameManager.PlaceOrder(PlaceOrderResponse, m_otherRequestData);
        GameData.RegistrationPopUpType = PopupExistenceType.Closeable;
    }

    IEnumerator RotateLoadingImage()
    {
        while (true)
        {
            // Turns the spinner clockwise (negative z) by 200 degrees scaled by Time.deltaTime on
            // each fixed-update step, until StopCoroutine ends it.
            m_loadingImage.transform.Rotate(new Vector3(0, 0, -200 * Time.deltaTime));
            yield return new WaitForFixedUpdate();
        }
    }

    private void StopLoadingImage()
    {
        StopCoroutine(m_loadingCoroutine);
        m_prizeImage.color = new Color(m_prizeImage.color.r, m_prizeImage.color.g, m_prizeImage.color.b, 1);
        if (m_loadingImage)
        {
            m_loadingImage.enabled = false;
        }
    }

    private void SetPrizeImage()
    {
        string imageName = GameData.CurrentSelectedPrize.GetPrizeImageName();
        m_gameManager.SendImageRequest(
            "https://games.example/admin/public/uploads/gifts/" + imageName, 
            (Sprite responseSprite) =>
            {
                // Only a non-null sprite replaces the image and stops the spinner; otherwise the
                // dimmed image and spinner stay.
                if(responseSprite)
                {
                    m_prizeImage.sprite = responseSprite;
                    StopLoadingImage();
                }
            }, 
            string.Empty); 
    }

    private void SetPrizeName()
    {
        m_prizeName.text = GameData.CurrentSelectedPrize.GetItemName();
    }

    public void UnloadScene(int endGameUserSelection)
    {
        PopUpClosed();
        m_gameManager.UnpauseBackgroundAudio();
        m_gameManager.ClosePopUpScreen(SceneType.WonPrize, 0.3f);

        // The int is cast to EndGameUserSelection. Values other than GoToHome and PlayAgain only
        // close the popup.
        switch ((EndGameUserSelection)endGameUserSelection)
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

    private void PlaceOrderResponse(string responseData)
    {
        print("Response Data : " + responseData);
        m_gameManager.HideLoading();
        // An exact match on the no-internet text offers retry or go home; any other reply is
        // parsed as JSON.
        if (!responseData.Equals("Internet not available. Try again later."))
        {
            m_placeOrderResponseData = JsonUtility.FromJson<PlaceOrderResponseData>(responseData);
            // A uniqueIDExists other than "1" leads to InvalidGameAccount. When it is "1", a
            // Status other than "1" offers retry or go home, and a Status of "1" needs no further
            // action.
            if (m_placeOrderResponseData.uniqueIDExists.Equals("1"))
            {
                if (!m_placeOrderResponseData.Status.Equals("1"))
                {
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
        // Records the failed order as pending in player data, copying each field only if it is
        // present in m_otherRequestData, so it is kept after leaving for the home screen.
        m_gameManager.SetIndividualPlayerData(PlayerDataType.PendingPrizeOrderStatus, "true");
        if (m_otherRequestData.TryGetValue("itemID", out string pendingItemID))
        {
            m_gameManager.SetIndividualPlayerData(PlayerDataType.PendingOrderID, pendingItemID);
        }
        if (m_otherRequestData.TryGetValue("orderType", out string pendingItemOrderType))
        {
            m_gameManager.SetIndividualPlayerData(PlayerDataType.PendingOrderType, pendingItemOrderType);
        }
        if (m_otherRequestData.TryGetValue("gameName", out string pendingItemGameName))
        {
            m_gameManager.SetIndividualPlayerData(PlayerDataType.PendingOrderGameName, pendingItemGameName);
        }
        m_gameManager.ChangeScene(SceneType.HomeScreen, 0.6f, 1);
    }

    private void TryAgain()
    {
        PlaceOrder();
    }

    public void ResetExistingGame()
    {
        GameData.ResetCurrentGame.Invoke();
    }
}
