using System.Windows.Forms;

namespace GallaRen.Controls
{
	/// <summary>
	/// Ein Eingabefeld, das nur die Zeichen seines InputType annimmt.
	/// </summary>
	public class CsTextBox : TextBox
	{
		public InputTypeEnum InputType { get; set; }

		/// <summary>
		/// Die Bildschirmtastatur, die in dieses Feld schreibt (null: keine).
		/// </summary>
		public Control KeyboardSendControl { get; set; }

		public bool ShowMessageOnReturn { get; set; }

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if ((InputType & InputTypeEnum.Numeric) != 0 && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '-')
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
