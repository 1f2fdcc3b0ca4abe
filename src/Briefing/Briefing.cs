/*
 * Starts loading scene 1 in the background as soon as the briefing starts, then holds it back
 * until Space is released, when it may activate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

namespace Assets.Scripts.Briefing
{
    public class Briefing : MonoBehaviour
    {
        private AsyncOperation asyncOp;

        public void Start()
        {
            this.ChangeScene(1);
        }

        public void Update()
        {
            if (Input.GetKeyUp(KeyCode.Space))
            {
                asyncOp.allowSceneActivation = true;
            }
        }

        public void ChangeScene(int loadLevel)
        {
            StartCoroutine(CallLoad(loadLevel));
        }

        IEnumerator CallLoad(int loadLevel)
        {
            this.asyncOp =  SceneManager.LoadSceneAsync(loadLevel,LoadSceneMode.Single);
            // Keeps the loaded scene from replacing this one; Unity stalls the operation short of
            // completion until Update sets this flag.
            asyncOp.allowSceneActivation = false;

            yield return asyncOp;
        }
    }
}
