/*
 * Shows the details of a profile that already uses the entered email and lets the player either
 * take over that profile or go back to the login screen. Awake fills the labels from
 * GameData.EmailUserProfileRepeatedEntry, and Start looks up the profile creation and home screen
 * objects used later. SyncEmailAccount posts the entry's unique ID and the device token. Its reply
 * handler copies each returned user field into player data through the game manager, may download
 * and save the profile picture, then refreshes the profile UI, checks for a birthday and closes
 * this pop-up. LoginAgain instead reopens the login and registration pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Networking;

//The script is used for the screen shown when an email already belongs to an existing profile
public class EmailRepeatedProfileScript : PopUpScript
{
    //Details of the existing profile
    [SerializeField] private Text m_name;
    [SerializeField] private Text m_numberOfCoins;
    [SerializeField] private Text m_numberOfTickets;
    [SerializeField] private Text m_numberOfOrders;
    private string m_syncEmailAccountWebURL = "https://game-services.example/admin/api/sync_user_using_email";
    private string m_replaceProfileWebServicesURL;
    private PlayerProfileCreationScript m_playerProfileCreationScript;
    private HomeScreenScript m_homeScreenScript;
    /// <summary>
    /// Parsed sync reply that the success path reads each user field from.
    /// </summary>
    private EmailSyncAccountResponseData m_emailSyncAccountResponseData;

    protected override void Awake()
    {
        base.Awake();
        // GameData.EmailUserProfileRepeatedEntry must be filled before this pop-up loads, because
        // Awake reads it straight away; orders_count is converted with ToString while the other
        // values are assigned as given.
        m_name.text = GameData.EmailUserProfileRepeatedEntry.name;
        m_numberOfCoins.text = GameData.EmailUserProfileRepeatedEntry.coins;
        m_numberOfTickets.text = GameData.EmailUserProfileRepeatedEntry.tickets;
        m_numberOfOrders.text = GameData.EmailUserProfileRepeatedEntry.orders_count.ToString();
        m_replaceProfileWebServicesURL = "https://game-services.example/admin/api/replace_profile";
    }
    void Start()
    {
        // Both lookups run once; if no PlayerProfileCreationScript exists at this moment the field
        // stays null, which the picture callback checks, while m_homeScreenScript is used without
        // a check at the end of a successful sync.
        m_playerProfileCreationScript = FindObjectOfType<PlayerProfileCreationScript>();
        m_homeScreenScript = FindObjectOfType<HomeScreenScript>();
    }
    public void SyncEmailAccount()
    {
        // The loading overlay stays up until the reply handler hides it.
        m_gameManager.ShowLoading("Syncing Email Account");
        Dictionary<string, string> syncEmailAccountData = new Dictionary<string, string>();
        // Form fields of the POST: the existing profile's unique ID and this device's token.
        syncEmailAccountData.Add("uniqueID", GameData.EmailUserProfileRepeatedEntry.UniqueID);
        syncEmailAccountData.Add("deviceToken", m_gameManager.GetDeviceToken());
        m_gameManager.SendPostRequest(m_syncEmailAccountWebURL, SyncEmailAccountResponse, syncEmailAccountData);
    }

    private void SyncEmailAccountResponse(string responseString)
    {
        Debug.Log("Response Text: " + responseString);
        // The request helper passes this exact text instead of a server reply when there is no
        // connection; the handler returns before HideLoading and before parsing, since the text is
        // not JSON.
        if (responseString.Equals("Internet not available. Try again later."))
        {
            m_gameManager.InternetNotAvailable();
            return;
        }
        m_gameManager.HideLoading();
        m_emailSyncAccountResponseData = JsonUtility.FromJson<EmailSyncAccountResponseData>(responseString);

        // Only a dataMissing value of "0" applies the reply; any other value leaves player data
        // untouched and this pop-up open, with the loading overlay already hidden.
        if (m_emailSyncAccountResponseData.dataMissing == "0")
        {
            // Each userDetails field overwrites the matching local player data slot, including the
            // coin and ticket balances.
            m_gameManager.SetIndividualPlayerData(PlayerDataType.UniqueID, m_emailSyncAccountResponseData.userDetails.unique_user_id);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.FacebookID, m_emailSyncAccountResponseData.userDetails.facebook_id);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.Name, m_emailSyncAccountResponseData.userDetails.name);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.FirstName, m_emailSyncAccountResponseData.userDetails.first_name);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.LastName, m_emailSyncAccountResponseData.userDetails.last_name);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.Sex, m_emailSyncAccountResponseData.userDetails.sex);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.AddressLine1, m_emailSyncAccountResponseData.userDetails.shipping_address);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.AddressLine2, m_emailSyncAccountResponseData.userDetails.shipping_address2);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.AreaCode, m_emailSyncAccountResponseData.userDetails.area_code);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.ContactNumber, m_emailSyncAccountResponseData.userDetails.contact_no);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.EmailID, m_emailSyncAccountResponseData.userDetails.email);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.CoinCount, m_emailSyncAccountResponseData.userDetails.coin_balance);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.TicketCount, m_emailSyncAccountResponseData.userDetails.ticket_balance);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.Country, m_emailSyncAccountResponseData.userDetails.country);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.State, m_emailSyncAccountResponseData.userDetails.state);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.Zipcode, m_emailSyncAccountResponseData.userDetails.zip_code);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.City, m_emailSyncAccountResponseData.userDetails.city);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.BirthDate, m_emailSyncAccountResponseData.userDetails.birth_date);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.BirthMonth, m_emailSyncAccountResponseData.userDetails.birth_month);
            m_gameManager.SetIndividualPlayerData(PlayerDataType.Picture, m_emailSyncAccountResponseData.userDetails.fb_image_id);
            // All slots take strings, so the created flag is stored as the text form of true.
            m_gameManager.SetIndividualPlayerData(PlayerDataType.ProfileCreated, true.ToString());

            // The picture is only requested when the reply has an image id, and the request uses
            // the value just stored under Picture.
            if (!string.IsNullOrEmpty(m_emailSyncAccountResponseData.userDetails.fb_image_id))
            {
                m_gameManager.SendImageRequest(m_gameManager.GetIndividualPlayerData(PlayerDataType.Picture), (responseSprite) =>
                {
                    // A sprite named QuestionMark is handled as the failed-download result:
                    // nothing is saved, and only the profile creation screen, if one was found in
                    // Start, refreshes its picture.
                    if (responseSprite.name.Equals("QuestionMark"))
                    {
                        // Without a profile popup open at this pop-up's Start, there is none to show it.
                        if (m_playerProfileCreationScript != null)
                        {
                            m_playerProfileCreationScript.SetPictureUI();
                        }
                    }
                    else
                    {
                        // The file is named from the unique ID with spaces removed, so an ID of
                        // "ab 12" is saved as ab12.jpg under persistentDataPath; WriteAllBytes
                        // replaces any earlier file of that name.
                        string filename = m_gameManager.GetIndividualPlayerData(PlayerDataType.UniqueID).Replace(" ", string.Empty);

                        // Encode texture into JPG
                        byte[] bytes = responseSprite.texture.EncodeToJPG();
                        string destination = System.IO.Path.Combine(Application.persistentDataPath, filename + ".jpg");
                        System.IO.File.WriteAllBytes(destination, bytes);
                        m_gameManager.FacebookConnect();
                        GameData.profileCreationPopUpType = PopupExistenceType.Closeable;
                        m_gameManager.HideLoading();
                    }
                }, string.Empty);
            }

            // Registration status is only set when a first name came back; an empty first name
            // leaves the previous status as it was.
            if (!string.IsNullOrEmpty(m_emailSyncAccountResponseData.userDetails.first_name))
            {
                m_gameManager.SetIndividualPlayerData(PlayerDataType.RegistrationStatus, true.ToString());
            }

            Debug.Log("Set all");
            // Set on every successful sync, whether or not a picture was requested.
            GameData.profileCreationPopUpType = PopupExistenceType.Closeable;
            m_gameManager.UpdatePlayerProfileUI();
            m_homeScreenScript.CheckForBirthday();
            UnloadScene();
        }
    }
    public void LoginAgain()
    {
        // The login pop-up is opened before this one is closed; the close passes 0.3 where the
        // open passes 0.
        m_gameManager.OpenPopUpScreen(SceneType.InitialLoginRegistration, 0f);
        UnloadScene();
    }

    private void UnloadScene()
    {
        m_gameManager.ClosePopUpScreen(SceneType.EmailRepeatedProfile, 0.3f);
    }
}
