/*
 * A shared registry that builds the exclamation animations once and attaches at most one animated
 * marker to each Placeable. The constructor runs when Instance is first touched, loads three
 * sprite sheets from Resources, and builds one clip per ExclamationType, named after the type so
 * Exclamation.Init can select it. Add parents a new Exclamation to the placeable and records it
 * under the placeable's instance ID; Remove destroys it and forgets it.
 */
using UnityEngine;
using Assets.Scripts.Animations;
using System.Collections.Generic;

namespace Assets.Scripts.Level {
    public class ExclamationManager {

        public static ExclamationManager Instance = new ExclamationManager();
        
        private Dictionary<ExclamationType, Clip> _exclamationClips = new Dictionary<ExclamationType, Clip>();
        private Dictionary<int, Exclamation> _managedExclamations = new Dictionary<int, Exclamation>();

        public ExclamationManager() {
            Sprite[] markSprites = Resources.LoadAll<Sprite>("Sprites/ui/exclamation");
            // Mark and Quest each use the first eight sprites of their sheet with a 0.1 duration
            // per frame, so each sheet needs at least eight sprites or the constructor throws
            // IndexOutOfRangeException.
            Clip markClip = new Clip(ExclamationType.Mark.ToString());
            markClip.CreateFrame(markSprites[0], .1f);
            markClip.CreateFrame(markSprites[1], .1f);
            markClip.CreateFrame(markSprites[2], .1f);
            markClip.CreateFrame(markSprites[3], .1f);
            markClip.CreateFrame(markSprites[4], .1f);
            markClip.CreateFrame(markSprites[5], .1f);
            markClip.CreateFrame(markSprites[6], .1f);
            markClip.CreateFrame(markSprites[7], .1f);

            Sprite[] questSprites = Resources.LoadAll<Sprite>("Sprites/ui/question");
            Clip questClip = new Clip(ExclamationType.Quest.ToString());
            questClip.CreateFrame(questSprites[0], .1f);
            questClip.CreateFrame(questSprites[1], .1f);
            questClip.CreateFrame(questSprites[2], .1f);
            questClip.CreateFrame(questSprites[3], .1f);
            questClip.CreateFrame(questSprites[4], .1f);
            questClip.CreateFrame(questSprites[5], .1f);
            questClip.CreateFrame(questSprites[6], .1f);
            questClip.CreateFrame(questSprites[7], .1f);

            Sprite[] sleepSprites = Resources.LoadAll<Sprite>("Sprites/ui/sleep");
            Clip sleepClip = new Clip(ExclamationType.Sleep.ToString());
            // Sleep is a single-frame clip, so it shows as a still image.
            sleepClip.CreateFrame(sleepSprites[0], .1f);
            
            _exclamationClips.Add(ExclamationType.Quest, questClip);
            _exclamationClips.Add(ExclamationType.Mark, markClip);
            _exclamationClips.Add(ExclamationType.Sleep, sleepClip);
        }

        public void Add(Placeable placeable, ExclamationType exclamationType) {
            // The default offset places the marker 0.8 units above the placeable's origin.
            Add(placeable, exclamationType, new Vector3(0, 0.8f, 0));
        }

        public void Add(Placeable placeable, ExclamationType exclamationType, Vector3 localPosition) {
            GameObject obj = new GameObject();
            Exclamation script = obj.AddComponent<Exclamation>();
            // Only Quest, Mark and Sleep have clips; any other type throws KeyNotFoundException
            // here.
            script.Init(exclamationType, _exclamationClips[exclamationType]);

            obj.transform.SetParent(placeable.transform, false);
            obj.transform.localPosition = localPosition;

            // Any existing marker on the same placeable is destroyed first. This keeps one marker
            // per placeable and stops Dictionary.Add from throwing on a duplicate ID.
            Remove(placeable);
            
            _managedExclamations.Add(placeable.GetInstanceID(), obj.GetComponent<Exclamation>());
        }

        public void Remove(Placeable placeable) {
            if (_managedExclamations.ContainsKey(placeable.GetInstanceID())) {
                _managedExclamations[placeable.GetInstanceID()].Remove();
                _managedExclamations.Remove(placeable.GetInstanceID());
            }
        }
    }
}
