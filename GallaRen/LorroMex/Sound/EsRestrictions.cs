/*
 * Restriction identifiers grouped by the prefixes Tage_, Jahreszeit_, Monat_, Wochentag_,
 * Tageszeit_, NumPlayed_ and PlayTime_, with None first.
 */
namespace LorroMex.Sound
{
	public enum EsRestrictions
	{
		/// <summary>
		/// As the first member, None has value 0, which is also what an unset field of this type
		/// holds.
		/// </summary>
		None,
		// Tage
		Tage_Aschermittwoch,
		Tage_Weihnachten,
		Tage_ErsterAdvent,
		Tage_ZweiterAdvent,
		Tage_DritterAdvent,
		Tage_VierterAdvent,
		Tage_Sylvester,
		Tage_Karfreitag,
		Tage_Ostersonntag,
		Tage_Ostermontag,
		Tage_Pfingstsonntag,
		Tage_Pfingstmontag,
		Tage_Fruehlingsanfang,
		Tage_Sommeranfang,
		Tage_Herbstanfang,
		Tage_Winteranfang,
		Tage_Nikolaus,
		// Jahreszeiten
		Jahreszeit_Jahresanfang,
		Jahreszeit_Frühling,
		Jahreszeit_Sommer,
		Jahreszeit_Herbst,
		Jahreszeit_Winter,
		// Monate
		Monat_Januar,
		Monat_Februar,
		Monat_Maerz,
		Monat_April,
		Monat_Mai,
		Monat_Juni,
		Monat_Juli,
		Monat_August,
		Monat_September,
		Monat_Oktober,
		Monat_November,
		Monat_Dezember,
		// Wochentage
		Wochentag_Montag,
		Wochentag_Dienstag,
		Wochentag_Mittwoch,
		Wochentag_Donnerstag,
		Wochentag_Freitag,
		Wochentag_Samstag,
		Wochentag_Sonntag,
		// Tageszeiten
		Tageszeit_FrueherMorgen,
		Tageszeit_Morgen,
		Tageszeit_Vormittag,
		Tageszeit_HighNoon,
		Tageszeit_Nachmittag,
		Tageszeit_Abend,
		Tageszeit_Nacht,
		// Anzahl der Nutzungen
		NumPlayed_1,
		NumPlayed_2To5,
		NumPlayed_6To10,
		NumPlayed_10To20,
		NumPlayed_20To50,
		NumPlayed_MoreThan50,
		// Nutzungsdauer
		PlayTime_LessThan10,
		PlayTime_10To20,
		PlayTime_20To30,
		PlayTime_30To45,
		PlayTime_MoreThan45,
		PlayTime_MoreThan60,
		PlayTime_MoreThan90,
		PlayTime_MoreThan120
	}
}
