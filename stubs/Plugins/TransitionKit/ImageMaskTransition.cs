// Stand-in for Prime31 TransitionKit's ImageMaskTransition: the mask's timing and the scene load, nothing drawn.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Prime31.TransitionKit
{
    public class ImageMaskTransition : TransitionKitDelegate
    {
        public Texture2D maskTexture;
        public Color backgroundColor = Color.black;
        public float duration = 0.5f;
        public int nextScene = -1;

        public Shader shaderForTransition() { return null; }

        public Mesh meshForDisplay() { return null; }

        public Texture2D textureForDisplay() { return null; }

        public IEnumerator onScreenObscured(TransitionKit transitionKit)
        {
            // The mask closes over the old scene.
            yield return new WaitForSeconds(duration / 2f);

            if (nextScene >= 0)
            {
                yield return SceneManager.LoadSceneAsync(nextScene);
            }

            // The mask opens on the new scene.
            yield return new WaitForSeconds(duration / 2f);
        }
    }
}
