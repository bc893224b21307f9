/*
 * Adds only a disposal hook to the base bridge and always ends in base teardown.
 */
using System.Windows.Threading;
using System.Runtime.ExceptionServices;

using Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed 
{
    public class WindControl : WindControlBase
    {
		public unsafe WindControl( Cyrofen.Painter.Framework.Win.Unmanaged.WindControl* pUnmanagedObject ) : base (pUnmanagedObject)
		{
		}

		private void DestroyWindControl() 
		{
		}

        [HandleProcessCorruptedStateExceptions] 
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The finally block runs base.Dispose(true) even if the subclass cleanup throws.
                try { DestroyWindControl(); }
                finally { base.Dispose(true); }
            }
            else { base.Dispose(false); }
        }
    }
}
