/*
 * Builds a message pop-up from GameData.generalPopUpData when it wakes: it sets the text and
 * clones the option button template once for each of the two option slots that is not none. Each
 * clone shows the option's enum name as its label and gets a click handler chosen by that option.
 * Each handler invokes the matching GameData confirm callback and then closes the pop-up; if that
 * callback is null, the click does nothing and the pop-up stays open.
 */
using UnityEngine;
using UnityEngine.UI;

//The script is used for the general message popup with its option buttons
public class GeneralPopupScript : PopUpScript
{
    [SerializeField] private Text m_message;
    [SerializeField] private Button m_optionButton;
    [SerializeField] private GameObject m_optionsParent;

    protected override void Awake()
    {
        base.Awake();
        InitializeMessageAndOptions();
    }

    private void InitializeMessageAndOptions()
    {
        AssignParameters();
    }

    private void AssignParameters()
    {
        m_message.text = GameData.generalPopUpData.message;
        // Buttons are added in slot order, first then second, under m_optionsParent; when both
        // slots are none the pop-up has no buttons.
        if (GameData.generalPopUpData.firstOption != GeneralPopUpOptions.none)
        {
            CreateOptionButton(GameData.generalPopUpData.firstOption);
        }
        if (GameData.generalPopUpData.secondOption != GeneralPopUpOptions.none)
        {
            CreateOptionButton(GameData.generalPopUpData.secondOption);
        }
    }

    private void CreateOptionButton(GeneralPopUpOptions option)
    {
        // The template itself is never shown; after reparenting, the clone's local position,
        // rotation and scale are reset so it sits at the parent's origin at unit scale.
        Button optionButton = Instantiate(m_optionButton);
        RectTransform buttonRectTransform = optionButton.GetComponent<RectTransform>();
        optionButton.gameObject.transform.SetParent(m_optionsParent.transform);
        buttonRectTransform.transform.localPosition = Vector3.zero;
        buttonRectTransform.transform.localEulerAngles = Vector3.zero;
        buttonRectTransform.transform.localScale = Vector3.one;
        // The label is the enum name as written, so tryagain shows as "tryagain".
        optionButton.GetComponentInChildren<Text>().text = option.ToString();
        switch (option)
        {
            case GeneralPopUpOptions.yes:
                {
                    optionButton.onClick.AddListener(YesButtonPressed);
                }
                break;
            case GeneralPopUpOptions.no:
                {
                    optionButton.onClick.AddListener(NoButtonPressed);
                }
                break;
            case GeneralPopUpOptions.ok:
                {
                    optionButton.onClick.AddListener(OkButtonPressed);
                }
                break;
            case GeneralPopUpOptions.cancel:
                {
                    optionButton.onClick.AddListener(CancelButtonPressed);
                }
                break;
            case GeneralPopUpOptions.tryagain:
                {
                    optionButton.onClick.AddListener(TryAgainButtonClicked);
                }
                break;
            case GeneralPopUpOptions.home:
                {
                    optionButton.onClick.AddListener(HomeButtonClicked);
                }
                break;
            // An option without a case still gets a labelled button, but that button has no click
            // handler.
            default:
                Debug.LogError("No such option for confirmation available");
                break;
        }
    }

    public void UnloadScene()
    {
        // PopUpClosed runs before the close request.
        PopUpClosed();
        m_gameManager.ClosePopUpScreen(SceneType.GeneralPopup, 0f);
    }

    public void YesButtonPressed()
    {
        // The callback runs before the close request, while this pop-up still exists.
        if (GameData.ConfirmYes != null)
        {
            GameData.ConfirmYes.Invoke();
            UnloadScene();
        }
    }

    public void NoButtonPressed()
    {
        if (GameData.ConfirmNo != null)
        {
            GameData.ConfirmNo.Invoke();
            UnloadScene();
        }
    }

    private void CancelButtonPressed()
    {
        if (GameData.ConfirmCancel != null)
        {
            GameData.ConfirmCancel.Invoke();
            UnloadScene();
        }
    }

    private void OkButtonPressed()
    {
        if (GameData.ConfirmOk != null)
        {
            GameData.ConfirmOk.Invoke();
            UnloadScene();
        }
    }

    private void TryAgainButtonClicked()
    {
        if (GameData.ConfirmTryAgain != null)
        {
            GameData.ConfirmTryAgain.Invoke();
            UnloadScene();
        }
    }

    private void HomeButtonClicked()
    {
        if (GameData.ConfirmHome != null)
        {
            GameData.ConfirmHome.Invoke();
            UnloadScene();
        }
    }
}
