namespace Cyrofen.Painter.Framework.Win.Assembly.Resources
{
	/// <summary>
	/// Interface for handling the doubleclick events on tabs
	/// </summary>
	public interface ITabDoubleClick
	{
		/// <summary>
		/// Handles a double click on the reciving tab
		/// </summary>
		void onDoubleClick();
	}
}
