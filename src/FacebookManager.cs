/*
 * Connects the player to Facebook and stores their basic profile for the game. Connect initializes
 * the SDK if needed, and then logs in with the public_profile and email read permissions. A
 * successful login triggers a Graph API request for the id, first name, gender and picture, which
 * is copied into GameData.FacebookData before GameManager is told the data has arrived. A failed
 * initialization or login goes to GameManager.ServicesFailedToLoad, and time is paused while the
 * SDK hides the game.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so Connect and every callback depend on Start having run first.
    /// </summary>
    GameManager m_gameManager;

    // Use this for initialization
    void Start()
    {
        m_gameManager = FindObjectOfType<GameManager>();
    }

    public void Connect()
    {
        // On the first call the login steps run later in InitCallback, once the SDK reports it is
        // ready. Later calls log in straight away.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
            List<string> permissions = new List<string>();
            permissions.Add("public_profile");
            permissions.Add("email");
            FB.LogInWithReadPermissions(permissions, AuthCallback);
        }
    }


    void FacebookData(IGraphResult graphData)
    {
        // The data is saved before GameManager is notified, so the handler can already read
        // GameData.FacebookData.
        SaveFacebookData(graphData.ResultDictionary);

        m_gameManager.FacebookDataRecieved();
    }


    void SaveFacebookData(IDictionary<string, object> results)
    {
        // A fresh dictionary is made on each save, because Add throws on keys that are already
        // present.
        GameData.FacebookData = new Dictionary<string, string>();

        GameData.FacebookData.Add("fbID", results["id"].ToString());
        GameData.FacebookData.Add("name", results["first_name"].ToString());

        string gender = results["gender"].ToString();

        // Only "male" and "female" add a "sex" entry. Any other value leaves that key absent.
        if (gender == "male")
        {
            GameData.FacebookData.Add("sex", GenderType.M.ToString());
        }
        else if (gender == "female")
        {
            GameData.FacebookData.Add("sex", GenderType.F.ToString());
        }

        // The picture URL is nested as picture → data → url in the Graph response.
        GameData.FacebookData.Add("USER_PICTURE", (((results["picture"] as IDictionary)["data"] as IDictionary)["url"].ToString()));
    }

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            List<string> permissions = new List<string>();
            permissions.Add("public_profile");
            permissions.Add("email");
            FB.LogInWithReadPermissions(permissions, AuthCallback);
        }
        else
        {
            // Init finished but the SDK is still not initialized.
            m_gameManager.ServicesFailedToLoad();
        }
    }

    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            var aToken = AccessToken.CurrentAccessToken;
            var dictionary = (Dictionary<string, object>)(result.ResultDictionary);

            if (dictionary != null)
            {
                // These fields are exactly the keys that SaveFacebookData reads.
                FB.API("me?fields=first_name,gender,picture,id", HttpMethod.GET, FacebookData);
            }
        }
        else
        {
            m_gameManager.ServicesFailedToLoad();
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        // The SDK passes false when its overlay covers the game. A timeScale of 0 freezes
        // time-scaled updates, and a timeScale of 1 resumes them.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void Logout()
    {
        FB.LogOut();
    }
}
