/*
 * Binds a native simple button to SimpleButtonWrapper and its bridge interface, adding a global
 * position query and disposal forwarding.
 */
using System.Windows;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
namespace Cyrofen.Painter.Framework.Win.Managed
{
	public class SimpleButton : SimpleButtonWrapper, Cyrofen.Painter.Framework.Win.Assembly.ISimpleButtonBridge
	{
		public unsafe SimpleButton(Cyrofen.Painter.Framework.Win.Unmanaged.SimpleButton* pUnmanagedObject) : base(pUnmanagedObject)
		{
		}

		/// <summary>
		/// Reads the position from the WPF control, not from the stored X and Y.
		/// </summary>
		public Point getGlobalPosition()
		{
			return mrefManagedObject.getGlobalPosition();
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				base.Dispose(true);
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
