/*
 * Sets up the action that builds a LumberMill: after the base setup, it fills in the building,
 * position 7, the L shortcut and its texts.
 */
using UnityEngine;

namespace Assets.Scripts.Actions.Unit.Human
{
    public class BuildLumberMillAction : BuildAction
    {
        public BuildLumberMillAction()
        {
        }

        public override void Init()
        {
            base.Init();

            Building = Enums.Building.LumberMill;
            Position = 7;
            Shortcut = KeyCode.L;
            Description = "Build a Lumber Mill at the destination";
            Label = "Build Lumber Mill";
        }
    }
}
