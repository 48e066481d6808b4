/*
 * Sliding prize panel popup. A subclass calls InitializePanel, which picks the left or right
 * parent and instantiates the current game's panel prefab into it. It then finds the panel's
 * buttons by tag and records a closed position and an open position one panel width inward.
 * PrizesButtonClicked is the single toggle for button clicks, start and reset. It picks start and
 * end points from the first-gameplay status, a one-shot reset flag or the current state, then runs
 * TransitPanel to slide the parent. The GameData start and reset events set button interactivity
 * and close or reopen the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PanelScreenScript : PopUpScript
{
    [SerializeField]
    private GameObject m_leftPanel;
    [SerializeField]
    private GameObject m_rightPanel;
    [SerializeField]
    private float m_transitionSpeed;
    [SerializeField]
    private GameObject[] m_panelData;

    private PanelType m_panelType;
    private GameObject m_panel;
    private PanelState m_currentPanelState;
    /// <summary>
    /// Holds the panel width on x only. It is added to or subtracted from the closed position to
    /// get the open one.
    /// </summary>
    private Vector2 m_tranverseLengthOfPanel;
    private RectTransform m_panelParentRectTransform;
    private Vector3 m_closedPosition, m_openPosition;

    private GameObject m_openButtonGameobject, m_closedButtonGameObject;
    protected Button m_openButton, m_closeButton;

    private bool m_panelOpenOnGameStart, m_panelOpenOnReset;
    /// <summary>
    /// ResetScript sets m_isResetting just before it calls the toggle, and the toggle clears it, so
    /// only that one call takes the reset branch.
    /// </summary>
    private bool m_panelButtonsStateOnStart, m_panelButtonsStateOnReset, m_isResetting;
    /// <summary>
    /// Handle of the running slide, kept so that a new toggle can stop it.
    /// </summary>
    private Coroutine m_transitPanel;

    protected override void Awake()
    {
        base.Awake();
    }

    protected virtual void OnEnable()
    {
        GameData.StartButtonPressed.AddListener(StartGame);
        GameData.ResetCurrentGame.AddListener(ResetScript);
    }

    protected virtual void OnDisable()
    {
        GameData.StartButtonPressed.RemoveListener(StartGame);
        GameData.ResetCurrentGame.RemoveListener(ResetScript);
    }

    /// <summary>
    /// The order of steps matters. The panel is created and parented, its buttons are wired, and
    /// then the closed position is read from the parent's anchored position. This read must happen
    /// before any toggle below starts moving the parent.
    /// </summary>
    protected virtual void InitializePanel(PanelType panelType, PanelState initialState, bool panelOpenOnFirstGameplay, bool panelOpenOnReset, bool buttonStateOnStart, bool buttonStateOnReset)
    {
        m_panelType = panelType;
        m_panelOpenOnGameStart = panelOpenOnFirstGameplay;
        m_panelOpenOnReset = panelOpenOnReset;
        m_panelButtonsStateOnReset = buttonStateOnReset;
        m_panelButtonsStateOnStart = buttonStateOnStart;

        switch(m_panelType)
        {
            case PanelType.Left:
                {
                    m_leftPanel.SetActive(true);
                    m_rightPanel.SetActive(false);
                    InstantiateAndRepositionPanel();
                    m_panel.transform.SetParent(m_leftPanel.transform, false);
                    m_panelParentRectTransform = m_leftPanel.GetComponent<RectTransform>();
                }
                break;
            case PanelType.Right:
                {
                    m_leftPanel.SetActive(false);
                    m_rightPanel.SetActive(true);
                    InstantiateAndRepositionPanel();
                    m_panel.transform.SetParent(m_rightPanel.transform, false);
                    m_panelParentRectTransform = m_rightPanel.GetComponent<RectTransform>();
                }
                break;
        }

        // Stretches the parent to the width of the first canvas while keeping its current height.
        m_panelParentRectTransform.sizeDelta = new Vector2(m_canvas[0].GetComponent<RectTransform>().rect.width, m_panelParentRectTransform.sizeDelta.y);

        SetPanelButtons();

        // The state is set to Closed whatever initialState is, so the toggle below starts from the
        // closed side.
        m_currentPanelState = PanelState.Closed;
        CalculateTranverseWidth();

        m_closedPosition = m_panelParentRectTransform.anchoredPosition;
        m_openPosition = CalculateOpenPosition();

        // Interactivity starts at the reset value. StartGame switches it to the start value later.
        SwitchPrizeInteractivity(m_panelButtonsStateOnReset);
        // On first gameplay the toggle always runs, and its first-gameplay branch snaps the panel
        // open or closed. Otherwise it runs only for an Open initial state, sliding from closed to
        // open.
        if (m_gameManager.GetFirstGameplayStatus())
        {
            PrizesButtonClicked();
        }
        else
        {
            if (initialState == PanelState.Open)
            {
                PrizesButtonClicked();
            }
        }
    }

    public void SwitchPrizeInteractivity(bool state)
    {
        m_openButton.interactable = state;
        m_closeButton.interactable = state;
    }

    private void InstantiateAndRepositionPanel()
    {
        if (m_gameManager.GetCurrentGame() != Game.None)
        {
            // The game's enum value is used as the index, so m_panelData must follow the Game
            // order. For example, a game with value 3 uses m_panelData[3].
            m_panel = Instantiate(m_panelData[(int)m_gameManager.GetCurrentGame()]);
        }
        else
        {
            Debug.LogError("No proper Game name string found in Prizes Panel Data. Make sure the string is similar to the names in the GAME enum in the View Manager");
        }



        RectTransform panelDataRectTransform = m_panel.GetComponent<RectTransform>();
        // These local values are kept because the later SetParent call passes false, so the panel
        // stays flat at z 0 and at unit scale under its new parent.
        panelDataRectTransform.localPosition = new Vector3(panelDataRectTransform.localPosition.x, panelDataRectTransform.localPosition.y, 0.0f);
        panelDataRectTransform.localScale = Vector3.one;
    }

    private void CalculateTranverseWidth()
    {
        float panelWidth = m_panel.GetComponent<RectTransform>().rect.width;
        m_tranverseLengthOfPanel = new Vector2(panelWidth, 0);
    }

    private Vector3 CalculateOpenPosition()
    {
        Vector3 openPosition = Vector3.zero;

        switch(m_panelType)
        {
            case PanelType.Left:
                {
                    // Left panels open by moving right and right panels by moving left. For
                    // example, a closed x of 0 and a width of 400 give an open x of 400 for Left
                    // and -400 for Right. Any other type returns Vector3.zero.
                    openPosition = m_panelParentRectTransform.anchoredPosition + m_tranverseLengthOfPanel;
                }
                break;
            case PanelType.Right:
                {
                    openPosition = m_panelParentRectTransform.anchoredPosition - m_tranverseLengthOfPanel;
                }
                break;
            default:
                break;
        }

        return openPosition;
    }

    private void SetPanelButtons()
    {
        GameObject panelParent;

        // The prefab holds both button groups, and only the one for the chosen side stays active.
        if(m_panelType == PanelType.Right)
        {
            panelParent = GetChildObject(m_panel.transform, "RightButtonsParent");
            GameObject leftParent = GetChildObject(m_panel.transform, "LeftButtonsParent");
            leftParent.SetActive(false);
        }
        else
        {
            panelParent = GetChildObject(m_panel.transform, "LeftButtonsParent");
            GameObject rightParent = GetChildObject(m_panel.transform, "RightButtonsParent");
            rightParent.SetActive(false);
        }

        panelParent.SetActive(true);

        m_openButtonGameobject = GetChildObject(panelParent.transform, "PrizeButton");
        m_closedButtonGameObject = GetChildObject(panelParent.transform, "ArrowButton");

        m_openButton = m_openButtonGameobject.GetComponent<Button>();
        m_closeButton = m_closedButtonGameObject.GetComponent<Button>();

        // Both buttons call the same toggle, and the current state decides which way the panel
        // moves.
        m_openButton.onClick.AddListener(PrizesButtonClicked);
        m_closeButton.onClick.AddListener(PrizesButtonClicked);
    }

    public virtual void PrizesButtonClicked()
    {
        Vector2 startPosition, endPosition;

        // On first gameplay the start and end points are equal, so the coroutine only holds the
        // panel in place, and the open button stays hidden whichever state results.
        if(m_gameManager.GetFirstGameplayStatus())
        {
            //effective only when the coming game's prize panel is open
            m_openButtonGameobject.SetActive(false);

            if(m_panelOpenOnGameStart)
            {
                startPosition = endPosition = m_openPosition;
                m_currentPanelState = PanelState.Open;
            }
            else
            {
                startPosition = endPosition = m_closedPosition;
                m_currentPanelState = PanelState.Closed;
            }
        }
        else if(m_isResetting)
        {
            // The panel is already at the closed position from the previous close, so a reset that
            // opens slides from closed to open.
            if(m_panelOpenOnReset)
            {
                m_openButtonGameobject.SetActive(false);
                startPosition = m_closedPosition;
                endPosition = m_openPosition;
                m_currentPanelState = PanelState.Open;
            }
            else
            {
                startPosition = endPosition = m_closedPosition;
                m_currentPanelState = PanelState.Closed;
            }

            m_isResetting = false;
        }
        else
        {
            if (m_currentPanelState == PanelState.Open)
            {
                startPosition = m_openPosition;
                endPosition = m_closedPosition;
                m_currentPanelState = PanelState.Closed;
            }
            else
            {
                // The open button is hidden while the panel opens. TransitPanel shows it again
                // only after a slide that ends Closed.
                m_openButtonGameobject.SetActive(false);
                startPosition = m_closedPosition;
                endPosition = m_openPosition;
                m_currentPanelState = PanelState.Open;
            }
        }

        // A slide still running is stopped, so only the new one moves the panel.
        if (m_transitPanel != null)
        {
            StopCoroutine(m_transitPanel);
        }
        m_transitPanel = StartCoroutine(TransitPanel(startPosition, endPosition));
    }

    private IEnumerator TransitPanel(Vector2 startPosition, Vector2 endPosition)
    {
        float timer = 0;
        // The timer runs from 0 toward 1 with one step per frame. Its last Lerp value is below 1,
        // so the assignment after the loop lands exactly on endPosition.
        while (timer < 1)
        {
            m_panelParentRectTransform.anchoredPosition = Vector2.Lerp(startPosition, endPosition, timer);
            timer += Time.deltaTime * m_transitionSpeed;
            yield return new WaitForEndOfFrame();
        }

        m_panelParentRectTransform.anchoredPosition = endPosition;

        if (m_currentPanelState == PanelState.Closed)
        {
            m_openButtonGameobject.SetActive(true);
        }
    }

    public GameObject GetChildObject(Transform parent, string _tag)
    {
        GameObject required_child = null;
        // Passing true includes inactive children, which is needed because a button group may
        // still be inactive. The parent itself is also checked. The first tag match is returned,
        // or null if nothing matches.
        CanvasRenderer[] children = parent.GetComponentsInChildren<CanvasRenderer>(true);

        foreach (CanvasRenderer pChild in children)
        {
            if (pChild.tag == _tag)
            {
                return pChild.gameObject;
            }
        }

        return required_child;
    }

    //switch the panel back
    public void ResetScript()
    {
        //switch the button interactivity to its reset state
        SwitchPrizeInteractivity(m_panelButtonsStateOnReset);
        // The flag must be set before the toggle, because the toggle reads it and clears it.
        m_isResetting = true;
        PrizesButtonClicked();
    }

    public void StartGame()
    {
        //start game, switch prize buttons interactivity based on game requirements
        SwitchPrizeInteractivity(m_panelButtonsStateOnStart);

        //also if the panel is open, toggle it now
        if(m_currentPanelState == PanelState.Open)
        {
            // The toggle still checks the first-gameplay status first. While that status is true,
            // this call snaps the panel to its first-gameplay position instead of closing it.
            PrizesButtonClicked();
        }
    }
}
