/*
 * Drives the first sign-in popup, with two routes. The email route checks the address, posts it to
 * the registration service and, when an OTP was sent, fades in the OTP area; SendOTP then posts
 * the email and code, and a matched code opens the repeated-profile popup for a known user or
 * profile creation for a new one, stores the email and closes this popup. The Facebook route
 * connects through GameManager; FacebookDataReceived posts the received name, ID and picture, and
 * the reply either starts a new profile, saving the data and fetching coins then tickets, or logs
 * out and shows the repeated-profile popup. Every server reply handler first compares the reply
 * with the no-connection message.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class InitialLoginAndRegistration : PopUpScript
{
    // ------------------------- Private Variables -------------------------
    private RegistrationAndLoginOptions m_currentRegisterOrLoginOption;

    [SerializeField]
    private Button m_registerButton;

    [SerializeField]
    private Button m_loginButton;

    [SerializeField]
    private Button m_OTPButton;

    /// <summary>
    /// Shows the address the OTP went to, copied from the input by FillEmail; it is also what
    /// ActivateDeactivateLoginButton checks for emptiness.
    /// </summary>
    [SerializeField]
    private Text m_emailText;

    [SerializeField]
    private InputField m_inputtedEmail;

    [SerializeField]
    private InputField m_enteredOTP;

    /// <summary>
    /// Filled from each registration reply; its flags are string codes compared with "0".
    /// </summary>
    private RegisterUsingEmailResponseData m_registerUsingEmailResponseData;
    /// <summary>
    /// Registration endpoint; its reply goes to RegistrationUsingEmailResponse.
    /// </summary>
    private string m_registrationUsingEmailWebURL = "https://game-backend.example/admin/api/registration_using_email";
    /// <summary>
    /// Endpoint that checks the posted email and OTP pair; its reply goes to
    /// OTPVerificationResponse.
    /// </summary>
    private string m_verifyOTPWebURL = "https://game-backend.example/admin/api/confirm_otp";
    /// <summary>
    /// These animators take "Fade_in" and "Fade_out" triggers to swap the email area for the OTP
    /// area and hide the buttons.
    /// </summary>
    [SerializeField]
    private Animator m_OTPData;
    [SerializeField]
    private Animator m_textAndEmailArea;
    [SerializeField]
    private Animator m_loginButtonAnimator;
    [SerializeField]
    private Animator m_registerButtonAnimator;
    /// <summary>
    /// Kept after parsing because OTPMatched reads userExist and userDetails from it.
    /// </summary>
    private VerifyOTPResponseData m_verifyOTPResponseData;
    /// <summary>
    /// Made interactable by OTPExpired.
    /// </summary>
    [SerializeField]
    private Button m_sendAgain;
    /// <summary>
    /// Profile endpoint used by the Facebook route; the request marks itself with isNewProfile "1".
    /// </summary>
    private string m_userProfileWebServicesURL = "https://game-backend.example/admin/api/user_profile";

    #region Fucntion to open respective scene on button press

    public void ButtonSelected(RegistrationAndLoginOptions registrationAndLoginOption)
    {
        m_currentRegisterOrLoginOption = registrationAndLoginOption;
        switch (m_currentRegisterOrLoginOption)
        {
            case RegistrationAndLoginOptions.RegisterUsingEmail:
                break;

            case RegistrationAndLoginOptions.LoginUsingEmail:
                break;

            case RegistrationAndLoginOptions.ConnectWithFacebook:
                break;
        }
    }

    #endregion

    public void FillEmail()
    {
        m_emailText.text = m_inputtedEmail.text;
    }
    // ------------------------- Register Using Email-------------------------

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {

    }

    public void RegisterUsingEmail()
    {
        // A rejected address shows a popup whose OK re-enables both buttons; nothing is posted.
        if (!IsEmail(m_inputtedEmail.text))
        {
            m_gameManager.CreateGeneralPopUp("Email ID is invalid",
            GeneralPopUpOptions.ok, GeneralPopUpOptions.none,
            () => { m_loginButton.interactable = true; m_registerButton.interactable = true; },
            null);
            return;
        }
        m_gameManager.ShowLoading("Loading");
        Dictionary<string, string> postVariables = new Dictionary<string, string>();
        // The raw input text is posted, and the same text is sent again with the OTP and saved on
        // a match.
        postVariables.Add("emailId", m_inputtedEmail.text);
        m_gameManager.SendPostRequest(m_registrationUsingEmailWebURL, RegistrationUsingEmailResponse, postVariables);

    }

    private void RegistrationUsingEmailResponse(string responseText)
    {
        print("resposen : " + responseText);
        if (responseText.Equals("Internet not available. Try again later."))
        {
            m_gameManager.InternetNotAvailable();
            return;
        }
        m_registerUsingEmailResponseData = JsonUtility.FromJson<RegisterUsingEmailResponseData>(responseText);
        // Any dataMissing other than "0" is treated as a service failure and ends handling here.
        if (m_registerUsingEmailResponseData.dataMissing != "0")
        {
            m_gameManager.ServicesFailedToLoad();
            return;
        }
        // The OTP area appears only when otpSend isn't "0"; the register and login buttons fade
        // out in either case.
        if (m_registerUsingEmailResponseData.otpSend != "0")
        {
            m_OTPData.SetTrigger("Fade_in");
            m_textAndEmailArea.SetTrigger("Fade_out");
            FillEmail();
        }
        m_registerButtonAnimator.SetTrigger("Fade_out");
        m_loginButtonAnimator.SetTrigger("Fade_out");
        m_gameManager.HideLoading();


    }

    public void SendOTP()
    {
        m_gameManager.ShowLoading("Verifying");

        Dictionary<string, string> postVariables = new Dictionary<string, string>();
        postVariables.Add("emailId", m_inputtedEmail.text);
        // Whitespace around the code is trimmed; the email text is sent as entered.
        postVariables.Add("otp", m_enteredOTP.text.Trim());
        m_gameManager.SendPostRequest(m_verifyOTPWebURL, OTPVerificationResponse, postVariables);
    }

    private void OTPVerificationResponse(string responseText)
    {
        print("Response :  " + responseText);
        if (responseText.Equals("Internet not available. Try again later."))
        {
            m_gameManager.InternetNotAvailable();
            return;
        }
        m_verifyOTPResponseData = JsonUtility.FromJson<VerifyOTPResponseData>(responseText);
        if (!m_verifyOTPResponseData.dataMissing.Equals("0"))
        {
            m_gameManager.ServicesFailedToLoad();
            return;
        }
        // matchResult must name an OTPMatchResult member, e.g. "OTP_MATCHED"; Enum.Parse throws
        // for null or unknown text, and a valid name outside the three cases does nothing but hide
        // loading.
        switch ((OTPMatchResult)Enum.Parse(typeof(OTPMatchResult), m_verifyOTPResponseData.matchResult))
        {
            case OTPMatchResult.OTP_MATCHED:
                OTPMatched();
                break;
            case OTPMatchResult.OTP_UNMATCHED:
                OTPUnMatched();
                break;
            case OTPMatchResult.OTP_EXPIRED:
                OTPExpired();
                break;
            default:
                break;
        }
        m_gameManager.HideLoading();
    }

    private void OTPExpired()
    {
        m_gameManager.CreateGeneralPopUp("OTP expired!", GeneralPopUpOptions.ok, GeneralPopUpOptions.none, null, null);
        // An expired code makes the send-again button usable.
        m_sendAgain.interactable = true;
    }

    private void OTPUnMatched()
    {
        m_gameManager.CreateGeneralPopUp("OTP didn't match! Please try again.", GeneralPopUpOptions.ok, GeneralPopUpOptions.none, null, null);
    }

    private void OTPMatched()
    {


        // Any userExist other than "0" is taken as an existing account, whose details go to
        // GameData before the repeated-profile popup opens.
        if (m_verifyOTPResponseData.userExist != "0")
        {
            GameData.EmailUserProfileRepeatedEntry = m_verifyOTPResponseData.userDetails;
            m_gameManager.OpenPopUpScreen(SceneType.EmailRepeatedProfile);
        }
        else
        {
            m_gameManager.OpenPopUpScreen(SceneType.PlayerProfileCreation);
        }
        // The email is saved in both branches, before this popup closes.
        m_gameManager.SetIndividualPlayerData(PlayerDataType.EmailID, m_inputtedEmail.text);
        UnloadScene();

    }

    private void UnloadScene()
    {
        // Called after an OTP match and at the end of the Facebook balance chain.
        m_gameManager.ClosePopUpScreen(SceneType.InitialLoginRegistration, 0.3f);

    }

    // ------------------------- Login Using Facebook-------------------------

    public void ConnectWithFacebook()
    {
        m_gameManager.ShowLoading("Connecting to Facebook");
        // Connect with Facebook
        m_gameManager.ConnectWithFacebook();
    }

    public void FacebookDataReceived()
    {
        // Swaps the connecting message for an updating one.
        m_gameManager.HideLoading();
        m_gameManager.ShowLoading("Updating Data");
        Dictionary<string, string> postVariables = new Dictionary<string, string>();

        string name;
        // TryGetValue leaves null for a missing key, and that null is posted as the value.
        GameData.FacebookData.TryGetValue("name", out name);

        string fbID;
        GameData.FacebookData.TryGetValue("fbID", out fbID);

        string pic;
        GameData.FacebookData.TryGetValue("USER_PICTURE", out pic);

        postVariables.Add("name", name);
        // Sent as a constant, since the Facebook data read here carries no such field.
        postVariables.Add("sex", "NotDefine");
        postVariables.Add("country", m_gameManager.GetIndividualPlayerData(PlayerDataType.Country));
        postVariables.Add("fbID", fbID);
        postVariables.Add("fbImageID", pic);
        postVariables.Add("deviceToken", m_gameManager.GetDeviceToken());
        postVariables.Add("isNewProfile", "1");
        m_gameManager.SendPostRequest(m_userProfileWebServicesURL, FacebookLoginResponseHandler, postVariables);
    }


    private void FacebookLoginResponseHandler(string responseText)
    {
        print("Response : " + responseText);
        if (responseText.Equals("Internet not available. Try again later."))
        {
            m_gameManager.InternetNotAvailable();
            return;
        }
        UserProfileDetails userProfileResponse = JsonUtility.FromJson<UserProfileDetails>(responseText);//get userprofile response data type
        m_gameManager.HideLoading();
        // Status "1" is success; a null name is then handled as a newly created profile and any
        // other name as an existing account.
        if (userProfileResponse.Status.Equals("1"))
        {
            if (userProfileResponse.name == null)
            {
                m_gameManager.SendAnalyticsData(AnalyticsEventType.FBConnected);
                // true.ToString() stores "True", which Convert.ToBoolean reads back as true.
                m_gameManager.SetIndividualPlayerData(PlayerDataType.ProfileCreated, true.ToString());
                m_gameManager.SetIndividualPlayerData(PlayerDataType.UniqueID, userProfileResponse.UniqueID);
                m_gameManager.FacebookConnect();
                SaveFacebookData();

                m_gameManager.ShowLoading("Updating tickets and coins");
                // Get Player's Coins from Server
                m_gameManager.GetCoinBalance(CoinResponse);
                GameData.FBSync = true;
                m_gameManager.OpenPopUpScreen(SceneType.PlayerProfileCreation);
                m_gameManager.ClosePopUpScreen(SceneType.InitialLoginRegistration, 0.3f);
                return;
            }

            else
            {
                GameData.UserProfileRepeatedEntry = userProfileResponse;
                // Logs out of Facebook before showing the repeated-profile popup with the returned
                // details.
                m_gameManager.LogoutFacebook();
                m_gameManager.OpenPopUpScreen(SceneType.RepeatedProfile);
				 m_gameManager.ClosePopUpScreen(SceneType.InitialLoginRegistration, 0.3f);

			}
        }
        else
        {
            m_gameManager.ServicesFailedToLoad();
        }
    }

    private void CoinResponse(string responseText)
    {
        InGameCurrencyResponse response = JsonUtility.FromJson<InGameCurrencyResponse>(responseText);
        if (response.uniqueIDExists.Equals("1"))
        {
            if (response.Status.Equals("1"))
            {
                response = JsonUtility.FromJson<InGameCurrencyResponse>(responseText);
                m_gameManager.SetIndividualPlayerData(PlayerDataType.CoinCount, response.Balance);

            }
            else
            {
                m_gameManager.ServicesFailedToLoad();
            }
        }
        else
        {
            m_gameManager.InvalidGameAccount();
        }
        // The ticket request is sent whatever the coin outcome, so the chain always reaches
        // TicketResponse.
        m_gameManager.GetTicketBalance(TicketResponse);
    }

    private void TicketResponse(string responseText)
    {
        InGameCurrencyResponse response = JsonUtility.FromJson<InGameCurrencyResponse>(responseText);
        if (response.uniqueIDExists.Equals("1"))
        {
            if (response.Status.Equals("1"))
            {
                response = JsonUtility.FromJson<InGameCurrencyResponse>(responseText);
                m_gameManager.SetIndividualPlayerData(PlayerDataType.TicketCount, response.Balance);
            }
            else
            {
                m_gameManager.ServicesFailedToLoad();
            }
        }
        else
        {
            m_gameManager.InvalidGameAccount();
        }
        // Ends the chain by refreshing the profile UI through GameManager, hiding loading and
        // closing this popup.
        m_gameManager.UpdatePlayerProfileUI();
        m_gameManager.HideLoading();
        UnloadScene();
    }

    /// <summary>
    /// Copies the same three FacebookData entries into player data; a missing key stores null.
    /// </summary>
    private void SaveFacebookData()
    {
        string name;
        GameData.FacebookData.TryGetValue("name", out name);

        string fbid;
        GameData.FacebookData.TryGetValue("fbID", out fbid);

        string pic;
        GameData.FacebookData.TryGetValue("USER_PICTURE", out pic);

        m_gameManager.SetIndividualPlayerData(PlayerDataType.Name, name);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.FacebookID, fbid);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.Picture, pic);
    }

    // ------------------------- OTHER -------------------------
    public void ActivateDeactivateLoginButton()
    {
        bool emailEmpty = false;
        // Both buttons follow m_emailText rather than the input field; null or empty text disables
        // them.
        if (string.IsNullOrEmpty(m_emailText.text))
        {
            emailEmpty = true;
        }
        if (!emailEmpty)
        {
            m_registerButton.interactable = true;
            m_loginButton.interactable = true;
        }
        else
        {
            m_loginButton.interactable = false;
            m_registerButton.interactable = false;
        }
    }
    public void ActivateDeactivateOTPButton()
    {
        bool otpEmpty = false;
        // The OTP button is usable whenever any text is entered; its content isn't checked here.
        if (string.IsNullOrEmpty(m_enteredOTP.text))
        {
            otpEmpty = true;
        }
        if (!otpEmpty)
        {
            m_OTPButton.interactable = true;

        }
        else
        {
            m_OTPButton.interactable = false;
        }
    }


}
