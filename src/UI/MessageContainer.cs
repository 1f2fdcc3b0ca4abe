/*
 * Shows queued messages one at a time in a dark panel with an icon, an author line and a body
 * text, playing a sound as each appears. addMessage only enqueues. Update shows the head of the
 * queue, counts that message's delay in seconds, clears it once the delay has passed, and hides
 * the panel when nothing is shown or waiting. The panel, sound and children are built in Awake,
 * which runs before Start, so the queue exists before other scripts' Start methods add messages.
 */
using Assets.Scripts.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class MessageContainer : MonoBehaviour
    {
        private GameObject icon;
        private GameObject text;
        private GameObject author;

        private Queue<UIMessage> messages;
        private float currentDelay = 0;

        private UIMessage currentMessage;

        public static MessageContainer Instance;

        public void Awake()
        {
            // Keeps the first instance as the shared one; later instances still build their own
            // panel but are not reachable through Instance.
            if (Instance == null)
            { Instance = this; }

            gameObject.AddComponent<AudioSource>();
            gameObject.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/UI/message");
            gameObject.GetComponent<AudioSource>().volume = 0.5f;
            gameObject.GetComponent<AudioSource>().pitch = 0.5f;

            // Black at alpha 180 of 255 gives a see-through panel; it is disabled at the end of
            // Awake.
            gameObject.AddComponent<Image>().color = new Color32(0, 0, 0, 180);

            icon = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect")) as GameObject;
            icon.name = "Icon";
            icon.transform.SetParent(this.transform, false);
            // The three children anchor to the panel's top-left corner with a bottom-left pivot,
            // so a negative y places their lower edge that far below the top: the icon spans from
            // 60 to 10 units below it.
            icon.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            icon.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            icon.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(10, -60);
            icon.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            icon.AddComponent<Image>();

            author = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText")) as GameObject;
            author.name = "Author";
            author.transform.SetParent(this.transform, false);
            author.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            author.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            author.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            author.GetComponent<RectTransform>().anchoredPosition = new Vector2(70, -33);
            author.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 30);
            author.GetComponent<Text>().color = new Color32(211, 150, 40, 255);
            author.GetComponent<Text>().fontSize = 22;
            author.GetComponent<Text>().resizeTextForBestFit = false;

            text = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText")) as GameObject;
            text.name = "Text";
            text.transform.SetParent(this.transform, false);
            text.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            text.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            text.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            text.GetComponent<RectTransform>().anchoredPosition = new Vector2(70, -75);
            text.GetComponent<RectTransform>().sizeDelta = new Vector2(540, 50);
            text.GetComponent<Text>().fontSize = 18;

            messages = new Queue<UIMessage>();

            GetComponent<Image>().enabled = false;
        }

        public void Start()
        {
        }

        /// <summary>
        /// Counts only waiting messages; the one on screen has already left the queue.
        /// </summary>
        public bool hasMessages() {
            if(messages.Count > 0) {
                return true;
            }

            return false;
        }

        public void addMessage(Sprite _sprite, string _author, string _text, float _delay)
        {
            messages.Enqueue(new UIMessage(_sprite, _author, _text, _delay));
        }

        public void Update()
        {
            if (currentMessage != null)
            {
                currentDelay += Time.deltaTime;
                // Strictly greater: a message with a delay of 2 stays until more than two seconds
                // have accumulated.
                if (currentDelay > currentMessage.GetDelay())
                {
                    GetComponent<Image>().enabled = false;
                    currentMessage = null;
                    icon.GetComponent<Image>().sprite = null;
                    text.GetComponent<Text>().text = string.Empty;
                    author.GetComponent<Text>().text = string.Empty;

                    currentDelay = 0;
                }
            }

            // Runs in the same frame a message expires, so the next one replaces it without a
            // blank frame.
            if (messages.Count > 0 && currentMessage == null)
            {
                GetComponent<Image>().enabled = true;
                currentMessage = messages.Dequeue();
                gameObject.GetComponent<AudioSource>().Play();
                icon.GetComponent<Image>().sprite = currentMessage.GetSprite();
                text.GetComponent<Text>().text = currentMessage.GetText();
                author.GetComponent<Text>().text = currentMessage.GetAuthor();
                icon.SetActive(true);
                text.SetActive(true);
                author.SetActive(true);
            }

            // Also runs when the queue was empty from the start, hiding the children, which Awake
            // does not do.
            if (messages.Count == 0 && currentMessage == null)
            {
                GetComponent<Image>().enabled = false;
                icon.SetActive(false);
                text.SetActive(false);
                author.SetActive(false);
            }
        }
    }
}
