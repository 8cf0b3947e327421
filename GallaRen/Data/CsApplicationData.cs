using System;
using System.Collections;
using System.Xml.Serialization;

namespace GallaRen.Data
{
	/// <summary>
	/// Die Anwendungsdaten: die Anwender und der zuletzt gewählte Anwender.
	/// </summary>
	[Serializable]
	public class CsApplicationData
	{
		[XmlIgnore]
		public static CsApplicationData Data { get; set; }

		[XmlArrayItem(typeof(CsUser))]
		public ArrayList UserCollection { get; set; } = new ArrayList();

		public string CurrentUserId { get; set; }
	}
}
