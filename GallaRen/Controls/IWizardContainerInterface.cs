/*
 * Callbacks a wizard host offers to enable its cancel, back and next buttons and to refresh
 * navigation.
 */
namespace GallaRen.Controls
{
	public interface IWizardContainerInterface
	{
        void OnSetCancelButtonState(bool enabled);
		void OnSetBackButtonState(bool enabled);
		void OnSetNextButtonState(bool enabled);
		void OnUpdateNavButtons();
	}
}
