/*
 * Overlays a defeat or victory message on the screen, fades a black background in behind it over
 * three seconds, and then waits for the player to restart the current scene or quit. Start builds
 * the two texts and the background as children and then hides the whole object. Defeat or Victory
 * sets the state, fills in the texts and shows the object, which lets Update run. Start must have
 * run before either of those is called, since they write to texts it creates.
 */
using Assets.Scripts.AI;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class EndScreen : MonoBehaviour
    {
        private int _state = 0; // 0: No screen, 1: Defeat, 2: Victory

        private GameObject _stateObject;
        private GameObject _promptObject;

        private Text _stateText;
        private Text _promptText;

        private GameObject _backgroundObject;
        private Image _background;

        /// <summary>
        /// Seconds elapsed in the fade and its length; Update stops advancing the fade once elapsed
        /// time reaches the length.
        /// </summary>
        private float _transitionTime = 0f;
        private float _transitionDuration = 3f;

        /// <summary>
        /// Set in Start to the most recent instance; other code reaches Defeat and Victory through
        /// it.
        /// </summary>
        public static EndScreen Instance;

        // Use this for initialization
        public void Start()
        {
            Instance = this;

            _stateObject = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText")) as GameObject;
            _stateObject.name = "StateText";
            _stateObject.transform.SetParent(transform, false);

            _promptObject = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText")) as GameObject;
            _promptObject.name = "PromptText";
            _promptObject.transform.SetParent(transform, false);

            // Both texts fill a screen-sized box centred on the parent; the state text sits 40
            // units above the prompt text.
            _stateObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            _stateObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 40, 0);
            _stateObject.GetComponent<RectTransform>().anchorMin = new Vector2(.5f, .5f);
            _stateObject.GetComponent<RectTransform>().anchorMax = new Vector2(.5f, .5f);
            _stateObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            _promptObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            _promptObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
            _promptObject.GetComponent<RectTransform>().anchorMin = new Vector2(.5f, .5f);
            _promptObject.GetComponent<RectTransform>().anchorMax = new Vector2(.5f, .5f);
            _promptObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);

            _promptText = _promptObject.GetComponent<Text>();
            _promptText.alignment = TextAnchor.MiddleCenter;
            _promptText.fontSize = 16;
            _promptText.text = "TEST";

            _stateText = _stateObject.GetComponent<Text>();
            _stateText.alignment = TextAnchor.MiddleCenter;
            _stateText.fontSize = 32;
            _stateText.text = "TEST";

            _backgroundObject = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIImage")) as GameObject;
            _backgroundObject.name = "Background";
            _backgroundObject.transform.SetParent(transform, false);
            _backgroundObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            // Moved to the first child so it draws behind both texts, which were added earlier.
            _backgroundObject.transform.SetAsFirstSibling();

            _background = _backgroundObject.GetComponent<Image>();
            // Starts fully transparent; Update raises its alpha during the fade.
            _background.color = new Color(0, 0, 0, 0);

            _background.sprite = Resources.Load<Sprite>("Sprites/Black");
            
            // Hiding the object also stops Update, so no keys are read until Defeat or Victory
            // shows it.
            gameObject.SetActive(false);
        }

        public void Defeat()
        {
            _state = 1;
            _stateText.text = "DEFEAT!";
            _promptText.text = "Press [SPACE] to try again or [Q] to quit.";
            gameObject.SetActive(true);
        }

        public void Victory()
        {
            _state = 2;
            _stateText.text = "VICTORY!";
            _promptText.text = "Press [SPACE] to try again or [Q] to quit.";
            gameObject.SetActive(true);
        }

        // Update is called once per frame
        public void Update()
        {
            // Runs only while a result is shown. Color.Lerp clamps its third argument to 0..1, so
            // the last frame's overshoot past three seconds still gives full black; after 1.5
            // seconds the alpha is 0.5.
            if(_state != 0 && _transitionDuration > _transitionTime)
            {
                _transitionTime += Time.deltaTime;
                _background.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 1f), _transitionTime / _transitionDuration);
            }

            switch (_state)
            {
                case 1:
                    if(Input.GetKey(KeyCode.Q))
                    {
                        Application.Quit();
                    }
                    if (Input.GetKey(KeyCode.Space))
                    {
                        // Reloading the active scene by its build index restarts the level,
                        // replacing this screen along with everything else in the scene.
                        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
                    }
                    break;
                case 2:
                    if (Input.GetKey(KeyCode.Q))
                    {
                        Application.Quit();
                    }
                    if (Input.GetKey(KeyCode.Space))
                    {
                        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
