/*
 * Shop screen. Clicking an item shows its details and remembers its ID. Buying requires a
 * registered player. An unregistered player gets a registration popup that cannot be closed, and a
 * coroutine waits for registration before asking to confirm. A confirmed purchase posts the item
 * ID to the order service. The reply either reports an insufficient balance, updates the ticket
 * count, or routes to the manager's failure handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopScreenScript : UIScreenScript
{
    private GameManager m_gameManager;

    [SerializeField] Tab[] m_tabs;

    [SerializeField] Text m_itemDescription;
    [SerializeField] Text m_itemName;
    [SerializeField] Text m_itemPrice;
    [SerializeField] Image m_itemImage;

    /// <summary>
    /// Holds the ID from the most recent ItemClicked. It stays null until an item is clicked.
    /// </summary>
    private string m_selectedItemID;

    private string m_createOrderWebServicesURL;
    private PlaceOrderResponseData m_orderResponseData;

    void Awake()
    {
        m_gameManager = FindObjectOfType<GameManager>();

        m_createOrderWebServicesURL = "https://prizegames.example/admin/api/create_order";
    }

    void OnEnable()
    {
        // Replaces the serialized tab array with every Tab found in the loaded scenes, each time
        // the screen is enabled.
        m_tabs = FindObjectsOfType<Tab>();
    }

    public override void DoTransition(TransitionType transitionType, SceneType destinationScreen, float duration)
    {
        base.DoTransition(transitionType, destinationScreen, duration);
    }

    public void OpenHomeScreen()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.ShopClosed);
        // The two numbers are passed on to ChangeScene unchanged.
        m_gameManager.ChangeScene(SceneType.HomeScreen, 0.10f, 1f);
    }

    public void ItemClicked(CategoryItemData categoryItemData)
    {
        ChangeItemDescriptionText(categoryItemData.DescriptionText);
        ChangeItemImage(categoryItemData.PrizeSprite);
        ChangeItemNameText(categoryItemData.NameText);
        // The price is converted with ToString before display.
        ChangeItemPrice(categoryItemData.PriceText.ToString());

        m_selectedItemID = categoryItemData.ID;
    }

    /// <summary>
    /// The registration flag is stored as text and parsed with Convert.ToBoolean. The confirmation
    /// popup calls BuyItem only when the player picks yes.
    /// </summary>
    public void BuyButtonClicked()
    {
        if (System.Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.RegistrationStatus)))
        {
            m_gameManager.CreateGeneralPopUp("Are you sure?", GeneralPopUpOptions.yes, GeneralPopUpOptions.cancel,
                                                BuyItem);
        }
        else
        {
            GameData.RegistrationPopUpType = PopupExistenceType.NotCloseable;
            m_gameManager.OpenPopUpScreen(SceneType.UserRegistration);

            StartCoroutine(WaitForRegistration());
        }
    }

    /// <summary>
    /// Polls once per frame for as long as the flag stays false. Once registration completes it
    /// asks for confirmation, then makes the registration popup closeable again.
    /// </summary>
    IEnumerator WaitForRegistration()
    {
        while (!System.Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.RegistrationStatus)))
        {
            yield return new WaitForEndOfFrame();
        }

        m_gameManager.CreateGeneralPopUp("Are you sure you want to buy this?", GeneralPopUpOptions.yes, GeneralPopUpOptions.cancel,
                                                BuyItem);

        GameData.RegistrationPopUpType = PopupExistenceType.Closeable;
    }

    /// <summary>
    /// Every order is sent as a purchase with no game name, using the item ID kept by ItemClicked.
    /// </summary>
    void BuyItem()
    {
        m_gameManager.ShowLoading("Ordering Item");

        Dictionary<string, string> webServiceRequestData = new Dictionary<string, string>();
        webServiceRequestData.Add("itemID", m_selectedItemID);
        webServiceRequestData.Add("orderType", System.Convert.ToString(OrderType.Purchased));
        webServiceRequestData.Add("gameName", Game.None.ToString());

        m_gameManager.SendPostRequest(m_createOrderWebServicesURL, OnOrderResponseReceived, webServiceRequestData);
    }

    /// <summary>
    /// The offline reply returns before parsing. Otherwise a known ID is checked for insufficient
    /// balance first, then success. Only success updates the ticket count, using the Balance value
    /// returned by the server.
    /// </summary>
    void OnOrderResponseReceived(string responseText)
    {
        if (responseText.Equals("Internet not available. Try again later."))
        {
            m_gameManager.InternetNotAvailable();
            return;
        }
        else
        {
            m_orderResponseData = JsonUtility.FromJson<PlaceOrderResponseData>(responseText);

            if (m_orderResponseData.uniqueIDExists.Equals(1.ToString()))
            {
                if (m_orderResponseData.InsufficientBalance.Equals(1.ToString()))
                {
                    m_gameManager.InsufficientTicketBalance();

                    // This branch hides loading itself because it returns before the shared
                    // HideLoading at the end.
                    m_gameManager.HideLoading();
                    return;
                }
                else if (m_orderResponseData.Status.Equals(1.ToString()))
                {
                    m_gameManager.SendAnalyticsData(AnalyticsEventType.PurchasedFromShop);

                    m_gameManager.SetIndividualPlayerData(PlayerDataType.TicketCount, m_orderResponseData.Balance);
                }
                else
                {
                    m_gameManager.ServicesFailedToLoad();
                }
            }
            else
            {
                m_gameManager.InvalidGameAccount();
            }
        }        

        m_gameManager.HideLoading();
    }

    void ChangeItemDescriptionText(string description)
    {
        m_itemDescription.text = description;
    }

    void ChangeItemNameText(string name)
    {
        m_itemName.text = name;
    }

    void ChangeItemPrice(string price)
    {
        m_itemPrice.text = price;
    }

    void ChangeItemImage(Sprite imageSprite)
    {
        m_itemImage.sprite = imageSprite;
    }

    public void SendCategoriesChangeAnalyticsEvent()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.ShopCategoryChanged);
    }

    public void SendPrizeChangeAnalyticsEvent()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.ShopPrizeChanged);
    }
}
