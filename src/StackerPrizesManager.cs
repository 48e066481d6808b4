/*
 * Loads and shows the stacker game's prizes. It requests data through the base PrizesManager and
 * parses the JSON into PrizesDetails. It then builds the major and minor prize groups under tagged
 * parents and waits for every group's sprite. After that it hides the loading screen, or reports a
 * timeout to GameManager. When GameData.ResetCurrentGame fires, it runs the base reset and
 * requests the data again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StackerPrizesManager : PrizesManager
{
    /// <summary>
    /// Found by tag in Awake, so objects tagged "MajorPrize" and "MinorPrize" must be in the scene
    /// by then.
    /// </summary>
    private GameObject m_majorPrizeParent;
    private GameObject m_minorPrizeParent;

    protected override void Awake()
    {
        base.Awake();
        m_majorPrizeParent = GameObject.FindWithTag("MajorPrize");
        m_minorPrizeParent = GameObject.FindWithTag("MinorPrize");
    }

    // The request names the current game, which is known once the scene has loaded
    void Start()
    {
        Initialization();
    }

    void OnEnable()
    {
        GameData.ResetCurrentGame.AddListener(ResetGame);
    }

    void OnDisable()
    {
        GameData.ResetCurrentGame.RemoveListener(ResetGame);
    }

    void Initialization()
    {
        RequestStackerPrizesData();
    }

    void RequestStackerPrizesData()
    {
        // A request is sent only when no details are held yet.
        if (m_prizesDetails == null)
        {
            RequestPrizesData(GameDataResponse);
        }
    }
    

    void GameDataResponse(string responseString)
    {
        // Only this exact message counts as offline. Any other response is parsed as JSON.
        if (responseString.Equals("Internet not available. Try again later."))
        {
            m_gameManager.ReachedTimeout();
        }
        else
        {
            m_prizesDetails = JsonUtility.FromJson<PrizesDetails>(responseString);
            InstantiatePrizeGroups(m_majorPrizeParent, ref m_prizesDetails.MajorPrizes);
            InstantiatePrizeGroups(m_minorPrizeParent, ref m_prizesDetails.MinorPrizes);

            // The wait runs as a coroutine, so the details are saved at once while sprites may
            // still be loading.
            StartCoroutine(WaitForAllImagesToLoad());

            SavePrizesDetailsInGameData();
        }
    }


    protected IEnumerator WaitForAllImagesToLoad()
    {
        foreach (PrizeGroups eachPrizeGroup in m_prizesDetails.MajorPrizes)
        {
            // Each group is polled in turn, major before minor, until its sprite is assigned.
            while (eachPrizeGroup.prizeGroupSprite == null)
            {
                yield return new WaitForEndOfFrame();
            }

            // A sprite named "QuestionMark" counts as a failed load. It stops this component's
            // coroutines and reports a timeout, leaving m_allImagesLoaded unset.
            if (eachPrizeGroup.prizeGroupSprite.name.Equals("QuestionMark"))
            {
                StopAllCoroutines();
                m_gameManager.ReachedTimeout();
                yield break;
            }
        }


        foreach (PrizeGroups eachPrizeGroup in m_prizesDetails.MinorPrizes)
        {
            while (eachPrizeGroup.prizeGroupSprite == null)
            {
                yield return new WaitForEndOfFrame();
            }

            if (eachPrizeGroup.prizeGroupSprite.name.Equals("QuestionMark"))
            {
                StopAllCoroutines();
                m_gameManager.ReachedTimeout();
                yield break;
            }
        }

        // Reached only after every group in both lists has a sprite with a different name.
        m_allImagesLoaded = true;

        m_gameManager.HideLoading();
    }


    protected override void ResetGame()
    {
        // The base reset runs before the new request.
        base.ResetGame();

        Initialization();
    }
}
