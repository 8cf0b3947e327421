/*
 * Tests saving and loading of game configurations as common and user settings, then checks that
 * every existing config file on disk can be read. The nested MyGameConfig adds five typed values
 * with fixed defaults to CsGameConfig. It is always built for game "MyTestGame" and user
 * "TestUser", so all instances share the same common and user paths. The settings round trips
 * throw on the first mismatch, which TestInfraStructure.Run catches and logs as a failed test,
 * while the file scan logs each bad file and goes on.
 */
using System;
using GallaRen.Config;
using LorroMex.Helper;
using System.IO;
using GallaRen.Controls;

namespace GallaRen.Test
{
    class TestGameConfig : ITest
    {

        #region ITest Members

        /// <summary>
        /// Testet das Laden und Speichern einer kompletten Konfiguration
        /// </summary>
        /// <param name="ti"></param>
        public void RunTest(TestInfraStructure ti)
        {
            // It throws on the first failing check, so the file scan below is skipped whenever a
            // settings round trip fails.
            TestConfigBase(ti);
            OpenAllExistingConfigFiles(ti);
        }

        /// <summary>
        /// Testet die CommonSettings, UserSettings
        /// </summary>
        /// <param name="ti"></param>
        private void TestConfigBase(TestInfraStructure ti)
        {
            // ----------------------------------------------------------------
            // neue Config erzeugen, die in Common abgelegt wird (diese Datei-
            // darf danach nicht vorhanden sein.
            MyGameConfig gameConfig = new MyGameConfig();
            // A config holding only default values is expected to write no common file at all.
            gameConfig.SaveAsCommonSettings();
            if (File.Exists(gameConfig.TestGetCommonPath()))
            {
                throw new Exception(string.Format("CommonConfig darf nicht existieren, da die sie keine speziellen Werte enthält: {0}",
                    gameConfig.TestGetCommonPath()));
            }
            // reproduzierbare Werte für eine gueCommonSettings erzeugen
            MyGameConfig changedGameConfig = new MyGameConfig("CommonConfig", null, gameConfig.IntValue, false, 0.6762m);
            // The config built above differs from the defaults in StringValue1, StringValue2
            // (null), BoolValue (false) and DecimalValue (0.6762 instead of 0.1), so this save
            // must create the common file.
            changedGameConfig.SaveAsCommonSettings();
            if (!File.Exists(changedGameConfig.TestGetCommonPath()))
            {
                throw new Exception(string.Format("CommonConfig existiert nach dem Speichern nicht: {0}",
                    changedGameConfig.TestGetCommonPath()));
            }
            // It starts from the defaults, so a load that left values untouched would keep
            // BoolValue true and DecimalValue 0.1 and fail the comparison below.
            MyGameConfig loadedGameConfig = new MyGameConfig();
            loadedGameConfig.LoadCommonSettings();
            // IntValue is the default 125 on both sides, so only the other four fields can reveal
            // a failed load here.
            if (loadedGameConfig.BoolValue != changedGameConfig.BoolValue ||
                    loadedGameConfig.DecimalValue != changedGameConfig.DecimalValue ||
                    loadedGameConfig.IntValue != changedGameConfig.IntValue ||
                    loadedGameConfig.StringValue1 != changedGameConfig.StringValue1 ||
                    loadedGameConfig.StringValue2 != changedGameConfig.StringValue2)
            {
                throw new Exception("Die gespeicherten und geladenen CommonSettings stimmen nicht überein");
            }

            // ----------------------------------------------------------------
            // neue Config erzeugen, die beim User abgelegt wird (diese Datei
            // muss danach vorhanden sein.
            MyGameConfig newUserConfig = new MyGameConfig(changedGameConfig.StringValue1,
                    "UserWert", 1864, true, 0.1864m);
            // Every value differs from the stored common settings except StringValue1, so this
            // save must write a user file.
            newUserConfig.SaveAsUserSettings();
            if (!File.Exists(newUserConfig.TestGetUserPath()))
            {
                throw new Exception(string.Format("UserConfig existiert nach dem Speichern nicht: {0}",
                    newUserConfig.TestGetUserPath()));
            }
            MyGameConfig loadedUserConfig = new MyGameConfig();
            // It again starts at the defaults, and after loading all five fields must equal
            // "CommonConfig", "UserWert", 1864, true and 0.1864.
            loadedUserConfig.LoadUserSettings();
            if (loadedUserConfig.BoolValue != newUserConfig.BoolValue ||
                    loadedUserConfig.DecimalValue != newUserConfig.DecimalValue ||
                    loadedUserConfig.IntValue != newUserConfig.IntValue ||
                    loadedUserConfig.StringValue1 != newUserConfig.StringValue1 ||
                    loadedUserConfig.StringValue2 != newUserConfig.StringValue2)
            {
                throw new Exception("Die gespeicherten und geladenen userSettings stimmen nicht überein");
            }

            // ----------------------------------------------------------------
            // Sind die Einstellungen gleich, so darf die User-Datei nicht abgelegt
            // werden und somit auch nicht existieren
            changedGameConfig.SaveAsUserSettings();
            // changedGameConfig equals the stored common settings, so saving it as user settings
            // must leave no user file. Because the previous step created that file, this save has
            // to remove it. The path comes from newUserConfig, which has the same game and user
            // names.
            if (File.Exists(newUserConfig.TestGetUserPath()))
            {
                throw new Exception(string.Format("UserConfig darf nicht existieren, da die Werte sich nicht von den CommonSettings unterschieden: {0}",
                    newUserConfig.TestGetUserPath()));
            }
        }
        
