/*
 * Creates a game's settings object for a user and loads it, either with the user layer or from the
 * common file alone, depending on the application setting SaveUserSettingsInConfigFile.
 * GetVariationId builds on this to read the effective variation id, returning -1 when there is no
 * game, no variations, no configuration or an error.
 */
using System;
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen.Config
{
	public class FmReadGameConfig
	{
		public static CsGameConfig Run(CsGameDefinition gameDef, string userID)
		{
			if (gameDef.HasConfiguration) {
				CsGameConfig config = gameDef.CreateGameConfigObject(userID);
				// When false, only the common file is read even if a user path exists.
				if (CsApplicationConfig.Data.SaveUserSettingsInConfigFile) {
					config.LoadUserSettings();
				} else {
					config.LoadCommonSettings();
				}
				return config;
			}
			// Games without configuration give null, which GetVariationId treats as "no
			// variation".
			return null;
		}

		/// <summary>
		/// Lädt die Übungskonfiguration und ermittelt anschließend, welche Variation eingestellt ist. 
		/// </summary>
		public static int GetVariationId(int gameId, string userId)
		{
			// Game id 0 gives -1 without looking the game up.
			if (gameId == 0) return -1;
			return GetVariationId(CsGameDefinitionCollection.Find(gameId), userId);
		}

		/// <summary>
		/// Lädt die Übungskonfiguration und ermittelt anschließend, welche Variation eingestellt ist. 
		/// </summary>
		public static int GetVariationId(CsGameDefinition gameDef, string userId)
		{
			// -1 equals CsGameVariation.AllVariationsId and is returned in every case where no
			// config value is read.
			int variationId = -1;
			try {
				if (gameDef.HasVariations) {
					CsGameConfig config = Run(gameDef, userId);
					if (config != null) {
						variationId = config.VariationId;
					}
				}
			} catch (Exception e) {
				FmExceptionHandling.LogException(e, "Kann Übungsconfig nicht einlesen, um die letzte Variation zu ermitteln");
			}
			return variationId;
		}
	}
}
