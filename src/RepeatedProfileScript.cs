/*
 * Popup shown when a profile already exists for this player. It fills in the stored name, coins,
 * tickets and order count, and shows either the fresh-user view or the account-exists view.
 * ReplaceData posts the local unique ID plus Facebook details. On success, DataResponseHandler
 * copies every server field into player data and caches the picture to disk. It then opens the
 * closeable profile popup, runs the birthday check and closes itself. The other two choices close
 * the popup or go back to login. The HomeScreenScript reference from Start must exist before a
 * successful response arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class RepeatedProfileScript : PopUpScript
{
    [SerializeField] Text m_name;
    [SerializeField] Text m_numberOfCoins;
    [SerializeField] Text m_numberOfTickets;
    [SerializeField] Text m_numberOfOrders;

    private string m_replaceProfileWebServicesURL;
    /// <summary>
    /// The last parsed replace response. It is overwritten on every reply.
    /// </summary>
    private FinalUserProfileDetails m_finalUserProfileDetails;

    private PlayerProfileCreationScript m_playerProfileCreationScript;

    [SerializeField]
    GameObject FreshUser, AccountExists;

    private HomeScreenScript m_homeScreenScript;

    /// <summary>
    /// The labels are filled from GameData.UserProfileRepeatedEntry, so that entry must be set
    /// before this popup loads.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_name.text = GameData.UserProfileRepeatedEntry.name;

        m_numberOfCoins.text = GameData.UserProfileRepeatedEntry.coins;
        m_numberOfTickets.text = GameData.UserProfileRepeatedEntry.tickets;
        m_numberOfOrders.text = GameData.UserProfileRepeatedEntry.orders_count;

        m_replaceProfileWebServicesURL = "https://prizegames.example/admin/api/replace_profile";

        // A stored unique ID of "0" (0.ToString()) selects the fresh-user view; any other value
        // selects the account-exists view. Exactly one of the two objects is ever active.
        if (m_gameManager.GetIndividualPlayerData(PlayerDataType.UniqueID).Equals(0.ToString()))
        {
            FreshUser.SetActive(true);
            AccountExists.SetActive(false);
        }
        else
        {
            FreshUser.SetActive(false);
            AccountExists.SetActive(true);
        }
    }

    /// <summary>
    /// These lookups run in Start, after other loaded objects have woken, and are used later by the
    /// response handler.
    /// </summary>
    void Start()
    {
        m_playerProfileCreationScript = FindObjectOfType<PlayerProfileCreationScript>();
        m_homeScreenScript = FindObjectOfType<HomeScreenScript>();
    }

    /// <summary>
    /// The loading indicator is shown first. It is hidden by the response handler on every branch
    /// except the offline one. Missing Facebook keys leave their values null, and they are still
    /// added.
    /// </summary>
    public void ReplaceData()
    {
        m_gameManager.ShowLoading("Replacing data");

        Dictionary<string, string> webServiceRequestData = new Dictionary<string, string>();
        webServiceRequestData.Add("uniqueID", m_gameManager.GetIndividualPlayerData(PlayerDataType.UniqueID));
        //The player name, brought from the Facebook response
        string userName;
        GameData.FacebookData.TryGetValue("name", out userName);
        webServiceRequestData.Add("name", userName);
        webServiceRequestData.Add("sex", "NotDefine");
        webServiceRequestData.Add("country", m_gameManager.GetIndividualPlayerData(PlayerDataType.Country));
        string userFacebookID;
        GameData.FacebookData.TryGetValue("fbID", out userFacebookID);
        string userFacebookImageID;
        GameData.FacebookData.TryGetValue("USER_PICTURE", out userFacebookImageID);
        webServiceRequestData.Add("fbID", userFacebookID);
        webServiceRequestData.Add("fbImageID", userFacebookImageID);

        webServiceRequestData.Add("deviceToken", m_gameManager.GetDeviceToken());
        // The replace flag is sent as "1".
        webServiceRequestData.Add("replace", 1.ToString());
        m_gameManager.SendPostRequest(m_replaceProfileWebServicesURL, DataResponseHandler, webServiceRequestData);
    }

    public void DontReplaceData()
    {
        UnloadScene();
    }

    /// <summary>
    /// The raw text is compared against the fixed offline message before any JSON parsing, so that
    /// reply never reaches JsonUtility. Both uniqueIDExists and Status must equal "1" for the
    /// profile to be applied.
    /// </summary>
    void DataResponseHandler(string responseText)
    {
        Debug.Log("Response Text: " + responseText);

        if (responseText.Equals("Internet not available. Try again later."))
        {
            m_gameManager.InternetNotAvailable();
        }
        else
        {
            m_gameManager.HideLoading();

            m_finalUserProfileDetails = JsonUtility.FromJson<FinalUserProfileDetails>(responseText);

            if (m_finalUserProfileDetails.uniqueIDExists.Equals(1.ToString()))
            {
                if (m_finalUserProfileDetails.Status.Equals(1.ToString()))
                {
                    // The unique ID is stored first. The picture file name further down is read
                    // back from player data, so it uses the server's ID and not the old local one.
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.UniqueID, m_finalUserProfileDetails.UserDetails.unique_user_id);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.FacebookID, m_finalUserProfileDetails.UserDetails.facebook_id);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.Name, m_finalUserProfileDetails.UserDetails.name);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.FirstName, m_finalUserProfileDetails.UserDetails.first_name);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.LastName, m_finalUserProfileDetails.UserDetails.last_name);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.Sex, m_finalUserProfileDetails.UserDetails.sex);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.AddressLine1, m_finalUserProfileDetails.UserDetails.shipping_address);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.AddressLine2, m_finalUserProfileDetails.UserDetails.shipping_address2);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.AreaCode, m_finalUserProfileDetails.UserDetails.area_code);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.ContactNumber, m_finalUserProfileDetails.UserDetails.contact_no);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.EmailID, m_finalUserProfileDetails.UserDetails.email);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.CoinCount, m_finalUserProfileDetails.UserDetails.coin_balance);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.TicketCount, m_finalUserProfileDetails.UserDetails.ticket_balance);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.Country, m_finalUserProfileDetails.UserDetails.country);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.State, m_finalUserProfileDetails.UserDetails.state);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.Zipcode, m_finalUserProfileDetails.UserDetails.zip_code);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.City, m_finalUserProfileDetails.UserDetails.city);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.BirthDate, m_finalUserProfileDetails.UserDetails.birth_date);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.BirthMonth, m_finalUserProfileDetails.UserDetails.birth_month);
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.Picture, m_finalUserProfileDetails.UserDetails.fb_image_id);

                    // If image available.
                    if (!string.IsNullOrEmpty(m_finalUserProfileDetails.UserDetails.fb_image_id))
                    {
                        // The image request finishes later, after the synchronous steps below,
                        // possibly after this popup has started closing.
                        m_gameManager.SendImageRequest(m_gameManager.GetIndividualPlayerData(PlayerDataType.Picture), (responseSprite) =>
                        {
                            if (responseSprite.name.Equals("QuestionMark")) // If response has a question mark image, means image not available in server.
                            {
                                // Not loaded at this popup's Start, the profile popup opened below shows the picture from its own Start.
                                if (m_playerProfileCreationScript != null)
                                {
                                    m_playerProfileCreationScript.SetPictureUI();
                                }
                            }
                            else
                            {
                                // Spaces are stripped from the ID for the file name; for example,
                                // ID "ab 12" becomes "ab12.jpg" under persistentDataPath.
                                string fileName = m_gameManager.GetIndividualPlayerData(PlayerDataType.UniqueID).Replace(" ", string.Empty);

                                //  Byte array of texture
                                byte[] bytesToSave = responseSprite.texture.EncodeToJPG();

                                //  Generate the path.
                                string fullPath = Path.Combine(Application.persistentDataPath, fileName + ".jpg");

                                //  Save to local storage, keeping the file inside the data folder.
                                if (IsInsideFolder(fullPath, Application.persistentDataPath))
                                {
                                    System.IO.File.WriteAllBytes(fullPath, bytesToSave);
                                }
                                else
                                {
                                    Debug.LogWarning("Profile picture path outside data folder: " + fullPath);
                                }
                                m_gameManager.HideLoading();
                            }
                        }, string.Empty);
                    }

                    // Marked as created whatever happens to the picture request.
                    m_gameManager.SetIndividualPlayerData(PlayerDataType.ProfileCreated, true.ToString());

                    // An empty Facebook ID means no sync event and no Facebook connect.
                    if (!string.IsNullOrEmpty(m_finalUserProfileDetails.UserDetails.facebook_id))
                    {
                        m_gameManager.SendAnalyticsData(AnalyticsEventType.FBSynced);
                        m_gameManager.FacebookConnect();
                    }

                    // A non-empty first name counts as a completed registration.
                    if (!string.IsNullOrEmpty(m_finalUserProfileDetails.UserDetails.first_name))
                    {
                        m_gameManager.SetIndividualPlayerData(PlayerDataType.RegistrationStatus, true.ToString());
                    }

                    Debug.Log("Set all");

                    // The profile popup is set to closeable before opening, because that popup
                    // reads this GameData value.
                    GameData.profileCreationPopUpType = PopupExistenceType.Closeable;
                    m_gameManager.OpenPopUpScreen(SceneType.PlayerProfileCreation);

                    m_homeScreenScript.CheckForBirthday();

                    UnloadScene();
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
        }
    }

    /// <summary>
    /// Both paths are resolved with GetFullPath, and the base always ends with exactly one
    /// separator. Because of that, a base of "/data/app" gives "/data/app/". That matches
    /// "/data/app/x.jpg" but not "/data/appOther/x.jpg". A path that uses ".." to climb out of the
    /// folder resolves outside it and returns false. The comparison is ordinal, so letter case must
    /// match.
    /// </summary>
    private static bool IsInsideFolder(string path, string baseFolder)
    {
        string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// The login popup is opened before this one is closed.
    /// </summary>
    public void LoginAgainClicked()
    {        
        m_gameManager.OpenPopUpScreen(SceneType.InitialLoginRegistration);

        UnloadScene();
    }

    /// <summary>
    /// PopUpClosed runs first, then the scene is unloaded after 0.3 seconds.
    /// </summary>
    void UnloadScene()
    {
        PopUpClosed();

        m_gameManager.ClosePopUpScreen(SceneType.RepeatedProfile, 0.30f);
    }
}
