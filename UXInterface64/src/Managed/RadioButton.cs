/*
 * Wraps a native radio button, hooking the WPF control's Checked event at construction and
 * exposing the check state to native callers as a one-byte bool.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;
namespace Cyrofen.Painter.Framework.Win.Managed
{
	public partial class RadioButton : RadioButtonBase
	{
		public unsafe RadioButton(Cyrofen.Painter.Framework.Win.Unmanaged.RadioButton* pUnmanagedObject) : base(pUnmanagedObject)
		{
			// If subscribing throws, constructed stays false and the finally block disposes the
			// base before the exception leaves.
			bool constructed = false;
			try
			{
				mrefManagedObject.Checked += new RoutedEventHandler(RadioButton_Checked);
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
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

		[return: MarshalAs(UnmanagedType.U1)]
		public bool isChecked()
		{
			// IsChecked is nullable; null (indeterminate) reads as false.
			return mrefManagedObject.IsChecked.GetValueOrDefault();
		}

		public void setChecked([MarshalAs(UnmanagedType.U1)] bool @checked)
		{
			mrefManagedObject.IsChecked = @checked;
		}
	}
}
