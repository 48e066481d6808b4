/*
 * Fetches the player's orders from a web service through GameManager and rebuilds a list of order
 * items under this object from the JSON reply. Start sends the request, and onResponseReceived
 * parses the reply into m_ordersData and clears the old items. It then shows the no-orders text,
 * creates one prefab per order, or reports an invalid account. InitializeItemData reads the same
 * m_ordersData by index to fill each item.
 */
using UnityEngine;
using System;

public class MyOrdersManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_itemDataPrefab;

    [SerializeField]
    private MyOrdersScreenScript m_myOrdersScreenScript;

    private GameManager m_gameManager;

    private OrdersData m_ordersData;

    private string m_getMyOrdersWebServicesURL;

    private void Awake ()
    {
        m_getMyOrdersWebServicesURL = "https://api.example/admin/api/get_my_orders";

        // Cached here because Start calls RequestMyOrderData, which needs it.
        m_gameManager = FindObjectOfType<GameManager> ();
    }

    private void Start ()
    {
        RequestMyOrderData ();
    }

    public void RequestMyOrderData ()
    {
        m_gameManager.ShowLoading ("Fetching Orders");

        m_gameManager.SendPostRequest (m_getMyOrdersWebServicesURL, onResponseReceived, null);
    }

    private void onResponseReceived (string responseText)
    {
        // This fixed no-connection message is checked before any JSON parse, and on it the old
        // items are left in place.
        if (responseText.Equals ("Internet not available. Try again later.")) {
            m_gameManager.InternetNotAvailable ();
            return;
        }

        m_ordersData = JsonUtility.FromJson<OrdersData> (responseText);

        // Old items are found by the OrderItem tag and removed before every branch, including the
        // invalid-account ones, so a refresh does not duplicate them.
        RemoveExistingOrderItems ();

        if (m_ordersData.uniqueIDExists.Equals ("1")) {

            // An empty list is checked before Status, so zero orders shows the no-orders text even
            // when Status is not "1".
            if (m_ordersData.Orders.Count == 0) {
                m_gameManager.HideLoading ();
                m_myOrdersScreenScript.EnableNoOrdersYetText ();
            } else {
                if (m_ordersData.Status.Equals ("1")) {
                    for (int index = 0; index < m_ordersData.Orders.Count; index ++) {
                        GameObject newItem = Instantiate (m_itemDataPrefab);
                        newItem.transform.SetParent (this.transform);

                        RectTransform itemRectTransform = newItem.GetComponent<RectTransform> ();
                        // The item was parented with its world transform kept, so its scale and
                        // position are reset here.
                        itemRectTransform.localScale = new Vector3 (1, 1, 1);
                        itemRectTransform.localPosition = new Vector3 (1, 1, 0);

                        InitializeItemData (newItem, index);
                        m_gameManager.HideLoading ();
                    }
                } else {
                    m_gameManager.InvalidGameAccount ();
                }
            }
        } else {
            m_gameManager.InvalidGameAccount ();
        }
    }

    private void InitializeItemData (GameObject item, int index)
    {
        OrderDataManager eachItemData = item.GetComponent<OrderDataManager> ();
        Order order = m_ordersData.Orders [index];
		eachItemData.ID = order.itemID;
		eachItemData.NameText = order.name;
		// Enum.Parse throws on a string that is not an OrderType name, which stops this item and
		// the rest of the loop.
		eachItemData.Type = (OrderType)Enum.Parse (typeof(OrderType), order.type);

		// Each item's image.
		m_gameManager.SendImageRequest ("https://api.example/admin/public/uploads/gifts_thumbnails/" + order.imageName, delegate(Sprite responseSprite) {
            // The sprite arrives later, and a null one leaves the item without an image.
            if (responseSprite) {
				eachItemData.AssignPrizeImage (responseSprite);
			} else {
			}
        }, string.Empty);

		eachItemData.PriceText = order.price;
		eachItemData.DescriptionText = order.description;
		eachItemData.OrderDate = order.orderDate;
		eachItemData.Status = (OrderStatus)Enum.Parse (typeof(OrderStatus), order.status);
		eachItemData.GameName = order.gameName;
	}

    private void RemoveExistingOrderItems ()
    {
        GameObject[] existingOrderItems = GameObject.FindGameObjectsWithTag ("OrderItem");

        foreach (GameObject element in existingOrderItems) {
            Destroy (element);
        }
    }
}
