using System.Collections.Generic;
using LorroMex.Helper;

namespace GallaRen.Layout
{
	/// <summary>
	/// Diese Klasse prüft eine Liste von Objekten, die als Matrix angeordnet sind, auf gleiche Objekte,<br></br>
	/// die nebeneinander liegen, und tauscht doppelte Werte gegen andere aus.
	/// </summary>
	public class FmSeparateEqualNeighbours
	{
	//========================================================== Construktoren ===

		/// <summary>
		/// Construktor
		/// </summary>
		public FmSeparateEqualNeighbours()
		{
		}

	//================================================================ static ===

		/// <summary>
		/// Diese Methode bekommt eine Liste von Items.<br></br>
		/// und übergibt jeden Element-Index an die Methode "CheckItem"
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="items"></param>
		/// <param name="numColumns"> Anzahl der Spalten im layout-Container</param>
		/// <param name="isEqual"> Vergleichs-Delegate </param>
		public static void Run<T>(List<T> items, int numColumns, IsEqualDelegate<T> isEqual)
		{
			for (int index = 0; index < items.Count - 1; index++)  //durch alle Elemente gehen, letztes Element wird nicht überprüft
			{
				CheckItem(items, index, numColumns, isEqual);
			}
		}

		/// <summary>
		///  Diese Methode prüft mit "EqualsWithAnyNeighbour",<br></br>
		///  ob dem Element an "index" ein gleicher Nachbar zugewiesen ist.
		///  Eventuell tauscht man es dann mit einem anderen Element der Liste.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="items">jeweilige Elemente in der 2-dimensionalen-Matrix Liste</param>
		/// <param name="index">zugewiesene Liste-Index(Position) für jedes einzelne Element</param>
		/// <param name="numColumns">Anzahl der Spalten im layout-Container</param>
		/// <param name="isEqual">Vergleichs-Delegate</param>
		private static void CheckItem<T>(List<T> items, int index, int numColumns, IsEqualDelegate<T> isEqual)
		{
			//prüft ob gleiches Nachbar existiert und tauscht es falls existiert
			if (EqualsWithAnyNeighbour(items, items[index], index, numColumns, isEqual))
			{
				ExchangeItem(items, index, numColumns, isEqual); //falls gleiches Nachbar existiert tausche es durch anderes Element
			}
		}

		/// <summary>
		/// Diese Methode tauscht das Element mit einem zufällig gewählten anderen Element.<br></br>
		/// Es werden höchstens 100 Versuche unternommen;<br></br>
		/// gelingt kein Tausch, bleibt das Element unverändert.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="items">werden getauscht</param>
		/// <param name="itemToChangeIdx">Index des zu tauschenden Elements</param>
		/// <param name="numColumns">Anzahl der Spalten im layout-Container</param>
		/// <param name="isEqual">Vergleichs-Delegate </param>
		public static void ExchangeItem<T>(List<T> items, int itemToChangeIdx, int numColumns, IsEqualDelegate<T> isEqual)
		{
			for (int count = 0; count < 100; count++)
			{
				int itemIdx2 = FmRandom.Next(0, items.Count);           //Generierung des zweiten Index
				if (ExchangeItem(items, itemToChangeIdx, itemIdx2, numColumns, isEqual)) //versucht die Elemente zu tauschen
				{
					return;
				}
			}
		}

		/// <summary>
		/// Diese Methode tauscht die Items in der Liste.<br></br>
		/// Getauscht wird nur, wenn itemIdx1 nicht gleich itemIdx2 ist<br></br> 
		/// und keines der beiden Elemente an seiner neuen Position<br></br>
		/// einen gleichen Nachbarn hätte.<br></br>
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="items">zu tauschende Elemente</param>
		/// <param name="itemIdx1">erstes Element</param>
		/// <param name="itemIdx2">zweiter Element</param>
		/// <param name="numColumns"> Anzahl der Spalten im layout-Container</param>
		/// <param name="isEqual"> Vergleichs-Delegate </param>
		/// <returns>true, wenn getauscht wurde</returns>
		public static bool ExchangeItem<T>(List<T> items, int itemIdx1, int itemIdx2, int numColumns, IsEqualDelegate<T> isEqual)
		{
			if (itemIdx1 == itemIdx2)
			{
				return false;
			}

			if (EqualsWithAnyNeighbour(items, items[itemIdx1], itemIdx2, numColumns, isEqual))
			{
				return false;
			}

			if (EqualsWithAnyNeighbour(items, items[itemIdx2], itemIdx1, numColumns, isEqual))
			{
				return false;
			}

			//tauschen
			T tempItem = items[itemIdx1];      //weist erstes Item an temporäre Variable zu
			items[itemIdx1] = items[itemIdx2]; //Weist zweites Item an das erste Item zu
			items[itemIdx2] = tempItem;        //Gibt das erste Item an das zweite weiter
			return true;
		}

