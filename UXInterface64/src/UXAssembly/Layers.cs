/*
 * View models for a layer tree: an item that raises change notifications for its parent and
 * thumbnails, a group that lazily owns an observable child collection, and the collection type
 * itself.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Cyrofen.Painter.DataBinding.Layers
{
    public class LayerViewItemViewModel : INotifyPropertyChanged
    {
        private LayerViewItemViewModel mParent;

        public event PropertyChangedEventHandler PropertyChanged;

        public LayerViewItemViewModel Parent
        {
            get { return mParent; }
            set
            {
                // No equality check: assigning the same parent still raises a change.
                mParent = value;
                OnPropertyChanged("Parent");
            }
        }

        /// <summary>
        /// Changes no data; raising a change for "Thumbnail" makes bindings on that name read it
        /// again.
        /// </summary>
        public void InvalidateThumbnail()
        {
            OnPropertyChanged("Thumbnail");
        }

        public void InvalidateLayerMaskThumbnail()
        {
            OnPropertyChanged("LayerMaskThumbnail");
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class GroupViewModel : LayerViewItemViewModel
    {
        private LayerViewCollection mChildren;

        public LayerViewCollection Children
        {
            get
            {
                // Created on first read, so Children never returns null.
                if (mChildren == null)
                {
                    mChildren = new LayerViewCollection();
                }
                return mChildren;
            }
        }
    }

    public class LayerViewCollection : ObservableCollection<LayerViewItemViewModel>
    {
    }
}
