// Stand-in for Prime31 TransitionKit: runs a transition delegate's coroutine on a kept object, without rendering.
using UnityEngine;

namespace Prime31.TransitionKit
{
    public class TransitionKit : MonoBehaviour
    {
        static TransitionKit s_instance;

        /// <summary>Created on first use on its own GameObject, kept across scene loads so the transition outlives the scene it leaves.</summary>
        public static TransitionKit instance
        {
            get
            {
                if (!s_instance)
                {
                    var go = new GameObject("TransitionKit");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<TransitionKit>();
                }
                return s_instance;
            }
        }

        public void transitionWithDelegate(TransitionKitDelegate transitionKitDelegate)
        {
            StartCoroutine(transitionKitDelegate.onScreenObscured(this));
        }
    }
}
