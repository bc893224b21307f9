/*
 * Declares an empty public class with no members, fields or behavior.
 */
namespace Cyrofen.Painter.Framework.Win.Managed {
	public class WPFSystemAccess {
	}
}
