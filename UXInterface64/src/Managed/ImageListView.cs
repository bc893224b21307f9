/*
 * Connects a native image list view to its managed control and holds the image items that the
 * control shows. The constructor wraps the native pointer through the base class and starts an
 * empty item list. create makes this object the control's data context. The update methods push
 * selection changes to the control or clear the image on every item.
 */
using System.Collections.ObjectModel;
using Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    public partial class ImageListView : ImageListViewBase, IImageListViewBridge
    {
        protected ObservableCollection<ImageListItemViewModel> _items;
        private bool _skipSelectionChange;

        public unsafe ImageListView(Unmanaged.ImageListView* pUnmanagedImageListView) : base(pUnmanagedImageListView)
        {
            // Starts empty so that Items and updateIcon work before any list is assigned.
            _items = new ObservableCollection<ImageListItemViewModel>();
        }

        public override void create()
        {
            base.create();
            // From here on, bindings in the control such as Items resolve against this object.
            mrefManagedObject.DataContext = this;
        }

        public virtual ObservableCollection<ImageListItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                // Replacing the collection raises no collection events, so the property
                // notification tells the binding to switch lists.
                OnPropertyChanged("Items");
            }
        }

        public virtual void updateSelection()
        {
            mrefManagedObject.SetSelectedIndex(SelectedIndex);
        }

        public virtual void updateIcon()
        {
            // With an empty list this does nothing, and after Dispose it throws because _items is
            // null.
            foreach (ImageListItemViewModel itemViewModel in _items)
            {
                itemViewModel.Image = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _items = null;
            }

            base.Dispose(disposing);
        }
    }
}
