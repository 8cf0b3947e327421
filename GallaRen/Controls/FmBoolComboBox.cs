using System.ComponentModel;
using System.Windows.Forms;

namespace GallaRen.Controls
{
	/// <summary>
	/// Eine Auswahlliste für einen Wahrheitswert: ein Eintrag steht für true, einer für false.
	/// </summary>
	public class FmBoolComboBox : ComboBox
	{
		public string ItemTrueValue { get; set; } = "ja";
		public string ItemFalseValue { get; set; } = "nein";

		public FmBoolComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public FmBoolComboBox(IContainer container) : this()
		{
			container.Add(this);
		}

		public bool SelectedBoolValue
		{
			get { return Equals(SelectedItem, ItemTrueValue); }
			set {
				if (Items.Count == 0)
					Items.AddRange(new object[] { ItemTrueValue, ItemFalseValue });
				SelectedItem = value ? ItemTrueValue : ItemFalseValue;
			}
		}
	}
}
