public class ContactUsScript : PopUpScript
{
    protected override void Awake()
    {
        base.Awake();
        m_gameManager.SendAnalyticsData(AnalyticsEventType.ContactUsOpened);
    }

    public void UnloadScene()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.ContactUsClosed);
        PopUpClosed();
        m_gameManager.ClosePopUpScreen(SceneType.ContactUs, 0.3f);
    }

    public void SendContactEmailAnalytics()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.ContactEmailSent);
    }
}
