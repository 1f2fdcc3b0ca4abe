/*
 * A building button that trains an Archer prefab through CreateUnitAction. Its Init does not call
 * base.Init, so grouping keeps UiAction's defaults.
 */
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Building.Human
{
    public class CreateArcherAction : CreateUnitAction
    {
        public CreateArcherAction()
        {

        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "archer_icon");
        }

        public override void Init()
        {
            Position = 1;
            Response = ActionResponse.Immediate;
            // Immediate response; slot 1.
            UnitTemplate = Resources.Load<GameObject>("Prefabs/Units/Human/Archer");
        }

    }
}
