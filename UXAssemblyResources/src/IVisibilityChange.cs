namespace Cyrofen.Painter.Framework.Win.Assembly.Resources
{
	/// <summary>
	/// Provides an interface for interacting with changes to an FX Tabs visibility
	/// </summary>
	public interface IVisibilityChange
	{
		// Hides the Fx Tabs
		void requestHide();

		// View the Fx Tabs
		void requestShow();
	}
}
