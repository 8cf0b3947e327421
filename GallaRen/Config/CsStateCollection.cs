/*
 * Remembers, per user and per valueId, which items have been used, so that items can be handed out
 * in rounds until all are used. Keys are held in a dictionary used as a set (values are always
 * null) and stored in binary form as valueId plus ".state" under the user's state path.
 * DeserializeAndGetStateValues loads the set and writes each item's UsedFlag;
 * SetStateValuesAndSerialize rebuilds the set from those flags and saves it. Both steps clear the
 * set when no item is left unused, which starts a new round. Items must implement
 * IStateEntry<TKey>, since both loops cast each element to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GallaRen.Config;
using GallaRen.Controls;
using LorroMex.Helper;

namespace GallaRen.Config
{
	[Serializable]
	public class CsStateCollection<TKey>
	{
		static string FileExtension = ".state";

		private string valueId;
		private string userId;
		private Dictionary<TKey, object> entries = new Dictionary<TKey, object>();

		public bool IsEmpty {
			get {
				return entries.Count == 0;
			}
		}

		private static CsStateCollection<TKey> Deserialize(string valueId, string userId)
		{
			string filePath = GetFileName(valueId, userId);
			CsStateCollection<TKey> values = null;
			if (File.Exists(filePath)) {
				try {
					// A file that fails to load is logged and treated like a missing file, giving
					// an empty collection.
					values = (CsStateCollection<TKey>)FmBinarySerializer.Deserialize(filePath);
				} catch (Exception exc) {
					FmExceptionHandling.LogException(exc, "Kann StateCollection nicht laden");
				}
			}
			if (values == null) {
				values = new CsStateCollection<TKey>();
				// valueId is set only for a new collection; a loaded one keeps the id stored in
				// its file.
				values.valueId = valueId;
			}
			// userId is always set from the caller, so saving writes to the requesting user's
			// path.
			values.userId = userId;
			return values;
		}
		void Serialize()
		{
			FmBinarySerializer.Serialize(GetFileName(valueId, userId), this);
		}

		private static string GetFileName(string valueId, string userId)
		{
			return Path.Combine(FmGamePath.GetUserStatePath(userId), valueId + FileExtension);
		}

		private void Add(TKey key)
		{
			// Assigning through the indexer makes a duplicate key a no-op instead of an exception.
			entries[key] = null;
		}

		private bool Contains(TKey key)
		{
			return entries.ContainsKey(key);
		}

		private void Clear()
		{
			entries.Clear();
		}

		/// <summary>
		/// Ermittelt, ob an den zu übergebenen Objekten die Eigenschaft UsedFlag gesetzt werden soll
		/// Sniehe auch: FillWithUsedItems. Diese beiden baiden Methoden sind voneinander abhängig
		/// </summary>
		/// <param name="allItems"></param>
		private void SetIsUsedFlag(IEnumerable allItems)
		{
			bool hasUnusedItem = false;
			// allItems is enumerated twice here, so it must yield the same items each time.
			foreach (IStateEntry<TKey> item in allItems) {
				bool isUsed = this.Contains(item.GetKey());
				item.UsedFlag = isUsed;
				if (!isUsed) {
					hasUnusedItem = true;
				}
			}
			// Example: items A, B, C with stored {A, B} flag A and B used and C unused; stored {A,
			// B, C} is cleared and all three flags become false. An empty allItems also clears the
			// set.
			if (!hasUnusedItem) {
				Clear();
				foreach (IStateEntry<TKey> item in allItems) {
					item.UsedFlag = false;
				}
			}
		}

		/// <summary>
		/// Ermittelt, ob die übergebenen Items als benutzt markiert werden
		/// Sniehe auch: SetIsUsedFlag. Diese beiden baiden Methoden sind voneinander abhängig
		/// </summary>
		/// <param name="allItems"></param>
		private void FillWithUsedItems(IEnumerable allItems)
		{
			bool hasUnusedItem = false;
			// Clearing first drops keys of items that are no longer in allItems.
			this.Clear();
			foreach (IStateEntry<TKey> item in allItems) {
				if (item.UsedFlag) {
					this.Add(item.GetKey());
				} else {
					hasUnusedItem = true;
				}
			}
			if (!hasUnusedItem) {
				// When every item is flagged used, an empty set is saved, so the next load starts
				// a fresh round.
				Clear();
			}
		}

		public static CsStateCollection<TKey> DeserializeAndGetStateValues(string valueId, string userId, IEnumerable allItems)
		{
			CsStateCollection<TKey> values = Deserialize(valueId, userId);
			values.SetIsUsedFlag(allItems);
			return values;
		}

		public void SetStateValuesAndSerialize(IEnumerable allItems)
		{
			this.FillWithUsedItems(allItems);
			this.Serialize();
		}
	}
}
