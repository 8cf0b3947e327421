using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using GallaRen.JSON;

namespace GallaRen.Data
{
	/// <summary>
	/// Ein Anwender mit seinen Einstellungen; der Standardanwender hat die Id "1".
	/// </summary>
	[Serializable]
	public class CsUser
	{
		[AutoCopy(false)]
		public string Id { get; set; }

		[AutoCopy(false)]
		public string Name { get; set; }

		[AutoCopy(false)]
		public string Password { get; set; }

		public bool AnredeMitDu { get; set; }
		public bool AnwenderWillSprachkommentare { get; set; } = true;
		public bool AnwenderWillKomentareInTextform { get; set; }
		public bool AnwenderWillHilfeInTextform { get; set; }
		public bool AnwenderWillFeedbackBeiLevelwechsel { get; set; } = true;
		public bool AnwenderWillFeedbackBeiPersönlicherBestleistung { get; set; } = true;
		public bool VideoPlayed { get; set; }

		/// <summary>
		/// Die Video-Einstellungen als JSON (CsVideoSettingsTranslator).
		/// </summary>
		public CsJsonObject VideoSettings { get; set; }

		/// <summary>
		/// Der Online-Zugang (RenreVio.AccountTranslator); null: keiner.
		/// </summary>
		[AutoCopy(false)]
		public RenreVio.LocalAccount OnlineAccount { get; set; }

		[AutoCopy(false)]
		public CsTagesprogramm Tagesprogramm { get; set; }

		[AutoCopy(false)]
		public List<CsTagesAuswertungsEntry> ErfüllteTagesprogramme { get; set; } = new List<CsTagesAuswertungsEntry>();

		[XmlIgnore]
		public bool HasPassword
		{
			get { return !string.IsNullOrEmpty(Password); }
		}

		[XmlIgnore]
		public bool IsStandardUser
		{
			get { return Id == "1"; }
		}

		/// <summary>
		/// Vergibt die nächste freie Nummer der Anwenderliste; der erste Anwender bekommt "1".
		/// </summary>
		public void CreateId()
		{
			int max = 0;
			ArrayList users = CsApplicationData.Data?.UserCollection;
			if (users != null) {
				foreach (CsUser user in users) {
					if (int.TryParse(user.Id, out int id))
						max = Math.Max(max, id);
				}
			}
			Id = (max + 1).ToString();
		}

		/// <summary>
		/// Zählt das erfüllte Tagesprogramm beim heutigen Tag mit und speichert die Anwender.
		/// </summary>
		public void SpeichereErfüllungDesTagesprogramms()
		{
			CsTagesAuswertungsEntry entry = ErfüllteTagesprogramme.Find(e => e.Date == DateTime.Today);
			if (entry == null) {
				entry = new CsTagesAuswertungsEntry(DateTime.Today);
				ErfüllteTagesprogramme.Add(entry);
			}
			entry.AnzahlTagesprogramme++;
			SettingsHaveChanged();
		}

		/// <summary>
		/// Speichert die geänderten Einstellungen mit den Anwendungsdaten.
		/// </summary>
		public void SettingsHaveChanged()
		{
			if (CsApplicationData.Data != null)
				CsApplicationDataIO.Save(CsApplicationData.Data);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
