/*
 * Contract for a wizard page that holds its container and view data, decides whether it is shown,
 * and saves its control state, optionally validating it first.
 */
using System.Windows.Forms;

namespace GallaRen.Controls
{
	public interface IWizardControlInterface
	{
		IWizardContainerInterface WizardContainer { get; set; }
		Control WizardControl { get; }
		object ViewData { get; set; }
		bool ShouldBePresented();
        void OnPresented();
		bool SaveControlToViewData(bool shouldValidate);
	}
}
