/*
 * Pairs a native layer view pointer with a managed layer control it creates, and forwards layout
 * calls and property-change notices to that control. Its property setters keep no value of their
 * own: each only raises PropertyChanged with its name. decodeTooltip turns a raw tooltip string
 * into plain text or an image tooltip. Disposal runs visual-tree cleanup, clears the native
 * pointer, then disposes and drops the control. After disposal the implicit conversion yields null
 * and moveAndSize throws.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    public partial class LayerViewBase : IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable
    {
        protected string _tooltipStrCached;
        protected object _tooltipInflated;
        /// <summary>
        /// The pointer set by the constructor. It is exposed only through the implicit conversion
        /// and nulled on release.
        /// </summary>
        protected unsafe Unmanaged.LayerView* mpUnmanagedObject;
        protected Assembly.LayerView mrefManagedObject;

        public unsafe LayerViewBase(Unmanaged.LayerView* pUnmanagedFrameworkObject)
        {
            mpUnmanagedObject = pUnmanagedFrameworkObject;
            // The control is given this object so it can reach the bridge.
            mrefManagedObject = new Assembly.LayerView(this);
        }

        /// <summary>
        /// Order matters here: the visual tree is cleaned while the control is still held, then the
        /// native link is cut, then the control is disposed and released.
        /// </summary>
        private unsafe void ReleaseView()
        {
            CleanupVisualTree();
            mpUnmanagedObject = null;
            // The control converts to IDisposable directly, so the null check only guards against
            // release having already happened.
            IDisposable disposable = mrefManagedObject;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            mrefManagedObject = null;
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;

        public virtual IChildControlHost ChildControlHost { get; }

        public virtual UIElement View
        {
            get { return mrefManagedObject; }
        }

        public virtual long X { get; set; }

        public virtual long Y { get; set; }

        public virtual long FrameworkWidth { get; set; }

        public virtual long FrameworkHeight { get; set; }

        public virtual string Caption
        {
            set { OnPropertyChanged("Caption"); }
        }

        /// <summary>
        /// Precondition: tooltipStr is non-null. Without the prefix the input comes back as is.
        /// With the prefix and no text, the result is null.
        /// </summary>
        protected object decodeTooltip(string tooltipStr)
        {
            const string extendedPrefix = "ExtendedTooltipStyle:";
            object tooltip = null;

            if (tooltipStr.StartsWith(extendedPrefix))
            {
                // Splitting "ExtendedTooltipStyle:{icon.png}{Save}" on braces and NUL, with empty
                // pieces removed, gives three parts. The second part, "icon.png", is the path and
                // the third, "Save", is the text.
                string[] parts = tooltipStr.Split(new[] { '{', '}', '\0' }, StringSplitOptions.RemoveEmptyEntries);
                string imagePath = parts.Length > 1 ? parts[1] : string.Empty;
                string text = parts.Length > 2 ? parts[2] : string.Empty;

                // A missing file with non-empty text still yields a text-only tooltip through the
                // next branch.
                if (File.Exists(imagePath) && text.Length > 0)
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    // GetFullPath resolves a relative path against the current directory, giving
                    // the absolute form the Uri needs.
                    image.UriSource = new Uri(Path.GetFullPath(imagePath));
                    image.EndInit();

                    GraphicalToolTip graphicalToolTip = new GraphicalToolTip();
                    graphicalToolTip.ToolTipImageSource = image;
                    graphicalToolTip.ToolTipText = text;
                    tooltip = graphicalToolTip;
                }
                else if (text.Length > 0)
                {
                    tooltip = text;
                }
            }
            else
            {
                tooltip = tooltipStr;
            }

            return tooltip;
        }

        /// <summary>
        /// Nothing is stored; the setter only raises a change notice under this property's name.
        /// </summary>
        public virtual object ToolTip
        {
            set { OnPropertyChanged("ToolTip"); }
        }

        public virtual bool Enabled
        {
            set { OnPropertyChanged("Enabled"); }
        }

        public virtual bool Visible
        {
            set { OnPropertyChanged("Visible"); }
        }

        public virtual TextAlignment TextAlignment
        {
            set { OnPropertyChanged("TextAlignment"); }
        }

        public virtual TextTrimming TextTrimming
        {
            set { OnPropertyChanged("TextTrimming"); }
        }

        public virtual TextWrapping TextWrapping
        {
            set { OnPropertyChanged("TextWrapping"); }
        }

        public virtual float FontSize
        {
            set { OnPropertyChanged("FontSize"); }
        }

        public virtual UIElement getElement()
        {
            return mrefManagedObject;
        }

        public virtual void moveAndSize(long inX, long inY, long inWidth, long inHeight)
        {
            mrefManagedObject.moveAndSize(inX, inY, inWidth, inHeight);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy means the handler that is checked for null is the same one that is
            // invoked.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Yields null once the view has been released, and throws if the argument is null.
        /// </summary>
        public static unsafe implicit operator Unmanaged.LayerView*(LayerViewBase view)
        {
            return view.mpUnmanagedObject;
        }

        /// <summary>
        /// A finalizer-style call with false releases nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseView();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
