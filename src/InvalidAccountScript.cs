public class InvalidAccountScript : PopUpScript
{
    public void UnloadScene()
    {
        PopUpClosed();
        m_gameManager.ClosePopUpScreen(SceneType.InvalidAccount, 0.3f);
    }
}
