/*
 * Start creates three readouts for the active player in slots 0 to 2. It adds a countdown label
 * only when the camera carries a LevelRooms component. Each frame Update forwards to every readout
 * and then refreshes the countdown from the level.
 */
using Assets.Scripts.Level;
using Assets.Scripts.Supplies;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Panel that shows the active player's gold, wood and population, and the level countdown as mm:ss.
    /// </summary>
    public class ResourceContainer : MonoBehaviour
    {
        private List<UIResource> _resources = new List<UIResource>();
        private GameObject _timeText;
        private LevelRooms _level;
        private int _remainingTime = 900;

        /// <summary>
        /// Relies on Command.Instance already having its ActivePlayer and Camera set when this
        /// starts.
        /// </summary>
        void Start()
        {
            _resources.Add(new UIResource(Command.Instance.ActivePlayer, gameObject, 0, EResourceType.GOLD));
            _resources.Add(new UIResource(Command.Instance.ActivePlayer, gameObject, 1, EResourceType.WOOD));
            _resources.Add(new UIPopulation(Command.Instance.ActivePlayer, gameObject, 2));
            // Without LevelRooms, _level stays null, no timer label is created, and Update skips
            // the countdown.
            if (Command.Instance.Camera.GetComponent<LevelRooms>() != null)
            {
                this._level      = Command.Instance.Camera.GetComponent<LevelRooms>();
            }
			if (this._level != null) {
                this._timeText   = Instantiate(Resources.Load("Prefabs/UI/UIText") as GameObject);
				this._timeText.transform.SetParent(this.transform, false);
				// Minutes come from dividing by 60 and seconds from the remainder, so 125 seconds
				// shows as 02:05.
				this._timeText.GetComponent<Text>().text = String.Format ("{0:00}:{1:00}", _level.GetRemainingTime() / 60, _level.GetRemainingTime() % 60);
				this._timeText.GetComponent<Text>().fontSize = 20;
				this._timeText.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
				this._timeText.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
                this._timeText.GetComponent<RectTransform>().pivot = new Vector2(.5f, .5f);
				this._timeText.GetComponent<RectTransform>().anchoredPosition =  new Vector3(0f, -52f, 0f);
			}
        }

        public void Update()
        {
            foreach (UIResource resource in this._resources)
            {
                resource.Update();
            }
            // Past zero the text stops updating and keeps 00:00.
            if (this._level != null && _level.GetRemainingTime() >= 0) {
				// The colour is never set back, so once the last minute begins the label stays
				// red.
				if (_level.GetRemainingTime() < 60) {
                    this._timeText.GetComponent<Text>().color = Color.red;
				}
                this._timeText.GetComponent<Text>().text = String.Format ("{0:00}:{1:00}", _level.GetRemainingTime() / 60, _level.GetRemainingTime() % 60);
            }
        }
    }
}
