using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using GallaRen.Data;

namespace GallaRen.Config
{
	/// <summary>
	/// Die Definition einer Übung (Datei *.fmdef): Name, Ordner der Übungsdaten, Übungs-DLL und
	/// die Klasse des Spiels darin.
	/// </summary>
	[Serializable]
	public class CsGameDefinition
	{
		public int Id { get; set; }
		public string DisplayName { get; set; }
		public string FileSystemBaseName { get; set; }
		public string AssemblyName { get; set; }
		public string GameClassName { get; set; }
		public bool HasConfiguration { get; set; }
		public bool HasVariations { get; set; }
		public bool MayAllVariationsBeShownTogether { get; set; }
		public bool ShowStatistic { get; set; } = true;
		public List<CsGameVariation> Variations { get; set; } = new List<CsGameVariation>();
		/// <summary>
		/// Die Zahlenwerte der Ergebnisse in der Reihenfolge, in der die Übung sie speichert.
		/// </summary>
		public List<CsResultDescription> ResultsDescriptions { get; set; } = new List<CsResultDescription>();
		public List<EsKognitiveLeistungen> KognitiveLeistungen { get; set; } = new List<EsKognitiveLeistungen>();

		[XmlIgnore]
		public Assembly LoadedAssembly { get; set; }

		/// <summary>
		/// Erzeugt die GameConfig der Übungs-DLL (im Namensraum der Spielklasse) für den Anwender.
		/// </summary>
		public CsGameConfig CreateGameConfigObject(string userId)
		{
			return (CsGameConfig)Activator.CreateInstance(GetGameType("GameConfig"), userId);
		}

		/// <summary>
		/// Erzeugt das Einstellungs-Control der Übungs-DLL (GameConfigControl).
		/// </summary>
		public CsGameConfigControl CreateConfigControl()
		{
			return (CsGameConfigControl)Activator.CreateInstance(GetGameType("GameConfigControl"));
		}

		private Type GetGameType(string name)
		{
			string nameSpace = GameClassName.Substring(0, GameClassName.LastIndexOf('.'));
			return CsGameDefinitionIO.LoadGameAssembly(this).GetType(nameSpace + "." + name, true);
		}

		public override string ToString()
		{
			return DisplayName;
		}
	}
}
