/*
 * Edits a flags enum in a property grid: it drops down a checked list of every enum member,
 * pre-checked from the current value, then ORs the checked members into a new value of the same
 * enum type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GallaRen.Designer
{
	/// <summary>
	/// Bearbeitet eine [Flags]-Aufzählung im PropertyGrid als Liste zum Ankreuzen.
	/// </summary>
	public class UIFlagsEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (service == null || value == null)
				return value;
			long flags = Convert.ToInt64(value);
			CheckedListBox list = new CheckedListBox { CheckOnClick = true };
			// A member whose value is 0 is never pre-checked, because ANDing with it always gives
			// 0.
			foreach (object flag in Enum.GetValues(value.GetType()))
				list.Items.Add(flag, (flags & Convert.ToInt64(flag)) != 0);
			// DropDownControl returns only after the drop-down closes, so the checked items read
			// below are the final choice.
			service.DropDownControl(list);
			flags = 0;
			foreach (object flag in list.CheckedItems)
				flags |= Convert.ToInt64(flag);
			return Enum.ToObject(value.GetType(), flags);
		}
	}
}
