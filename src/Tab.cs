/*
 * Runs a tab strip in which clicking a button selects it and restyles every button by sprite swap
 * or scale. Depending on settings, it also shows the matching content panel, resets that panel's
 * scroll position and animates a horizontal scrollbar toward the button. Selection flows through
 * OnTabClicked, which first records the clicked button and its index so the scroll step can use
 * them. InitializeTab must run before any selection because it sets the scroll step, and after it
 * has run once each later enable repeats it and re-clicks the first button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tab : MonoBehaviour
{
    public enum TabType
    {
        ReplaceContent,
        Custom
    }

    public enum StateTransitionType
    {
        SpriteSwap,
        ObjectScale
    }

    public enum ResetScrollAxis
    {
        Horizontal,
        Vertical
    }

    // Private members
    [SerializeField]
    private TabType m_tabType;
    [SerializeField]
    private Button[] m_tabButtons;
    [SerializeField]
    private GameObject[] m_tabContents;

    [SerializeField]
    private ScrollRect m_replaceContentScrollRect;
    [SerializeField]
    private bool m_resetScrollBarOnButtonClick;
    [SerializeField]
    private ResetScrollAxis m_resetScrollAxis;

    [SerializeField]
    private GameObject m_scrollBlocker;
    [SerializeField]
    private ScrollRect m_scrollRect;
    [SerializeField]
    private bool m_isScrollable;

    [SerializeField]
    private StateTransitionType m_transitionType;
    [SerializeField]
    private Sprite m_selectedSprite;
    [SerializeField]
    private Sprite m_disabledSprite;

    [SerializeField]
    private bool m_isInstantiated;

    private Button m_currentlySelectedButton;
    /// <summary>
    /// Index into m_tabButtons of the selected button, which is also the index of its content
    /// panel, as the two arrays are read in parallel.
    /// </summary>
    private int m_currentlySelectedTabIndex;
    private int m_totalButtonsInTab;
    private float m_scrollGap;
    private Scrollbar m_scrollbar;

    void Awake()
    {
        // The scrollbar is fetched only for scrollable tabs, and only AutoScroll reads it.
        if (m_isScrollable)
        {
            m_scrollbar = m_scrollRect.horizontalScrollbar;
        }
    }

    private void Start()
    {

    }

    private void OnEnable()
    {
        // Until InitializeTab has run once, or the flag is set in the Inspector, enabling does
        // nothing. Re-clicking the first button is skipped by OnTabClicked if it is already the
        // selected one.
        if (m_isInstantiated)
        {
            InitializeTab();
            SetInitialButton();
        }  
    }

    public void InitializeTab()
    {
        m_isInstantiated = true;
        if (m_scrollBlocker)
        {
            m_scrollBlocker.SetActive(false);
        }
        m_totalButtonsInTab = m_tabButtons.Length;
        // Spreads the buttons evenly over the 0 to 1 scrollbar range: with five buttons the gap is
        // 0.25, so the button at index 2 maps to 0.5.
        m_scrollGap = (1f / (m_totalButtonsInTab - 1));
    }

    public void SetInitialButton()
    {
        // Invoking onClick runs the button's own listeners, so a selection happens only if
        // OnTabClicked is registered on it.
        m_tabButtons[0].onClick.Invoke();
    }

    public void SetButtonsOfTab(Button[] buttons)
    {
        // Copies into a fresh array, so later changes to the caller's array do not alter the tab;
        // the buttons themselves are shared.
        m_tabButtons = new Button[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            m_tabButtons[i] = buttons[i];
        }
    }

    public void SetContentsOfTab(GameObject[] contents)
    {
        m_tabContents = new GameObject[contents.Length];
        for (int i = 0; i < contents.Length; i++)
        {
            m_tabContents[i] = contents[i];
        }
    }

    public void OnIndexTabClick(int index)
    {
        m_tabButtons[index].onClick.Invoke();
    }

    public void OnTabClicked(Button clickedButton)
    {
        // Re-clicking the selected button does nothing, which also keeps the ObjectScale
        // transition from growing it again.
        if (clickedButton != m_currentlySelectedButton)
        {
            SetCurrentData(clickedButton);
            // Shown for every change of selection of a scrollable tab. Only AutoScroll hides it again.
            EnableScrollBlocker();
            ButtonTransition(clickedButton);

            if (m_isScrollable)
            {
                ScrollSelectedButtonToMidPoint();
            }       

            if (m_tabType == TabType.ReplaceContent)
            {
                ReplaceContent(clickedButton);
            }

            if (m_resetScrollBarOnButtonClick)
            {
                ResetScrollbar();
            }
        }
    }

    private void EnableScrollBlocker()
    {
        if (m_scrollBlocker && m_isScrollable)
        {
            m_scrollBlocker.SetActive(true);
        }
    }

    private void SetCurrentData(Button clickedButton)
    {
        for (int i = 0; i < m_tabButtons.Length; i++)
        {
            // A button not in the array leaves the previous selection in place; if a button
            // appears twice, the last index wins.
            if (m_tabButtons[i] == clickedButton)
            {
                m_currentlySelectedButton = m_tabButtons[i];
                m_currentlySelectedTabIndex = i;
            }
        }
    }

    private void ScrollSelectedButtonToMidPoint()
    {
        // Moves the scrollbar in proportion to the index, so index 3 with a gap of 0.25 gives
        // 0.75.
        float xValue = m_currentlySelectedTabIndex * m_scrollGap;

        StartCoroutine(AutoScroll(xValue));
    }

    private void ButtonTransition(Button clickedButton)
    {
        clickedButton.interactable = false;

        switch (m_transitionType)
        {
            case StateTransitionType.SpriteSwap:

                Image currentImage = clickedButton.GetComponent<Image>();
                currentImage.sprite = m_selectedSprite;

                foreach (Button button in m_tabButtons)
                {
                    if (button != clickedButton)
                    {
                        button.interactable = true;
                        Image image = button.GetComponent<Image>();
                        image.sprite = m_disabledSprite;
                    }
                }

                break;

            case StateTransitionType.ObjectScale:

                RectTransform currentTransform = clickedButton.GetComponent<RectTransform>();
                // Scales relative to the current scale, so a button at scale 1 becomes 1.1, while
                // the other buttons are reset to exactly one.
                currentTransform.localScale = currentTransform.localScale * 1.1f;

                foreach (Button button in m_tabButtons)
                {
                    if (button != clickedButton)
                    {
                        button.interactable = true;
                        RectTransform rTransform = button.GetComponent<RectTransform>();
                        rTransform.localScale = Vector3.one;
                    }
                }

                break;
        }
    }

    private void ReplaceContent(Button clickedButton)
    {
        int index = 0;

        // Pairs buttons with panels by position, so m_tabContents needs at least as many entries
        // as m_tabButtons.
        foreach (Button button in m_tabButtons)
        {
            if (button != clickedButton)
            {
                m_tabContents[index].SetActive(false);
            }
            else
            {
                m_tabContents[index].SetActive(true);
                // Points the shared scroll rect at the panel just shown, so scrolling and
                // ResetScrollbar act on it.
                m_replaceContentScrollRect.content = m_tabContents[index].GetComponent<RectTransform>();
            }
            index++;
        }
    }

    private void ResetScrollbar()
    {
        if (m_resetScrollAxis == ResetScrollAxis.Vertical)
        {
            // Clearing velocity stops leftover inertia from moving the content after the jump;
            // normalized 1 is the top and 0 is the left edge.
            m_replaceContentScrollRect.velocity = Vector2.zero;
            m_replaceContentScrollRect.verticalNormalizedPosition = 1
                ;
        }
        else if (m_resetScrollAxis == ResetScrollAxis.Horizontal)
        {
            m_replaceContentScrollRect.velocity = Vector2.zero;
            m_replaceContentScrollRect.horizontalNormalizedPosition = 0f;
        }
    }

    IEnumerator AutoScroll(float scrollEndValue)
    {
        float currentScrollValue = m_scrollbar.value;
        float timer = 0;
        float scrollMoveDuration = 0.3f;

        while (timer < scrollMoveDuration)
        {
            // Interpolates from the value at the start, so after 0.15 s of the 0.3 s run the bar
            // is halfway.
            m_scrollbar.value = Mathf.Lerp(currentScrollValue, scrollEndValue, timer / scrollMoveDuration);
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // Sets the exact target, since the loop ends before the lerp fraction reaches 1.
        m_scrollbar.value = scrollEndValue;

        if (m_scrollBlocker)
        {
            m_scrollBlocker.SetActive(false);
        }

        // Stops every coroutine running on this component, including an earlier AutoScroll still
        // in progress from a previous click.
        StopAllCoroutines();
    }
}
