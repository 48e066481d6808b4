/*
 * Popup for creating or editing the player profile. Start loads the country list, reads the popup
 * type from GameData and then resets it, prefills the stored fields and labels the main button
 * "Save Profile" or "Create Profile". That label text later decides between the save path and the
 * create path. Submitting posts the form to the profile web service, and a successful reply stores
 * each field through GameManager. On creation it then fetches the coin balance and then the ticket
 * balance before closing. A Facebook path posts the Facebook name, id and picture, and on success
 * saves them and writes the picture as a JPG named after the unique id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class PlayerProfileCreationScript : PopUpScript
{
    [SerializeField]
    private Button m_closeButtton, m_facebookButton, m_createProfileButton;
    [SerializeField]
    private InputField m_playerNameInputField, m_playerEmailID;
    [SerializeField]
    private Toggle m_maleToggle, m_femaleToggle;
    [SerializeField]
    private Dropdown m_countryDropdown;
    [SerializeField]
    private Image m_playerPicture, m_playerProfileParent;

    /// <summary>
    /// The dropdown value is used directly as an index into this list when a profile is submitted
    /// or saved.
    /// </summary>
    private List<Country> m_countryList;
    private string m_userProfileWebServicesURL;
    /// <summary>
    /// Holds the last parsed reply from either the profile post or the Facebook post.
    /// </summary>
    private UserProfileDetails m_userProfileResponse;
    private PlayerData m_playerData;

    protected override void Awake ()
    {
        base.Awake ();
        m_userProfileWebServicesURL = "https://prizegames.example/admin/api/user_profile";
    }

    private void Start ()
    {
        // Countries must load first, because SetCountryUI below looks names up in m_countryList.
        AssignCountries ();

        // The popup type is read before it is put back to Closeable below, so a non-closable
        // request only lasts for one opening.
        m_popUpType = GameData.profileCreationPopUpType;

        // A stored email is filled in and locked, so it cannot be changed from this popup.
        if (!string.IsNullOrEmpty(m_gameManager.GetIndividualPlayerData(PlayerDataType.EmailID)))
        {
            m_playerEmailID.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.EmailID);
            m_playerEmailID.interactable = false;
        }

        if (m_gameManager.IsFacebookConnected ()) {
            print ("FB COnnected");
            UpdateProfileUI();
            GameData.FBSync = false;
        }

        if (m_popUpType == PopupExistenceType.Closeable) {
            m_closeButtton.gameObject.SetActive(true);
        } else {
            m_closeButtton.gameObject.SetActive(false);
        }
        //setting back to be safe.
        GameData.profileCreationPopUpType = PopupExistenceType.Closeable;

        if (m_gameManager.IsFacebookConnected ()) {
            m_facebookButton.gameObject.SetActive (false);
            m_playerPicture.gameObject.SetActive(true);
            m_playerProfileParent.gameObject.SetActive(true);
        } else {
            m_playerPicture.gameObject.SetActive (false);
            m_playerProfileParent.gameObject.SetActive(false);
        }

        // ProfileCreated is stored as the text of true.ToString(), so the check compares strings
        // rather than a bool.
        if (m_gameManager.GetIndividualPlayerData(PlayerDataType.ProfileCreated) == true.ToString())
        {
                m_playerNameInputField.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.Name);

                // The stored sex is compared with the GenderType names. A value that matches
                // neither, such as "NotDefine", leaves both toggles as they are.
                if (m_gameManager.GetIndividualPlayerData(PlayerDataType.Sex).Equals(GenderType.M.ToString()))
                {
                    m_maleToggle.isOn = true;
                } else if (m_gameManager.GetIndividualPlayerData(PlayerDataType.Sex).Equals(GenderType.F.ToString()))
                {
                    m_femaleToggle.isOn = true;
                }
                SetCountryUI(m_gameManager.GetIndividualPlayerData(PlayerDataType.Country));
                if (m_gameManager.IsFacebookConnected())
                {
                    SetPictureUI();
                }
                // This label is read back on submit and in the reply handler, so changing its text
                // changes which path runs.
                m_createProfileButton.GetComponentInChildren<Text> ().text = "Save Profile";
        } else {
            // A unique id of "0" is stored while no profile exists yet.
            m_gameManager.SetIndividualPlayerData(PlayerDataType.UniqueID, "0");
            m_createProfileButton.GetComponentInChildren<Text> ().text = "Create Profile";
            // The button stays disabled until CheckForChangeInButtonState sees both name and email
            // filled in.
            m_createProfileButton.interactable = false;
        }
        
    }

    private void OnEnable ()
    {
        GameData.LoginToFacebook.AddListener (ConnectWithFacebook);
    }

    private void OnDisable ()
    {
        GameData.LoginToFacebook.RemoveListener (ConnectWithFacebook);
    }

    private void SetCountryUI (string country)
    {
        // Index 230 is set first as the fallback. If the stored name matches a country, FindIndex
        // gives that index; otherwise it returns -1 and the fallback stays.
        m_countryDropdown.value = 230;
        int countryIndex = m_countryList.FindIndex (c => c.name == country);
        if (countryIndex != -1) {
            m_countryDropdown.value = countryIndex;
        }
    }

    public void SetPictureUI ()
    {
        // The file name is the unique id with its spaces removed, for example "ab c" becomes
        // "abc.jpg". UpdateProfileUI uses the same rule when it writes the file, so this read
        // finds the saved picture.
        string profileImageName = m_gameManager.GetIndividualPlayerData(PlayerDataType.UniqueID).Replace(" ", string.Empty);
        string filePath = Path.Combine (Application.persistentDataPath, profileImageName + ".jpg");
        m_gameManager.SendImageRequest ("file://" + filePath, (Sprite responseSprite) => {
            m_playerPicture.gameObject.SetActive(true);
            m_playerProfileParent.gameObject.SetActive(true);
            m_playerPicture.sprite = responseSprite;
        }, string.Empty);
    }

    private void AssignCountries ()
    {
        // Loads the "countries" text resource and parses it with JsonUtility. Each country then
        // becomes a dropdown option in list order.
        TextAsset loadedFile = (TextAsset)Resources.Load ("countries", typeof (TextAsset));
        string jsonString = loadedFile.text;
        Countries countries = JsonUtility.FromJson<Countries> (jsonString);
        m_countryList = countries.countries;
        foreach (Country country in m_countryList) {
            m_countryDropdown.options.Add (new Dropdown.OptionData () { text = country.name });
        }
        m_countryDropdown.value = 230;
    }

    public void CreateOrSaveProfileButtonClicked ()
    {
        // An invalid email stops the submit before anything is sent and shows a single-OK popup.
        if (!IsEmail (m_playerEmailID.text)) {
            m_gameManager.CreateGeneralPopUp ("Email ID is invalid", GeneralPopUpOptions.ok, GeneralPopUpOptions.none, null, null);
            return;
        }

        string name = m_playerNameInputField.text;
        string sex;
        // Female is checked before male, and if neither toggle is on the value sent is
        // "NotDefine".
        if (m_femaleToggle.isOn) {
            sex = "F";
        } else if (m_maleToggle.isOn) {
            sex = "M";
        } else {
            sex = "NotDefine";
        }
        string country = m_countryList [m_countryDropdown.value].name;
        string fbID = m_gameManager.GetIndividualPlayerData(PlayerDataType.FacebookID);
        string fbImageID = m_gameManager.GetIndividualPlayerData(PlayerDataType.Picture);

        Dictionary<string, string> profileParams = new Dictionary<string, string> ();
        profileParams.Add ("name", name);
        profileParams.Add ("sex", sex);
        profileParams.Add ("country", country);
        profileParams.Add ("fbID", fbID);
        profileParams.Add ("fbImageID", fbImageID);
        profileParams.Add ("emailID", m_playerEmailID.text);
        profileParams.Add ("deviceToken", m_gameManager.GetDeviceToken ());
        // This path always sends "0" for isNewProfile, while the Facebook path sends "1".
        profileParams.Add ("isNewProfile", "0");

        if (m_createProfileButton.GetComponentInChildren<Text>().text == "Save Profile")
        {
            m_gameManager.ShowLoading("Saving Profile");
        }
        else
        {
            m_gameManager.ShowLoading("Creating Profile");
        }

        // The reply is handled by UserProfileCreationResponse, which hides the loading screen on
        // the success and duplicate-email paths.
        m_gameManager.SendPostRequest (m_userProfileWebServicesURL, UserProfileCreationResponse, profileParams);

    }

    private void UserProfileCreationResponse (string responseText)
    {
        print ("R : " + responseText);
        // An exact match on this message is treated as no connection, and the reply is not parsed.
        if (responseText.Equals ("Internet not available. Try again later.")) {
            m_gameManager.InternetNotAvailable ();
            return;
        }
        m_userProfileResponse = JsonUtility.FromJson<UserProfileDetails> (responseText);

        // A non-null emailAlreadyExist marks the email as taken, and nothing is stored.
        if (m_userProfileResponse.emailAlreadyExist != null)
        {
            m_gameManager.HideLoading();
            m_gameManager.CreateGeneralPopUp("Email Exists. Please enter another email ID.", GeneralPopUpOptions.ok, GeneralPopUpOptions.none, null, null);
            return;
        }

        // Both uniqueIDExists and Status must equal "1". A failed status goes to
        // ServicesFailedToLoad and an unknown id goes to InvalidGameAccount.
        if (m_userProfileResponse.uniqueIDExists.Equals ("1")) {
            if (m_userProfileResponse.Status.Equals ("1")) {
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.Name, m_playerNameInputField.text);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.UniqueID, m_userProfileResponse.UniqueID);

                    // Sex is stored only when a toggle is on; otherwise the earlier stored value
                    // is kept.
                    if (m_femaleToggle.isOn) {
                        m_gameManager.SetIndividualPlayerData(PlayerDataType.Sex, GenderType.F.ToString());
                    } else if (m_maleToggle.isOn) {
                        m_gameManager.SetIndividualPlayerData(PlayerDataType.Sex, GenderType.M.ToString());
                    }
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.Country, m_countryList[m_countryDropdown.value].name);

                    m_gameManager.SetIndividualPlayerData(PlayerDataType.EmailID, m_playerEmailID.text);

                    //set this flag to true only if player has created profile
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.ProfileCreated, true.ToString());
                    m_gameManager.HideLoading();

                    // A first creation chains the coin request, then the ticket request, and
                    // TicketResponse finally closes the popup. A save closes the popup at once.
                    if (m_createProfileButton.GetComponentInChildren<Text>().text == "Create Profile")
                    {
                        m_gameManager.ShowLoading("Updating tickets and coins");
                        m_gameManager.SendAnalyticsData(AnalyticsEventType.ProfileCreated);
                        m_gameManager.GetCoinBalance(CoinResponse);
                    }
                    else
                    {
                        m_gameManager.SendAnalyticsData(AnalyticsEventType.ProfileSaved);
                        m_gameManager.UpdatePlayerProfileUI();
                        UnloadScene();
                    }

            } else {
                            //ServicesFailedToLoad
                m_gameManager.ServicesFailedToLoad ();
            }
        } else {
                    //InvalidGameAccount
            m_gameManager.InvalidGameAccount ();
        }
    }


    private void CoinResponse (string responseText)
    {

        InGameCurrencyResponse response = JsonUtility.FromJson<InGameCurrencyResponse> (responseText);
        // The ticket request below runs whatever the coin result is, so the loading screen is
        // always hidden and the popup closed in TicketResponse.
        if (response.uniqueIDExists.Equals ("1")) {
            if (response.Status.Equals ("1")) {
                response = JsonUtility.FromJson<InGameCurrencyResponse> (responseText);
                m_gameManager.SetIndividualPlayerData(PlayerDataType.CoinCount, response.Balance);
            } else {
                m_gameManager.ServicesFailedToLoad ();
            }
        } else {
            m_gameManager.InvalidGameAccount ();
        }
        m_gameManager.GetTicketBalance (TicketResponse);
    }

    private void TicketResponse (string responseText)
    {

        InGameCurrencyResponse response = JsonUtility.FromJson<InGameCurrencyResponse> (responseText);

        if (response.uniqueIDExists.Equals ("1")) {
            if (response.Status.Equals ("1")) {
                response = JsonUtility.FromJson<InGameCurrencyResponse> (responseText);
                m_gameManager.SetIndividualPlayerData(PlayerDataType.TicketCount, response.Balance);
            } else {
                m_gameManager.ServicesFailedToLoad ();
            }
        } else {
            m_gameManager.InvalidGameAccount ();
        }
        // These last steps run on every ticket result, including failures, so the popup closes in
        // each case.
        m_gameManager.UpdatePlayerProfileUI ();
        m_gameManager.HideLoading ();
        UnloadScene ();
    }

    private void UnloadScene ()
    {
        // PopUpClosed runs before the screen close is requested with a 0.3 delay.
        PopUpClosed ();
        m_gameManager.ClosePopUpScreen (SceneType.PlayerProfileCreation, 0.3f);
    }

    public void OpenConfirmationPopUp ()
    {
        //the Action to be called "On Yes Pressed" is the CreateOrSaveProfileButtonClicked function
        m_gameManager.CreateGeneralPopUp ("Are you sure?", GeneralPopUpOptions.yes, GeneralPopUpOptions.cancel, CreateOrSaveProfileButtonClicked, null);
    }

    //opens the facebook login screen
    public void ConnectWithFacebook ()
    {
        m_gameManager.ShowLoading("Connecting to Facebook");
        m_gameManager.ConnectWithFacebook ();
    }

    //captures the data from facebook login
    public void FacebookDataReceived ()
    {
        // Replaces the connection message with the data update message.
        m_gameManager.HideLoading ();
        m_gameManager.ShowLoading ("Updating Data");
        Dictionary<string, string> profileParams = new Dictionary<string, string> ();
        string name;
        // A missing key leaves the value null, and that null is still added to the parameters.
        GameData.FacebookData.TryGetValue("name", out name);
        string fbID;
        GameData.FacebookData.TryGetValue("fbID", out fbID);
        string picture;
        GameData.FacebookData.TryGetValue("USER_PICTURE", out picture);
        profileParams.Add ("name", name);
        profileParams.Add ("sex", "NotDefine");
        // Facebook data carries no sex or country, so sex is fixed and the stored country is
        // reused.
        profileParams.Add ("country", m_gameManager.GetIndividualPlayerData(PlayerDataType.Country));
        profileParams.Add ("fbID", fbID);
        profileParams.Add ("fbImageID", picture);
        profileParams.Add ("deviceToken", m_gameManager.GetDeviceToken ());
        profileParams.Add ("isNewProfile", "1");

        m_gameManager.SendPostRequest (m_userProfileWebServicesURL, FacebookLoginResponseHandler, profileParams);
    }

    //called when the FBLogin service response is received from the web server
    private void FacebookLoginResponseHandler (string responseText)
    {
        if (responseText.Equals ("Internet not available. Try again later.")) {
            m_gameManager.InternetNotAvailable ();
            return;
        }
        m_userProfileResponse = JsonUtility.FromJson<UserProfileDetails> (responseText);
        m_gameManager.HideLoading ();
        // When Status is "1", a null name means a newly linked account. A non-null name means the
        // Facebook account already belongs to a profile.
        if (m_userProfileResponse.Status.Equals ("1"))
        {
            if (m_userProfileResponse.name == null)
            {
                m_gameManager.SendAnalyticsData(AnalyticsEventType.FBConnected);
                // The unique id is stored before UpdateProfileUI, because the picture file name is
                // built from it.
                m_gameManager.SetIndividualPlayerData(PlayerDataType.UniqueID, m_userProfileResponse.UniqueID);
                m_gameManager.FacebookConnect ();
                SaveFacebookData ();
                UpdateProfileUI();
                m_gameManager.UpdatePlayerProfileUI();
                m_gameManager.SetIndividualPlayerData(PlayerDataType.ProfileCreated, true.ToString());
                        //no need to change any status, profile is created
            } else {
                        //user exists, send him to existing profile popup
                GameData.UserProfileRepeatedEntry = m_userProfileResponse;
                // The Facebook session is logged out and the existing profile reply is handed to
                // the RepeatedProfile popup through GameData.
                m_gameManager.LogoutFacebook();
                m_gameManager.OpenPopUpScreen(SceneType.RepeatedProfile, 0f);
            }
        } else {
            m_gameManager.ServicesFailedToLoad ();
        }
    }

    public void UpdateProfileUI ()
    {
        // Loads the picture from the stored picture value. A sprite named "QuestionMark" only
        // triggers SetPictureUI to show the file already saved. Any other sprite is encoded to JPG
        // and written under the unique id name, then reloaded from disk by SetPictureUI.
        m_gameManager.SendImageRequest (m_gameManager.GetIndividualPlayerData(PlayerDataType.Picture), (Sprite responseSprite) => {
            if (responseSprite.name.Equals ("QuestionMark")) {
                //picture not downloaded  once yet from fb, retry
                SetPictureUI ();
            } else {
                string profileImageName = m_gameManager.GetIndividualPlayerData(PlayerDataType.UniqueID).Replace (" ", string.Empty);
                byte[] bytes = responseSprite.texture.EncodeToJPG ();
                string filePath = Path.Combine (Application.persistentDataPath, profileImageName + ".jpg");
                File.WriteAllBytes (filePath, bytes);
                SetPictureUI ();
                m_gameManager.UpdatePlayerProfileUI ();
                m_gameManager.HideLoading ();
            }
        }, string.Empty);
    }

    private void SaveFacebookData ()
    {
        string userName;
        GameData.FacebookData.TryGetValue("name", out userName);
        string fbID;
        GameData.FacebookData.TryGetValue("fbID", out fbID);
        string userPicture;
        GameData.FacebookData.TryGetValue("USER_PICTURE", out userPicture);
        // Copies the Facebook name, id and picture into player data, so later profile posts send
        // them as fbID and fbImageID.
        m_gameManager.SetIndividualPlayerData(PlayerDataType.Name, userName);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.FacebookID, fbID);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.Picture, userPicture);

    }

    public void CheckForChangeInButtonState()
    {

        bool anyFieldEmpty = false;

        // Only emptiness is checked here. The email format is checked when the profile is
        // submitted.
        if (string.IsNullOrEmpty(m_playerNameInputField.text))
        {
            anyFieldEmpty = true;
        }

        if (string.IsNullOrEmpty(m_playerEmailID.text))
        {
            anyFieldEmpty = true;
        }

        if (!anyFieldEmpty)
        {
            m_createProfileButton.interactable = true;
        }
        else
        {
            m_createProfileButton.interactable = false;
        }

    }
}
