/*
 * Wraps a native panel object and exposes it as a managed panel that is its own child control
 * host. create runs the base creation before the managed control is initialized. The background
 * brush is read once from the native panel and then reused.
 */
using System.Windows;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Cyrofen.Painter.Framework.Win.Managed;
using Cyrofen.Painter.Framework.Win.Assembly;


namespace Cyrofen.Painter.Framework.Win.Managed
{
	unsafe public class Panel : ManagedPanelBase, IChildControlHost, IPanelBridge
	{
		public Panel(Cyrofen.Painter.Framework.Win.Unmanaged.Panel* pUnmanagedObject)
		: base(pUnmanagedObject)
		{
		}

		private void InitializeComponent()
		{
		}

		public override void create()
		{
			base.create();
            mrefManagedObject.initializeControl();
		}

		#region Properties
		override public IChildControlHost ChildControlHost
		{
			get
			{
				return this;
			}
		}
		
        System.Windows.Media.Brush _BackgroundBrush = null;
        public virtual System.Windows.Media.Brush BackgroundBrush
		{
			get
			{
				// The brush is built on first access only; later reads return the same brush, even
				// if the native color changes.
				if(_BackgroundBrush == null)
				{
					uint uiColor = NativeMethods.GetPanelBackgroundColor((Cyrofen.Painter.Framework.Panel*)mpUnmanagedObject);
                    // The native color is packed as 0xAARRGGBB, so 0x80FF4020 gives alpha 0x80,
                    // red 0xFF, green 0x40 and blue 0x20.
                    _BackgroundBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((uiColor & 0xFF000000) >> 24),
                                                                                                    (byte)((uiColor & 0x00FF0000) >> 16),
                                                                                                    (byte)((uiColor & 0x0000FF00) >> 8),
                                                                                                    (byte)((uiColor & 0x000000FF))));
				}
				return _BackgroundBrush;
			}
		}
		#endregion
		
		[HandleProcessCorruptedStateExceptions]
		override protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{      
			base.Dispose(disposing);
		}
	}
}
