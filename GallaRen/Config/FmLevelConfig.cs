/*
 * Holds the level settings copied out of CsGameConfig by GetLevelConfig and derives from them
 * whether automatic level adjustment is restricted and which level limit applies. The field
 * initializers are always overwritten by the only constructor.
 */
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen.Config
{
	public class FmLevelConfig
	{
		private bool isMaxLevelLimited = false;
		private int maxLevel;
		private bool useAutoLevelAdjustment = true;
		private bool levelMayShrink = true;

		public FmLevelConfig(bool useAutoLevelAdjustment, bool isMaxLevelLimited, int maxLevel, bool levelMayShrink)
		{
			this.maxLevel = maxLevel;
			this.useAutoLevelAdjustment = useAutoLevelAdjustment;
			this.isMaxLevelLimited = isMaxLevelLimited;
			this.LevelMayShrink = levelMayShrink;
		}

		public bool UseAutoLevelAdjustment {
			get { return useAutoLevelAdjustment; }
			set { useAutoLevelAdjustment = value; }
		}

		public bool IsAutoLevelAdjustmentRestricted {
			get {
				// Restricted when any one holds: automatic adjustment is off, a maximum level is
				// set, or the level may not go down.
				return !UseAutoLevelAdjustment || IsMaxLevelLimited || !LevelMayShrink;
			}
		}

		public bool IsMaxLevelLimited {
			get { return isMaxLevelLimited; }
			set { isMaxLevelLimited = value; }
		}

		public bool LevelMayShrink {
			get { return levelMayShrink; }
			set { levelMayShrink = value; }
		}

		public int MaxLevel {
			get { return maxLevel; }
			set { maxLevel = value; }
		}

		public int GetConfiguredLevelLimit()
		{
			// Example: auto on, limited, max 5 gives 5; auto off with the same limit gives 9999,
			// as does auto on without a limit.
			if (useAutoLevelAdjustment && isMaxLevelLimited) {
				return maxLevel;
			} else {
				return 9999;
			}
		}
	}
}
