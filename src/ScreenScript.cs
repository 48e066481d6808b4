/*
 * Shared base for screens. It routes a transition request by type and keeps the coin and ticket
 * labels current. A mask transition replaces the whole scene through TransitionKit. Popup
 * transitions wait the given time, then load or unload the scene additively by name. Fade does
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31.TransitionKit;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenScript : MonoBehaviour
{
    [SerializeField] protected Text coinCount; 
    [SerializeField] protected Text ticketCount;

    [SerializeField] private Texture2D maskTexture;

    public virtual void DoTransition(TransitionType transitionType, SceneType destinationScreen, float duration)
    {
        switch (transitionType)
        {
            case TransitionType.Mask:
                // The destination enum's integer value is used as the next scene index, so
                // SceneType values must match the scene order in the build.
                ImageMaskTransition imageMaskTransition = new ImageMaskTransition()
                {
                    maskTexture = maskTexture,
                    backgroundColor = Color.black,
                    duration = duration,
                    nextScene = (int)destinationScreen
                };

                TransitionKit.instance.transitionWithDelegate(imageMaskTransition);
                break;

            case TransitionType.Fade:
                break;

            // Popups use the enum name as the scene name, so each SceneType name must equal its
            // scene's name. The duration here is a delay before loading, not an animation length.
            case TransitionType.LoadPopUp:
                StartCoroutine(LoadScene((destinationScreen).ToString(), duration));
                break;

            case TransitionType.UnloadPopUp:
                StartCoroutine(UnloadScene((destinationScreen).ToString(), duration));
                break;
        }
    }

    IEnumerator LoadScene(string destinationScreen, float openDelay)
    {
        yield return new WaitForSeconds(openDelay);

        SceneManager.LoadSceneAsync(destinationScreen, LoadSceneMode.Additive);
    }

    IEnumerator UnloadScene(string destinationScreen, float closeDelay)
    {
        yield return new WaitForSeconds(closeDelay);

        SceneManager.UnloadSceneAsync(destinationScreen);
    }

    /// <summary>
    /// Returns false and changes nothing when the label is unassigned or destroyed, because Unity's
    /// object bool test fails in that case. UpdateCoins behaves the same way.
    /// </summary>
    public bool UpdateTickets(long count)
    {
        if (ticketCount)
        {
            ticketCount.text = count.ToString();
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool UpdateCoins(int count)
    {
        if (coinCount)
        {
            coinCount.text = count.ToString();
            return true;
        }
        else
        {
            return false;
        }
    }
}
