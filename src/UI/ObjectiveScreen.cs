/*
 * Builds a vertical list of objective labels under this component and works out the game outcome
 * from them. AddObjective instantiates a text prefab, places it below the labels already added,
 * attaches an Objective component and keeps it in a list; GetGameState later scans that list in
 * insertion order. The static Instance points at whichever component ran Awake last.
 */
using Assets.Scripts.Level.Objectives;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class ObjectiveScreen : MonoBehaviour
    {
        public static ObjectiveScreen Instance;
        private List<Objective> _objectives = new List<Objective>();

        public void Awake()
        {
            ObjectiveScreen.Instance = this;
        }

        public void AddObjective(string id, string text, State state, Importance importance)
        {
            var newText = Instantiate(Resources.Load("Prefabs/UI/UIText") as GameObject);
            newText.name = id;
            newText.transform.SetParent(this.transform, false);
            newText.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 300);
            // Each label sits 20 units lower than the one before: the first at y = -310, the
            // second at -330, the third at -350, measured from the top-left anchor.
            newText.GetComponent<RectTransform>().anchoredPosition = new Vector2(30 , -310 - this._objectives.Count * 20);
            newText.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            newText.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            newText.GetComponent<RectTransform>().pivot = new Vector2(0,0);
            Objective objective = newText.AddComponent<Objective>();
            objective.SetId(id);
            objective.SetState(state);
            objective.SetText(text);
            objective.SetImportance(importance);
            this._objectives.Add(objective);
        }

        /// <summary>
        /// Defeat is returned as soon as any important objective has failed, even if others are
        /// done. Victory needs every important objective done. An empty list, or one with no
        /// important objectives, gives Victory; otherwise Playing.
        /// </summary>
        public GameState GetGameState()
        {
            bool victory = true;
            foreach (Objective objective in this._objectives)
            {
                if (objective.IsImportant() && objective.IsFailed())
                {
                    return GameState.Defeat;
                }
                if (objective.IsImportant() && !objective.IsDone())
                {
                    victory = false;
                }
            }
            if (victory)
            {
                return GameState.Victory;
            }
            return GameState.Playing;
        }
    }
}
