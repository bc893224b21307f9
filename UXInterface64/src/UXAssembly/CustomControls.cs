/*
 * Two small WPF controls: an Image that decodes encoded image bytes from native memory, and a
 * TabControl whose tabs come from its bridge.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Cyrofen.Painter.Framework.Win.Assembly.CustomControls
{
    public class Selector : Image, IDisposable
    {
        public Selector(IFrameworkObjectBridge bridge)
        {
        }

        public unsafe void SetImage(byte* mem, int size)
        {
            using (UnmanagedMemoryStream stream = new UnmanagedMemoryStream(mem, size))
            {
                // OnLoad decodes the whole image during creation, so the using block can close the
                // stream without losing the picture.
                Source = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
        }

        public void Dispose()
        {
            Source = null;
        }
    }

    public class PanelTabControl : TabControl
    {
        public PanelTabControl(IFrameworkObjectBridge bridge)
        {
            SetBinding(ItemsSourceProperty, new Binding("TabItems") { Source = bridge });
            ContentTemplate = ViewTemplate.Create();
        }
    }
}
