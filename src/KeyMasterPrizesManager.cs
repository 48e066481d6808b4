/*
 * Loads the prize data for the current game and places the groups into three rows, found by the
 * tags UpperPrize, MiddlePrize and LowerPrize. After parsing, it starts the image downloads for
 * each row, stores the details in GameData, and waits for the images in upper, middle, lower order
 * before marking them loaded and hiding the loading screen. A reset from GameData.ResetCurrentGame
 * re-runs the request step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeyMasterPrizesManager : PrizesManager
{
	private GameObject 										m_upperPrizeParent;
	private GameObject 										m_middlePrizeParent;
	private GameObject 										m_lowerPrizeParent;

	[SerializeField] private GameObject						m_prizeGroupPrefab;

	protected override void Awake()
	{
		base.Awake();

		m_upperPrizeParent = GameObject.FindWithTag("UpperPrize");
		m_middlePrizeParent = GameObject.FindWithTag("MiddlePrize");
		m_lowerPrizeParent = GameObject.FindWithTag("LowerPrize");
	}

	// The request names the current game, which is known once the scene has loaded
	private void Start()
	{
		Initialization();
	}

	private void OnEnable()
	{
		GameData.ResetCurrentGame.AddListener(ResetGame);
	}

	private void OnDisable()
	{
		GameData.ResetCurrentGame.RemoveListener(ResetGame);
	}

	private void Initialization()
	{
		RequestKeyMasterPrizesData();
	}

	private void RequestKeyMasterPrizesData()
	{
		// The null check stops repeat requests: once a response is parsed, m_prizesDetails stays
		// set, so a reset does not fetch again.
		if(m_prizesDetails == null)
    	{
    		RequestPrizesData(GameDataResponse);
    	}
	}

	private void GameDataResponse(string responseString)
	{
		// This exact message counts as no connection and is reported as a timeout; any other text
		// is parsed as JSON.
		if(responseString.Equals("Internet not available. Try again later."))
		{
			m_gameManager.ReachedTimeout();
		}
		else
		{
			m_prizesDetails = JsonUtility.FromJson<PrizesDetails>(responseString);
			InstantiatePrizeGroups(m_upperPrizeParent, ref m_prizesDetails.UpperPrizes);
			InstantiatePrizeGroups(m_middlePrizeParent, ref m_prizesDetails.MiddlePrizes);
			InstantiatePrizeGroups(m_lowerPrizeParent, ref m_prizesDetails.LowerPrizes);
			StartCoroutine(WaitForAllImagesToLoad());
			SavePrizesDetailsInGameData();
		}
	}

	/// <summary>
	/// Checks each group in order, polling every frame until SetImage fills its sprite, and passes
	/// over an empty row at once; the first sprite named QuestionMark stops all coroutines on this
	/// component and reports a timeout, leaving m_allImagesLoaded false.
	/// </summary>
	protected IEnumerator WaitForAllImagesToLoad()
    {
        foreach (PrizeGroups eachPrizeGroup in m_prizesDetails.UpperPrizes)
        {
            while(eachPrizeGroup.prizeGroupSprite == null)
            {
                yield return new WaitForEndOfFrame();
            }

            if(eachPrizeGroup.prizeGroupSprite.name.Equals("QuestionMark"))
            {
                StopAllCoroutines();
                m_gameManager.ReachedTimeout();
                yield break;
            }
        }
        foreach (PrizeGroups eachPrizeGroup in m_prizesDetails.MiddlePrizes)
        {
            while(eachPrizeGroup.prizeGroupSprite == null)
            {
                yield return new WaitForEndOfFrame();
            }

            if(eachPrizeGroup.prizeGroupSprite.name.Equals("QuestionMark"))
            {
                StopAllCoroutines();
                m_gameManager.ReachedTimeout();
                yield break;
            }
        }
        foreach (PrizeGroups eachPrizeGroup in m_prizesDetails.LowerPrizes)
        {
            while(eachPrizeGroup.prizeGroupSprite == null)
            {
                yield return new WaitForEndOfFrame();
            }

            if(eachPrizeGroup.prizeGroupSprite.name.Equals("QuestionMark"))
            {
                StopAllCoroutines();
                m_gameManager.ReachedTimeout();
                yield break;
            }
        }


        m_allImagesLoaded = true;
        m_gameManager.HideLoading();
    }

    protected override void ResetGame()
    {
    	// The base method is empty; the work is Initialization, which the null check in
    	// RequestKeyMasterPrizesData limits.
    	base.ResetGame();
    	Initialization();
    }
}
