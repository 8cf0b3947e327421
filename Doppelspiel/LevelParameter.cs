using LorroMex.Helper;

namespace LorroMex.Game
{
	/// <summary>
	/// Beschreibt einen einzelnen Leistungslevel und speichet die Speile für dieses Level.
	/// </summary>
	public class LevelParameter : FmLevelParameter
	{
		#region Fields

		private static FmLevelParameterCollection collection;

		private int numDifferentImages;

		private float levelFactor;

		/// <summary>Geräusch-Aufgaben erzeugen?</summary>
		private bool createSoundImageTasks;

		/// <summary>Abspielen von Glocken oder Geräuschen, auf die nicht zu reagieren ist?</summary>
		private bool createBellSoundTasks;
        
		// diese Felder sind nicht im Level-Manager konfigurierbar, da der User die einzelnen Buttons nicht
		// ansprechen muss
		private int minNextTaskInterval = 3;
		private int maxNextTaskInterval = 10;
		private int percentNextTaskSoundImage = 60;
		private int soundImageTimeout = 5000;

		/// <summary>
		/// Erzeugung von Zahlen und Rechenaufgaben?
		/// </summary>
		private TextCreationMode textCreationMode = TextCreationMode.ZahlenUndRechenaufgaben;

		/// <summary>Anzahl der auf dem Bildschirm gleichzeitig sichtbaren Buttons</summary>
		private int numNumberButtons = 15;

		private int percentCorrectSounds = 70;

		/// <summary>
		/// Wie lange lebt ein Button?
		/// </summary>
		private AliveTimeMode aliveTimeMode;

		#endregion

		#region public interface

		
		/// <summary>
		/// initialisiert die Collection mit alle auswählbaren Parametern.
		/// </summary>
		/// <returns></returns>
		public static FmLevelParameterCollection GetAllLevel()
		{
			// Built once and cached; every later call returns the same instances, so changes made
			// through the setters stay for the whole run.
			if (collection != null)
				return collection;


			// Level wird runtergezählt
			// 1. Hilfeeinstellung
			collection = new FmLevelParameterCollection();
			// Argument order: description, default level, successes to rise, failures to drop,
			// sound-image tasks, bells, number buttons, different images, sums, min and max
			// seconds between tasks, percent sound-image tasks, timeout in ms, percent correct
			// sounds, level factor. Row 2 thus means 12 buttons, 3 images, numbers only, tasks
			// every 5 to 18 s, 7000 ms to answer, 100 % correct sounds.
			collection.Add(new LevelParameter("", false, 1, 2, false, false, 12, 3, false, 3, 15, 60, 7000, 70, 0.6f)); //0

			// nur einfache Geräusche, aus dem Bild ist zu ersehen, welches Geräusch dazugehört
			collection.Add(new LevelParameter("", false, 1, 2, false, false, 12, 3, true, 3, 15, 60, 7000, 70, 0.6f));  //1
			
			// nur einfache Geräusche, aus dem Bild ist zu ersehen, welches Geräusch dazugehört
			collection.Add(new LevelParameter("", true, 1, 2, true, false, 12, 3, false, 5, 18, 60, 7000, 100, 0.9f)); //2

			// nur einfache Geräusche, aus dem Bild ist zu ersehen, welches Geräusch dazugehört
			collection.Add(new LevelParameter("", false, 1, 2, true, false, 15, 3, true, 4, 15, 60, 6000, 90, 0.9f)); //3

			// nur einfache Geräusche, Tricky: es könnte Hintergrundgeräusche geben
			collection.Add(new LevelParameter("", false, 1, 2, true, false, 15, 3, true, 4, 15, 60, 5000, 80, 0.9f));  //4

			// nur Hintergrundgeräusche
			collection.Add(new LevelParameter("", false, 1, 2, true, true, 15, 3, false, 4, 15, 40, 7000, 100, 1f));   //5
			
			// nur Hintergrundgeräusche
			collection.Add(new LevelParameter("", false, 1, 2, true, true, 15, 4, false, 4, 15, 60, 7000, 100, 1f));   //6
			
			// nur Hintergrundgeräusche, und jetzt sind etliche Tiere zurückgenommen ... tricky hlfe kommt nicht dazu
			collection.Add(new LevelParameter("", false, 1, 2, true, true, 15, 4, true, 3, 15, 60, 6000, 80, 1f));     //7

			// tricky hilfe soll beschrieben werden
			collection.Add(new LevelParameter("", false, 1, 2, true, true, 15, 5, true, 3, 13, 60, 5000, 70, 1f));     //8

			collection.Add(new LevelParameter("", false, 1, 2, true, true, 15, 6, true, 3, 12, 60, 5000, 70, 1f));     //9
			collection.Add(new LevelParameter("", false, 1, 2, true, true, 15, 7, true, 3, 12, 60, 5000, 70, 1f));     //10


			return collection;
		}

		/// <summary>
		/// Wenn ein Hilfelevel aufgerufen wird, wird es von der Collection gefischt
		/// </summary>
		/// <returns></returns>
		public static LevelParameter GetHelpLevel()
		{
			// GetAllLevel must have run first; otherwise collection is null and this loop throws.
			foreach (LevelParameter param in collection.LevelCollection)
			{
				// The first row with animals, bells and sums wins, which in the table above is row
				// 7.
				if ((param.CreateBellSoundTasks == true) 
					&& (param.CreateSoundImageTasks == true)
					&& (param.textCreationMode == TextCreationMode.ZahlenUndRechenaufgaben))
					return param;
			}

			// null when no row matches.
			return null;
		}

