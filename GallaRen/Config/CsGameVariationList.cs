/*
 * Static helpers over variation lists. GetVariations copies a list and can prepend the two pseudo
 * entries. Lookups come in two strictness levels: Find returns null for the reserved ids -1 and -2
 * and for unknown ids, while FindOrGetFirst falls back to the first entry and throws only on an
 * empty list. GetText and GetDescriptionDuSie build display texts on these lookups, and
 * GetForHighscore maps an id to the id used for highscores.
 */
using System;
using System.Collections.Generic;
using GallaRen.Data;
using LorroMex;

namespace GallaRen.Config
{
	public static class CsGameVariationList
	{
		public static List<CsGameVariation> GetVariations(CsGameDefinition gameDef, bool includeAllVariationsEntry = false, bool includeAskAlwaysVariationEntry = false)
		{
			return GetVariations(gameDef.Variations, includeAllVariationsEntry, includeAskAlwaysVariationEntry);
		}

		public static List<CsGameVariation> GetVariations(List<CsGameVariation> variations, bool includeAllVariationsEntry = false, bool includeAskAlwaysVariationEntry = false)
		{
			// Copying keeps the inserts below from changing the game definition's own list.
			List<CsGameVariation> result = new List<CsGameVariation>(variations);
			if (includeAllVariationsEntry) {
				result.Insert(0, CsGameVariation.AllVariationEntry);
			}
			if (includeAskAlwaysVariationEntry) {
				// With both flags set the result is [AskAlways, All, ...variations], because this
				// insert at index 0 pushes the "all" entry to index 1.
				result.Insert(0, CsGameVariation.AskAlwaysVariationEntry);
			}
			return result;
		}

		/// <returns>Falls die angegebene Variation nicht existiert, so wird die erste Variation als Ergebnis zurückgegeben.</returns>
		public static CsGameVariation FindOrGetFirst(List<CsGameVariation> variations, int variationId)
		{
			if (variations.Count == 0) throw new ArgumentException("Die übergebenen Variationen sind leer");
			foreach (CsGameVariation gameVariation in variations) {
				if (gameVariation.Id == variationId) return gameVariation;
			}
			// Example: variations with ids 2 and 5 and a request for 7 return the id 2 entry, the
			// first in list order.
			return variations[0];
		}

		public static CsGameVariation Find(CsGameDefinition gameDef, int variationId)
		{
			return Find(gameDef.Variations, variationId);
		}

		public static CsGameVariation Find(List<CsGameVariation> variations, int variationId)
		{
			// Reserved ids give null even if the list held an entry with such an id.
			if (variationId == CsGameVariation.AllVariationsId || variationId == CsGameVariation.AskAlwaysId) {
				return null;
			}
			foreach (CsGameVariation gameVariation in variations) {
				if (gameVariation.Id == variationId) return gameVariation;
			}
			return null;
		}

		public static string GetText(CsGameDefinition gameDef, int varNum)
		{
			// Reserved or unknown ids give an empty string.
			return Find(gameDef, varNum)?.ToString() ?? string.Empty;
		}

		public static string GetDescriptionDuSie(CsGameDefinition gameDef, int varNum)
		{
			// An unknown id describes the first variation; an empty Variations list throws from
			// FindOrGetFirst.
			return FindOrGetFirst(gameDef.Variations, varNum)?.GetDescriptionDuSie() ?? string.Empty;			
		}

		/// <summary>
		/// Ermittelt die Variation für die Highscore. Dürfen alle Variationen gemeinsam angezeigt werden,
		/// so verwendet die Highscore die Varation, die alle Varationen einer Übung vereint.
		/// </summary>
		public static int GetForHighscore(CsGameDefinition gameDef, int variationId)
		{
			if (gameDef.MayAllVariationsBeShownTogether) {
				// Every variation then shares the single highscore under -1.
				return CsGameVariation.AllVariationsId;
			} else {
				return variationId;
			}
		}
	}
}
