/*
 * Types that the views show or bind to: two option enums, a tooltip that pairs an image with text,
 * an empty library item, and view models for image-list and channel items that each hold one
 * image. Each view model raises PropertyChanged named "Image" from its setter, so a WPF binding to
 * Image re-reads the property when the image is replaced.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    public enum ImageScaleOptions
    {
        Unspecified,
        Stretch,
        Fit
    }

    public enum ThumbOrientation
    {
        None,
        TopOrLeft,
        BottomOrRight,
        VTopOrLeft,
        VBottomOrRight
    }

    public class GraphicalToolTip
    {
        public ImageSource ToolTipImageSource { get; set; }

        public string ToolTipText { get; set; }
    }

    public class LibraryItem
    {
    }

    public class ImageListItemViewModel : INotifyPropertyChanged
    {
        private ImageSource mImage;

        public event PropertyChangedEventHandler PropertyChanged;

        public ImageSource Image
        {
            get { return mImage; }
            set
            {
                // Raises the event on every assignment, even when the same image or null is set
                // again, so a bound view re-reads the property each time.
                mImage = value;
                OnPropertyChanged("Image");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ChannelItemViewModel : INotifyPropertyChanged
    {
        private ImageSource mImage;

        public event PropertyChangedEventHandler PropertyChanged;

        public ImageSource Image
        {
            get { return mImage; }
            set
            {
                mImage = value;
                OnPropertyChanged("Image");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
