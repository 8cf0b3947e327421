using System.Collections.Generic;
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen.Config
{
	/// <summary>
	/// Wählt je Aufruf ein Element, das der Anwender noch nicht hatte; sind alle benutzt, geht
	/// es von vorn los. Der Zustand liegt je Übung und Anwender in einer .state-Datei.
	/// </summary>
	public class FmGenericSelectorWithUserState<TKey, TItem> where TItem : IStateEntry<TKey>
	{
		private readonly string valueId;
		private readonly List<TItem> allItems;
		private CsStateCollection<TKey> state;
		private string userId;

		public FmGenericSelectorWithUserState(CsGameDefinition gameDefinition, string valueId, List<TItem> allItems)
		{
			this.valueId = gameDefinition.FileSystemBaseName + valueId;
			this.allItems = allItems;
		}

		public TItem GetItem(CsUser user)
		{
			if (state == null || userId != user.Id) {
				state = CsStateCollection<TKey>.DeserializeAndGetStateValues(valueId, user.Id, allItems);
				userId = user.Id;
			}
			List<TItem> unused = allItems.FindAll(i => !i.UsedFlag);
			if (unused.Count == 0) {
				allItems.ForEach(i => i.UsedFlag = false);
				unused.AddRange(allItems);
			}
			TItem item = unused[FmRandom.Next(unused.Count)];
			item.UsedFlag = true;
			return item;
		}

		public void SaveUserState()
		{
			if (state != null)
				state.SetStateValuesAndSerialize(allItems);
		}
	}
}
