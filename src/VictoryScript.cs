/*
 * Runs the victory popup as a stack of panels chosen by GameData.VictoryScreenType, each a prefab
 * placed under one parent. Building a panel hides the one below, pushes the new one and fills it
 * with prize groups or prize items according to the screen type. After the frame ends, tagged
 * buttons in the scene are wired to handlers that change the type and build the next panel, go
 * back, claim, or play for the major prize. Back destroys the top panel and reactivates the one
 * under it. Selections are shown by scaling the chosen entry up and are stored in
 * GameData.CurrentSelectedPrizeGroup and GameData.CurrentSelectedPrize, which the prize-item
 * screen and the won-prize popup read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VictoryScript : PopUpScript
{
    [SerializeField] private GameObject[] m_blueprints = default;

    [SerializeField] private GameObject m_victoryPanelParent = default;
    private GameObject m_victoryPanel = default;
    [SerializeField] private Vector3 m_victoryPanelPosition = default;

    [Header("Keep the order same as the order in the")]
    [Space(-10)]
    [Header("VictoryScreenType enum in the this script")]
    [SerializeField] private GameObject[] m_victoryScreenPrefab = default;

    [SerializeField] private GameObject m_prizeGroupPrefab = default;
    [SerializeField] private GameObject m_prizeItemPrefab = default;
    /// <summary>
    /// Panels built so far, newest on top; only the top one is active.
    /// </summary>
    private Stack<GameObject> m_panelStack = default;
    private List<PrizeData> m_prizeData = default;
    private List<PrizeGroupData> m_prizeGroupData = default;

    protected override void Awake()
    {
        // The collections are created before InstantiateVictoryPanel, which pushes to m_panelStack
        // and may fill both lists.
        base.Awake();
        m_panelStack = new  Stack<GameObject>();
        m_prizeData = new  List<PrizeData>();
        m_prizeGroupData = new  List<PrizeGroupData>();
        InstantiateVictoryPanel();
    }

    private void OnEnable()
    {
        // When the major-prize event fires, whether from this script's own button or from
        // elsewhere, this popup unloads. The listener is removed in OnDisable so a disabled popup
        // does not react.
        GameData.PlayForMajorPrizeClicked.AddListener(UnloadScene);
    }

    private void OnDisable()
    {
        GameData.PlayForMajorPrizeClicked.RemoveListener(UnloadScene);
    }

    private void InstantiateVictoryPanel()
    {
        if (GameData.VictoryScreenType != VictoryScreenType.None)
        {
            // The cast enum value picks the prefab. SetParent keeps world position, so scale,
            // position and rotation are reset to local values right after.
            GameObject victoryPanel = Instantiate(m_victoryScreenPrefab[(int)GameData.VictoryScreenType]);
            victoryPanel.transform.SetParent(m_victoryPanelParent.transform);
            RectTransform victoryPanelRectTransform = victoryPanel.GetComponent<RectTransform>();
            victoryPanelRectTransform.localScale = Vector3.one;
            victoryPanelRectTransform.localPosition = m_victoryPanelPosition;
            victoryPanelRectTransform.localEulerAngles = Vector3.zero;

            // The previous panel is only hidden, not destroyed, so the back button can show it
            // again as it was.
            if (m_panelStack.Count != 0)
                m_panelStack.Peek().SetActive(false);
            m_panelStack.Push(victoryPanel);
            AssignPrizeGroupData();
        }
        else
        {
            Debug.LogError("Assign some value other than null to GameData.VictoryScreenType");
        }

        // Started on every build, including when the type is None.
        StartCoroutine(InitializeSceneObjects());
    }

    private IEnumerator InitializeSceneObjects()
    {
        // After the frame, FindGameObjectWithTag returns only active objects. The new panel's
        // buttons are found, while those on the hidden panels below are not.
        yield return new WaitForEndOfFrame();
        FindObjectInScene("VictoryClaimMinorPrize", OpenClaimMinorPrize);
        FindObjectInScene("VictoryPlayForMajorPrize", PlayForMajorPrizeButton);
        FindObjectInScene("VictoryClaimButton", OpenWonPopUp);
        FindObjectInScene("VictoryBackButton", BackButtonClicked);
        FindObjectInScene("VictorySelectButton", SelectButtonClicked);
    }

    private void FindObjectInScene(string tagName, UnityAction action)
    {
        // A tag with no active object is skipped silently; the first match gets the action added
        // to its onClick.
        GameObject objectInScene = GameObject.FindGameObjectWithTag(tagName);
        if (objectInScene)
        {
            Button button = objectInScene.GetComponent<Button>();
            button.onClick.AddListener(action);
        }
    }

    private void AssignPrizeGroupData()
    {
        // StackerWinMinorPrize and None need no data. Both claim-any screens list the prizes of
        // the currently selected group.
        switch (GameData.VictoryScreenType)
        {
            case VictoryScreenType.StackerWinMinorPrize:
                break;

            case VictoryScreenType.StackerSelectMinorPrize:
                AssignMinorGroupPrizeData();
                break;

            case VictoryScreenType.StackerSelectMajorPrize:
                AssignMajorGroupPrizeData();
                break;

            case VictoryScreenType.DoubleOptionClaimAnyPrize:
            case VictoryScreenType.SingularOptionClaimAnyPrize:
                FillPrizeItems();
                break;

            case VictoryScreenType.None:
                break;

            default:
                break;
        }
    }

    private void AssignMajorGroupPrizeData()
    {
        // The prize-group panel is searched for among all descendants of the panel parent, hidden
        // stacked panels included. Exactly one tagged object may therefore exist across the whole
        // stack; zero or several only logs an error and builds nothing.
        GameObject[] prizeGroupPanelObjects = GetChildObjects("MajorPrize", m_victoryPanelParent.transform);

        if(prizeGroupPanelObjects.Length == 1)
        {
            InstantiatePrizeGroups(GameData.CurrentPrizesData.MajorPrizes, prizeGroupPanelObjects[0].transform);
        }
        else
        {
            Debug.LogError("There should only be one tag -MajorPrize- in the Victory scene's prefab of major group prizes", this);
        }
    }

    private void AssignMinorGroupPrizeData()
    {
        GameObject[] prizeGroupPanelObjects = GetChildObjects("MinorPrize", m_victoryPanelParent.transform);

        if (prizeGroupPanelObjects.Length == 1)
        {
            InstantiatePrizeGroups(GameData.CurrentPrizesData.MinorPrizes, prizeGroupPanelObjects[0].transform);
        }
        else
        {
            Debug.LogError("There should only be one tag -MinorPrize- in the Victory scene's prefab of minor group prizes", this);
        }
    }

    private void InstantiatePrizeGroups(List<PrizeGroups> prizeGroups, Transform parent)
    {
        // The tracked groups are cleared before building so selection scaling covers only this
        // panel's groups. Each instance is parented directly under the tagged panel.
        m_prizeGroupData.Clear();
        foreach (PrizeGroups prizeGroup in prizeGroups)
        {
            GameObject instantiatedPrizeGroupData = Instantiate(m_prizeGroupPrefab, parent);
            PrizeGroupData prizeGroupData = instantiatedPrizeGroupData.GetComponent<PrizeGroupData>();
            prizeGroupData.ImageLoaded(prizeGroup);
            m_prizeGroupData.Add(prizeGroupData);
        }

        // The first group is selected by default. prizeGroups must be non-empty, because an empty
        // list makes the index 0 lookup throw.
        PrizeGroupSelected(m_prizeGroupData[0]);
    }

    public GameObject[] GetChildObjects(string _tag, Transform parentTransform)
    {
        // Passing true includes inactive descendants, and the parent itself counts if it has a
        // CanvasRenderer. Only objects carrying a CanvasRenderer are considered, and matches keep
        // hierarchy order.
        CanvasRenderer[] canvasRenderers = parentTransform.GetComponentsInChildren<CanvasRenderer>(true);
        List<GameObject> returnObjects = new List<GameObject>();
        foreach (CanvasRenderer child in canvasRenderers)
        {
            if (child.tag == _tag)
            {
                returnObjects.Add(child.gameObject);
            }
        }

        GameObject[] returnValue = new GameObject[returnObjects.Count];
        int index = 0;
        foreach (GameObject returnObject in returnObjects)
        {
            returnValue[index] = returnObject;
            index++;
        }
        return returnValue;
    }

    private void OpenClaimMinorPrize()
    {
        // Switching the type and building a panel puts the minor-prize selection on top of the win
        // panel, so Back can return to it.
        GameData.VictoryScreenType = VictoryScreenType.StackerSelectMinorPrize;
        InstantiateVictoryPanel();
    }

    private void PlayForMajorPrizeButton()
    {
        // This script listens to the same event, so invoking it also unloads this popup.
        GameData.PlayForMajorPrizeClicked.Invoke();
        m_gameManager.IncreaseBGVolume();
    }

    private void OpenWonPopUp()
    {
        // The victory popup is closed before the won-prize popup opens.
        UnloadScene();
        m_gameManager.OpenPopUpScreen(SceneType.WonPrize, 0);
    }

    private void BackButtonClicked()
    {
        // The first panel stays: there is none under it to go back to.
        if (m_panelStack.Count > 1)
        {
            Destroy(m_panelStack.Peek());
            m_panelStack.Pop();
            m_panelStack.Peek().SetActive(true);
        }

        // The type is moved back only from StackerSelectMinorPrize. The two claim-any types have
        // no case, so the type stays as it was even after a panel is popped.
        switch (GameData.VictoryScreenType)
        {
            case VictoryScreenType.StackerWinMinorPrize:
                Debug.LogError("You are already in the Win Screen");
                break;

            case VictoryScreenType.StackerSelectMinorPrize:
                GameData.VictoryScreenType = VictoryScreenType.StackerWinMinorPrize;
                break;

            case VictoryScreenType.StackerSelectMajorPrize:
                Debug.LogError("You are already in the Win Screen");
                break;

            case VictoryScreenType.None:
                Debug.LogError("You have not set a Valid Victory Panel");
                break;
        }
    }

    private void SelectButtonClicked()
    {
        // Builds the prize list screen on top of the group selection, using the group stored by
        // PrizeGroupSelected.
        GameData.VictoryScreenType = VictoryScreenType.DoubleOptionClaimAnyPrize;
        InstantiateVictoryPanel();
    }

    private void FillPrizeItems()
    {
        m_prizeData.Clear();
        // The container is looked up by tag among active objects, so it must be on the current top
        // panel.
        GameObject prizeItemContainer = GameObject.FindWithTag("VictoryPrizeItemContainer");
        
        if(GameData.VictoryScreenType == VictoryScreenType.SingularOptionClaimAnyPrize)
        {
            Text prizeGroupName = GameObject.FindWithTag("VictoryPrizeGroupName").GetComponent<Text>();
            // Only the single-option screen shows the selected group's name.
            prizeGroupName.text = GameData.CurrentSelectedPrizeGroup.m_prizeGroups.name;
        }

        int prizeIndex = 0;
        // The first prize built is selected, so an empty group leaves no prize selected by this
        // call.
        foreach (Prize prize in GameData.CurrentSelectedPrizeGroup.m_prizeGroups.prizes)
        {
            GameObject instantiatedPrizeItemData = Instantiate(m_prizeItemPrefab, prizeItemContainer.transform);
            PrizeData prizeData = instantiatedPrizeItemData.GetComponent<PrizeData>();
            prizeData.SetData(prize);
            m_prizeData.Add(prizeData);
            if(prizeIndex == 0)
                PrizeSelected(prizeData);
            prizeIndex++;
        }
    }

    public void UnloadScene()
    {
        PopUpClosed();
        m_gameManager.ClosePopUpScreen(SceneType.Victory, 0.3f);
    }

    public void PrizeGroupSelected(PrizeGroupData selectedPrizeGroupData)
    {
        foreach (PrizeGroupData prizeGroupData in this.m_prizeGroupData)
        {
            prizeGroupData.gameObject.transform.localScale = Vector3.one;
        }
        // Every group is reset to unit scale, then the chosen one is enlarged by 20 percent. The
        // choice is stored in GameData for FillPrizeItems and later screens.
        selectedPrizeGroupData.gameObject.transform.localScale = Vector3.one * 1.2f;
        GameData.CurrentSelectedPrizeGroup = selectedPrizeGroupData;
    }

    public void PrizeSelected(PrizeData selectedPrizeData)
    {
        foreach (PrizeData prizeData in this.m_prizeData)
        {
            prizeData.gameObject.transform.localScale = Vector3.one;
        }
        // Same pattern with a 5 percent enlargement. GameData.CurrentSelectedPrize is the prize
        // the won-prize popup reads to place its order.
        selectedPrizeData.gameObject.transform.localScale = Vector3.one * 1.05f;
        GameData.CurrentSelectedPrize = selectedPrizeData;
    }
}
