/*
 * Connects a shop tab button to its parent Tab and forwards analytics calls to the scene's
 * ShopScreenScript. InitializeTabAndListener needs m_button, which OnEnable sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPrizeButtonManager : MonoBehaviour
{
    private Tab m_tab;
    private Button m_button;
    private ShopScreenScript m_shopScreenScript;

    void OnEnable()
    {
        m_button = GetComponent<Button>();
    }

    private void Awake()
    {
        m_shopScreenScript = FindObjectOfType<ShopScreenScript>();
    }

    public void InitializeTabAndListener()
    {
        m_tab = GetComponentInParent<Tab>();
        // Each call adds another listener.
        m_button.onClick.AddListener(ButtonClicked);
    }

    private void ButtonClicked()
    {
        m_tab.OnTabClicked(m_button);
    }

    public void SendCategoriesChangeAnalyticsEvent()
    {
        m_shopScreenScript.SendCategoriesChangeAnalyticsEvent();
    }

    public void SendPrizeChangeAnalyticsEvent()
    {
        m_shopScreenScript.SendPrizeChangeAnalyticsEvent();
    }
}
