/*
 * Shows GameData.loadingText each time the popup is enabled, and spins its image by -200 degrees a
 * second about z.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScript : PopUpScript
{
    [SerializeField]
    private Text m_loadingText;
    [SerializeField]
    private Image m_loadingImage;

    private void OnEnable()
    {
        m_loadingText.text = GameData.loadingText;
    }

    private void Update()
    {
        m_loadingImage.transform.Rotate(new Vector3(0, 0, -200f) * Time.deltaTime);
    }
}
