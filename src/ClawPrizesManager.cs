/*
 * Fetches the prize list for the current game, builds one pooled prize group per entry under the
 * object tagged ClawPrize, and waits for every group image before hiding the loading screen; a
 * failed request or a QuestionMark image reports a timeout instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClawPrizesManager : PrizesManager
{
	private GameObject 										m_clawPrizeParent;

	protected override void Awake()
	{
		base.Awake();
		m_clawPrizeParent = GameObject.FindWithTag("ClawPrize");
	}

	// The request names the current game, which is known once the scene has loaded
	private void Start()
	{
		Initialization();
	}

	private void Initialization()
	{
		RequestClawPrizesData();
	}

	private void RequestClawPrizesData()
	{
		// No new request is sent once a response has been parsed into m_prizesDetails.
		if(m_prizesDetails == null)
    	{
    		RequestPrizesData(GameDataResponse);
    	}
	}

	private void GameDataResponse(string responseString)
	{
		if(responseString.Equals("Internet not available. Try again later."))
		{
			m_gameManager.ReachedTimeout();
		}
		else
		{
			m_prizesDetails = JsonUtility.FromJson<PrizesDetails>(responseString);
			InstantiatePrizeGroups(m_clawPrizeParent, ref m_prizesDetails.Prizes);
			StartCoroutine(WaitForAllImagesToLoad());
			SavePrizesDetailsInGameData();
		}
	}

	 private IEnumerator WaitForAllImagesToLoad()
    {
        foreach (PrizeGroups eachPrizeGroup in m_prizesDetails.Prizes)
        {
            while(eachPrizeGroup.prizeGroupSprite == null)
            {
                yield return new WaitForEndOfFrame();
            }

            // A sprite named QuestionMark counts as a failed image; StopAllCoroutines ends every
            // coroutine on this component, this one included, before the timeout is reported.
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
}
