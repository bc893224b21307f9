/*
 * Connects a native masked-edit object to a managed counterpart. The constructor passes the
 * unmanaged pointer to the base class, and each bridge call is forwarded to the associated managed
 * object. Liveness is checked on the native side using the stored pointer.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Cyrofen.Painter.Framework;
using Cyrofen.Painter.Framework.Win.Assembly;
using Cyrofen.Painter.Framework.Win.Unmanaged;

namespace Cyrofen.Painter.Framework.Win.Managed
{
	public class MaskedEdit : NativeObjectBase, IMaskedEditBridge
	{
		public unsafe MaskedEdit(Cyrofen.Painter.Framework.Win.Unmanaged.MaskedEdit* pUnmanagedObject) : base((void*)pUnmanagedObject)
		{
		}

		public void onBridgeShutDown()
		{
			Cyrofen.Painter.Framework.Win.Assembly.MaskedEdit maskedEdit = this.mrefManagedObject;
			// Only this forwarder allows a missing managed object; the others dereference it
			// directly.
			if (maskedEdit != null)
			{
				maskedEdit.onBridgeShutDown();
			}
		}

		public void Focus()
		{
			this.mrefManagedObject.Focus();
		}

		public void Select(int start, int length)
		{
			this.mrefManagedObject.Select(start, length);
		}

		public void ScrollToHome()
		{
			this.mrefManagedObject.ScrollToHome();
		}

		public void ScrollToEnd()
		{
			this.mrefManagedObject.ScrollToEnd();
		}

		public virtual unsafe bool IsLive
		{
			// The bool crosses the interop boundary as a single byte.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return NativeMethods.IsAlive((Cyrofen.Painter.Framework.MaskedEdit*)this.mpUnmanagedObject);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool bManagedDispose)
		{
			base.Dispose(bManagedDispose);
		}
	}
}
