using Assets.Scripts.Enums;
using Assets.Scripts.Supplies;
using UnityEngine;
using System;
using Assets.Scripts.AI.Commands;

namespace Assets.Scripts.AI.Behaviors
{
    public abstract class ABehavior
    {
        public delegate void BehaviorStartDelegate(ABehavior behavior);
        public delegate void BehaviorEndDelegate(ABehavior behavior);
        public delegate void BehaviorFinishDelegate(ABehavior behavior);

        protected GameObject ParentGameObject;
        protected Selectable SelectableGameObject;
        protected ACommand ACommand;
        // Unique ID given at construction.
        protected readonly string Uid = Guid.NewGuid().ToString();

        protected Behavior Type;

        protected BehaviorFinishDelegate BehaviorFinishDelegates;
        protected BehaviorEndDelegate BehaviorEndDelegates;
        protected BehaviorStartDelegate BehaviorStartDelegates;

        /// <summary>
        /// The parent must not be null; SelectableGameObject is null when it has no Selectable.
        /// </summary>
        protected ABehavior(GameObject parentGameObject)
        {
            ParentGameObject = parentGameObject;
            SelectableGameObject = parentGameObject.GetComponent<Selectable>();
        }

        public virtual EResourceType GetResourceForBehavior() { throw new NotSupportedException(); }

        public bool IsType(Behavior type)
        {
            return Type == type;
        }

        public Behavior GetBehaviorType()
        {
            return Type;
        }

        // Perform one tick of behavior.
        public virtual void Update()
        {
        }

        // Determine behavioral things like state transitions, resetting destination.
        public virtual void Decide()
        {
        }

        // These are all called by extending objects, rather than the base behavior update/decide.
        // These are "outward facing" things that happen to the outside world.
        protected virtual void BehaviorStart()
        {
            // The delegate is null with no subscribers, and invoking null would throw.
            if (BehaviorStartDelegates != null) {
                BehaviorStartDelegates(this);
            }
        }

        protected virtual void BehaviorEnd()
        {
            if (BehaviorEndDelegates != null) {
                BehaviorEndDelegates(this);
            }
        }

        protected virtual void BehaviorFinish()
        {
            if (BehaviorFinishDelegates != null) {
                BehaviorFinishDelegates(this);
            }
        }

        // The behavior has begun.
        public void Activate()
        {
            BehaviorStart();
        }

        // The behavior has succeeded.
        public void Finish()
        {
            // Listeners run before the unit's active behaviour is cleared.
            BehaviorFinish();
            SelectableGameObject.ResetActiveBehavior();
        }

        // The behavior has been interrupted.
        public void Deactivate()
        {
            // Listeners run before the unit's active behaviour is cleared.
            BehaviorEnd();
            ParentGameObject.GetComponent<Selectable>().ResetActiveBehavior();
        }

        // Called as soon as the command starts, allows care to be taken for
        // whatever "side effects" classes need to worry about.
        public virtual void CommandStarted(ACommand command)
        {
        }

        /// <summary>
        /// Overrides must call base, or the command stays set and UpdateCommand keeps ticking it.
        /// </summary>
        public virtual void CommandFinished(ACommand command)
        {
            ResetCommand();
        }

        /// <summary>
        /// Overrides must call base, or the command stays set and UpdateCommand keeps ticking it.
        /// </summary>
        public virtual void CommandDismissed(ACommand command)
        {
            ResetCommand();
        }

        protected ACommand GetCommand()
        {
            return ACommand;
        }

        protected bool HasCommand()
        {
            return ACommand != null;
        }

        protected void ResetCommand()
        {
            ACommand = null;
        }

        protected void UpdateCommand()
        {
            // With no command this tick does nothing.
            if (HasCommand())
            {
                GetCommand().Update();
            }
        }

        // Sets a command and starts it. Finish/Deactivate are called in the command update, keeps behaviors semi less complex.
        public void SetCommand(ACommand command)
        {
            // Stored before Start so that callbacks raised during Start already see this command;
            // a null command throws at Start after the field is set.
            ACommand = command;
            command.Start();
        }

        /// <summary>
        /// Each instance gets its own Guid at construction, so two behaviours are equal only when
        /// they share that Uid, and the hash follows it so they key dictionaries and sets
        /// consistently.
        /// </summary>
        public override bool Equals(object obj) {
            ABehavior behavior = obj as ABehavior;
            return (behavior != null) && (Uid.Equals(behavior.Uid));
        }

        public override int GetHashCode() {
            return Uid.GetHashCode();
        }

        /// <summary>
        /// Adding the same subscriber twice makes it run twice; removing it drops one copy.
        /// </summary>
        public void AddBehaviorStartDelegate(BehaviorStartDelegate subscriber) {
            BehaviorStartDelegates += subscriber;
        }

        public void RemoveBehaviorStartDelegate(BehaviorStartDelegate subscriber) {
            BehaviorStartDelegates -= subscriber;
        }

        public void AddBehaviorEndDelegate(BehaviorEndDelegate subscriber) {
            BehaviorEndDelegates += subscriber;
        }

        public void RemoveBehaviorEndDelegate(BehaviorEndDelegate subscriber) {
            BehaviorEndDelegates -= subscriber;
        }

        public void AddBehaviorFinishDelegate(BehaviorFinishDelegate subscriber) {
            BehaviorFinishDelegates += subscriber;
        }

        public void RemoveBehaviorFinishDelegate(BehaviorFinishDelegate subscriber) {
            BehaviorFinishDelegates -= subscriber;
        }
    }
}
