/*
 * Sets up the action that builds a TownHall: after the base setup, it fills in the building,
 * position 5, the T shortcut and its texts.
 */
using UnityEngine;

namespace Assets.Scripts.Actions.Unit.Human
{
    public class BuildTownHallAction : BuildAction
    {
        public BuildTownHallAction()
        {
        }

        public override void Init()
        {
            base.Init();

            Building = Enums.Building.TownHall;
            Position = 5;
            Shortcut = KeyCode.T;
            Description = "Build a Town Hall at the destination";
            Label = "Build Town Hall";
        }
    }
}
