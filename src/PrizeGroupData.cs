/*
 * Drives one prize-group tile that can be disabled and enabled again. Each enable looks up the
 * loading icon and the image by tag, restores the image's first sprite at full opacity, rebinds
 * the button to VictoryScript.PrizeGroupSelected and starts the spinner. ImageLoaded later stores
 * the group data, swaps in its sprite and stops the spinner through the stored coroutine handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrizeGroupData : MonoBehaviour
{
    public PrizeGroups m_prizeGroups;

    Image m_prizeGroupImage;

    GameManager m_gameManager;

    [SerializeField] Image m_loadingImage;
    Button m_prizeGroupButton;

    VictoryScript m_victoryScript;

    Sprite m_initialPrizeSprite;

    /// <summary>
    /// Lets StopLoadingImage stop just this spinner. It is set only when OnEnable finds a loading
    /// image.
    /// </summary>
    Coroutine m_loadingImageCoroutine;

    private void Awake()
    {
        m_gameManager = FindObjectOfType<GameManager>();
        m_victoryScript = FindObjectOfType<VictoryScript>();

        m_prizeGroupButton = GetComponent<Button>();
    }

    private void OnEnable()
    {
        GameObject loadingImageObject = GetChildObject("LoadingImage");

        if (loadingImageObject)
        {
            m_loadingImage = loadingImageObject.GetComponent<Image>();
        }

        GameObject itemImage = GetChildObject("ItemImage");

        if (itemImage)
        {
            m_prizeGroupImage = itemImage.GetComponent<Image>();

            // The first sprite seen is remembered once and reused on later enables. This way a
            // tile still showing an earlier group's image goes back to its placeholder.
            if (m_initialPrizeSprite == null)
            {
                m_initialPrizeSprite = new Sprite();
                m_initialPrizeSprite = m_prizeGroupImage.sprite;
            }

            m_prizeGroupImage.color = new Color(m_prizeGroupImage.color.r, m_prizeGroupImage.color.g, m_prizeGroupImage.color.b, 1f);

            // The placeholder is restored only when a loading icon exists, since that icon shows a
            // new image is pending.
            if (loadingImageObject)
            {
                m_prizeGroupImage.sprite = m_initialPrizeSprite;
            }
        }

        if (m_prizeGroupButton)
        {
            // A reused tile is enabled again: its earlier listener goes, so a click selects once.
            m_prizeGroupButton.onClick.RemoveAllListeners();
            m_prizeGroupButton.onClick.AddListener(
                delegate
                {
                    m_victoryScript.PrizeGroupSelected(this);
                }
                );
        }

        // Disabling the object stops its coroutines, so each enable starts a fresh spinner whose
        // handle replaces the previous one.
        if (m_loadingImage)
        {
            m_loadingImageCoroutine = StartCoroutine(RotateLoadingImage());
        }
    }

    /// <summary>
    /// Meant to follow OnEnable: it uses the image found there, and StopLoadingImage needs the
    /// coroutine handle stored there.
    /// </summary>
    public void ImageLoaded(PrizeGroups prizeGroups)
    {
        m_prizeGroups = prizeGroups;

        if (m_prizeGroupImage)
        {
            m_prizeGroupImage.sprite = prizeGroups.prizeGroupSprite;
        }

        if (m_loadingImage)
        {
            StopLoadingImage();
        }
    }

    /// <summary>
    /// Uses the same tag search as the prize tile, but a miss returns null without logging, and the
    /// callers here check the result.
    /// </summary>
    public GameObject GetChildObject(string _tag)
    {
        CanvasRenderer[] allChildren = transform.GetComponentsInChildren<CanvasRenderer>(true);
        foreach (CanvasRenderer child in allChildren)
        {
            if (child.tag == _tag)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    IEnumerator RotateLoadingImage()
    {
        // StopLoadingImage hides the icon, so it is switched back on for each new load.
        m_loadingImage.enabled = true;
        while (true)
        {
            // Vector3.back * 200 gives the same 200 degrees per second clockwise about z that the
            // prize tile uses.
            m_loadingImage.transform.Rotate(Vector3.back * 200f * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }
    }

    void StopLoadingImage()
    {
        StopCoroutine(m_loadingImageCoroutine);
        m_prizeGroupImage.color = new Color(m_prizeGroupImage.color.r, m_prizeGroupImage.color.g, m_prizeGroupImage.color.b, 1f);
        m_loadingImage.enabled = false;        
    }
}
