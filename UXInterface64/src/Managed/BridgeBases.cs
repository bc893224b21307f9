/*
 * Gives many bridge classes the same two steps. create applies the stored position and size to the
 * managed view through moveAndSize. CleanupVisualTree detaches that view from its parent panel
 * through a shared helper. Callers set X, Y, FrameworkWidth and FrameworkHeight before create,
 * because create reads them at that moment. SelectorWrapper also turns a native trait color into a
 * WPF color, and ImageListViewBase reads its selection index from the native object on each
 * access.
 */
using System.Windows;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    /// <summary>
    /// Shared by every bridge's CleanupVisualTree so the detach logic lives in one place.
    /// </summary>
    internal static class VisualTreeCleanup
    {
        internal static void removeFromPanel(UIElement inView)
        {
            // Only a direct visual parent that is a Panel is handled; if the parent is null or
            // another kind of element, the view is left where it is and no error is raised.
            System.Windows.Controls.Panel panel = VisualTreeHelper.GetParent(inView) as System.Windows.Controls.Panel;
            if (panel != null)
                panel.Children.Remove(inView);
        }
    }

    public partial class SliderBase
    {
        /// <summary>
        /// Reads the stored X, Y, FrameworkWidth and FrameworkHeight at call time, so values set
        /// afterwards only take effect on a later moveAndSize call.
        /// </summary>
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        /// <summary>
        /// Removes the view from its panel so it stops rendering and is no longer held by the
        /// panel's children collection.
        /// </summary>
        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class PanelTabControlBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class StaticImageBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class SearchBoxWrapper
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class SelectorWrapper
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }

        /// <summary>
        /// Asks the native object for the color of one trait and converts the packed 32-bit value,
        /// with alpha in the top byte, into a WPF Color.
        /// </summary>
        protected unsafe Color getColorFromTraits(uint fallbackArgb, Cyrofen.Painter.Utility.IDrawingTraits.Trait inTrait)
        {
            uint argb;
            // When the native lookup returns false, argb is not used as filled in; the caller's
            // fallback value replaces it.
            if (!mpUnmanagedObject->getTraitColor(inTrait, &argb))
                argb = fallbackArgb;

            // Each shift moves one channel into the low byte and the byte cast drops the rest; for
            // example 0x80FF4020 gives alpha 0x80, red 0xFF, green 0x40, blue 0x20.
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }

    public partial class SimpleButtonWrapper
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class ImageListViewBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }

        /// <summary>
        /// Not cached: each read calls into the native object, so the value follows the native
        /// selection.
        /// </summary>
        public virtual unsafe int SelectedIndex
        {
            get { return mpUnmanagedObject->get_selectedIndex(); }
        }
    }

    public partial class LayerViewBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class LibraryCollectionViewBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class RecentItemViewBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class TreeViewBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class WebViewBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class WindControlBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class FrameworkObjectBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class ActiveImageBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }

    public partial class BrushDabPreviewBase
    {
        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }
    }
}
