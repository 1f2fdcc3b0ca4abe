using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Actions
    {
    /**
     * Represents one action which unit can perform
     */
    public abstract class CooldownAction : UiAction
    {
        protected CooldownAction()
        {

        }

        /// <summary>
        /// This hides UiAction.Awake, so InProgress is not set here. CooldownTime must be set in
        /// Init and be non-zero before the division.
        /// </summary>
        public void Awake()
        {
            Init();

            Repeat = ActionRepeatable.Cooldown;
        }

        public void Update()
        {
            if (CooldownRemaining > 0)
            {
                // Counts down one per second, starting from CooldownTime.
                CooldownRemaining -= Time.deltaTime;
            }
        }

        /**
         * Resets the cooldown (basically triggers it and it will
         * countdown till other trigger
         */
        protected void ResetCooldown()
        {
            CooldownRemaining = CooldownTime;
        }

        /**
         * Fraction of the cooldown that has already passed (0 to 1)
         */
        public float GetCooldownPercentage()
        {
            // Example: CooldownTime 20 with 5 remaining gives 0.75.
            return ((CooldownTime - CooldownRemaining) * (100f / CooldownTime)) / 100f;
        }

    }

}
