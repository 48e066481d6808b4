/*
 * Shows one shop item as a clickable tile and stores the item data other code sets on it. From
 * Awake until AssignItemImage gets a sprite, it dims the prize image and spins a loading icon.
 * Clicks go to the scene's ShopScreenScript, with this tile passed along.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CategoryItemData : MonoBehaviour
{
    private string id;

    private string nameText;

    [SerializeField]
    private Image m_prizeImage;

    [SerializeField]
    private Image m_loadingImage;

    private string descriptionText;

    private int priceText;

    private Sprite prizeSprite;

    private Button m_button;

    private ShopScreenScript m_ticketsTradingScreenScript;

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

    void Awake()
    {
        m_button = GetComponent<Button>();
        m_ticketsTradingScreenScript = FindObjectOfType<ShopScreenScript>();
        // Both children are found by tag through GetChildObject, which returns null when nothing
        // matches, so GetComponent would then fail.
        m_prizeImage = GetChildObject("ItemImage").GetComponent<Image>();
        m_loadingImage = GetChildObject("LoadingImage").GetComponent<Image>();
        // The tile starts in its loading state as soon as it exists, and stays there until
        // StopLoadingImage runs.
        StartCoroutine(RotateLoadingImage());
    }

    // Finds a child with the given tag name
    public GameObject GetChildObject(string _tag)
    {
        //Get reference to array of all children of correct type
        var _children = transform.GetComponentsInChildren<CanvasRenderer>(true);

        // Inactive children are searched too, but only those with a CanvasRenderer. The first
        // match in hierarchy order wins.
        foreach (var _child in _children)
        {
            if (_child.tag == _tag)
            {
                return _child.gameObject;
            }
        }

        Debug.LogError("No GameObject found with the same tag as " + _tag);
        return null;
    }

    void OnEnable()
    {
        // Adding here and removing in OnDisable keeps only one subscription through repeated
        // enable and disable cycles.
        m_button.onClick.AddListener(OnButtonClick);
    }

    void OnDisable()
    {
        m_button.onClick.RemoveListener(OnButtonClick);
    }

    private void OnButtonClick()
    {
        this.ButtonClicked(this);
    }

    IEnumerator RotateLoadingImage()
    {
        // Half alpha dims the current prize image while it loads.
        m_prizeImage.color = new Color(m_prizeImage.color.r, m_prizeImage.color.g, m_prizeImage.color.b, 0.5f);
        m_loadingImage.enabled = true;
        while (true)
        {
            // Turns clockwise at 200 degrees per second. After a fixed-update wait, deltaTime is
            // the fixed step, so a 0.02 s step gives 4 degrees.
            m_loadingImage.transform.Rotate(new Vector3(0f, 0f, -200f) * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }
    }

    private void StopLoadingImage()
    {
        // This stops every coroutine on this component, including the endless rotation loop.
        StopAllCoroutines();
        m_prizeImage.color = new Color(m_prizeImage.color.r, m_prizeImage.color.g, m_prizeImage.color.b, 1f);
        m_loadingImage.enabled = false;
    }

    public void AssignItemImage(Sprite itemSprite)
    {
        try
        {
            // The sprite is set before the loading state is cleared, so the image returns to full
            // alpha already showing the new sprite.
            m_prizeImage.sprite = itemSprite;
            StopLoadingImage();
        }
        catch
        {
        }
    }

    private void ButtonClicked(CategoryItemData currentCategoryItemData)
    {
        m_ticketsTradingScreenScript.ItemClicked(currentCategoryItemData);
    }
}
