/*
 * List controls that pair WPF ListBox behavior with bridge callbacks. LibraryView and
 * RecentItemView report user selection changes to their bridges, using a flag so selections set
 * from code are not echoed back. LibraryView also reports double-clicks and Ctrl+clicks on items.
 * Each list binds ItemsSource to a property of its DataContext, and the image lists render each
 * item through a template showing its Image property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    public class LibraryView : ListBox
    {
        private readonly IFrameworkObjectBridge mBridge;
        /// <summary>
        /// True only while code changes the selection, so OnSelectionChanged knows not to report it
        /// to the bridge.
        /// </summary>
        private bool mUpdatingSelection;

        public LibraryView(IFrameworkObjectBridge bridge)
        {
            mBridge = bridge;
            // The binding has no Source, so it resolves "Items" against the control's DataContext.
            SetBinding(ItemsSourceProperty, new Binding("Items"));
        }

        public void updateSelection()
        {
            mUpdatingSelection = true;
            // Pulls the selected index from the bridge into the list; the flag keeps this from
            // calling notifySelectionChanged back.
            SelectedIndex = ((ILibraryViewBridge)mBridge).SelectedIndex;
            mUpdatingSelection = false;
        }

        public void removeSelection()
        {
            mUpdatingSelection = true;
            UnselectAll();
            mUpdatingSelection = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!mUpdatingSelection)
            {
                ((ILibraryViewBridge)mBridge).notifySelectionChanged(SelectedIndex, true);
            }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // A double-click outside any item gives -1 and is ignored.
            int index = IndexAt(e.OriginalSource);
            if (index >= 0)
            {
                ((ILibraryViewBridge)mBridge).notifyDoubleClick(index);
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // Only Ctrl+clicks are offered to the bridge, and the event is marked handled only
            // when the bridge returns true, which keeps ListBox from selecting the item.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                int index = IndexAt(e.OriginalSource);
                if (index >= 0 && ((ILibraryViewBridge)mBridge).notifyCommandClick(index))
                {
                    e.Handled = true;
                }
            }
        }

        private int IndexAt(object source)
        {
            // ContainerFromElement walks up from the clicked element to the item container holding
            // it, or returns null when the click fell outside all items.
            DependencyObject container = ContainerFromElement((DependencyObject)source);
            return container != null ? ItemContainerGenerator.IndexFromContainer(container) : -1;
        }
    }

    public class RecentItemView : ListBox, IDisposable
    {
        private IFrameworkObjectBridge mBridge;
        private bool mUpdatingSelection;

        public RecentItemView(IFrameworkObjectBridge bridge)
        {
            mBridge = bridge;
            SetBinding(ItemsSourceProperty, new Binding("Items"));
        }

        public void SetSelectedIndex(int index)
        {
            mUpdatingSelection = true;
            SelectedIndex = index;
            mUpdatingSelection = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // After Dispose the bridge is null, so selection changes are no longer reported.
            if (mBridge != null && !mUpdatingSelection)
            {
                ((IRecentItemViewBridge)mBridge).notifySelectionChanged(SelectedIndex, true);
            }
        }

        public void Dispose()
        {
            mBridge = null;
            DataContext = null;
        }
    }

    public class ImageListView : ListBox
    {
        public ImageListView(IFrameworkObjectBridge bridge)
        {
            SetBinding(ItemsSourceProperty, new Binding("Items"));
            ItemTemplate = ImageTemplate.Create();
        }

        public void SetSelectedIndex(int index)
        {
            SelectedIndex = index;
        }
    }

    public class ChannelView : ListBox
    {
        public ChannelView(IFrameworkObjectBridge bridge)
        {
            SetBinding(ItemsSourceProperty, new Binding("Items"));
            ItemTemplate = ImageTemplate.Create();
        }

        public void SetSelectedIndex(int index)
        {
            SelectedIndex = index;
        }

        public void updateVisibility()
        {
            // Refreshes the items view so the list is regenerated from the current data.
            Items.Refresh();
        }
    }

    internal static class ImageTemplate
    {
        public static DataTemplate Create()
        {
            FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
            // Each generated Image binds its Source to the item's "Image" property.
            image.SetBinding(Image.SourceProperty, new Binding("Image"));
            return new DataTemplate { VisualTree = image };
        }
    }

    public class LayerView : ListBox, IDisposable
    {
        public LayerView(IFrameworkObjectBridge bridge)
        {
            // Expects a DataContext with a Children collection, such as GroupViewModel.
            SetBinding(ItemsSourceProperty, new Binding("Children"));
        }

        public void ClearSelection()
        {
            UnselectAll();
        }

        public void Dispose()
        {
            DataContext = null;
        }
    }
}
