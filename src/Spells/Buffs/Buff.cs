using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Spells.Buffs
{
    /// <summary>
    /// An effect on a Selectable, on its own GameObject under the target. While the buff is in
    /// the target's list its get*Change methods enter the target's stats, and RemoveBuff finds it
    /// by GetName(). A buff parented under a unit without Init acts on that unit.
    /// </summary>
    public abstract class Buff : MonoBehaviour
    {
        private Selectable _target;

        public virtual void Init(GameObject target)
        {
            _target = target.GetComponent<Selectable>();
            transform.SetParent(target.transform, false);
        }

        public abstract string GetName();

        public virtual int getHPChange(float HP, int HPChange)
        {
            return HPChange;
        }

        public virtual int getDamageChange(float Damage, int DamageChange)
        {
            return DamageChange;
        }

        public virtual int getDefenseChange(int Defense, int DefenseChange)
        {
            return DefenseChange;
        }

        /// <summary>
        /// The Selectable given to Init, or else the one on the parent transform.
        /// </summary>
        protected Selectable GetTarget()
        {
            if (_target == null)
            {
                _target = transform.parent.GetComponent<Selectable>();
            }

            return _target;
        }

        /// <summary>
        /// Shows the sprite on the buff's SpriteRenderer, which a level script may put on it.
        /// </summary>
        protected void ShowIcon(string sprite)
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, sprite);
            }
        }

        /// <summary>
        /// Gives the target hit points, unless it is dead. ChangeHp keeps them under the maximum.
        /// </summary>
        protected void Heal(int hitPoints)
        {
            if (GetTarget().HitPoints > 0)
            {
                GetTarget().ChangeHp(hitPoints);
            }
        }
    }
}
