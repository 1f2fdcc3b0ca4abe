using Assets.Scripts.Spells.Buffs;
using UnityEngine;

namespace Assets.Scripts.Backpack
{
    /// <summary>
    /// Scroll that gives its owner the rage buff once. Its icon is the Image that the RageScroll
    /// pickup adds before this component, so Init adds none.
    /// </summary>
    public class RageScrollItem : BackpackItem
    {
        public override void Init()
        {
            this.Label = "Scroll of Rage";
            this.Description = "Sends its reader into a rage";
        }

        /// <summary>
        /// Gives the owner a RageBuff and is used up: it leaves the backpack, and the backpack
        /// panel destroys it.
        /// </summary>
        public override bool Use()
        {
            RageBuff rageBuff = new GameObject().AddComponent<RageBuff>();
            rageBuff.Init(Owner.gameObject);
            Owner.AddBuff(rageBuff);
            Owner.Backpack.Items.Remove(this);
            return true;
        }
    }
}
