/*
 * Keeps one XmlSerializer per type in a dictionary and creates it only on first request.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LorroMex.Helper
{
	/// <summary>
	/// Erzeugt je Typ nur einmal einen XmlSerializer.
	/// </summary>
	public static class XmlSerializerCache
	{
		private static readonly Dictionary<Type, XmlSerializer> cache = new Dictionary<Type, XmlSerializer>();

		public static XmlSerializer Get(Type type)
		{
			// The lock guards the Dictionary, which is not thread-safe. It also ensures a type
			// gets only one serializer.
			lock (cache) {
				if (!cache.TryGetValue(type, out XmlSerializer serializer)) {
					serializer = new XmlSerializer(type);
					cache[type] = serializer;
				}
				return serializer;
			}
		}
	}
}
