using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationSequence : MonoBehaviour
{
    // The data is stored in between Animaton. That is as list  of sets of animations.
    public List<AnimatorsAndTriggersList> animatorsInSequence;

    // This is the delay between the animations, each set of animations will be played after the delay provided.
    public const float Delay = 0.5f;

    // Holds the animator and trigger info that was played last.
    private AnimatorsAndTriggersInfo eachAnimatorAndTriggerInfo;

    public void PlayAnimationSequence()
    {
        StartCoroutine(PlaySequence());
    }

    /// <summary>
    /// Sets run in list order; all entries within one set fire in the same frame, then the
    /// coroutine waits Delay before the next set. With three sets, the last fires 1.0s after the
    /// first, and the coroutine ends 1.5s after starting.
    /// </summary>
    public IEnumerator PlaySequence()
    {
        //Each the sequence in the list
        foreach (var sequence in animatorsInSequence)
        {
            //For each set need to be animated at the sametime we will get all the elements and pass it to play it.
            foreach (var eachAnimatorAndTriggerInfo in sequence.set)
            {
                // The local loop variable shadows this field, so this assignment is what keeps the
                // field pointing at the entry triggered last.
                this.eachAnimatorAndTriggerInfo = eachAnimatorAndTriggerInfo;

                //Playes the animation by the animator through Trigger.
                eachAnimatorAndTriggerInfo.animator.SetTrigger(eachAnimatorAndTriggerInfo.trigger);

                //Invokes the event if specified by the user in the editor after the animation is played.
                if (eachAnimatorAndTriggerInfo.someEvent != null)
                    eachAnimatorAndTriggerInfo.someEvent.Invoke();
            }

            // Waits for the delay after each set.
            yield return new WaitForSeconds(Delay);
        }
    }
}
