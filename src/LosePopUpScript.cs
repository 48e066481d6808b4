using UnityEngine;
using UnityEngine.UI;

public class LosePopUpScript : PopUpScript
{
    [SerializeField] private Text m_lostMessage = default;

    protected override void Awake()
    {
        base.Awake();
        m_lostMessage.text = GameData.LostMessage;
    }

    public void ButtonClicked(int endGameUserSelection)
    {
        PopUpClosed();
        m_gameManager.UnpauseBackgroundAudio();
        m_gameManager.ClosePopUpScreen(SceneType.LostScreen, 0.3f);

        switch ((EndGameUserSelection)endGameUserSelection)
        {
            case EndGameUserSelection.GoToHome:
                m_gameManager.ChangeScene(SceneType.HomeScreen, 0.6f, 1);
                break;
            case EndGameUserSelection.PlayAgain:
                GameData.ResetCurrentGame.Invoke();
                break;
            default:
                break;
        }
    }
}
