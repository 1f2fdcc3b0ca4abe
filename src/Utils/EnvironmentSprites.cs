/*
 * Builds a table from sprite name to sprite out of two Resources folders, a portraits sheet and an
 * icons sheet, choosing each sprite by a fixed array position. The constructor loads and fills the
 * table; lookups by name fall back to the "default" entry for unknown names. That entry is the
 * same sprite as necromancer_icon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils {
	public class EnvironmentSprites {
		/// <summary>
		/// Add throws on a duplicate key, so each name can be registered only once.
		/// </summary>
		public Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		public EnvironmentSprites() {
			// LoadAll order decides which sprite each index gets, so adding, removing or renaming
			// assets in these folders shifts the mapping. The portraits array needs at least 25
			// sprites and icons at least 14, or the indexing throws.
			var icons = Resources.LoadAll<Sprite>("Sprites/icons");
			var portraits = Resources.LoadAll<Sprite>("Sprites/Portraits");

			sprites.Add("default", portraits[0]);
			sprites.Add("necromancer_icon", portraits[0]);
			sprites.Add("lancer_icon", portraits[1]);
			sprites.Add("hunter_icon", portraits[2]);
			sprites.Add("captain_icon", portraits[3]);
			sprites.Add("footman_icon", portraits[4]);
			sprites.Add("archer_icon", portraits[5]);
			sprites.Add("peasant_icon", portraits[6]);
			sprites.Add("townhall_icon", portraits[12]);
			sprites.Add("barrack_icon", portraits[13]);
			sprites.Add("lumbermill_icon", portraits[14]);
			sprites.Add("move_icon", portraits[7]);
			sprites.Add("attack_icon", portraits[8]);
			sprites.Add("hold_icon", portraits[9]);
			sprites.Add("guard_icon", portraits[10]);
			sprites.Add("build_icon", portraits[11]);
			sprites.Add("critical_hit_icon", portraits[16]);
			sprites.Add("break_armor_icon", portraits[17]);
			sprites.Add("hearth_icon", portraits[18]);
			sprites.Add("stats_icon", portraits[19]);
			sprites.Add("target_icon", portraits[20]);
			sprites.Add("bleed_icon", portraits[21]);
			sprites.Add("armor_icon", portraits[22]);
			sprites.Add("cancel_icon", portraits[23]);
			sprites.Add("active_icon", portraits[24]);
			
			sprites.Add("item_key_icon", icons[0]);
			sprites.Add("item_ham_icon", icons[1]);
			sprites.Add("item_cheese_icon", icons[2]);
			sprites.Add("item_ring_icon", icons[3]);
			sprites.Add("item_boots_icon", icons[4]);
			sprites.Add("item_shoulders_icon", icons[5]);
			sprites.Add("item_mana_small", icons[6]);
			sprites.Add("item_health_large_icon", icons[7]);
			sprites.Add("item_health_small_icon", icons[8]);
			sprites.Add("item_scroll_icon", icons[9]);
			sprites.Add("item_medic_potion_icon", icons[10]);
			sprites.Add("item_background_icon", icons[11]);
			sprites.Add("item_gem_icon", icons[12]);
			sprites.Add("item_sword_icon", icons[13]);
		}

		/// <summary>
		/// Any name missing from the table returns the "default" portrait instead of throwing; a
		/// null name still throws from ContainsKey.
		/// </summary>
		public Sprite GetSprite(string name) {
			if (!sprites.ContainsKey(name)) {
				return sprites["default"];
			}

			return sprites[name];
		}
	}
}
