/*
 * Makes a 3D mesh act as a button. On mouse press and release it swaps the material texture
 * between the pressed and normal images, when they are set, and fires the matching Inspector
 * event.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIButton : MonoBehaviour
{
    [SerializeField] private Texture m_pressedState;
    [SerializeField] private Texture m_normalState;

    [SerializeField] private UnityEvent MouseDown;
    [SerializeField] private UnityEvent MouseUp;

    Material m_buttonMaterial;

    private void Awake()
    {
        // Renderer.material gives this object its own material instance, so the texture swap does
        // not touch other objects.
        m_buttonMaterial = GetComponent<MeshRenderer>().material;
    }
    private void OnMouseDown()
    {
        if (m_pressedState)
        {
            m_buttonMaterial.mainTexture = m_pressedState;
        }
        if (MouseDown != null)
        {
            MouseDown.Invoke();
        }
    }

    private void OnMouseUp()
    {
        if (m_normalState)
        {
            m_buttonMaterial.mainTexture = m_normalState;
        }
        if (MouseUp != null)
        {
            MouseUp.Invoke();
        }
    }
}
