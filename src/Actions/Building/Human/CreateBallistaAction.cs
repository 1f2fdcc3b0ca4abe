/*
 * A building button that trains a Ballista through CreateUnitAction. Its Init skips base.Init and
 * leaves Response at UiAction's OnAction.
 */
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Building.Human
{
    public class CreateBallistaAction : CreateUnitAction
    {
        public CreateBallistaAction()
        {

        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "ballista_icon");
        }

        public override void Init()
        {
            // Weight 3, the highest weight set among these building actions.
            Weight = 3;
            UnitTemplate = Resources.Load<GameObject>("Prefabs/Units/Human/Ballista");
        }

    }
}
