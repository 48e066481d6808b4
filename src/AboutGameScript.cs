/*
 * Popup for the about-game screen that sends an analytics event when it opens, when it closes and
 * when its terms or privacy links are used; closing goes through the shared popup teardown.
 */
using UnityEngine;

public class AboutGameScript : PopUpScript {

	protected override void Awake ()
	{
	    base.Awake();
	    m_gameManager.SendAnalyticsData(AnalyticsEventType.AboutScreenOpened);
	}

    public void UnloadScene()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.AboutScreenClosed);
        PopUpClosed();
        m_gameManager.ClosePopUpScreen(SceneType.AboutGame, 0.3f);
    }

    public void SendTermsAndServiceAnalytics()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.TermsAndConditionsOpened);
    }

    public void SendPrivacyPolicyAnalytics()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.PrivacyPolicyOpened);
    }
}
