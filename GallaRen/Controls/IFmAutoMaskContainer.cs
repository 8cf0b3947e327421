/*
 * Contract for containers that collect controls and copy values between data and controls.
 */
using System.Windows.Forms;


namespace GallaRen.Controls
{
	public interface IFmAutoMaskContainer
	{
		void AddControl(Control control);
		void DataToControl();
		void ControlToData();
		void Clear();
    }



}
