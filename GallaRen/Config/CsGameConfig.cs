/*
 * Game settings stored under the common game config directory and, when a user id is given, the
 * user's config directory. Variation handling keeps two values: ConfiguredVariationId, which may
 * be AskAlwaysId (-2), AllVariationsId (-1) or a concrete id, and a last-used id set through the
 * VariationId setter. The VariationId getter picks the first non-negative one of configured, last
 * used and DefaultVariationId. GetLevelConfig copies the level settings into a separate
 * FmLevelConfig.
 */
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex;
using LorroMex.Helper;

namespace GallaRen.Config
{
	public class CsGameConfig : CsConfig
	{
    public bool IsMaxLevelLimited { get; set; }
    public int MaxLevel { get; set; }

		/// <summary>
		/// Erlaubte Werte sind -2 = AskAlwaysVariation, -1 = All, 0 = Standardvariation, 1-n = Variation X
		/// </summary>
		public int ConfiguredVariationId { get; set; }

		/// <summary>
    /// Ermittelt, ob die Variation bei jedem Start einer Übung abgefragt werden soll.
		/// </summary>
		public bool AskForVariationOnStart {
			get {
				return this.ConfiguredVariationId == CsGameVariation.AskAlwaysId;
			}
		}
		protected int DefaultVariationId { get; set;}
		public int VariationId {
			get {
				// Example: configured -2, last used 3 gives 3; with last used still -2 it gives
				// DefaultVariationId. Configured -1 also falls through, being negative.
				if (IsValidVariationId(ConfiguredVariationId)) {
					return ConfiguredVariationId;
				} else if (IsValidVariationId(lastUsedVariationId)) {
					return lastUsedVariationId;
				} else {
					return DefaultVariationId;
				}
			}
			set {
				// The setter never touches ConfiguredVariationId, so a stored non-negative
				// configured id still overrides the assigned value in the getter.
				lastUsedVariationId = value;
			}
		}
		/// <summary>
		/// Starts at AskAlwaysId, which counts as invalid, so until a value is assigned the getter
		/// falls back to DefaultVariationId.
		/// </summary>
		private int lastUsedVariationId = CsGameVariation.AskAlwaysId;

    public bool UseAutoLevelAdjustment { get; set; } = true;
		public bool LevelMayShrink { get; set; } = true;

		public CsGameConfig(string configName, string userId)
			: base(configName, FmGamePath.CommonGameConfigPath, FmGamePath.GetUserConfigPath(userId))
		{

		}
		/// <summary>
		/// Without a user directory, SaveAsUserSettings on this object throws.
		/// </summary>
		public CsGameConfig(string configName)
			: base(configName, FmGamePath.CommonGameConfigPath, null)
		{
		}

		public FmLevelConfig GetLevelConfig()
		{
			return new FmLevelConfig(this.UseAutoLevelAdjustment, this.IsMaxLevelLimited, this.MaxLevel, this.LevelMayShrink);
		}

		private bool IsValidVariationId(int variationId)
		{
			// Only the sign is checked; a non-negative id is accepted even if the game has no such
			// variation.
			return variationId >= 0;
		}
	}
}
