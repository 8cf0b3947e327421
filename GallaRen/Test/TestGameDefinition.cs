/*
 * Loads every game definition file and checks each plugin step by step. The steps are
 * deserializing the definition, checking its Id is unique, loading the game assembly, creating its
 * config control and creating the game object by reflection. Each step has its own try/catch that
 * logs to the test infrastructure, so one broken plugin does not stop checking of the others.
 * Later steps still run after an assembly or control failure; only a failed definition load skips
 * the rest for that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GallaRen.Config;
using GallaRen.Interfaces;
using LorroMex.Helper;
using System.Reflection;
using GallaRen.Data;

namespace GallaRen.Test
{
    /// <summary>
    /// Testet die Funktionen zum Laden von GameConfigFiles und dem GameConfigControl
    /// </summary>
    class TestGameDefinition : ITest
    {

        #region ITest Members

        public void RunTest(TestInfraStructure ti)
        {
            // This dictionary serves as a set of seen Ids, and its values are always null.
            Dictionary<int, object> gameIds = new Dictionary<int, object>();

            // Application-Config laden (wird für die Verzeichnisnamen benötigt)
            CsApplicationConfig.Load();

            // alle GameDefinitions durchlaufen
            foreach (string pluginFile in CsGameDefinitionIO.GetAllGameDefinitionFiles())
            {
                ti.LogStatus(this, "    Prüfe: {0}", pluginFile);
                // It stays null if deserialization throws, and the continue in that catch keeps
                // later steps from using it.
                CsGameDefinition def = null;

                // GameDef laden
                try
                {
                    ti.LogStatus(this, "        - lade Definition");
                    def = CsGameDefinitionIO.Deserialize(pluginFile);
                    ti.LogStatus(this, "        - Definition geladen");
                    // IDs müssen offensichtlich stets verschieden sein
                    if (gameIds.ContainsKey(def.Id))
                    {
                        // The Id stays in the dictionary, so a third file with the same Id is
                        // reported again, once per extra occurrence.
                        ti.LogError(this, "Die ID {0} wurde mehrmals vergeben (Übung: {1})", def.Id, def.DisplayName);
                    }
                    // ID in Liste speichern, damit alle Ids geprüft werden
                    gameIds[def.Id] = null;
                }
                catch(Exception ex)
                {
                    ti.LogError(this, "Kann {0}-Plugin nicht laden: {1}",
                        Path.GetFileName(pluginFile), ex.Message);
                    // The remaining steps need def, so this file is skipped and the loop moves to
                    // the next file.
                    continue;
                }

                // Übungs-DLL laden und GameObjekt erzeugen
                try
                {
                    ti.LogStatus(this, "        - Assembly laden");
                    // The return value is ignored; only a thrown exception counts as failure here,
                    // and the checks below still run afterwards.
                    CsGameDefinitionIO.LoadGameAssembly(def);
                    ti.LogStatus(this, "        - Assembly geladen");
                }
                catch (Exception ex)
                {
                    ti.LogError(this, "Konnte die Übungs-DLL '{0}' nicht laden: {1}",
                        CsGameDefinitionPath.GetAssemblyFile(def), ex.Message);
                }

                // ist ein GameConfigControl erzeugt worden?
                try
                {
                    ti.LogStatus(this, "        - ConfigControl erzeugen");
                    CsGameConfigControl configControl = def.CreateConfigControl();
                    ti.LogStatus(this, "        - erzeugt");
                    // A null control is accepted only for definitions without configuration.
                    if (configControl == null && def.HasConfiguration)
                    {
                        ti.LogError(this,
                            "Für '{0}' kein ConfigControl erzeugt, obwohl HasConfiguration = true ist",
                            def.DisplayName);
                    }
                }
                catch (Exception ex)
                {
                    ti.LogError(this, "Fehler beim Erzeugen des Config-Controls: {0}", ex.Message);
                }

                // kann ein Spielobject erzeugt werden?
                try
                {
                    ti.LogStatus(this, "        - GameObjekt erzeugen");
                    // Exceptions for a missing class name, file or type reach the catch below and
                    // are logged with their message.
                    IGame gameObject = TestCreateGameObject(ti, def);
                    ti.LogStatus(this, "        - erzeugt");
                    if (gameObject == null)
                    {
                        ti.LogError(this, "Kann Übung '{0}' nicht erzeugen", def.DisplayName);
                    }
                    else
                    {
                        gameObject.CleanTest(ti);
                    }
                }
                catch (Exception ex)
                {
                    ti.LogError(this, "Fehler beim Erzeugen des Übungsobjekts: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Erzeugt ein Spiel-Objekt
        /// </summary>
        public IGame TestCreateGameObject(TestInfraStructure ti, CsGameDefinition def)
        {
            ti.LogStatus(this, "            - Check ClassName");
            // Null and empty class names are treated the same.
            if (def.GameClassName == null || def.GameClassName.Length == 0)
            {
                throw new Exception(string.Format("Kein Klassenname für die Übung '{0}' definiert", def.DisplayName));
            }
            ti.LogStatus(this, "            - LoadAssembly");
            Assembly assembly = CsGameDefinitionIO.LoadGameAssembly(def);
            if (!File.Exists(CsGameDefinitionPath.GetAssemblyFile(def)))
            {
                throw new Exception(string.Format("Die Übungsdatei {0} existiert nicht!",
                    CsGameDefinitionPath.GetAssemblyFile(def)));
            }
            // Type lookup uses the assembly loaded directly from the definition's assembly path,
            // which replaces the value returned by LoadGameAssembly above.
            assembly = Assembly.LoadFile(CsGameDefinitionPath.GetAssemblyFile(def));
            if (assembly == null)
            {
                throw new Exception("Assembly konnte nicht geladen werden!");
            }
            ti.LogStatus(this, "            - GetType");
            // Assembly.GetType with one argument returns null rather than throwing when the full
            // type name is not found, hence the check below.
            Type type = assembly.GetType(def.GameClassName);
            if (type == null)
            {
                throw new Exception(string.Format("Typ '{0}' in Assembly '{1}' nicht gefunden",
                        def.GameClassName, def.AssemblyName));
            }
            ti.LogStatus(this, "            - CreateInstance");
            // The type needs a public constructor taking the CsGameDefinition, or Activator throws
            // MissingMethodException. A type not implementing IGame fails the cast with
            // InvalidCastException.
            return (IGame)Activator.CreateInstance(type, def);
        }

        /// <summary>
        /// TestName (wird für die Testausgabe benötigt)
        /// </summary>
        public string TestName {
            get {
                // This fixed name labels this test in the output.
                return "Plugin Definition";
            }
        }

        /// <summary>
        /// Bereitet den Test vor
        /// </summary>
        public void PrepareTest(TestInfraStructure ti) {
        }

        /// <summary>
        /// Räumt hinter sich auf
        /// </summary>
        public void CleanTest(TestInfraStructure ti) {
        }

        #endregion
    }
}
