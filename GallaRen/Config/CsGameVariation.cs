/*
 * Describes one variation of a game by Id, Name and Description, plus an optional text for the
 * "Du" form of address. The constants reserve -1 for "all variations" and -2 for "ask every time";
 * 0 is the standard variation. Two static entries carry these reserved ids for selection lists,
 * and ToString returns Name so lists show it.
 */
using LorroMex;

namespace GallaRen.Config
{
	public class CsGameVariation
	{
		public const int AllVariationsId = -1;
		public const int AskAlwaysId = -2;
		public const int StandardId = 0;

		public int Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// Die Anredeform wird verwendet, wenn in der Konfiguration festgelgt ist, das die aktuelle
		/// Benutzeranredeform verwendet wird.
		/// </summary>
		public string DescriptionAnredeDu { get; set; }

		public string GetDescriptionDuSie()
		{
			// Without a "Du" text, the plain Description is used; otherwise FmDuSieText.Get
			// chooses between the two texts.
			if (string.IsNullOrEmpty(DescriptionAnredeDu)) {
				return Description;
			} else {
				return FmDuSieText.Get(DescriptionAnredeDu, Description);
			}
		}

		private static CsGameVariation CreateAllVariationsEntry()
		{
			return new CsGameVariation {
				Id = AllVariationsId,
				Name = "Alle Varianten",
				Description = "Alle Varianten"
			};
		}

		private static CsGameVariation CreateAskAlwaysVariationEntry()
		{
			return new CsGameVariation {
				Id = AskAlwaysId,
				Name = "Nicht festgelegt",
				Description = "Die Übungsvariante wird vor jedem Übungsstart abgefragt."
			};
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// One shared instance each: every list that includes these entries holds the same objects,
		/// so changing their properties affects all of them.
		/// </summary>
		public static CsGameVariation AllVariationEntry = CreateAllVariationsEntry();
		public static CsGameVariation AskAlwaysVariationEntry = CreateAskAlwaysVariationEntry();
	}
}
