/*
 * Full-screen pause overlay built in Start from prefabs: a large title, a key prompt, a fixed
 * block of objectives and hints, and a black background image. Pause stops game time by setting
 * Time.timeScale to 0, activates the object and shows the texts over a half-transparent
 * background. UnPause sets the time scale back to 1 and hides everything. Start ends by calling
 * UnPause, so the overlay begins hidden and inactive with time running. Pause and UnPause use the
 * texts and background created in Start, so they must not be called before Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class PauseScreen : MonoBehaviour
    {
        private float _transitionDuration = 3;
        private int _state = 0;
        private GameObject _stateObject;
        private GameObject _promptObject;
        private GameObject _objectiveObject;
        private Text     _stateText;
        private Text     _promptText;
        private Text     _objectiveText;
        private GameObject _backgroundObject;
        private Image      _background;
        private float _transitionTime = 0;

        /// <summary>
        /// Assigned in Start rather than Awake, so it is only available once this component has
        /// started.
        /// </summary>
        public static PauseScreen Instance;

        public void Start()
        {
            PauseScreen.Instance = this;
            this._stateObject    = Instantiate(Resources.Load("Prefabs/UI/UIText") as GameObject);
            this._stateObject.name = "StateText";
            this._stateObject.transform.SetParent(this.transform, false);

            this._promptObject = Instantiate(Resources.Load("Prefabs/UI/UIText") as GameObject);
            this._promptObject.name = "PromptText";
            this._promptObject.transform.SetParent(this.transform, false);

            this._objectiveObject = Instantiate(Resources.Load("Prefabs/UI/UIText") as GameObject);
            this._objectiveObject.name = "ObjectiveText";
            this._objectiveObject.transform.SetParent(this.transform, false);

            // Each text box is screen-sized with its centre pivot anchored at the top centre, and
            // LowerCenter alignment puts the text at the box's bottom edge. With a 1080-high
            // screen, the title's bottom edge is 150 - 540 = 390 units below the top, the prompt's
            // is 440 and the objectives' is 690.
            this._stateObject.GetComponent<RectTransform>().sizeDelta        = new Vector2(Screen.width, Screen.height);
            this._stateObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 150f, 0f);
            this._stateObject.GetComponent<RectTransform>().anchorMin = new Vector2(.5f, 1f);
            this._stateObject.GetComponent<RectTransform>().anchorMax = new Vector2(.5f, 1f);
            this._stateObject.GetComponent<RectTransform>().pivot     = new Vector2(.5f, .5f);

            this._promptObject.GetComponent<RectTransform>().sizeDelta        = new Vector2(Screen.width, Screen.height);
            this._promptObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 100f, 0f);
            this._promptObject.GetComponent<RectTransform>().anchorMin        = new Vector2(.5f, 1f);
            this._promptObject.GetComponent<RectTransform>().anchorMax        = new Vector2(.5f, 1f);
            this._promptObject.GetComponent<RectTransform>().pivot            = new Vector2(.5f, .5f);

            this._objectiveObject.GetComponent<RectTransform>().sizeDelta        = new Vector2(Screen.width, Screen.height);
            this._objectiveObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -150f, 0f);
            this._objectiveObject.GetComponent<RectTransform>().anchorMin        = new Vector2(.5f, 1f);
            this._objectiveObject.GetComponent<RectTransform>().anchorMax        = new Vector2(.5f, 1f);
            this._objectiveObject.GetComponent<RectTransform>().pivot            = new Vector2(.5f, .5f);

            this._objectiveText                    = this._objectiveObject.GetComponent<Text>();
            this._objectiveText.alignment          = TextAnchor.LowerCenter;
            this._objectiveText.fontSize           = 16;
            this._objectiveText.text               = "- Do not let the enemy capture all the rooms\n" +
                                                     "- The Captain must survive\n" +
                                                     "- The Captain must to retrieve Gem of Order\n" +
                                                     "- The Captain needs to return to Circle of Power\n" +
                                                     "- You need to defend the rooms for 12 minutes\n\n\n" +
                                                     "(Hint) Capturing rooms gives your soldier bonuses\n" +
                                                     "(Hint) The alchemy room creates beneficial potions\n" +
                                                     "(Hint) Collecting resources in the castle helps to build new soldiers in the garrison\n" +
                                                     "(Hint) Be on the lookout for secret rooms\n";

            this._promptText                       = this._promptObject.GetComponent<Text>();
            this._promptText.alignment             = TextAnchor.LowerCenter;
            this._promptText.fontSize              = 16;
            this._promptText.text                  = "Press [ESC] to resume, [Q] to quit the game";

            this._stateText                        = this._stateObject.GetComponent<Text>();
            this._stateText.alignment              = TextAnchor.LowerCenter;
            this._stateText.fontSize               = 32;
            this._stateText.text                   = "Paused";

            this._backgroundObject                 = Instantiate(Resources.Load("Prefabs/UI/UIImage") as GameObject);
            this._backgroundObject.name            = "Background";
            this._backgroundObject.transform.SetParent(this.transform, false);
            this._backgroundObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);

            // UI children draw in hierarchy order, so moving the background to the first sibling
            // keeps it behind the three texts.
            this._backgroundObject.transform.SetAsFirstSibling();
            this._background                       = this._backgroundObject.GetComponent<Image>();
            // Starts fully transparent; Pause raises the alpha to 0.5 and UnPause sets it back to
            // 0.
            this._background.color                 = new Color(0f, 0f, 0f, 0f);
            this._background.sprite                = Resources.Load<Sprite>("Sprites/Black");
            // This also deactivates the object, so Update stops running until Pause reactivates
            // it.
            this.UnPause();
        }

        public void Pause()
        {
            // A time scale of 0 makes Time.deltaTime zero, so anything that moves by deltaTime
            // freezes while paused.
            Time.timeScale                         = 0;
            // Reactivation is needed both for the children to render and for Update to run again
            // and listen for Q.
            this.gameObject.SetActive(true);
            this._promptText.enabled               = true;
            this._stateText.enabled                = true;
            this._objectiveText.enabled            = true;
            this._background.color                 = new Color(0f, 0f, 0f, .5f);
        }

        public void UnPause()
        {
            Time.timeScale = 1;
            // Once the object is inactive its Update no longer runs, so Q cannot quit the game
            // while it is unpaused.
            this.gameObject.SetActive(false);
            this._promptText.enabled               = false;
            this._objectiveText.enabled            = false;
            this._stateText.enabled                = false;
            this._background.color                 = new Color(0f, 0f, 0f, 0f);
        }

        public void Update()
        {
            // Acts on the key release and only while time is stopped. Application.Quit has no
            // effect when running inside the Unity editor.
            if (Input.GetKeyUp(KeyCode.Q) && Time.timeScale == 0)
            {
                Application.Quit();
            }
        }
    }
}
