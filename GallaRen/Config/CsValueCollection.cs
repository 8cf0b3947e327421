using System;
using System.Collections.Generic;
using System.Reflection;

namespace GallaRen.Config
{
	/// <summary>
	/// Speichert die Werte der öffentlichen, les- und schreibbaren Properties eines Objekts unter
	/// ihrem Namen und schreibt sie in ein Objekt zurück.
	/// </summary>
	[Serializable]
	public class CsValueCollection
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();

		public bool IsEmpty
		{
			get { return values.Count == 0; }
		}

		public void AddObjectProperties(object obj)
		{
			foreach (PropertyInfo prop in GetProperties(obj))
				values[prop.Name] = prop.GetValue(obj, null);
		}

		/// <summary>
		/// Übernimmt nur die Werte von actual, die sich von defaults unterscheiden.
		/// </summary>
		public void AddDifferences(object defaults, object actual)
		{
			foreach (PropertyInfo prop in GetProperties(actual)) {
				object value = prop.GetValue(actual, null);
				if (!Equals(value, prop.GetValue(defaults, null)))
					values[prop.Name] = value;
			}
		}

		/// <summary>
		/// Setzt die gespeicherten Werte in die gleichnamigen Properties des Ziels; unbekannte
		/// Namen werden übergangen.
		/// </summary>
		public void GetObject(object target)
		{
			foreach (PropertyInfo prop in GetProperties(target)) {
				if (values.TryGetValue(prop.Name, out object value))
					prop.SetValue(target, value, null);
			}
		}

		private static IEnumerable<PropertyInfo> GetProperties(object obj)
		{
			foreach (PropertyInfo prop in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
				if (prop.CanRead && prop.CanWrite && prop.GetIndexParameters().Length == 0
					&& prop.GetSetMethod() != null && prop.GetGetMethod() != null)
					yield return prop;
			}
		}
	}
}