        /// <summary>
        /// Testet das Einlesen bestehender Config-Files
        /// </summary>
        /// <param name="ti"></param>
        private void OpenAllExistingConfigFiles(TestInfraStructure ti) {
            // Searches recursively for every file with the config extension under the user data
            // base path. A missing directory makes Directory.GetFiles throw, which fails the whole
            // test.
            string[] configFilenames = Directory.GetFiles(FmGamePath.UserDataBasePath,
                    "*" + CsConfig.GetConfigFileExtension(), SearchOption.AllDirectories);
            for (int i = 0; i < configFilenames.GetLength(0); i++) {
                try {
                    ti.LogStatus(this, "   prüfe {0}", configFilenames[i]);
                    // The result is discarded; only whether deserialization throws matters.
                    CsValueCollectionIO.Deserialize(configFilenames[i]);
                }
                catch (Exception ex) {
                    // The error is logged rather than rethrown, so all remaining files are still
                    // checked.
                    ti.LogError(this, "Fehler beim Öffnen der Konfigdatei: '{0}': {1}",
                            configFilenames[i], ex.Message);
                }
            }
        }

        /// <summary>
        /// TestName (wird für die Testausgabe benötigt)
        /// </summary>
        public string TestName {
            get {
                return "GameConfig";
            }
        }

        /// <summary>
        /// Bereitet den Test vor
        /// </summary>
        public void PrepareTest(TestInfraStructure ti) {
            // Cleaning first removes files left by an earlier aborted run, which would otherwise
            // make the "must not exist" checks fail.
            CleanTest(ti);
            MyGameConfig gameConfig = new MyGameConfig();
            // Creates the folder of the user settings file before any step writes to it.
            FileIO.CreateDirectory(Path.GetDirectoryName(gameConfig.TestGetUserPath()));
        }

        /// <summary>
        /// Räumt hinter sich auf
        /// </summary>
        public void CleanTest(TestInfraStructure ti) {
            // This instance is used only to obtain the fixed test paths.
            MyGameConfig gameConfig = new MyGameConfig();
            // die common-Datei wird nur direkt wenn erzeugt (siehe letzter Testfall!)
            FileIO.DeleteFile(gameConfig.TestGetCommonPath());
            // Deletes the directory one level above the user file's folder, so that folder and
            // everything beside it are removed as well.
            FileIO.DeleteDirectory(Path.GetDirectoryName(Path.GetDirectoryName(gameConfig.TestGetUserPath())));
        }

        #endregion

        /// <summary>
        /// GameConfig für den Test
        /// </summary>
        class MyGameConfig : CsGameConfig
        {
            /// <summary>
            /// These are the defaults kept by the parameterless constructor, and the checks above
            /// rely on them differing from the values passed to the five-argument constructor.
            /// </summary>
            string stringValue1 = "stringValue1";
            string stringValue2 = "stringValue2";
            int intValue = 125;
            bool boolValue = true;
            decimal decimalValue = 0.1m;

            /// <summary>
            /// StringValue1
            /// </summary>
            public string StringValue1 {
                get { return stringValue1; }
                set { stringValue1 = value; }
            }
            /// <summary>
            /// StringValue2
            /// </summary>
            public string StringValue2 {
                get { return stringValue2; }
                set { stringValue2 = value; }
            }
            /// <summary>
            /// IntValue
            /// </summary>
            public int IntValue {
                get { return intValue; }
                set { intValue = value; }
            }
            /// <summary>
            /// BoolValue
            /// </summary>
            public bool BoolValue {
                get { return boolValue; }
                set { boolValue = value; }
            }
            /// <summary>
            /// DecimalValue
            /// </summary>
            public decimal DecimalValue {
                get { return decimalValue; }
                set { decimalValue = value; }
            }

            /// <summary>
            /// Konstruktor
            /// </summary>
            public MyGameConfig(string stringValue1, string stringValue2, int intValue,
                        bool boolValue, decimal decimalValue) : base("MyTestGame", "TestUser")
            {
                // The base arguments fix the game and user name, so every instance maps to the
                // same file paths whatever values it carries.
                this.stringValue1 = stringValue1;
                this.stringValue2 = stringValue2;
                this.intValue = intValue;
                this.boolValue = boolValue;
                this.decimalValue = decimalValue;
            }
            /// <summary>
            /// Konstruktor mit default-Belegung
            /// </summary>
            public MyGameConfig() : base("MyTestGame", "TestUser")
            {
            }
        }
    }
}
