/*
 * Builds a horizontal shop made of category tabs and per-category item rows from a JSON list
 * fetched over the network. Start measures the viewports and button prefabs to pad the scroll
 * content, then asks GameManager for the category data while a loading indicator shows. The
 * response callback parses the reply into m_categoriesData, and InstantiateObjects creates one
 * category button and one item panel per category. It fills each panel with item buttons whose
 * thumbnails load asynchronously. Tab components on the category row and on each item panel are
 * wired with the created buttons, and the first item tab picks its initial button once the very
 * first thumbnail request returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class CategoriesManager : MonoBehaviour
{
    /// <summary>
    /// Parsed response. It stays null until OnResponseReceived runs and is read only by
    /// InstantiateObjects afterwards.
    /// </summary>
    private CategoriesData m_categoriesData;

    [SerializeField] private GameObject m_categoriesContentParent = null;
    [SerializeField] private GameObject m_categoriesContent = null;
    [SerializeField] private GameObject m_itemsContentParent = null;

    [SerializeField] private GameObject m_ItemsParentPrefab = null;
    [SerializeField] private GameObject m_categoriesButtonPrefab = null;
    [SerializeField] private GameObject m_itemsButtonPrefab = null;

    /// <summary>
    /// Viewport rects and prefab min widths are captured in Start and feed the two scroll offsets
    /// below.
    /// </summary>
    RectTransform m_Categories_ViewPort = default;
    float m_Categories_MinWidth = default;

    RectTransform m_Item_ViewPort = default;
    float m_Item_MinWidth = default;

    /// <summary>
    /// Half the viewport width minus half a button's min width. It is used as left and right
    /// padding so the first and last buttons can be scrolled to the viewport's centre.
    /// </summary>
    float m_ItemScrollOffset = default;
    float m_CategoriesScrollOffset = default;

    private string m_getAllCategoriesWebServicesURL = default;
    private GameManager m_gameManager = default;
    /// <summary>
    /// One Tab per category item panel, in category order; SetInitialButtons uses the first.
    /// </summary>
    private List<Tab> m_itemsTab = default;

    private void Awake()
    {
        m_getAllCategoriesWebServicesURL = "https://games.example/admin/api/get_all_categories";
        // Created in Awake so the list exists before any response callback adds to it.
        m_itemsTab = new List<Tab>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Everything here reads serialized references and layout sizes. The request is sent only
        // after the offsets are set, because InstantiateObjects applies m_ItemScrollOffset to each
        // new panel.
        m_gameManager = FindObjectOfType<GameManager>();
        m_Categories_ViewPort = m_categoriesContentParent.GetComponent<RectTransform>();
        m_Categories_MinWidth = m_categoriesButtonPrefab.GetComponent<LayoutElement>().minWidth;

        m_Item_ViewPort = m_itemsContentParent.GetComponent<RectTransform>();
        m_Item_MinWidth = m_itemsButtonPrefab.GetComponent<LayoutElement>().minWidth;

        // For example, an 800-wide viewport and a 200 min-width button give 400 - 100 = 300.
        m_CategoriesScrollOffset = (m_Categories_ViewPort.rect.width / 2) - (m_Categories_MinWidth / 2);
        m_ItemScrollOffset = (m_Item_ViewPort.rect.width / 2) - (m_Item_MinWidth / 2);

        // Padding is an integer, so the offset is rounded up; for example, 300.5 becomes 301.
        m_categoriesContent.GetComponent<HorizontalLayoutGroup>().padding.left = (int)Mathf.Ceil(m_CategoriesScrollOffset);
        m_categoriesContent.GetComponent<HorizontalLayoutGroup>().padding.right = (int)Mathf.Ceil(m_CategoriesScrollOffset);

        InitializeFromJson();
    }

    private void InitializeFromJson()
    {
        m_gameManager.ShowLoading("Fetching Items");
        m_gameManager.SendPostRequest(m_getAllCategoriesWebServicesURL, OnResponseReceived, null);
    }

    private void OnResponseReceived(string responseText)
    {
        // The no-internet message is compared as exact text. On a match, nothing is parsed or
        // built and ReachedTimeout is called instead.
        if (responseText.Equals("Internet not available. Try again later."))
        {
            m_gameManager.ReachedTimeout();
            return;
        }

        // Any other text is treated as JSON. JsonUtility fills only fields whose names match those
        // in CategoriesData, Category and Item.
        m_categoriesData = JsonUtility.FromJson<CategoriesData>(responseText);
        InstantiateObjects();
    }

    private void InstantiateObjects()
    {
        // Both arrays are indexed by categoryIndex, so button i and panel i always belong to the
        // same category when they are handed to the Tab below.
        Button[] categoriesButtonList = new Button[m_categoriesData.categories.Count];
        GameObject[] itemsPanelList = new GameObject[m_categoriesData.categories.Count];
        int categoryIndex = 0;

        int totalItems = 0;
        foreach (Category category in m_categoriesData.categories)
        {
            totalItems += category.items.Count;
        }

        // Counts item buttons across all categories. At loop time it equals 1 only for the very
        // first item of the first category, which marks that item as the one whose image reply
        // triggers SetInitialButtons.
        int imageLoadIndex = 0;
        foreach (Category category in m_categoriesData.categories)
        {
            //instantiating a category data button prefab
            GameObject instantiatedCategoriesButtonData = Instantiate(m_categoriesButtonPrefab);
            ResetGameObject(instantiatedCategoriesButtonData, m_categoriesContent);
            ShopPrizeButtonManager categoriesButtonData = instantiatedCategoriesButtonData.GetComponent<ShopPrizeButtonManager>();
            categoriesButtonData.InitializeTabAndListener();
            Text buttonText = instantiatedCategoriesButtonData.GetComponentInChildren<Text>();
            buttonText.text = category.categoryName;

            //instantiating the items parent prefab
            GameObject instantiatedItemsParent = Instantiate(m_ItemsParentPrefab);
            // Item panels use the item offset, not the category offset, because their buttons have
            // their own min width.
            instantiatedItemsParent.GetComponent<HorizontalLayoutGroup>().padding.left = (int)Mathf.Ceil(m_ItemScrollOffset);
            instantiatedItemsParent.GetComponent<HorizontalLayoutGroup>().padding.right = (int)Mathf.Ceil(m_ItemScrollOffset);
            ResetGameObject(instantiatedItemsParent, m_itemsContentParent);
            RectTransform parentRectTransform = instantiatedItemsParent.GetComponent<RectTransform>();
            // Zeroing the vertical offsets makes the panel's top and bottom edges sit exactly on
            // its anchors inside m_itemsContentParent.
            parentRectTransform.offsetMax = new Vector2(parentRectTransform.offsetMax.x, 0);
            parentRectTransform.offsetMin = new Vector2(parentRectTransform.offsetMin.x, 0);
            itemsPanelList[categoryIndex] = instantiatedItemsParent;

            //instantiating item buttons
            Button[] itemsButtonList = new Button[category.items.Count];
            int itemIndex = 0;
            // Stays "-1" for every category but the first. The lambda below captures this variable
            // itself, not its value at creation.
            string initialItemID = "-1";
            foreach (Item item in category.items)
            {
                ++imageLoadIndex;
                GameObject instantiatedItemsButtonData = Instantiate(m_itemsButtonPrefab);
                ResetGameObject(instantiatedItemsButtonData, instantiatedItemsParent);
                ShopPrizeButtonManager itemButtonData = instantiatedItemsButtonData.GetComponent<ShopPrizeButtonManager>();
                itemButtonData.InitializeTabAndListener();

                CategoryItemData itemData = instantiatedItemsButtonData.GetComponent<CategoryItemData>();
                itemData.ID = item.ID;
                itemData.NameText = item.name;
                itemData.DescriptionText = item.description;
                itemData.PriceText = item.price;
                if (imageLoadIndex == 1)
                {
                    initialItemID = itemData.ID;
                }
                // The image name is appended to the thumbnail base address. The callback may run
                // after the loop has moved on, so it works only through the captured itemData and
                // initialItemID.
                m_gameManager.SendImageRequest("https://games.example/admin/public/uploads/gifts_thumbnails/" + item.imageName,
                    (Sprite responseSprite) =>
                    {
                        // A null sprite leaves the button without an image, but the initial-button
                        // check below still runs.
                        if (responseSprite)
                        {
                            ++imageLoadIndex;
                            itemData.PrizeSprite = responseSprite;
                            itemData.AssignItemImage(responseSprite);
                        }

                        // Only the reply for the first item of the first category matches. The
                        // first item tab's initial button is therefore set once, whether or not
                        // that image loaded.
                        if(initialItemID == itemData.ID)
                        {
                            SetInitialButtons();
                        }
                    },
                    string.Empty);

                itemsButtonList[itemIndex++] = instantiatedItemsButtonData.GetComponent<Button>();
            }
            Tab t_itemsTab = instantiatedItemsParent.GetComponent<Tab>();
            t_itemsTab.SetButtonsOfTab(itemsButtonList);
            t_itemsTab.InitializeTab();
            m_itemsTab.Add(t_itemsTab);

            categoriesButtonList[categoryIndex] = instantiatedCategoriesButtonData.GetComponent<Button>();
            ++categoryIndex;
        }

        // The category row's Tab receives the buttons and panels together, then selects its
        // initial button.
        Tab tab = m_categoriesContent.GetComponent<Tab>();
        tab.SetButtonsOfTab(categoriesButtonList);
        tab.SetContentsOfTab(itemsPanelList);
        tab.InitializeTab();
        tab.SetInitialButton();

        // Loading is hidden once all objects exist, not when the thumbnails finish.
        m_gameManager.HideLoading();
    }

    private void SetInitialButtons()
    {
        m_itemsTab[0].SetInitialButton();
    }

    /// <summary>
    /// SetParent keeps world position by default, which can leave an odd local position and scale
    /// under a layout parent. Resetting both puts the element at the parent's origin with unit
    /// scale before the layout arranges it.
    /// </summary>
    private void ResetGameObject(GameObject button, GameObject parent)
    {
        button.transform.SetParent(parent.transform);
        RectTransform t_rectTransform = button.GetComponent<RectTransform>();
        t_rectTransform.localPosition = Vector3.zero;
        t_rectTransform.localScale = Vector3.one;
    }
}
