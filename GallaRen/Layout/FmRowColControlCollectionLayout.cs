using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorroMex.Helper;

namespace GallaRen.Layout
{
	/// <summary>
	/// Formatiert Controls nach der Gesamthöhe des Controls
	/// </summary>
	internal static class FmRowColControlCollectionLayout
	{
		/// <summary>
		/// Layoutet die Controls innerhalb von <code>layoutSize</code>
		/// Der Layoutalgorithmus sucht die beste ROw/Col Aufteilung
		/// </summary>
		/// <param name="controls"></param>
		/// <param name="layoutSize"></param>
		/// <param name="numRows"></param>
		/// <param name="border"></param>
		public static void Layout(Control.ControlCollection controls, Size layoutSize, int numRows, int border)
		{
			Layout(controls, layoutSize, numRows, border, Size.Empty);
		}

		/// <summary>
		/// Layoutet die Controls innerhalb von <code>layoutSize</code>
		/// Der Layoutalgorithmus sucht die beste ROw/Col Aufteilung
		/// </summary>
		/// <param name="controls"></param>
		/// <param name="layoutSize"></param>
		/// <param name="numRows"></param>
		/// <param name="border"></param>
		/// <param name="maxSize">
		/// Limiterte zulässige Größe der der Objekte. (falls nicht angegeben 
		/// wird die verfügbare in <code>layoutSize</code> max Größe benutzt)
		/// </param>
		public static void Layout(Control.ControlCollection controls, Size layoutSize, int numRows, int border, Size maxSize)
		{
			if (controls.Count == 0)
			{
				return;
			}

			var idealObjectSize = controls[0].Size;
			if (numRows == 0)
			{
				numRows = FmRowColLayout.ComputeOptimizedNumRows(idealObjectSize, layoutSize, controls.Count, border);
			}
			var objectSize = FmRowColLayout.ComputeObjectSize(idealObjectSize, layoutSize, controls.Count, numRows,
				border);

			if (maxSize != Size.Empty)
			{
				objectSize = FmScaling.FitSize(objectSize, maxSize, 0, false);
			}
			FmRowColLayout.SetObjectPositions(CreateLayoutList(controls), objectSize, layoutSize, numRows, border);
		}

		/// <summary>
		/// gibt die Anzahl der Spalten für gegebene Parameter zurück.
		/// </summary>
		public static int GetNumColumns(Control.ControlCollection controls, Size layoutSize, int numRows, int border)
		{
			if (controls.Count == 0)
			{
				return 0;
			}

			var idealObjectSize = controls[0].Size;
			if (numRows == 0)
			{
				numRows = FmRowColLayout.ComputeOptimizedNumRows(idealObjectSize, layoutSize, controls.Count, border);
			}

			return FmRowColLayout.GetNumColumns(controls.Count, numRows);
		}

		/// <summary>
		/// erstellt Liste der ein lokalisiertes Layout angibt.
		/// erstellt Liste aus den Controls
		/// </summary>
		/// <param name="controls">der Controll</param>
		/// <returns> LayoutList</returns>
		private static List<IFmLayoutObject> CreateLayoutList(Control.ControlCollection controls)
		{
			var layoutList = new List<IFmLayoutObject>();
			foreach (Control control in controls)
			{
				layoutList.Add(new ControlLayoutElement(control));
			}
			return layoutList;
		}
	}

	/// <summary>
	/// Layout-Element, das ein Control kapselt.
	/// </summary>
	internal class ControlLayoutElement : IFmLayoutObject
	{
		/// <summary>
		/// aktuelle LayoutData.
		/// </summary>
		private IFmLayoutData layoutData;

		/// <summary>
		/// aktuelle LayoutData.
		/// </summary>
		public IFmLayoutData LayoutData
		{
			get { return layoutData; }
			set { layoutData = value; }
		}

		/// <summary>
		/// Construktor.
		/// </summary>
		/// <param name="control">Control, das sein LayoutData setzen soll.</param>
		public ControlLayoutElement(Control control)
		{
			layoutData = new FmLayoutDataForControl(control);
		}
	}

	/// <summary>
	/// LayoutData eines Controls.
	/// </summary>
	public class FmLayoutDataForControl : IFmLayoutData
	{
		/// <summary>
		/// Control, das dieses ILayoutData verwendet.
		/// </summary>
		private Control connectedControl;

		/// <summary>
		/// Gibt als Standart "false", wenn ausgewählt wird, dann true.
		/// <para/> Heißt: signalisiert Control, dass er zu den ausgewählten Controls gehört.
		/// </summary>
		private bool isSelected;

		/// <summary>
		/// Bounds des Controls.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				return connectedControl.Bounds;
			}

			set
			{
				connectedControl.Bounds = value;
			}
		}
		
		/// <summary>
		/// true, wenn das Control zu den ausgewählten gehört.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}

			set
			{
				isSelected = value;
			}
		}

		/// <summary>
		/// Construktor, 
		/// </summary>
		public FmLayoutDataForControl(Control control)
		{
			connectedControl = control;
		}
	}
}
