/*
 * Class attribute naming a sprite configuration type and a race; SpriteManager instantiates Type
 * for each annotated Selectable subclass.
 */
using System;
using Assets.Scripts.Configuration;

namespace Assets.Scripts.Utils {
	[AttributeUsage(AttributeTargets.Class)]
	public class SpriteConfigType : Attribute {
		public SpriteConfigType(Type type, Enums.Race race) {
			Type = type;
			Race = race;
		}

		public Type Type { get; private set; }

		public Enums.Race Race { get; private set; }
	}
}