		/// <summary>
		/// initialisiert eine neue Instanz der <see cref="LevelParameter" /> Klasse
		/// </summary>
		/// <param name="levelDescription">Beschreibendes Wort für das Level</param>
		/// <param name="defaultLevel">ist dies das Basislevel ?</param>
		/// <param name="anzahlErfolgeBevorAufstieg">Die Anzahl der Erfolge, die man haben muss, um ein Level höher zu kommen.</param>
		/// <param name="anzahlMisserfolgeBevorAbstieg">Anzahlder Misserfolge, bevos man ein Level absteigt.</param>
		/// <param name="createSoundImageTasks"></param>
		/// <param name="createBellSoundTasks"></param>
		/// <param name="numNumberButtons"></param>
		/// <param name="numDifferentImages"></param>
		/// <param name="showRechenaufgaben"></param>
		/// <param name="minNextTaskInterval"></param>
		/// <param name="maxNextTaskInterval"></param>
		/// <param name="percentNextTaskSoundImage"></param>
		public LevelParameter(string levelDescription, bool defaultLevel,
			int anzahlErfolgeBevorAufstieg, int anzahlMisserfolgeBevorAbstieg,
			bool createSoundImageTasks, bool createBellSoundTasks,
			int numNumberButtons, int numDifferentImages, 
			bool showRechenaufgaben,
			int minNextTaskInterval, int maxNextTaskInterval,
			int percentNextTaskSoundImage, 
			int soundImageTimeout,
			int percentCorrectSounds,
			float levelFactor)
			: base(levelDescription, defaultLevel, anzahlErfolgeBevorAufstieg, anzahlMisserfolgeBevorAbstieg)
		{
			// aliveTimeMode is not set here, so every level keeps the enum's default unless the
			// property is written.
			this.createSoundImageTasks = createSoundImageTasks;
			this.createBellSoundTasks = createBellSoundTasks;
			this.numNumberButtons = numNumberButtons;
			this.numDifferentImages = numDifferentImages;
			this.minNextTaskInterval = minNextTaskInterval;
			this.maxNextTaskInterval = maxNextTaskInterval;
			this.percentNextTaskSoundImage = percentNextTaskSoundImage;
			this.soundImageTimeout = soundImageTimeout;
			this.percentCorrectSounds = percentCorrectSounds;
			this.levelFactor = levelFactor;

			// The bool is turned into the text mode: true gives sums and numbers, false numbers
			// only.
			if (showRechenaufgaben == true)
				this.textCreationMode = TextCreationMode.ZahlenUndRechenaufgaben;
			else
				this.textCreationMode = TextCreationMode.NurZahlen;
		}

		/// <summary>
		/// Ermittelt die Variation entsprechened der Levelparameter
		/// </summary>
		/// <returns></returns>
		public int GetVariation()
		{
			// die Variation kann einfach aus den Einstellungen des Levels ermittelt werden!
			if ((createSoundImageTasks == true) && (createBellSoundTasks == true))
			{
				// Variation 0 means both task types, 1 animals only, 2 everything else, including
				// numbers only.
				return 0;
			}
			else if (createSoundImageTasks == true)
			{
				return 1;
			}
			else
			{
				return 2;
			}
		}

		#endregion


		#region properties

		public int NumDifferentImages
		{
			get { return numDifferentImages; }
			set { numDifferentImages = value; }
		}

		public float LevelFactor
		{
			get { return levelFactor; }
			set { levelFactor = value; }
		}

		public int MinNextTaskInterval
		{
			get { return minNextTaskInterval; }
			set { minNextTaskInterval = value; }
		}

		public int MaxNextTaskInterval
		{
			get { return maxNextTaskInterval; }
			set { maxNextTaskInterval = value; }
		}

		public int PercentNextTaskSoundImage
		{
			get { return percentNextTaskSoundImage; }
			set { percentNextTaskSoundImage = value; }
		}

		public bool CreateSoundImageTasks
		{
			get { return createSoundImageTasks; }
			set { createSoundImageTasks = value; }
		}

		public bool CreateBellSoundTasks
		{
			get { return createBellSoundTasks; }
			set { createBellSoundTasks = value; }
		}

		public int SoundImageTimeout
		{
			get { return soundImageTimeout; }
			set { soundImageTimeout = value; }
		}


		public TextCreationMode TextCreationMode
		{
			get { return textCreationMode; }
			set { textCreationMode = value; }
		}

		public AliveTimeMode AliveTimeMode
		{
			get { return aliveTimeMode; }
			set { aliveTimeMode = value; }
		}

		public int NumNumberButtons
		{
			get { return numNumberButtons; }
			set { numNumberButtons = value; }
		}

		public int PercentCorrectSounds
		{
			get { return percentCorrectSounds; }
			set { percentCorrectSounds = value; }
		}

		#endregion

		#region Base

		public override string ToString()
		{
			string text = string.Empty;

			if (textCreationMode == TextCreationMode.ZahlenUndRechenaufgaben)
			{
				text += "Zahlen, Summen";
			}
			else
			{
				text += "Zahlen";
			}

			if (createSoundImageTasks)
			{
				text += string.Format(", {0} Tiere", this.numDifferentImages);
			}

			if (createBellSoundTasks)
			{
				text += ", Glocken";
			}

			// Level is shown plus one. Level 2 with row 2's settings reads "3. Zahlen, 3 Tiere".
			text = string.Format("{0}. {1}", this.Level + 1, text);

			return text;

		}



		#endregion
	}
}
