using System.Runtime.ExceptionServices;

namespace Cyrofen.Painter.Framework.Win.Managed {
	public class Flyout : 
		ManagedControlBase {
		public unsafe Flyout(Unmanaged.Flyout* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool A_0) {
			if (A_0) {
				try {
				}
				finally {
					base.Dispose(A_0);
				}
				return;
			}
			base.Dispose(A_0);
		}
	}
}
