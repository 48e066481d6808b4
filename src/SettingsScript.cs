/*
 * Settings popup. On Start it shows the stored music and sound states. Each toggle records an
 * analytics event, saves the new state as "True" or "False", and applies it to the game manager.
 * Other buttons open the related popups. Reset profile asks for confirmation first, then wipes the
 * profile, hides the birthday info, closes settings and sends the player to login.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsScript : PopUpScript
{
    [SerializeField] private Toggle m_musicButton, m_sfxButton;

    private HomeScreenScript m_homeScreenScript;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        // The stored value is parsed with Convert.ToBoolean, which accepts the "True" or "False"
        // text written by ToggleMusic. The sprite is updated before isOn is set, so the right
        // image shows even if isOn does not change.
        bool isMusicOn = Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.MusicState));
        m_musicButton.GetComponent<ToggleButtonSprite>().ToggleValueChanged(isMusicOn);
        m_musicButton.isOn = isMusicOn;

        bool isSFXOn = Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.SFXState));
        m_sfxButton.GetComponent<ToggleButtonSprite>().ToggleValueChanged(isSFXOn);
        m_sfxButton.isOn = isSFXOn;

        m_homeScreenScript = FindObjectOfType<HomeScreenScript>();
    }

    public void UnloadScene()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.SettingsClosed);

        PopUpClosed();

        m_gameManager.ClosePopUpScreen(SceneType.Settings, 0.30f);
    }

    public void OpenEditProfile()
    {
        m_gameManager.OpenPopUpScreen(SceneType.PlayerProfileCreation);
    }

    public void OpenAboutGame()
    {
        m_gameManager.OpenPopUpScreen(SceneType.AboutGame);
    }

    public void OpenUserRegistration()
    {
        m_gameManager.OpenPopUpScreen(SceneType.UserRegistration);
    }

    public void OpenContactUs()
    {
        m_gameManager.OpenPopUpScreen(SceneType.ContactUs);
    }

    /// <summary>
    /// The value is saved as state.ToString(), the same text that Start parses back.
    /// </summary>
    public void ToggleMusic(bool state)
    {
        if(state)
        {
            m_gameManager.SendAnalyticsData(AnalyticsEventType.MusicSwitchedOn);
        }
        else
        {
            m_gameManager.SendAnalyticsData(AnalyticsEventType.MusicSwitchedOff);
        }

        m_gameManager.SetIndividualPlayerData(PlayerDataType.MusicState, state.ToString());
        m_gameManager.SetBackgroundMusicState(state, true);
    }

    public void ToggleSFX(bool state)
    {
        if (state)
        {
            m_gameManager.SendAnalyticsData(AnalyticsEventType.SFXSwitchedOn);
        }
        else
        {
            m_gameManager.SendAnalyticsData(AnalyticsEventType.SFXSwitchedOff);
        }

        m_gameManager.SetIndividualPlayerData(PlayerDataType.SFXState, state.ToString());
        m_gameManager.SetSFXState(state);
    }

    /// <summary>
    /// No data is touched here. CloseSettings runs only if the player picks yes.
    /// </summary>
    public void ResetProfile()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.ResetProfileTapped);

        m_gameManager.CreateGeneralPopUp("ALL THE DATA WILL BE LOST! ARE YOU SURE YOU WANT TO RESET YOUR PROFILE?",
            GeneralPopUpOptions.yes, GeneralPopUpOptions.no, CloseSettings);
    }

    /// <summary>
    /// The order of steps matters. The profile is reset and the birthday info hidden while the home
    /// screen reference from Start is still used. Settings then closes, and the login popup opens
    /// last.
    /// </summary>
    void CloseSettings()
    {
        m_gameManager.SendAnalyticsData(AnalyticsEventType.ResetProfileConfirmed);

        m_gameManager.ResetProfile();
        m_homeScreenScript.SetBirthdayInfoVisibility(false);

        UnloadScene();

        m_gameManager.OpenPopUpScreen(SceneType.InitialLoginRegistration);
    }
}
