/*
 * Drives one row of the order list: a caller fills the properties, Start finds the child widgets
 * by tag and renders them through SetData, and a spinner turns over the dimmed image until
 * AssignPrizeImage supplies the sprite. The buy-again button asks for confirmation, posts a
 * purchase order for the row's ID and, on success, refreshes the list through MyOrdersManager.
 * Clicking the row stores its name, image and description in GameData.itemBasicData and passes its
 * button to MyOrdersScreenScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

public class OrderDataManager : MonoBehaviour
{
    /// <summary>
    /// Row backgrounds chosen by SetData: the first is for prizes, the second for purchases.
    /// </summary>
    [SerializeField]
    private Sprite m_imageBackgroundPrize;
    [SerializeField]
    private Sprite m_imageBackgroundPurchased;

    private OrderType type;
    private string id;
    private string nameText;
    private string descriptionText;
    private string orderDate;
    private string gameName;
    private int priceText;
    private OrderStatus status;
    private Sprite prizeSprite;

    private Text m_name, m_price, m_orderDate, m_status, m_gameName;
    private Text m_orderDateLabel;
    private Image m_itemImage;
    private Button m_buyAgainButton;

    private GameObject m_itemSpecialImage, m_itemBackgroundImage,m_gameNameLabel;

    private Image m_loadingImage;

    private string m_createOrderWebServicesURL;
    private PlaceOrderResponseData m_buyAgainResponseData;
    private MyOrdersManager m_myOrdersManager;
    private GameManager m_gameManager;
    private MyOrdersScreenScript m_currentScreenScript;

    /// <summary>
    /// The properties below only wrap their fields; SetData reads them in Start, so values set
    /// after Start appear only after another SetData call.
    /// </summary>
    public string ID
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public OrderType Type
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }

    public string NameText
    {
        get
        {
            return nameText;
        }

        set
        {
            nameText = value;
        }
    }

    public Sprite PrizeSprite
    {
        get
        {
            return prizeSprite;
        }

        set
        {
            prizeSprite = value;
        }
    }

    public string DescriptionText
    {
        get
        {
            return descriptionText;
        }

        set
        {
            descriptionText = value;
        }
    }

    public int PriceText
    {
        get
        {
            return priceText;
        }

        set
        {
            priceText = value;
        }
    }

    public string OrderDate
    {
        get
        {
            return orderDate;
        }

        set
        {
            orderDate = value;
        }
    }

    public OrderStatus Status
    {
        get
        {
            return status;
        }

        set
        {
            status = value;
        }
    }

    public string GameName
    {
        get
        {
            return gameName;
        }

        set
        {
            gameName = value;
        }
    }

    private void Awake()
    {
        // Only the game manager is found here; the other lookups wait for Start.
        m_gameManager = FindObjectOfType<GameManager>();
        m_createOrderWebServicesURL = "https://games.example/admin/api/create_order";
    }

    void Start()
    {
        m_currentScreenScript = FindObjectOfType<MyOrdersScreenScript>();
        m_myOrdersManager = FindObjectOfType<MyOrdersManager>();
        // Each tag must be on a child with a CanvasRenderer; otherwise GetChildObject returns null
        // and the chained GetComponent throws.
        m_itemImage = GetChildObject("ItemImage").GetComponent<Image>();
        m_name = GetChildObject("ItemName").GetComponent<Text>();
        m_price = GetChildObject("ItemPrice").GetComponent<Text>();
        m_orderDate = GetChildObject("OrderDate").GetComponent<Text>();
        m_orderDateLabel = GetChildObject("OrderDateLabel").GetComponent<Text>();
        m_status = GetChildObject("OrderStatus").GetComponent<Text>();
        m_itemSpecialImage = GetChildObject("ItemSpecial");
        m_itemBackgroundImage = GetChildObject("ItemBackground");
        m_buyAgainButton = GetChildObject("BuyAgainButton").GetComponent<Button>();
        m_gameName = GetChildObject("GameName").GetComponent<Text>();
        m_gameNameLabel = GetChildObject("GameNameLabel");
        m_loadingImage = GetChildObject("LoadingImage").GetComponent<Image>();
        SetData();
        AddListeners();
        // The spinner starts after SetData, which shows whatever PrizeSprite already holds, and it
        // runs until AssignPrizeImage stops it.
        StartCoroutine(StartLoadingImageRotation());
    }

    IEnumerator StartLoadingImageRotation()
    {
        // The item image is dimmed to half alpha while loading; StopLoadingImage restores full
        // alpha.
        m_itemImage.color = new UnityEngine.Color(m_itemImage.color.r,
        m_itemImage.color.g,
        m_itemImage.color.b, 0.5f);
        m_loadingImage.enabled = true;
        while (true)
        {
            // Turns the spinner 200 degrees per second about z, one step per physics update.
            m_loadingImage.transform.Rotate(new Vector3(0f, 0f, -200f*Time.deltaTime));
            yield return new WaitForFixedUpdate();
        }
    }

    public void AssignPrizeImage(Sprite prizeSprite)
    {
        // Any exception is swallowed; if the first line throws, for example because Start has not
        // yet set m_itemImage, neither PrizeSprite nor the spinner changes.
        try
        {
            m_itemImage.sprite = prizeSprite;
            PrizeSprite = prizeSprite;
            StopLoadingImage();
        }
        catch {
        }
    }

    void StopLoadingImage()
    {
        // Stops every coroutine on this component, which here is only the spinner.
        StopAllCoroutines();
        m_itemImage.color = new UnityEngine.Color(m_itemImage.color.r,
        m_itemImage.color.g,
        m_itemImage.color.b, 1f);
        m_loadingImage.enabled = false;
    }

    public void SetData()
    {
        m_itemImage.sprite = PrizeSprite;
        m_name.text = NameText;
        m_price.text = PriceText.ToString();
        m_orderDate.text = OrderDate;
        // Statuses other than the two below leave the status text and colour unchanged.
        switch (Status)
        {
            case (OrderStatus.NotShipped):
                m_status.color = Constants.ColorDarkBlue;
                m_status.text = "Not Shipped";
                break;

            case (OrderStatus.Shipped):
                m_status.color = UnityEngine.Color.white;
                m_status.text = "Shipped";
                break;
            default:
                break;
        }

        // Prizes show the special badge, the prize background and the game name; purchases hide
        // the game name label and clear its text.
        if(Type == OrderType.WonAsPrize)
        {
            m_itemSpecialImage.SetActive(true);
            GetComponent<Image>().sprite = m_imageBackgroundPrize;

            m_orderDateLabel.text = "Won on:";
            m_gameNameLabel.SetActive(true);
            m_gameName.text = GameName;
        }
        else
        {
            m_itemSpecialImage.SetActive(false);
            GetComponent<Image>().sprite = m_imageBackgroundPurchased;

            m_gameNameLabel.SetActive(false);
            m_orderDateLabel.text = "Ordered On:";
            m_gameName.text = string.Empty;
        }
    }

    private void AddListeners()
    {
        m_buyAgainButton.onClick.AddListener(() => { ConfirmBuying() ; });

        var currentButton = m_itemBackgroundImage.GetComponent<Button>();
        // The button is held in a local so the listener hands this row's button to ItemClicked.
        currentButton.onClick.AddListener(() => { ItemClicked(currentButton); });
    }

    private void ConfirmBuying()
    {
        m_gameManager.CreateGeneralPopUp("Are you sure?", GeneralPopUpOptions.yes, GeneralPopUpOptions.no, () =>
        {
            // ID is read when the player confirms, not when the popup is created.
            BuyAgainClicked(ID);
        }, null);
    }

    void BuyAgainClicked(string id)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("itemID", id);
        // Convert.ToString on an enum gives its name, so the order is always sent as a purchase
        // with no game attached, whatever this row's type.
        data.Add("orderType", Convert.ToString(OrderType.Purchased));
        data.Add("gameName", Game.None.ToString());
        m_gameManager.ShowLoading("Ordering Item");
        m_gameManager.SendPostRequest(m_createOrderWebServicesURL, onBuyAgainResponseReceived, data);
    }

    void onBuyAgainResponseReceived(string responseText)
    {
        // On the offline message the loading overlay is not hidden in this method; on any other
        // response it is hidden before the result is checked.
        if (responseText.Equals("Internet not available. Try again later."))
        {
            m_gameManager.InternetNotAvailable();
        }
        else
        {
            m_buyAgainResponseData = JsonUtility.FromJson<PlaceOrderResponseData>(responseText);
            m_gameManager.HideLoading();
            // Checks run in order: the account must exist, then the balance must suffice, then
            // status must be 1; on success the new balance is stored and the order list is
            // requested again.
            if (m_buyAgainResponseData.uniqueIDExists.Equals("1"))
            {
                if (m_buyAgainResponseData.InsufficientBalance.Equals("1"))
                {
                    m_gameManager.InsufficientTicketBalance();
                }
                else if (m_buyAgainResponseData.Status.Equals("1"))
                {
                    m_gameManager.SendAnalyticsData(AnalyticsEventType.BuyAgainFromOrders);
                    int playerCurrentTicketCount = Convert.ToInt32(m_buyAgainResponseData.Balance);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.TicketCount, playerCurrentTicketCount.ToString());
                    m_myOrdersManager.RequestMyOrderData();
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
    }

    void ItemClicked(Button clickedButton)
    {
        SetItemBasicData();
        m_currentScreenScript.ItemClicked(clickedButton);
    }

    public GameObject GetChildObject(string _tag)
    {
        // The search includes inactive children and the row itself, and returns the first match in
        // GetComponentsInChildren order, or null.
        CanvasRenderer[] allChildrens = transform.GetComponentsInChildren<CanvasRenderer>(true);
        foreach (CanvasRenderer child in allChildrens)
        {
            if (child.tag == _tag)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    public void SetItemBasicData()
    {
        // ItemBasicData is a value type, assigned field by field and then copied into GameData,
        // where the about-item popup reads it in Awake.
        ItemBasicData itemBasicData;
        itemBasicData.name = m_name.text;
        itemBasicData.image = PrizeSprite;
        itemBasicData.description = DescriptionText;
        GameData.itemBasicData = itemBasicData;
    }
}
