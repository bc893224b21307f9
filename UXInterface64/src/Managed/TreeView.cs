/*
 * Adds calls specific to the tree view to the base bridge. Filling and selection queries go to the
 * WPF control, and disposal always ends in base teardown.
 */
using System.Windows.Threading;
using System.Runtime.ExceptionServices;

using Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed 
{
    public class TreeView : TreeViewBase, ITreeViewBridge 
    {
		public unsafe TreeView( Cyrofen.Painter.Framework.Win.Unmanaged.TreeView* pUnmanagedObject ) : base (pUnmanagedObject)
		{
		}

		private void DestroyTreeView() 
		{
		}
        
        //--------------------------------------------------------------------------------------
        // ITreeViewBridge
        // Implementation of the ITreeViewBridge
        //--------------------------------------------------------------------------------------
        public void fillList() 
        {  
                mrefManagedObject.fillList();
        }
        public short getSelectedItem()
        {
           // The result is narrowed to short. In an unchecked context a value of 40000 comes back
           // as -25536.
           return (short)mrefManagedObject.getSelectedItem();
        } 

        /// <summary>
        /// The attribute lets corrupted-state exceptions from native code pass through this
        /// method's handling.
        /// </summary>
        [HandleProcessCorruptedStateExceptions] 
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The finally block runs base teardown even if the cleanup for the tree view
                // throws.
                try { DestroyTreeView(); }
                finally { base.Dispose(true); }
            }
            else { base.Dispose(false); }
        }
    }
}
