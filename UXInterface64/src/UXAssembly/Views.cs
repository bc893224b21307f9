/*
 * WPF controls built around an IFrameworkObjectBridge passed to each constructor, which they show
 * through data binding or call back into. Some keep the bridge and attach it as DataContext or as
 * an explicit binding source, either in the constructor or in a later initializeControl call that
 * must run before their bindings see it. The slider also sends each new value back through
 * ISliderBridge. Others ignore the bridge and offer helpers for screen position, redraw, list
 * refresh, or writing a raw pixel block into an image through ImageBuffer, which grows the image's
 * bitmap as needed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    public class ManagedControl : ContentControl
    {
        private readonly IFrameworkObjectBridge mBridge;

        public ManagedControl(IFrameworkObjectBridge bridge)
        {
            mBridge = bridge;
        }

        /// <summary>
        /// Until this runs, DataContext is inherited from the parent, so bindings in the content do
        /// not read the bridge before then.
        /// </summary>
        public void initializeControl()
        {
            DataContext = mBridge;
        }
    }

    public class Panel : ContentControl
    {
        private readonly IFrameworkObjectBridge mBridge;

        public Panel(IFrameworkObjectBridge bridge)
        {
            mBridge = bridge;
        }

        public void initializeControl()
        {
            SetBinding(BackgroundProperty, new Binding("BackgroundBrush") { Source = mBridge });
        }
    }

    public class Palette : ContentControl
    {
        private readonly IFrameworkObjectBridge mBridge;

        public Palette(IFrameworkObjectBridge bridge)
        {
            mBridge = bridge;
        }

        public Thickness InternalPadding
        {
            get { return Padding; }
        }

        public void initializeControl()
        {
            DataContext = mBridge;
        }
    }

    public class CustomPaletteButtonManagedBase : Button
    {
        public CustomPaletteButtonManagedBase(IFrameworkObjectBridge bridge)
        {
        }

        public void invalidate()
        {
            InvalidateVisual();
        }
    }

    public class MaskedEdit : TextBox
    {
        public MaskedEdit(IFrameworkObjectBridge bridge)
        {
            DataContext = bridge;
        }

        /// <summary>
        /// This sets a local null rather than clearing the value, so bindings that rely on
        /// DataContext stop reading the bridge, and the parent's DataContext is not inherited
        /// either.
        /// </summary>
        public void onBridgeShutDown()
        {
            DataContext = null;
        }
    }

    public class SearchBox : TextBox
    {
        public SearchBox(IFrameworkObjectBridge bridge)
        {
        }
    }

    public class RadioButton : System.Windows.Controls.RadioButton
    {
        public RadioButton(IFrameworkObjectBridge bridge)
        {
        }
    }

    public class SimpleButton : Button
    {
        public SimpleButton(IFrameworkObjectBridge bridge)
        {
        }

        /// <summary>
        /// PointToScreen throws InvalidOperationException while the button is not connected to a
        /// presentation source, for example before it is shown.
        /// </summary>
        public Point getGlobalPosition()
        {
            return PointToScreen(new Point(0, 0));
        }
    }

    public class Slider : System.Windows.Controls.Slider
    {
        private readonly IFrameworkObjectBridge mBridge;

        public Slider(IFrameworkObjectBridge bridge)
        {
            // mBridge must be set before the bindings below. A bound minimum can coerce Value (a
            // Min of 5 moves it from 0 to 5), which runs OnValueChanged and sends 5 to the bridge
            // during construction.
            mBridge = bridge;
            Bind(MinimumProperty, "Min");
            Bind(MaximumProperty, "Max");
            Bind(SmallChangeProperty, "Step");
            Bind(IsSnapToTickEnabledProperty, "IsDiscrete");
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            // The base call raises ValueChanged first. After it, every change, whether from the
            // user, from code or from coercion, goes to the bridge as a preview value; the cast
            // throws InvalidCastException if the bridge is not an ISliderBridge.
            base.OnValueChanged(oldValue, newValue);
            ((ISliderBridge)mBridge).setPreviewValue(newValue);
        }

        private void Bind(DependencyProperty property, string path)
        {
            SetBinding(property, new Binding(path) { Source = mBridge });
        }
    }

    public class StaticImage : Image
    {
        public StaticImage(IFrameworkObjectBridge bridge)
        {
        }

        public void setImageBuffer(IntPtr ptr, int x, int y, int width, int height)
        {
            ImageBuffer.Write(this, ptr, x, y, width, height);
        }
    }

    public class ActiveImage : Image
    {
        public ActiveImage(IFrameworkObjectBridge bridge)
        {
        }

        public void setImageBuffer(IntPtr ptr, int x, int y, int width, int height)
        {
            ImageBuffer.Write(this, ptr, x, y, width, height);
        }
    }

    public class DynamicImage : Image
    {
        public DynamicImage(IFrameworkObjectBridge bridge)
        {
        }

        public Point GetGlobalOrigin()
        {
            return PointToScreen(new Point(0, 0));
        }
    }

    public class TreeView : ListBox
    {
        public TreeView(IFrameworkObjectBridge bridge)
        {
        }

        public void fillList()
        {
            Items.Refresh();
        }

        public int getSelectedItem()
        {
            return SelectedIndex;
        }
    }

    public class WebView : ContentControl
    {
        private readonly WebBrowser mBrowser;

        public WebView(IFrameworkObjectBridge bridge)
        {
            mBrowser = new WebBrowser();
            Content = mBrowser;
        }

        public void update()
        {
            mBrowser.Refresh();
        }
    }

    public class WindControl : ContentControl
    {
        public WindControl(IFrameworkObjectBridge bridge)
        {
        }
    }

    public class LibraryCollectionView : ItemsControl
    {
        public LibraryCollectionView(IFrameworkObjectBridge bridge)
        {
            // Each library is shown through the ViewTemplate, which presents that item's View
            // property.
            SetBinding(ItemsSourceProperty, new Binding("Libraries") { Source = bridge });
            ItemTemplate = ViewTemplate.Create();
        }
    }

    public class App : Application
    {
    }

    public class ProgressDialog : Window
    {
    }

    internal static class ViewTemplate
    {
        public static DataTemplate Create()
        {
            // The binding has no Source, so View is read from the item that the template is
            // applied to.
            FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding("View"));
            return new DataTemplate { VisualTree = presenter };
        }
    }

    internal static class ImageBuffer
    {
        /// <summary>
        /// ptr must hold width*height Bgra32 pixels of 4 bytes each, in rows with no padding. The
        /// bitmap only grows: a non-writeable or missing source, or a block past the right or
        /// bottom edge, gets a 96-dpi replacement sized to the larger of the old extent and the
        /// block's far edge. For example, a 100x50 bitmap and a 40x20 block at (80, 40) give
        /// 120x60.
        /// </summary>
        public static void Write(Image image, IntPtr ptr, int x, int y, int width, int height)
        {
            WriteableBitmap bitmap = image.Source as WriteableBitmap;
            // Any other kind of ImageSource gives null here, so its picture is replaced and not
            // copied.
            if (bitmap == null || bitmap.PixelWidth < x + width || bitmap.PixelHeight < y + height)
            {
                int oldWidth = bitmap != null ? bitmap.PixelWidth : 0;
                int oldHeight = bitmap != null ? bitmap.PixelHeight : 0;
                WriteableBitmap grown = new WriteableBitmap(Math.Max(oldWidth, x + width), Math.Max(oldHeight, y + height), 96.0, 96.0, PixelFormats.Bgra32, null);
                if (bitmap != null)
                {
                    // The old pixels go to the new bitmap's top-left corner, and the rest of the
                    // new bitmap stays zero, which is transparent.
                    byte[] pixels = new byte[oldWidth * 4 * oldHeight];
                    bitmap.CopyPixels(pixels, oldWidth * 4, 0);
                    grown.WritePixels(new Int32Rect(0, 0, oldWidth, oldHeight), pixels, oldWidth * 4, 0);
                }
                bitmap = grown;
                image.Source = bitmap;
            }
            // The block is read as width*4*height bytes with a stride of width*4, so a 10x3 block
            // reads 120 bytes in rows of 40.
            bitmap.WritePixels(new Int32Rect(x, y, width, height), ptr, width * 4 * height, width * 4);
        }
    }
}
