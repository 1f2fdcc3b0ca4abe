/*
 * Singleton whose private constructor runs when Instance is first initialized. It fills the Summer
 * sprite table and builds one sprite configuration object per Selectable subclass carrying
 * SpriteConfigType. GetSprite always reads the Summer table, whatever the race or the Enviroment
 * field holds.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Configuration;
using Assets.Scripts.Objects;
using UnityEngine;

namespace Assets.Scripts.Utils {
	public class SpriteManager {
		public Enums.Environment Enviroment;
		public Dictionary<Enums.Environment, EnvironmentSprites> EnviromentSprites = new Dictionary<Enums.Environment, EnvironmentSprites>();
		public static readonly SpriteManager Instance = new SpriteManager();
		private readonly Dictionary<Type, ASpriteConfiguration> _spriteConfigs;

		private SpriteManager() {
			EnviromentSprites.Add(Enums.Environment.Summer, new EnvironmentSprites());
			_spriteConfigs = new Dictionary<Type, ASpriteConfiguration>();

			var configs = FileAndClassUtils.GetSubTypesOfAnnotatedBy<Selectable, SpriteConfigType>();
			foreach (var entry in configs) {
				var annotation = entry.Value;
				// CreateInstance needs a public parameterless constructor, and the cast throws if
				// the type is not an ASpriteConfiguration.
				var config = Activator.CreateInstance(annotation.Type);
				_spriteConfigs.Add(entry.Key, (ASpriteConfiguration) config);
			}
		}

		/// <summary>
		/// Returns null for types without a registered configuration.
		/// </summary>
		public ASpriteConfiguration GetSprites(Type objectType) {
			ASpriteConfiguration config;
			_spriteConfigs.TryGetValue(objectType, out config);
			return config;
		}

        public Sprite GetSprite(Enums.Race race, string name) {
            return EnviromentSprites[Enums.Environment.Summer].GetSprite(name);
        }
	}
}
