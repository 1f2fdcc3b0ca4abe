/*
 * Sets up the action that builds a Barrack: after the base setup, it fills in the building,
 * position 6, the B shortcut and its texts.
 */
using UnityEngine;

namespace Assets.Scripts.Actions.Unit.Human
{
    public class BuildBarracksAction : BuildAction
    {
        public BuildBarracksAction()
        {
        }

        public override void Init()
        {
            base.Init();

            Building = Enums.Building.Barrack;
            Position = 6;
            Shortcut = KeyCode.B;
            Description = "Build a Barracks at the destination";
            Label = "Build Barracks";
        }
    }
}
