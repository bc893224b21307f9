/*
 * Connects a native channel view to its managed control and holds the channel items that the
 * control shows. The constructor wraps the native pointer through the base class and starts an
 * empty item list. create makes this object the control's data context. The update methods push
 * selection, icon and visibility changes onto the control or its items.
 */
using System.Collections.ObjectModel;
using Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    public partial class ChannelView : ChannelViewBase, IChannelViewBridge
    {
        public unsafe ChannelView(Unmanaged.ChannelView* pUnmanagedChannelView) : base(pUnmanagedChannelView)
        {
            // Starts empty so that Items and updateIcon have a list to work on before any list is
            // assigned.
            _items = new ObservableCollection<ChannelItemViewModel>();
        }

        public override void create()
        {
            base.create();
            // Bindings in the control then resolve against this object, including Items and its
            // change notification.
            mrefManagedObject.DataContext = this;
        }

        public virtual ObservableCollection<ChannelItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                // The notification lets the bound control pick up the whole new collection,
                // because replacing the reference raises no collection events.
                OnPropertyChanged("Items");
            }
        }

        public virtual void updateSelection()
        {
            mrefManagedObject.SetSelectedIndex(SelectedIndex);
        }

        public virtual void updateIcon()
        {
            // After Dispose _items is null, so calling this method then throws.
            foreach (ChannelItemViewModel channelItemViewModel in _items)
                channelItemViewModel.Image = null;
        }

        public virtual void updateVisibility()
        {
            mrefManagedObject.updateVisibility();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The list is dropped before the base class releases its own resources.
                _items = null;
            }

            base.Dispose(disposing);
        }

        protected ObservableCollection<ChannelItemViewModel> _items;
    }
}
