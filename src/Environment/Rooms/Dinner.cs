/*
 * A BuffRoom that gives each unit of its owner a RoomDinnerBuff; "RoomDinner" is the name BuffRoom
 * passes to Unit.RemoveBuff when the room is lost.
 */
using Assets.Scripts.Spells.Buffs;
using Assets.Scripts.Spells.Buffs.Rooms;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Environment.Rooms
{
    public class Dinner : BuffRoom
    {
        protected override Buff CreateBuff(Unit unit)
        {
            GameObject buffObject = new GameObject();
            RoomDinnerBuff roomDinnerBuff = buffObject.AddComponent<RoomDinnerBuff>();
            roomDinnerBuff.Init(unit.gameObject);
            return roomDinnerBuff;
        }

        protected override string GetBuffName()
        {
            return "RoomDinner";
        }
    }
}
