/*
 * Event handlers and helpers that pass WPF input and selection changes from managed controls into
 * their native objects, and fetch native pixel data and values for display.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    //////////////////////////////////////////////////////// RECENT ITEM VIEW ////////////////////////////////////////////////////////
    public partial class RecentItemView
    {
        /// <summary>
        /// Wraps native BGRA pixels in a bitmap at 96 DPI; a 10 by 5 image gives a stride of 40
        /// bytes and a buffer size of 200 bytes, and a null pixel pointer returns null instead of
        /// an image.
        /// </summary>
        public virtual unsafe ImageSource GetPrimaryImage(IntPtr itemID)
        {
            int width, height;
            byte* pixels = mpUnmanagedObject->getPrimaryImage(itemID, &width, &height);
            if (pixels == null)
                return null;

            return BitmapSource.Create(width, height, 96.0, 96.0, PixelFormats.Bgra32, null, (IntPtr)pixels, width * height * 4, width * 4);
        }
    }

    //////////////////////////////////////////////////////// RADIO BUTTON ////////////////////////////////////////////////////////
    public partial class RadioButton
    {
        private unsafe void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            mpUnmanagedObject->setChecked(true);
        }
    }

    //////////////////////////////////////////////////////// BRUSH DAB PREVIEW ////////////////////////////////////////////////////////
    public partial class BrushDabPreview
    {
        private void BrushDabPreview_Loaded(object sender, RoutedEventArgs e)
        {
            mrefManagedObject.Source = MixerContent;
        }

        private unsafe void BrushDabPreview_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The position is relative to the preview element itself, in WPF device-independent
            // units, before it is handed to the native object.
            Point position = e.GetPosition(mrefManagedObject);
            mpUnmanagedObject->onMouseDown(position.X, position.Y);
        }
    }

    //////////////////////////////////////////////////////// TAB GROUP CONTROL ////////////////////////////////////////////////////////
    public partial class TabGroupControl
    {
        private unsafe void OnTabItemSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forwards the tab control's new index to the native object, including -1 when nothing
            // is selected.
            mpUnmanagedObject->setSelectedIndex(mrefManagedObject.SelectedIndex);
        }

        private unsafe double getCornerRadius()
        {
            return mpUnmanagedObject->get_cornerRadius();
        }
    }
}
