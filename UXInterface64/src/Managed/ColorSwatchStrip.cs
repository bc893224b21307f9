/*
 * Wraps a native color swatch strip as a managed control: the constructor casts the native pointer
 * to the base control type and passes it up, and Dispose forwards its flag to the base class.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Cyrofen.Painter.Interop.Win32;
using Cyrofen.Painter.Framework.Win.Unmanaged;
using Cyrofen.Painter.Framework.Win.Assembly;
using System.Security.Permissions;


namespace Cyrofen.Painter.Framework.Win.Managed
{
    public class ColorSwatchStrip : ManagedControlBase, IColorSwatchStripBridge
    {
       	public unsafe ColorSwatchStrip( Cyrofen.Painter.Framework.Win.Unmanaged.ColorSwatchStrip* pUnmanagedObject ) : base( (Unmanaged.Control*) pUnmanagedObject ) { }

        [HandleProcessCorruptedStateExceptions]
		protected override void Dispose( [MarshalAs( UnmanagedType.U1 )]bool disposing )
		{
			if ( disposing )
			{
				try
				{
				}
				finally
				{
					// Sitting in finally, base cleanup still runs if the try block throws.
					base.Dispose(true);
				}
			    return;
			}
			base.Dispose(false);
		}
    }
}
