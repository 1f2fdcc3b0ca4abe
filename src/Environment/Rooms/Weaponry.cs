using Assets.Scripts.Spells.Buffs;
using Assets.Scripts.Spells.Buffs.Rooms;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Environment.Rooms
{
    /// <summary>
    /// A BuffRoom that gives each unit of its owner a RoomDamageBuff; "RoomDamage" is the name
    /// BuffRoom passes to Unit.RemoveBuff when the room is lost.
    /// </summary>
    public class Weaponry : BuffRoom
    {
        protected override Buff CreateBuff(Unit unit)
        {
            GameObject buffObject = new GameObject();
            RoomDamageBuff roomDamageBuff = buffObject.AddComponent<RoomDamageBuff>();
            roomDamageBuff.Init(unit.gameObject);
            return roomDamageBuff;
        }

        protected override string GetBuffName()
        {
            return "RoomDamage";
        }
    }
}
