/*
 * Splash screen that uses the UIScreenScript transition unchanged; the override only forwards its
 * arguments.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenScript : UIScreenScript
{
    public override void DoTransition(TransitionType transitionType, SceneType destinationScreen, float duration)
    {
        base.DoTransition(transitionType, destinationScreen, duration);
    }
}
