/*
 * Key-value store in which all three operations lock the dictionary; the type parameters list the
 * value type before the key type.
 */
using System.Collections.Generic;

namespace GallaRen.Caching
{
	/// <summary>
	/// Einfacher Zwischenspeicher: ein Wert je Schlüssel (Wert-Typ zuerst).
	/// </summary>
	public class FmCache<TValue, TKey>
	{
		private Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

		public bool ContainsKey(TKey key)
		{
			lock (values)
				return values.ContainsKey(key);
		}

		public TValue GetValue(TKey key)
		{
			// Throws KeyNotFoundException for an unknown key, so callers check ContainsKey or call
			// SetValue first.
			lock (values)
				return values[key];
		}

		public void SetValue(TKey key, TValue value)
		{
			lock (values)
				values[key] = value;
		}
	}
}
