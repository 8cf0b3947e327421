using LorroMex;

namespace GallaRen.Config
{
	/// <summary>
	/// Keeps the chosen exercise variation in the user settings.
	/// </summary>
	public static class CsGameConfigVariationHandler
	{
		/// <summary>
		/// Fragt bei Bedarf die zu benutzende Variation ab und speichert sie in der Konfiguration.
		/// </summary>
		public static bool AskForVariationIfNeeded(CsGameDefinition gameDef, CsGameConfig config)
		{
			int varNum = config.VariationId;
			bool confirmSelection;
			// varNum holds the current variation and is replaced by the selection.
			bool ok = FmVariationSelectionForm.AskForVariationIfNeeded(gameDef, config.ConfiguredVariationId, ref varNum, out confirmSelection);
			if (ok) {
				config.VariationId = varNum;
				// Only a confirmed choice becomes the configured variation; otherwise the choice
				// is stored only as the last used one.
				if (confirmSelection) {
					config.ConfiguredVariationId = varNum;
				}
				// Saved only when the selection succeeded; a cancel leaves the stored settings
				// unchanged.
				config.SaveAsUserSettings();
			}
			return ok;
		}
	}
}
