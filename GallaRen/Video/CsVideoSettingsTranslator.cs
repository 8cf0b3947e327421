using GallaRen.Data;
using GallaRen.JSON;

namespace GallaRen.Video
{
	/// <summary>
	/// Hält die Video-Einstellungen als JSON im Anwender (CsUser.VideoSettings); null, wenn der
	/// Anwender noch keine hat.
	/// </summary>
	public static class CsVideoSettingsTranslator
	{
		public static CsVideoSettings Get(CsUser user)
		{
			return CsJsonObject.Get<CsVideoSettings>(user.VideoSettings);
		}

		public static void Set(CsUser user, CsVideoSettings settings)
		{
			user.VideoSettings = CsJsonObject.Set(user.VideoSettings, settings);
		}
	}
}
