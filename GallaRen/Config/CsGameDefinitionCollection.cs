/*
 * Static list of the game definitions: Fill replaces all entries, Find looks one up by Id, and
 * GetRandom picks an entry at random.
 */
using System.Collections.Generic;
using LorroMex.Helper;

namespace GallaRen.Config
{
	/// <summary>
	/// Alle Übungsdefinitionen dieser Installation; beim Programmstart gefüllt.
	/// </summary>
	public static class CsGameDefinitionCollection
	{
		private static readonly List<CsGameDefinition> definitions = new List<CsGameDefinition>();

		/// <summary>
		/// Returns the live list, not a copy, so changes made through All show up here.
		/// </summary>
		public static List<CsGameDefinition> All
		{
			get { return definitions; }
		}

		public static int Count
		{
			get { return definitions.Count; }
		}

		public static void Fill(IEnumerable<CsGameDefinition> defs)
		{
			// Clearing first means every Fill replaces the previous content instead of adding to
			// it.
			definitions.Clear();
			definitions.AddRange(defs);
		}

		public static CsGameDefinition Find(int id)
		{
			// Returns the first definition with that Id, or null if none matches.
			return definitions.Find(def => def.Id == id);
		}

		public static CsGameDefinition GetRandom()
		{
			return definitions[FmRandom.Next(definitions.Count)];
		}
	}
}
