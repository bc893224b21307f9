/*
 * Wraps a native tab group control for WPF. It keeps the native pointer, builds a PanelTabControl
 * view in its constructor with itself as the argument, and exposes that view through View and
 * getElement. Position and size are plain stored values, while the caption, tooltip, enable,
 * visibility and text setters only raise PropertyChanged. TabGroupControl derives from it and
 * reads colours and height through the same pointer. Disposing with true runs visual tree cleanup,
 * disposes the view if it can, and clears both references.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;

using pwmu = Cyrofen.Painter.Framework.Win.Unmanaged;
using pwma = Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    //////////////////////////////////////////////////////// PANEL TAB CONTROL BASE ////////////////////////////////////////////////////////
    public partial class PanelTabControlBase : pwma.IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable
    {
        /// <summary>
        /// The empty delegate lets OnPropertyChanged fire the event without a null check.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged = delegate { };
        protected string _tooltipStrCached = null;
        protected object _tooltipInflated = null;
        /// <summary>
        /// Typed as the native tab group, so the derived TabGroupControl can read tab colours and
        /// height through it. It is cleared on release.
        /// </summary>
        protected unsafe pwmu.TabGroupControl* mpUnmanagedObject = null;
        protected pwma.CustomControls.PanelTabControl mrefManagedObject = null;
        public unsafe PanelTabControlBase(pwmu.TabGroupControl* pUnmanagedFrameworkObject)
        {
            mpUnmanagedObject = pUnmanagedFrameworkObject;

            mrefManagedObject = null;

            // Built after the pointer is set, with this bridge passed in.
            mrefManagedObject = new pwma.CustomControls.PanelTabControl(this);
        }

        private unsafe void ReleaseManagedObject()
        {
            // Cleanup happens before the references are cleared, while the view and pointer can
            // still be reached.
            CleanupVisualTree();

            mpUnmanagedObject = null;
            IDisposable dispose = mrefManagedObject as IDisposable;
            if (dispose != null)
                dispose.Dispose();

            mrefManagedObject = null;
        }

        // Properties
        public virtual IChildControlHost ChildControlHost
        {
            // TabGroupControl overrides this to return itself.
            get { return null; }
        }

        public virtual UIElement View
        {
            get { return this.mrefManagedObject; }
        }

        /// <summary>
        /// X, Y and the framework sizes are only stored; setting them does not move the view, which
        /// is what moveAndSize does.
        /// </summary>
        public virtual long X
        {
            get;
            set;
        }

        public virtual long Y
        {
            get;
            set;
        }

        public virtual long FrameworkWidth
        {
            get;
            set;
        }

        public virtual long FrameworkHeight
        {
            get;
            set;
        }

        public virtual string Caption
        {
            set
            {
                // No value is kept; only the change notification is raised.
                this.OnPropertyChanged("Caption");
            }
        }
        protected object decodeTooltip(string tooltipStr)
        {
            object tooltip = null;

            string prefix = "ExtendedTooltipStyle:";
            // Without the prefix, the string is the tooltip itself. With it, the pieces between
            // braces give an image path and a text, and the result is a GraphicalToolTip, the bare
            // text, or null when the text piece is missing. For example,
            // "ExtendedTooltipStyle:{a.png}" has no text piece, so null is returned even if a.png
            // exists.
            if (tooltipStr.StartsWith(prefix))
            {
                char[] delimiters = { '{', '}', '\0' };
                string[] parts = tooltipStr.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                string imagePath = parts.Length > 1 ? parts[1] : string.Empty;
                string displayText = parts.Length > 2 ? parts[2] : string.Empty;

                if (File.Exists(imagePath) && displayText.Length > 0)
                {
                    BitmapImage bm = new BitmapImage();
                    bm.BeginInit();
                    bm.UriSource = new Uri(Path.GetFullPath(imagePath));
                    bm.EndInit();

                    pwma.GraphicalToolTip toolTip = new pwma.GraphicalToolTip();
                    toolTip.ToolTipImageSource = bm;
                    toolTip.ToolTipText = displayText;
                    tooltip = toolTip;
                }
                else if (displayText.Length > 0)
                {
                    tooltip = displayText;
                }
            }
            else
            {
                tooltip = tooltipStr;
            }

            return tooltip;
        }
        public virtual object ToolTip
        {
            set
            {
                this.OnPropertyChanged("ToolTip");
            }
        }

        public virtual bool Enabled
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.OnPropertyChanged("Enabled");
            }
        }

        public virtual bool Visible
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.OnPropertyChanged("Visible");
            }
        }

        public virtual TextAlignment TextAlignment
        {
            set
            {
                this.OnPropertyChanged("TextAlignment");
            }
        }

        public virtual TextTrimming TextTrimming
        {
            set
            {
                this.OnPropertyChanged("TextTrimming");
            }
        }

        public virtual TextWrapping TextWrapping
        {
            set
            {
                this.OnPropertyChanged("TextWrapping");
            }
        }

        public virtual float FontSize
        {
            set
            {
                this.OnPropertyChanged("FontSize");
            }
        }

        // Methods
        public virtual UIElement getElement()
        { return this.mrefManagedObject; }

        public virtual void moveAndSize(long inX, long inY, long inWidth, long inHeight)
        { this.mrefManagedObject.moveAndSize(inX, inY, inWidth, inHeight); }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Hands the wrapped native pointer back to callers; it is null after disposal.
        /// </summary>
        public unsafe pwmu.TabGroupControl* op_Implicit()
        {
            return mpUnmanagedObject;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            // Only the disposing path calls the release; Dispose(false) leaves the pointer and the
            // view as they are.
            if (disposing)                ReleaseManagedObject();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
