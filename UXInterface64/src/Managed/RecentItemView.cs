/*
 * Connects a native recent-items view to a WPF control and serves as that control's data source.
 * The base constructor builds the control. create() then makes this object the control's
 * DataContext, so bindings read Items and the other properties from here. Selection changes go
 * back to native code through NativeMethods. Most other members return fixed defaults or do
 * nothing, and derived classes can override them. The item collection belongs to this object and
 * is dropped on disposal before the base teardown runs.
 */
using System;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Runtime.ExceptionServices;

using Cyrofen.Painter.Framework.Win.Unmanaged;
using Cyrofen.Painter.Framework.Win.Assembly;
using Cyrofen.Painter.Framework;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    public partial class RecentItemView : RecentItemViewBase, IRecentItemViewBridge
    {
        /// <summary>
        /// Backing store for Items. It is null after disposal or after ReleaseItems.
        /// </summary>
        protected ObservableCollection<Cyrofen.Painter.Framework.Win.Assembly.LibraryItem> _items;

        public unsafe RecentItemView(Unmanaged.RecentItemView* pUnmanagedLibraryView) :
            base(pUnmanagedLibraryView)
        {
            // Stays false until the try body completes, so the finally block can tell a thrown
            // exception from a normal exit.
            bool createSucceeded = false;
            try
            {
                _items = new ObservableCollection<Assembly.LibraryItem>();

                createSucceeded = true;
            }
            finally
            {
                // If creating the collection threw, Dispose() tears down what the base constructor
                // already built, including the WPF control, before the exception leaves the
                // constructor.
                if (!createSucceeded)
                    Dispose();
            }
        }

        private void ReleaseItems() 
        {
            if (_items != null)
            {
                // Only the reference is dropped. The collection is not cleared and no Items
                // notification is raised.
                _items = null;
            }
        }

        public override void create()
        {
            base.create();
            // Runs after base.create(), so bindings on the control resolve against this object's
            // properties such as Items and Caption.
            mrefManagedObject.DataContext = this;
        }
        public virtual void updateCaption()
        {
            // Nothing is stored; raising the notification is enough to make bound listeners read
            // Caption again.
            OnPropertyChanged("Caption");
        }

        public virtual ObservableCollection<Cyrofen.Painter.Framework.Win.Assembly.LibraryItem> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;

                // Replacing the whole collection needs this notification, because adds and removes
                // inside one collection are reported by ObservableCollection itself.
                OnPropertyChanged("Items");
            }
        }

        public virtual bool DisplayAsList
        {
            get
            {
                // Always false, and the setter throws the assigned value away.
                return false;
            }
            set
            {

            }
        }

        public virtual bool ForceReselect
        {
            get
            {
                return false;
            }
        }
        public virtual bool HoverFeedback
        {
            get
            {
                return false;
            }
        }


        public virtual int SelectedIndex
        {
            get
            {
                // Always -1, the value WPF selectors use for no selection.
                return -1;
            }
        }
        public virtual unsafe void notifySelectionChanged( int inIndex, bool fireEvent )
        {
            // Reinterprets the stored pointer as the Framework.RecentItemView type the native
            // entry point expects and passes the index and fireEvent through unchanged. After
            // disposal the pointer is null.
            NativeMethods.RecentItemViewNotifySelectionChanged((Cyrofen.Painter.Framework.RecentItemView*)mpUnmanagedObject, inIndex, fireEvent);
        }

        public virtual void notifyDoubleClick( int inIndex )
        {
        }

        public virtual bool notifyCommandClick(int inIndex)
        {
            return false;
        }

        public virtual string getLibraryItemUniqueId(IntPtr itemID)
        {
            return "";
        }

        public virtual bool moveLibraryItem(string source, string dropOnto)
        {
            return false;
        }

        public virtual bool copyLibraryItem(string source, string dropOnto)
        {
            return false;
        }

        public virtual bool brushVariantCanBeMovedToCategory( string srcVariantKey, string dstCategoryKey )
        {
            return false;
        }

        public virtual bool moveBrushVariant( string srcVariantKey, string dstCategoryKey )
        {
            return false;
        }

        public virtual bool copyBrushVariant(string srcVariantKey, string dstCategoryKey)
        {
            return false;
        }

        public virtual void onItemHover(IntPtr itemID)
        {
        }

        public virtual void SetItemVisibility(IntPtr itemID, System.Windows.Visibility visibility)
        {
            if (!itemID.Equals(IntPtr.Zero))
            {
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        
        public virtual bool SupportsCopy
        {
            get
            {
                return false;
            }
        }
        public virtual bool SupportsCustomPalettes
        {
            get
            {
                // The only capability flag here that returns true.
                return true;
            }
        }
        public virtual string LibraryName
        {
            get
            {
                return null;
            }
        }

        public virtual void SetItemName(IntPtr itemID, string newName)
        {
        }
        
        public virtual System.Windows.Media.ImageSource GetImage(IntPtr itemID)
        {
            // Forwards the same id to GetPrimaryImage, so overriding either method changes the
            // result.
            return GetPrimaryImage(itemID);
        }
        public virtual void DragOutSelectedItems(string inUniqueID, System.Windows.Point inScreenLocation)
        {
        }

        /// <summary>
        /// The attribute lets corrupted-state exceptions, such as access violations from native
        /// code, take part in this method's exception handling.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing) {
            // Only explicit disposal drops the collection. The finally block makes sure base
            // teardown still runs if that step throws.
            if (disposing) {
                try {
                    if (_items != null)
                    {
                        _items = null;
                    }
                }
                finally { base.Dispose(true); }
            }
            else { base.Dispose(false); }
        }
    }
}
