/*
 * Exposes a native container as a managed control; the constructor casts the native pointer for
 * the base class to hold, and Dispose passes its flag straight through to base cleanup.
 */
using System.Runtime.InteropServices;
using Cyrofen.Painter.Framework.Win.Assembly;
using System.Runtime.ExceptionServices;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    public class Container : ManagedControlBase
    {
        public unsafe Container( Cyrofen.Painter.Framework.Win.Unmanaged.Container* pUnmanagedObject )
            : base( (Unmanaged.Control*) pUnmanagedObject )
        { }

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
                    base.Dispose( true );
                }
                // Returning here keeps the base Dispose from running a second time, with false, on
                // the disposing path.
                return;
            }
            base.Dispose( false );
        }
    }
}
