using System.Text.RegularExpressions;
using UnityEngine;

//Base of every popup script: the popup's canvases, its closing animation and the back-button rule
public class PopUpScript : ScreenScript
{
    [SerializeField] protected Canvas[] m_canvas;
    [SerializeField] protected PopupExistenceType m_popUpType;
    [SerializeField] private Animator m_popUpAnimator;

    protected GameManager m_gameManager;

    protected virtual void Awake()
    {
        m_gameManager = FindObjectOfType<GameManager>();
    }

    public PopupExistenceType GetPopUpType()
    {
        return m_popUpType;
    }

    protected void PopUpClosed()
    {
        GameData.PopUpClosed.Invoke();
    }

    protected bool IsEmail(string email)
    {
        return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    // Taps during the closing animation must not reach the popup
    public void DisableCanvasInputs()
    {
        foreach (Canvas eachCanvas in m_canvas)
        {
            eachCanvas.GetComponent<CanvasGroup>().interactable = false;
        }
    }

    public void CloseAnimation()
    {
        m_popUpAnimator.SetTrigger("Fade_out");
    }
}
