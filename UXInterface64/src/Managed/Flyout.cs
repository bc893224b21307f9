/*
 * Wraps a native flyout as a managed control by passing its pointer, cast to the control type, to
 * the base class.
 */
using System.Runtime.ExceptionServices;

namespace Cyrofen.Painter.Framework.Win.Managed {
	public class Flyout : 
		ManagedControlBase {
		public unsafe Flyout(Unmanaged.Flyout* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing) {
			if (disposing) {
				try {
				}
				finally {
					// In a finally block, base disposal runs even if the try block throws.
					base.Dispose(disposing);
				}
				return;
			}
			base.Dispose(disposing);
		}
	}
}
