using System.ComponentModel;
using System.Windows.Forms;

namespace GallaRen.Controls
{
	/// <summary>
	/// Der Standardknopf der Dialoge und Übungen.
	/// </summary>
	public class CsStdButton : Button
	{
		public CsStdButton()
		{
		}

		public CsStdButton(IContainer container)
		{
			container.Add(this);
		}
	}
}
