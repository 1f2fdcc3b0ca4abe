/*
 * A BuffRoom that gives each unit of its owner a RoomArmorBuff; "RoomArmor" is the name BuffRoom
 * passes to Unit.RemoveBuff when the room is lost.
 */
using Assets.Scripts.Spells.Buffs;
using Assets.Scripts.Spells.Buffs.Rooms;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Environment.Rooms
{
    public class Armory : BuffRoom
    {
        protected override Buff CreateBuff(Unit unit)
        {
            GameObject buffObject = new GameObject();
            RoomArmorBuff roomArmorBuff = buffObject.AddComponent<RoomArmorBuff>();
            roomArmorBuff.Init(unit.gameObject);
            return roomArmorBuff;
        }

        protected override string GetBuffName()
        {
            return "RoomArmor";
        }
    }
}
