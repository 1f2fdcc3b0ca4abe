/*
 * Drives a building's unit production as a single CreateUnitCommand for the prefab given by
 * SetUnit. The command is created on the first Update that finds none running, the behaviour
 * finishes when that command finishes, and it deactivates when the command is dismissed.
 */
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Buildings;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using UnityEngine;

namespace Assets.Scripts.AI.Behaviors
{
    public class BuildUnitBehavior : ABehavior
    {
        private Building _building;
        private GameObject _unitTemplate;

        private Node _destination;

        public BuildUnitBehavior(GameObject parentGameObject) : base(parentGameObject)
        {
            _building = parentGameObject.GetComponent<Building>();
        }

        public void SetUnit(GameObject unitPrefab)
        {
            _unitTemplate = unitPrefab;
        }

        public override void Update()
        {
            // SetUnit must run first, since the template is read only when the command is built
            // here.
            if (!HasCommand())
            {
                SetCommand(new CreateUnitCommand(ParentGameObject, this, _unitTemplate));
            }
            UpdateCommand();
        }

        public override void CommandFinished(ACommand command)
        {
            base.CommandFinished(command);
            Finish();
        }

        public override void CommandDismissed(ACommand command)
        {
            base.CommandDismissed(command);
            Deactivate();
        }
    }
}
