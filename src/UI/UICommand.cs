/*
 * Builds the game's UI root in Awake. It instantiates the canvas prefab, then adds a bottom
 * container of screen width and 250 height with a UIContainer component, a full-screen rect, a
 * text object named "popup", and finally the end and pause screens as children of the canvas. The
 * static instance points at the last component to run Awake. Every CreateUIRect overload forwards
 * to the five-argument version, which instantiates the rect prefab and sets its size, anchored
 * position, anchors and pivot. Any value not passed defaults to zero, which means a bottom-left
 * anchor and pivot.
 */
using UnityEngine;
using Assets.Scripts.Level;
using Assets.Scripts.Level.Objectives;
using System;
using Object = UnityEngine.Object;

namespace Assets.Scripts.UI
{
	public class UICommand : MonoBehaviour
	{
		public static UICommand instance;
		public Camera UICam;
        private GameObject endScreen;
        private GameObject briefing;
        public int GlobalFontSize = 16;
        public RaycastHit2D hit;
        public RaycastHit2D hitBuild;
        public GameObject UICanvas;
        public void Awake()
        {
            instance = this;
            UICanvas                                = UnityEngine.Object.Instantiate (Resources.Load("Prefabs/UI/UI") as GameObject);
            UICanvas.name                           = "UICanvas";
            GameObject UIContainer                  = UICommand.CreateUIRect(new Vector2(Screen.width, 250));
            UIContainer.name                        = "UIContainer";
            // Passing true keeps the rect's world placement, so its local values may be adjusted
            // to the canvas. The pause and end screens pass false so their local values stay as
            // set.
            UIContainer.transform.SetParent(this.UICanvas.transform, true);
            UIContainer.AddComponent<UIContainer>();

            GameObject UIScreen                     = UICommand.CreateUIRect(new Vector2(Screen.width, Screen.height));
            UIScreen.name                           = "UIScreen";
            UIScreen.transform.SetParent(this.UICanvas.transform, true);
            GameObject popup                        = Instantiate(Resources.Load("Prefabs/UI/UIText") as GameObject);
            popup.name                              = "popup";
            popup.transform.SetParent(this.UICanvas.transform, false);
            // The end screen is added before the pause screen, so the pause overlay is the later
            // sibling and draws on top of it.
            this.initEndScreen();
            this.initPauseScreen();
        }

        private void initPauseScreen()
        {
            GameObject pauseScreen = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            pauseScreen.name = "PauseScreen";
            pauseScreen.transform.SetParent(this.UICanvas.transform, false);
            pauseScreen.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            pauseScreen.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            pauseScreen.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            pauseScreen.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            // PauseScreen's Start builds the overlay content and then deactivates this object, so
            // it is hidden from the first frame.
            pauseScreen.AddComponent<PauseScreen>();
        }

        private void initEndScreen()
        {
            this.endScreen = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            this.endScreen.name = "EndScreen";
            this.endScreen.transform.SetParent(this.UICanvas.transform, false);
            this.endScreen.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            this.endScreen.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            this.endScreen.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            this.endScreen.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            this.endScreen.AddComponent<EndScreen>();
        }

        /// <summary>
        /// Gives a zero-sized rect at the origin with anchors and pivot at the bottom-left; the
        /// caller is expected to size it.
        /// </summary>
        public static GameObject CreateUIRect()
        {
            return UICommand.CreateUIRect(Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero);
        }

        public static GameObject CreateUIRect(Vector2 sizeDelta)
        {
            return UICommand.CreateUIRect(sizeDelta, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero);
        }

        public static GameObject CreateUIRect(Vector2 sizeDelta, Vector2 anchoredPosition)
        {
            return UICommand.CreateUIRect(sizeDelta, anchoredPosition, Vector2.zero, Vector2.zero, Vector2.zero);
        }

        public static GameObject CreateUIRect(Vector2 sizeDelta, Vector2 anchoredPosition, Vector2 anchorMin, Vector2 anchorMax)
        {
            return UICommand.CreateUIRect(sizeDelta, anchoredPosition, anchorMin, anchorMax, Vector2.zero);
        }
            
        public static GameObject CreateUIRect(Vector2 sizeDelta, Vector2 anchoredPosition, Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot)
        {
            // Each call instantiates a new, unparented copy of the prefab; the caller must place
            // it under a canvas for it to show.
            GameObject rect                         = (GameObject)Instantiate(Resources.Load("Prefabs/UI/UIRect"));
            rect.GetComponent<RectTransform>().sizeDelta = sizeDelta;
            rect.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
            rect.GetComponent<RectTransform>().anchorMin = anchorMin;
            rect.GetComponent<RectTransform>().anchorMax = anchorMax;
            rect.GetComponent<RectTransform>().pivot = pivot;
            return rect;
        }
	}
}
