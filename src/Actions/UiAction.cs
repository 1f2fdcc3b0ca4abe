/*
 * The base component for every command button. Awake clears InProgress and calls the subclass's
 * Init, which fills in grouping, slot, shortcut, text and behaviors. The button system sets the
 * owning object through SetParentGameObject, and Activate or Action, both empty by default, act on
 * it. The cooldown fields are written by subclasses such as CooldownAction and read by
 * IsCoolDownActive. The behavior hooks do nothing unless a subclass overrides them.
 */
using System.Collections.Generic;
using Assets.Scripts.AI.Behaviors;

namespace Assets.Scripts.Actions
{
    using Enums;
    using UI;
    using UnityEngine;

    /**
     * Represents one action which unit can perform
     */
    public abstract class UiAction : MonoBehaviour
    {
        private GameObject _parentGameObject;

        public ActionPerform PerformedBy;

        public ActionGroupable GroupedBy = ActionGroupable.Single;

        /// <summary>
        /// Field defaults apply to any subclass whose Init leaves them unset.
        /// </summary>
        public ActionSetup Setup = ActionSetup.Demand;
        public ActionRepeatable Repeat;
        public ActionResponse Response = ActionResponse.OnAction;

        public int Weight = 1;
        public int Position = 1;

        // shortcut (taken from CommandCentre)
        public KeyCode Shortcut;

        public string Description;
        public string Label;

        /// <summary>
        /// Subclasses add to this list in Init; AttackAction, for example, adds AttackMove and
        /// Attack.
        /// </summary>
        public List<Behavior> ActivatedBehaviors = new List<Behavior>();

        // cooldown
        protected float CooldownTime;
        /// <summary>
        /// Seconds left on the cooldown; any value above zero counts as active, unless Repeat is
        /// Immediate.
        /// </summary>
        protected float CooldownRemaining;

        protected float CooldownTimeUnit;

        /// <summary>
        /// Cast actions set this while their behavior runs and clear it in their finish and end
        /// callbacks.
        /// </summary>
        protected bool InProgress;

        protected UiAction()
        {

        }

        public void Awake()
        {
            InProgress = false;

            Init();
        }

        public abstract void Init();

        public virtual void Activate()
        {

        }

        public virtual void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
        }

        public  abstract Sprite GetSprite();

        /**
         * return activated behaviors based on action
         */
        public List<Behavior> GetActivatedBehaviors()
        {
            return ActivatedBehaviors;
        }

        public bool IsInProgress()
        {
            return InProgress;
        }

        public string GetDescription()
        {
            // Unity rich-text markup with a gold, bold, size-18 label, then the description, then
            // the key name; for example, Shortcut A shows as "Shortcut: A".
            return "<size=18><b><color=#eec10eff>" + Label +"</color></b></size>\n" + Description + "\nShortcut: <b><color=#eec10eff>"+ Shortcut.ToString() + "</color></b>";
        }

        public void SetParentGameObject(GameObject parentObject)
        {
            _parentGameObject = parentObject;
        }

        public GameObject GetParentGameObject()
        {
            return _parentGameObject;
        }

        public bool IsCoolDownActive()
        {
            // Actions marked Immediate never report an active cooldown, whatever value
            // CooldownRemaining holds.
            if (Repeat == ActionRepeatable.Immediate)
            {
                return false;
            }

            return CooldownRemaining > 0;
        }

        /**
         * Returns instance of action container obtained from action
         */
        public ActionContainer GetActionContainer()
        {
            return ActionContainer.Instance;
        }

        /// <summary>
        /// These hooks do nothing by default; the cast actions override the finish and end hooks to
        /// start the cooldown and clear InProgress.
        /// </summary>
        public virtual void OnBehaviorStart(ABehavior behavior)
        {
            // do nothing
        }

        public virtual void OnBehaviorFinish(ABehavior behavior)
        {
            // do nothing
        }

        public virtual void OnBehaviorEnd(ABehavior behavior)
        {
            // do nothing
        }
    }

}
