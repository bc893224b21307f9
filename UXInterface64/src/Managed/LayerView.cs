/*
 * Managed layer panel bridge that keeps the tree of layer item view models shown by the layer
 * control. The root list is created lazily by Children, and group items hold their own child
 * lists, which CollectionForItem resolves. The OnType handlers react to change descriptions:
 * clearing empties the selection and the list, and a thumbnail size change re-announces the
 * preview properties and invalidates every root thumbnail. Dispose releases the children before
 * the base class releases the view.
 */
using System;
using System.Collections.ObjectModel;
using Cyrofen.Painter.DataBinding.Layers;
using Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    public class LayerView : LayerViewBase, ILayerViewBridge
    {
        public unsafe LayerView(Unmanaged.LayerView* pUnmanagedLayerView) : base(pUnmanagedLayerView)
        {
        }

        /// <summary>
        /// Does nothing unless the child list has been created. In that case it disposes the
        /// managed control, empties the list and drops it, so a later read of Children starts a
        /// fresh list.
        /// </summary>
        private void ReleaseChildren()
        {
            if (_children != null)
            {
                IDisposable view = mrefManagedObject;
                if (view != null)
                {
                    view.Dispose();
                }
                _children.Clear();
                _children = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The finally block makes sure the base view is still released if releasing
                    // the children throws.
                    ReleaseChildren();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        public override void create()
        {
            base.create();
            mrefManagedObject.DataContext = this;
        }

        protected unsafe void OnTypeClear(IChangeDescription* changeDescription)
        {
            // The selection is cleared before the items are removed, so it never refers to items
            // that are gone.
            mrefManagedObject.ClearSelection();
            Children.Clear();
        }

        protected unsafe void OnTypeMajorChange(IChangeDescription* changeDescription)
        {
        }

        protected unsafe void OnTypeThumbnailSizeChanged(IChangeDescription* changeDescription)
        {
            OnPropertyChanged("LayerPreviewEnabled");
            OnPropertyChanged("LayerPreviewSize");
            // Only root-level items are visited here, not the items inside groups.
            foreach (var layerItemViewModel in Children)
            {
                layerItemViewModel.InvalidateLayerMaskThumbnail();
                layerItemViewModel.InvalidateThumbnail();
            }
        }

        /// <summary>
        /// Picks the list that holds an item. A null item, or one without a GroupViewModel parent,
        /// maps to the root Children. An item whose parent is a GroupViewModel maps to that group's
        /// Children.
        /// </summary>
        protected ObservableCollection<LayerViewItemViewModel> CollectionForItem(LayerViewItemViewModel itemModel)
        {
            ObservableCollection<LayerViewItemViewModel> collection = Children;

            if (null != itemModel && null != itemModel.Parent)
            {
                var groupViewModel = itemModel.Parent as GroupViewModel;
                if (null != groupViewModel)
                {
                    collection = groupViewModel.Children;
                }
            }

            return collection;
        }

        /// <summary>
        /// Created on first read, so it never returns null, even after Dispose has set the field to
        /// null.
        /// </summary>
        public virtual LayerViewCollection Children
        {
            get
            {
                if (null == _children)
                {
                    _children = new LayerViewCollection();
                }

                return _children;
            }
        }

        protected LayerViewCollection _children;
        protected bool _canUpdateSelection;
    }
}
