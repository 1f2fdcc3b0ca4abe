/*
 * Base for rooms that buff all of the owner's units, wherever they are, while the room is held. On
 * capture, base.RoomCaptured first subscribes to unit events and every current unit is buffed;
 * later units are buffed through PlayerUnitAdded. On loss, buffs are removed by name before
 * base.RoomLost unsubscribes.
 */
using Assets.Scripts.Spells.Buffs;
using Assets.Scripts.Units;

namespace Assets.Scripts.Environment.Rooms
{
    public abstract class BuffRoom : Room
    {
        protected abstract Buff CreateBuff(Unit unit);
        protected abstract string GetBuffName();

        public override void PlayerUnitAdded(Unit unit) {
            unit.AddBuff(CreateBuff(unit));
        }

        public override void RoomLost() {
            if (_owner != null) {
                foreach (Unit unit in _owner.GetUnits()) {
                    unit.RemoveBuff(GetBuffName());
                }
            }

            base.RoomLost();
        }

        public override void RoomCaptured() {
            base.RoomCaptured();

            foreach (Unit unit in _owner.GetUnits()) {
                unit.AddBuff(CreateBuff(unit));
            }
        }
    }
}
