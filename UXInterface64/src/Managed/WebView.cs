/*
 * Adds update() to the web-view bridge, forwarding it to the WPF control, and chains disposal to
 * base teardown.
 */
using System.Windows.Threading;
using System.Runtime.ExceptionServices;

using Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed 
{
    public class WebView : WebViewBase
    {
		public unsafe WebView( Cyrofen.Painter.Framework.Win.Unmanaged.WebView* unmanagedObject ) : base (unmanagedObject)
		{
		}

		private void DestroyWebView() 
		{
		}

        public void update()
        {
            // Throws NullReferenceException once the object is disposed.
            mrefManagedObject.update();
        }

        [HandleProcessCorruptedStateExceptions] 
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Base teardown in the finally still runs if DestroyWebView throws.
                try { DestroyWebView(); }
                finally { base.Dispose(true); }
            }
            else { base.Dispose(false); }
        }
    }
}
