/*
 * A building button that trains a Peasant through CreateUnitAction. Its Init skips base.Init and
 * leaves Position and Response at UiAction's defaults.
 */
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Building.Human
{
    public class CreatePeasantAction : CreateUnitAction
    {
        public CreatePeasantAction()
        {

        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "peasant_icon");
        }

        public override void Init()
        {
            Weight = 1;
            UnitTemplate = Resources.Load<GameObject>("Prefabs/Units/Human/Peasant");
        }

    }
}
