/*
 * Represents one prize tile in a list. Awake finds its child widgets by tag, wires the button and
 * starts spinning a loading icon. SetData then fills in the name and ID and asks the GameManager
 * for the thumbnail; when a sprite arrives, the spinner is stopped and hidden. A click hands this
 * tile to VictoryScript.PrizeSelected, which can read the ID, name and image name back through the
 * getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrizeData : MonoBehaviour
{
    string m_prizeImageName;

    Image m_prizeThumbnailImage;
    Button m_prizeButton;
    Text m_itemName;
    int m_itemID;
    Image m_loadingImage;

    GameManager m_gameManager;
    VictoryScript m_victoryScript;

    Image m_prizeGroupImage;

    Sprite m_initialPrizeSprite;

    /// <summary>
    /// The child lookups happen here, so SetData must run only after Awake. The spinner starts at
    /// once and keeps turning until a thumbnail sprite is delivered.
    /// </summary>
    void Awake()
    {
        m_gameManager = FindObjectOfType<GameManager>();
        m_prizeThumbnailImage = GetChildObject("ItemImage").GetComponent<Image>();
        m_prizeButton = GetChildObject("PrizeButton").GetComponent<Button>();

        m_itemName = GetChildObject("ItemName").GetComponent<Text>();
        m_victoryScript = FindObjectOfType<VictoryScript>();

        m_prizeButton.onClick.AddListener(PrizeButtonPressed);
        m_loadingImage = GetChildObject("LoadingImage").GetComponent<Image>();

        StartCoroutine(RotateLoadingImage());
    }

    public void SetData(Prize prize)
    {
        m_prizeImageName = prize.imageName;

        m_itemName.text = prize.name;
        // The ID is kept as an int, and GetItemID turns it back into a string.
        m_itemID = Convert.ToInt32(prize.ID);

        m_gameManager.SendImageRequest(
            "https://arcade.example/admin/public/uploads/gifts_thumbnails/" + m_prizeImageName,
            (Sprite responseSprite) =>
            {
                // A null sprite leaves the spinner running. The image check covers a tile
                // destroyed before the response came back.
                if (responseSprite)
                {
                    if (m_prizeThumbnailImage != null)
                    {
                        m_prizeThumbnailImage.sprite = responseSprite;
                        StopLoadingImage();
                    }
                }
            },
            string.Empty
            );
    }

    public GameObject GetChildObject(string _tag)
    {
        // Passing true includes inactive children. The first child whose tag matches wins, so tags
        // should be unique within the tile. A miss logs an error and returns null.
        CanvasRenderer[] allChildren = transform.GetComponentsInChildren<CanvasRenderer>(true);
        foreach (CanvasRenderer child in allChildren)
        {
            if (child.tag == _tag)
            {
                return child.gameObject;
            }
        }
        Debug.LogError("No GameObject found with the same tag as " + _tag);
        return null;
    }
    public string GetItemID()
    {
        return m_itemID.ToString();
    }
    public string GetItemName()
    {
        return m_itemName.text;
    }

    public string GetPrizeImageName()
    {
        return m_prizeImageName;
    }

    IEnumerator RotateLoadingImage()
    {
        while (true)
        {
            // Turns the icon at 200 degrees per second, clockwise about z, scaled by the step
            // time. For example, a 0.02 s step turns it 4 degrees per iteration.
            m_loadingImage.transform.Rotate(new Vector3(0, 0, -200f) * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }
    }

    void StopLoadingImage()
    {
        // Stops every coroutine on this component, and the spinner is the only one this class
        // starts.
        StopAllCoroutines();
        if (m_loadingImage)
        {
            m_loadingImage.enabled = false;
        }
    }

    public void PrizeButtonPressed()
    {
        m_victoryScript.PrizeSelected(this);
    }
}
