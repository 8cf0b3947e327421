namespace GallaRen.Controls
{
    /// <summary>
    /// Um den Pfad etwas mehr zu kapseln wird dieses statische Hilfsobjekt verwand
    /// </summary>
    public class FmGuiPath
    {
        public static string SystemControlGuiPath 
        {
            get
            {
                // A null or empty path counts as not initialised, so calling Init with an empty
                // string still leaves this getter throwing.
                if (string.IsNullOrEmpty(systemControlGuiPath))
                    throw new System.Exception("PlattformGui.FmGuiPath: Verwendung eines Pfades ohne Aufruf der Init-Funktion");
                return systemControlGuiPath;
            }
            private set
            {
                systemControlGuiPath = value;
            }
        }

        static FmGuiPath()
        {
        }

        /// <summary> Vor der Verwendung muss ein Pfad gesetzt werden. </summary>
        public static void Init(string systemControlGuiPathParam)
        {
            // The path is stored as given, with no check; validation is deferred to the getter.
            systemControlGuiPath=systemControlGuiPathParam;
        }

        private static string systemControlGuiPath;
    }
}
