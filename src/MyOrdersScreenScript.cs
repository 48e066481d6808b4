/*
 * Orders screen. It hides the no-orders text until EnableNoOrdersYetText is called, and routes the
 * home button and item clicks to GameManager scene and popup calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyOrdersScreenScript : UIScreenScript
{
    private GameManager m_gameManager;
    [SerializeField]
    private GameObject m_noOrdersYetText;

    private void Awake()
    {
        m_gameManager = FindObjectOfType<GameManager>();
        m_noOrdersYetText.SetActive(false);
    }

    public override void DoTransition(TransitionType transitionType, SceneType destinationScreen, float duration)
    {
        base.DoTransition(transitionType, destinationScreen, duration);
    }

    public void OpenHomeScreen()
    {
        // The close event goes out before the scene change starts.
        m_gameManager.SendAnalyticsData(AnalyticsEventType.OrderScreenClosed);
        m_gameManager.ChangeScene(SceneType.HomeScreen, 0.1f, 1);
    }

    public void ItemClicked(Button itemButton)
    {
        // The clicked button is not read, so every item opens the same AboutItem popup.
        m_gameManager.OpenPopUpScreen(SceneType.AboutItem, 0.1f);
    }

    public void EnableNoOrdersYetText()
    {
        m_noOrdersYetText.SetActive(true);
    }
}
