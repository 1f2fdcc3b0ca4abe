/*
 * A single shared registry of rooms: each Room adds itself in Awake, and callers query either the
 * full list or the rooms a given player owns.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Environment {
	public class RoomManager {

        public static RoomManager Instance = new RoomManager();
        
        private List<Room> _rooms;

		public RoomManager () {
            _rooms = new List<Room>();
        }

        public void AddRoom(Room room) {
            _rooms.Add(room);
        }

        /// <summary>
        /// Builds a new list on each call; passing null returns the unowned rooms.
        /// </summary>
        public List<Room> GetRoomsForPlayer(Player player) {
            List<Room> rooms = new List<Room>();
            foreach (Room room in _rooms) {
                if (room.GetOwner() == player) {
                    rooms.Add(room);
                }
            }

            return rooms;
        }
		
		public List<Room> GetRooms() {
            return _rooms;
		}
	}
}
