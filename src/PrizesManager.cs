/*
 * Base class for per-game prize loaders. Awake finds the GameManager; RequestPrizesData shows a
 * loading message and posts the current game's name, passing the subclass callback through.
 * InstantiatePrizeGroups takes a pooled object for each group, parents it and asks for its image;
 * SetImage stores the sprite on the group data, which subclasses poll to know loading is done, and
 * forwards it to the group's PrizeGroupData. ResetGame is an empty hook for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrizesManager : MonoBehaviour
{
    protected GameManager m_gameManager;
    protected PrizesDetails m_prizesDetails;

    [SerializeField]
    private Sprite m_initialPrizeSprite;

    private string m_getGameDetailsWebServicesURL;
    private List<GameObject> m_prizeGroupGameObjects;
    private List<PrizeGroupData> m_prizeGroupDataList;

    protected bool m_allImagesLoaded;


    protected virtual void Awake()
    {
        m_gameManager = FindObjectOfType<GameManager>();
        m_prizeGroupGameObjects = new List<GameObject>();

        m_allImagesLoaded = false;
        m_getGameDetailsWebServicesURL = "https://prizes.example/admin/api/get_game_details";
    }


    public void RequestPrizesData(System.Action<string> response)
    {
        m_gameManager.ShowLoading("Fetching Prizes");
        Dictionary<string, string> postData = new Dictionary<string, string>();
        // The game goes out as the enum's ToString name under the key gameName.
        postData.Add("gameName", m_gameManager.GetCurrentGame().ToString());

        m_gameManager.SendPostRequest(m_getGameDetailsWebServicesURL, response, postData);
    }


    public GameObject[] GetChildObjects(string _tag)
    {
        // Passing true includes inactive children; only objects with a CanvasRenderer can be
        // found, matched by exact tag, in hierarchy order.
        CanvasRenderer[] canvasRenderers = transform.GetComponentsInChildren<CanvasRenderer>(true);
        List<GameObject> taggedObjects = new List<GameObject>();

        foreach (CanvasRenderer canvasRenderer in canvasRenderers)
        {
            if (canvasRenderer.tag == _tag)
            {
                taggedObjects.Add(canvasRenderer.gameObject);
            }
        }

        GameObject[] gameObjects = new GameObject[taggedObjects.Count];
        int i = 0;

        foreach (var taggedObject in taggedObjects)
        {
            gameObjects[i] = taggedObject;
            i++;
        }

        return gameObjects;
    }


    protected void SavePrizesDetailsInGameData()
    {
        GameData.CurrentPrizesData = m_prizesDetails;
    }


    protected void InstantiatePrizeGroups(GameObject prizeGroupParent, ref List<PrizeGroups> prizeGroupData)
    {
        foreach (PrizeGroups eachPrizeGroup in prizeGroupData)
        {
            GameObject prizeGroupHeadGameObject = PrizeGroupPoolManager.m_prizeGroupPoolManager.GetObjectFromPool();
            // SetParent keeps world position by default, so local scale, position and rotation are
            // reset afterwards to sit exactly at the parent.
            prizeGroupHeadGameObject.transform.SetParent(prizeGroupParent.transform);
            prizeGroupHeadGameObject.transform.localScale = Vector3.one;
            prizeGroupHeadGameObject.transform.localPosition = Vector3.zero;
            prizeGroupHeadGameObject.transform.localEulerAngles = Vector3.zero;
            prizeGroupHeadGameObject.SetActive(true);

            // One image request per group; the callback runs later, so the group's sprite stays
            // null until it arrives.
            m_gameManager.SendImageRequest("https://prizes.example/admin/public/uploads/prizeGroup_thumbnails/" + eachPrizeGroup.prizeGroupImage, (Sprite responseSprite) =>
            {
                SetImage(eachPrizeGroup, prizeGroupHeadGameObject, responseSprite);
            }, string.Empty);

            m_prizeGroupGameObjects.Add(prizeGroupHeadGameObject);
        }
    }


    void SetImage(PrizeGroups eachPrizeGroup, GameObject prizeGroupHeadGameObject, Sprite responseSprite)
    {
        // The sprite is stored before the null check, so the data counts as loaded even if the
        // group object is gone; Unity's == treats a destroyed object as null, which skips the UI
        // update.
        eachPrizeGroup.prizeGroupSprite = responseSprite;

        if (prizeGroupHeadGameObject != null)
        {
            prizeGroupHeadGameObject.GetComponent<PrizeGroupData>().ImageLoaded(eachPrizeGroup);
        }
    }


    protected virtual void ResetGame()
    {

    }
}
