/*
 * A building button that trains a Footman. Its Init runs base.Init first, setting single grouping
 * and single performer, and then takes slot 0 with an immediate response.
 */
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Building.Human
{
    public class CreateFootmanAction : CreateUnitAction
    {
        public CreateFootmanAction()
        {

        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon");
        }

        public override void Init()
        {
            base.Init();

            Position = 0;
            // Immediate; the unit is trained when activated.
            Response = ActionResponse.Immediate;

            UnitTemplate = Resources.Load<GameObject>("Prefabs/Units/Human/Footman");
        }

    }
}
