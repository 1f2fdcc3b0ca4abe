/*
 * Static helpers for XML files under Application.dataPath and for finding concrete subclasses of a
 * type by reflection. Discovery searches only the assembly that defines the base type.
 * SpriteManager uses the attribute-filtered form to map each Selectable subclass to its sprite
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;
using System.Xml.Serialization;

namespace Assets.Scripts.Utils {
	public static class FileAndClassUtils {
		/// <summary>
		/// Writes payload as XML to a path relative to Application.dataPath and overwrites any
		/// existing file; a null payload or path writes nothing.
		/// </summary>
		public static void SerializeToXML<T>(T payload, string outputFilePath) {
			if (payload == null || outputFilePath == null) {
				return;
			}

			string path = System.IO.Path.Combine(Application.dataPath, outputFilePath);

			using (StreamWriter writer = new StreamWriter(path)) {
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				serializer.Serialize(writer, payload);
				writer.Flush();
			}
		}

		/// <summary>
		/// Returns default(T) for a null path or a missing file. The reader ignores DTDs and has no
		/// external resolver.
		/// </summary>
		public static T DeserializeFromXML<T>(string inputFilePath) {
			if (inputFilePath == null) {
				return default(T);
			}

			string path = System.IO.Path.Combine(Application.dataPath, inputFilePath);

			if (!File.Exists(path)) {
				return default(T);
			}

			using (FileStream reader = File.OpenRead(path)) {
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
				using (XmlReader xmlReader = XmlReader.Create(reader, settings)) {
					return (T) serializer.Deserialize(xmlReader);
				}
			}
		}

		/// <summary>
		/// Keeps only non-abstract classes that derive from T in T's own assembly; T itself is left
		/// out because IsSubclassOf is false for the same type.
		/// </summary>
		public static List<Type> GetSubTypesOf<T>() {
			var types = new List<Type>();

			foreach (Type myType in Assembly.GetAssembly(typeof (T)).GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof (T)))) {
				types.Add(myType);
			}

			return types;
		}

		public static Dictionary<Type, A> GetSubTypesOfAnnotatedBy<T, A>() {
			var result = new Dictionary<Type, A>();

			foreach (Type myType in Assembly.GetAssembly(typeof (T)).GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof (T)))) {
				// Only the first A declared directly on the type counts, not inherited ones; types
				// without it are skipped.
				var annotation = (A) myType.GetCustomAttributes(typeof (A), false).FirstOrDefault();
				if (annotation == null) {
					continue;
				}

				result.Add(myType, annotation);
			}

			return result;
		}
	}
}
