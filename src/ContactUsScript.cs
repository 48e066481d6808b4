public class ContactUsScript : PopUpScript
{
    public void UnloadScene()
    {
        PopUpClosed();
        m_gameManager.ClosePopUpScreen(SceneType.ContactUs, 0.3f);
    }
}
