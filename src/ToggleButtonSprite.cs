/*
 * Swaps the toggle's Image sprite between an on sprite and an off sprite as its value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonSprite : MonoBehaviour
{
    private Toggle m_toggle;
    [SerializeField] private Sprite m_onImage;
    [SerializeField] private Sprite m_offImage;

    void Start()
    {
        
    }

    void Awake()
    {
        m_toggle = GetComponent<Toggle>();
    }

    /// <summary>
    /// Reads the Image from the toggle's own GameObject on each call, and the value decides which
    /// serialized sprite is applied.
    /// </summary>
    public void ToggleValueChanged(bool value)
    {
        if (value)
        {
            m_toggle.GetComponent<Image>().sprite = m_onImage;
        }
        else
        {
            m_toggle.GetComponent<Image>().sprite = m_offImage;
        }
    }

}