		/// <summary>
		/// Überprüft die 4 Nachbarn der übergebenen Position, ob einer dieser Nachbarn <br></br> 
		/// mit dem übergebenen Element übereinstimmt. 
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="items">Liste von Items </param>
		/// <param name="item">übergebenes Element</param>
		/// <param name="itemIdx">Index der zu prüfenden Position</param>
		/// <param name="numColumns">Anzahl der Spalten</param>
		/// <param name="isEqual">Vergleichs-Delegate</param>
		/// <returns>true, sobald ein Nachbar gleich ist; sonst false</returns>
		public static bool EqualsWithAnyNeighbour<T>(List<T> items, T item, int itemIdx, int numColumns, IsEqualDelegate<T> isEqual)
		{
			int neighbourIdx;
			if(GetLowerNeighbourIndex(itemIdx, items.Count, numColumns, out neighbourIdx) && isEqual(item, items[neighbourIdx]))//prüft den unteren Nachbarn
			{
				return true;
			}

			if(GetUpperNeighbourIndex(itemIdx, items.Count, numColumns, out neighbourIdx) && isEqual(item, items[neighbourIdx]))//prüft den oberen Nachbarn
			{
				return true;
			}

			if (GetLeftNeighbourIndex(itemIdx, items.Count, numColumns, out neighbourIdx) && isEqual(item, items[neighbourIdx]))//prüft den linken Nachbarn
			{
				return true;
			}

			if (GetRightNeighbourIndex(itemIdx, items.Count, numColumns, out neighbourIdx) && isEqual(item, items[neighbourIdx]))//prüft den rechten Nachbarn
			{
				return true;
			}

			return false; //kein Nachbar ist gleich
		}

		/// <summary>
		/// Nach unten: z.B. Index 25 + Spaltenanzahl 9 = 34
		/// </summary>
		/// <param name="index">liste MatrixElement in 2-dimensionaler Liste</param>
		/// <param name="numItems">anzahl der Elemente</param>
		/// <param name="numColumns">Anzahl der Spalten im layout-Container</param>
		/// <param name="neighbourIdx">Nachbar</param>
		/// <returns></returns>
		private static bool GetLowerNeighbourIndex(int index, int numItems, int numColumns, out int neighbourIdx)
		{
			neighbourIdx = index + numColumns;
			return CheckIndex(neighbourIdx, numItems);
		}

		/// <summary>
		/// nach oben: z.B. Index 25 - Spaltenanzahl 9 = 16
		/// </summary>
		/// <param name="index">Element der 2-dimensionalen-Liste</param>
		/// <param name="numItems">anzahl der Elemente</param>
		/// <param name="numColumns">Anzahl der Spalten</param>
		/// <param name="neighbourIdx">Nachbar</param>
		/// <returns></returns>
		private static bool GetUpperNeighbourIndex(int index, int numItems, int numColumns, out int neighbourIdx)
		{
			neighbourIdx = index - numColumns;
			return CheckIndex(neighbourIdx, numItems);
		}

		/// <summary>
		/// nach links in derselben Zeile: z.B. 3-1=2
		/// </summary>
		/// <param name="index">Element der 2-dimensionalen-Liste</param>
		/// <param name="numItems">Anzahl der Elemente</param>
		/// <param name="numColumns">Anzahl der Spalten</param>
		/// <param name="neighbourIdx">Nachbar</param>
		/// <returns></returns>
		private static bool GetLeftNeighbourIndex(int index, int numItems, int numColumns, out int neighbourIdx)
		{
			neighbourIdx = index - 1;
			return IsSameRow(index, neighbourIdx, numColumns) && CheckIndex(neighbourIdx, numItems);
		}

		/// <summary>
		///  nach rechts in derselben Zeile: z.B. 7+1=8
		/// </summary>
		/// <param name="index">Element der 2-dimensionalen-Liste</param>
		/// <param name="numItems">anzahl der Elemente</param>
		/// <param name="numColumns">Anzahl der Spalten</param>
		/// <param name="neighbourIdx">Nachbar</param>
		/// <returns></returns>
		private static bool GetRightNeighbourIndex(int index, int numItems, int numColumns, out int neighbourIdx)
		{
			neighbourIdx = index + 1;
			return IsSameRow(index, neighbourIdx, numColumns) && CheckIndex(neighbourIdx, numItems);
		}

		/// <summary>
		/// gibt true zurück, wenn idx1 und idx2 in derselben Zeile liegen
		/// </summary>
		/// <param name="idx1">Element ooder Objekt in der Einzelliste</param>
		/// <param name="idx2">Element,Objekt der Einzelliste</param>
		/// <param name="numColumns">Anzahl der Spalten</param>
		/// <returns></returns>
		private static bool IsSameRow(int idx1, int idx2, int numColumns)
		{
			return numColumns <= 0 || (idx1 / numColumns) == (idx2 / numColumns);
		}

		/// <summary>
		/// gibt true zurück falls:idx >= 0 und idx < numItems
		/// </summary>
		/// <param name="idx">Element der 2-dimensionalen-Liste</param>
		/// <param name="numItems">anzahl der Elemente</param>
		/// <returns></returns>
		private static bool CheckIndex(int idx, int numItems)
		{
			return idx >= 0 && idx < numItems;
		}

	}
}
