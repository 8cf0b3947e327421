using System;
using System.Collections;
using GallaRen.Config;
using LorroMex.Helper;

namespace GallaRen.Test
{
    /// <summary>
    /// Testet die Funktionen der StateCollection
    /// </summary>
    class TestStateCollection : ITest
    {

        #region ITest Members

        /// <summary>
        /// Führt den Test durch
        /// </summary>
        /// <param name="ti"></param>
        public void RunTest(TestInfraStructure ti)
        {
            // Fall 1, eine leere Liste erzeugen, sie Laden und einlesen
            EntryCollection entryCollection = new EntryCollection();
            // Every Entry starts with UsedFlag true, so this read must reset all flags when no
            // stored state exists yet.
            CsStateCollection<int> stateCollection = CsStateCollection<int>.DeserializeAndGetStateValues(stateId, userId, entryCollection.list);
            // Nach dem Einlesen dürfen die UsedFlags nicht gesetzt sein
            foreach (IStateEntry<int> entry in entryCollection.list)
            {
                if (entry.UsedFlag)
                {
                    throw new Exception("Fall1: die UsedFlags wurden nach dem Einlesen einer fehlenden StateCollection nicht zurückgesetzt");
                }
            }
            // Einige Flags setzen
            entryCollection.SetUsed(1, true);
            // Indices 1, 4 and 5 stay used; all the others were reset by the read above.
            entryCollection.SetUsed(4, true);
            entryCollection.SetUsed(5, true);
            stateCollection.SetStateValuesAndSerialize(entryCollection.list);

            // Fall 2, Werte wieder einlesen und prüfen ob die UsedFlags richtig gesetzt sind
            entryCollection = new EntryCollection();
            // A fresh collection again starts all true, so only the stored flags may survive: 1, 4
            // and 5 set, 2 and 7 cleared.
            stateCollection = CsStateCollection<int>.DeserializeAndGetStateValues(stateId, userId, entryCollection.list);
            if (!entryCollection.GetUsedFlag(1) || !entryCollection.GetUsedFlag(4) || !entryCollection.GetUsedFlag(5) ||
                   entryCollection.GetUsedFlag(2) || entryCollection.GetUsedFlag(7))
            {
                throw new Exception("Fall2: die UsedFlags haben nach dem Speichern und Wiedereinlesen die falschen Werte");
            }
            // Alle Flags auf USED setzen
            foreach (IStateEntry<int> entry in entryCollection.list)
            {
                entry.UsedFlag = true;
            }
            // Ablegen und wieder einlesen
            stateCollection.SetStateValuesAndSerialize(entryCollection.list);
            // When every entry was used on save, the read must reset them all, as the check below
            // demands.
            stateCollection = CsStateCollection<int>.DeserializeAndGetStateValues(stateId, userId, entryCollection.list);
            // prüfen ob die Flags tatsächlich noch USED sind
            foreach (IStateEntry<int> entry in entryCollection.list)
            {
                if (entry.UsedFlag)
                {
                    throw new Exception("Fall3: sind vor dem Speichern alle Werte auf 'used' müssen beim Wiedereinlesen alle Werte zurückgesetzt werden");
                }
            }
		}
		string userId = "Testuser";
        string stateId = "test";

		/// <summary>
		/// TestName (wird für die Testausgabe benötigt)
		/// </summary>
        public string TestName
        {
			get {
				return "State Collection";
			}
		}

		/// <summary>
		/// Bereitet den Test vor
		/// </summary>
		public void PrepareTest(TestInfraStructure ti) {
			// The state is stored under this user, so the directory must exist before the test
			// runs and is removed afterwards.
			Controls.FmGamePath.CreateUserDirectory(userId);
		}

		/// <summary>
		/// Räumt hinter sich auf
		/// </summary>
		public void CleanTest(TestInfraStructure ti) {
			Controls.FmGamePath.DeleteUserDirectory(userId);
		}

		#endregion
	}

	#region Hilfsklassen

	/// <summary>
	/// Eine Entry für den Test
	/// </summary>
	class Entry : IStateEntry<int>
	{
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Entry(int key, bool used)
        {
            this.key = key;
            usedFlag = used;
        }
		int key;
		bool usedFlag;

		public int GetKey() {
			return key;
		}
		public bool UsedFlag {
			get {
				return usedFlag;
			}
			set {
				usedFlag = value;
			}
		}
	}

	class EntryCollection
	{
		public ArrayList list = new ArrayList();

		/// <summary>
		/// Konstruktor
		/// </summary>
		internal EntryCollection()
		{
			// All entries start used, so the tests can see whether deserializing resets them.
			list.Add(new Entry(0, true));
			list.Add(new Entry(1, true));
			list.Add(new Entry(2, true));
			list.Add(new Entry(3, true));
			list.Add(new Entry(4, true));
			list.Add(new Entry(5, true));
			list.Add(new Entry(6, true));
			list.Add(new Entry(7, true));
			list.Add(new Entry(8, true));
			list.Add(new Entry(9, true));
		}

		public void SetUsed(int index, bool used) {
			((Entry)list[index]).UsedFlag = used;
		}

		public bool GetUsedFlag(int index) {
			return ((Entry)list[index]).UsedFlag;
		}
	}
	#endregion
}
