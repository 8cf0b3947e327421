namespace GallaRen.Video
{
	/// <summary>
	/// Die Video-Einstellungen eines Anwenders; sie werden mit dem Anwender gespeichert
	/// (CsVideoSettingsTranslator).
	/// </summary>
	public class CsVideoSettings
	{
		public bool VideoAbspielen { get; set; } = true;
		public int Lautstärke { get; set; } = 80;
	}
}
