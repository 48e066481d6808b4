/*
 * Performs the game's HTTP work: form POST, GET and image download, each answering through a
 * callback. Every public request first runs CheckInternetConnection, which fails fast when the
 * device reports no network and otherwise fetches a fixed external page; only on success does it
 * start the real request coroutine. Each request coroutine races its download against
 * WaitForTimeout, and a local state flag stops the loser from answering a second time. Failures
 * reach callers as a fixed text message, or a question-mark sprite for images, so callers compare
 * responses against that text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WebServicesManager : MonoBehaviour
{ 
    enum InternetState
    {
        NotKnown,
        Connected,
        NotConnected
    }

    /// <summary>
    /// Starts as "0" until Awake replaces it from PlayerPrefs, which gives an empty string when no
    /// ID is saved.
    /// </summary>
    public static string m_uniqueID = "0";
    public static string m_facebookID = string.Empty;

    [SerializeField] Sprite m_questionMarkImage;

    GameManager m_gameManager;

    bool m_isInternetAvailable;

    void Awake()
    {
        // The object is kept across scene loads, so requests it is running carry on through a
        // scene change.
        DontDestroyOnLoad(this);

        m_uniqueID = PlayerPrefs.GetString("UNIQUE_ID");
        m_facebookID = PlayerPrefs.GetString("FACEBOOK_ID");

        m_gameManager = FindObjectOfType<GameManager>();
    }

    public void Post(string requestURL, Action<string> responseHandler, Dictionary<string, string> otherData = null)
    {
        // The connection check runs first, and the POST coroutine starts only from its callback. A
        // failed check answers the caller with the failure text without sending anything.
        StartCoroutine(CheckInternetConnection(requestURL,
            (bool status) =>
            {
                if (status)
                {
                    StartCoroutine(PostCoroutine(requestURL, responseHandler, otherData));
                }
                else
                {
                    responseHandler("Internet not available. Try again later.");
                }
            }));
    }

    IEnumerator PostCoroutine(string requestURL, Action<string> responseHandler, Dictionary<string, string> otherData = null)
    {
        InternetState internetState = InternetState.NotKnown;

        WWWForm formData = new WWWForm();

        var headers = formData.headers;

        // Every POST carries the saved uniqueID first. Extra fields follow, and a null value is
        // sent as an empty string.
        formData.AddField("uniqueID", m_uniqueID);

        if (otherData != null)
        {
            foreach (KeyValuePair<string, string> field in otherData)
            {
                print("KEY : " + field.Key);
                if (field.Value == null)
                {
                    print("Its null");
                }
                formData.AddField(field.Key, field.Value ?? string.Empty);
            }
        }

        var www = new WWW(requestURL, formData.data, headers);
        // If the timer fires first, it answers with the failure text and sets the flag. The check
        // after the download then returns without a second answer.
        Coroutine timeoutCoroutine = StartCoroutine(WaitForTimeout(requestURL,
            (InternetState state) =>
            {
                responseHandler("Internet not available. Try again later.");
                internetState = state;
            }));

        yield return www;

        // Stops the timer once the download finishes first, so no late failure follows a real
        // reply.
        StopCoroutine(timeoutCoroutine);

        if (internetState != InternetState.NotKnown)
        {
            yield break;
        }

        if (www.error != null)
        {
            print("www . error : " + www.error);
            responseHandler("Internet not available. Try again later.");

            yield break;
        }

        responseHandler(www.text);
    }

    public void Get(string requestURL, Action<string> responseHandler)
    {
        StartCoroutine(CheckInternetConnection(requestURL,
            (bool status) =>
            {
                if (status)
                {
                    StartCoroutine(GetCoroutine(requestURL, responseHandler));
                }
                else
                {
                    responseHandler("Internet not available. Try again later.");
                }
            }));
    }

    IEnumerator GetCoroutine(string url, Action<string> responseHandler)
    {
        InternetState internetState = InternetState.NotKnown;

        UnityWebRequest webRequest = UnityWebRequest.Get(url);

        Coroutine timeoutCoroutine = StartCoroutine(WaitForTimeout(url,
            (InternetState state) =>
            {
                responseHandler("Internet not available. Try again later.");
                internetState = state;
            }));

        yield return webRequest.Send();

        StopCoroutine(timeoutCoroutine);

        if (internetState != InternetState.NotKnown)
        {
            yield break;
        }

        if (webRequest.error != null)
        {
            responseHandler("Internet not available. Try again later.");
            yield break;
        }

        if (responseHandler != null)
        {
            responseHandler(webRequest.downloadHandler.text);
        }

    }

    /// <summary>
    /// Failure and timeout answer with the question-mark sprite instead of text, so callers get a
    /// sprite to show.
    /// </summary>
    public void LoadImage(string requestURL, Action<Sprite> responseHandler, string imageID="0")
    {
        StartCoroutine(CheckInternetConnection(requestURL,
            (bool status) =>
            {
                if (status)
                {
                    StartCoroutine(LoadImageCoroutine(requestURL, responseHandler));
                }
                else
                {
                    responseHandler(m_questionMarkImage);
                }
            }));
    }

    IEnumerator LoadImageCoroutine(string requestURL, Action<Sprite> responseHandler)
    {
        InternetState internetState = InternetState.NotKnown;

        WWW www = new WWW(requestURL);
        Coroutine timeoutCoroutine = StartCoroutine(WaitForTimeout(requestURL,
            (InternetState state) =>
            {
                responseHandler(m_questionMarkImage);
                internetState = state;
            }));

        yield return www;

        StopCoroutine(timeoutCoroutine);

        if (internetState != InternetState.NotKnown)
        {
            yield break;
        }

        if (www.error != null)
        {
            responseHandler(m_questionMarkImage);

            yield break;
        }

        Texture2D texture = www.texture;
        Rect rec = new Rect(0, 0, texture.width, texture.height);
        // The rect covers the whole texture, so a 256 x 128 download gives a 256 x 128 sprite, and
        // the 0.5 pivot centres it.
        Sprite imageSprite = Sprite.Create(texture, rec, Vector2.one * 0.5f);

        responseHandler(imageSprite);
    }

    void InternetNotAvailablePopUp()
    {
        m_gameManager.InternetNotAvailable();
    }

    public bool IsInternetConnected()
    {
        return m_isInternetAvailable;
    }

    /// <summary>
    /// Also records the outcome for IsInternetConnected. Callers must run it with StartCoroutine,
    /// and requestURL only chooses the timeout length.
    /// </summary>
    public IEnumerator CheckInternetConnection(string requestURL, Action<bool> action)
    {
        InternetState internetState = InternetState.NotKnown;
        // The device-level check comes first, so no network round trip is made when the system
        // already reports no connection.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_isInternetAvailable = false;
            action(false);
            yield break;
        }

        // A successful fetch of this fixed external page is taken as proof of connectivity.
        WWW www = new WWW("https://google.com");
        Coroutine timeoutCoroutine = StartCoroutine(WaitForTimeout(requestURL,
            (InternetState state) =>
            {
                m_isInternetAvailable = false;
                action(false);
                internetState = state;
            }));

        yield return www;

        StopCoroutine(timeoutCoroutine);

        if (internetState != InternetState.NotKnown)
        {
            yield break;
        }

        if (www.error != null)
        {
            internetState = InternetState.NotConnected;
            m_isInternetAvailable = false;
            action(false);
            yield break;
        }

        internetState = InternetState.Connected;
        m_isInternetAvailable = true;
        action(true);
    }

    IEnumerator WaitForTimeout(string requestURL, Action<InternetState> timeoutHandler)
    {
        // The default wait is 10 seconds. A URL containing "contact", "create_order" or
        // "registration_using_email" anywhere gets 20 seconds; for example, any address with
        // "contact" in its path qualifies.
        float waitTime = 10f;

        if (requestURL.Contains("contact") || requestURL.Contains("create_order") || requestURL.Contains("registration_using_email"))
        {
            waitTime = 20f;
        }

        yield return new WaitForSeconds(waitTime);
        // Any value other than NotKnown marks the request as answered for the coroutine that
        // started this timer.
        timeoutHandler(InternetState.NotConnected);
    }
}
