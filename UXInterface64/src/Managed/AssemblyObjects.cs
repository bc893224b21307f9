/*
 * Bridges native framework controls to WPF. Each class keeps a raw pointer to its native object
 * and a WPF view that it builds in its constructor, passing itself in. Setters for caption,
 * tooltip, enabled state, visibility and text layout store nothing and only raise PropertyChanged.
 * Getters such as ScalingMode, HasBorder, TabHeight and the brush properties read through the
 * native pointer on each call. StaticImage adds image buffer and scaling access on top of
 * StaticImageBase, and TabGroupControl adds a tab collection and brushes built from native colours
 * on top of PanelTabControlBase. Once Dispose(true) has run, no member that uses the pointer or
 * the view may be called.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using pwmu = Cyrofen.Painter.Framework.Win.Unmanaged;
using pwma = Cyrofen.Painter.Framework.Win.Assembly;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    //////////////////////////////////////////////////////// STATIC IMAGE BASE ////////////////////////////////////////////////////////
    public partial class StaticImageBase : pwma.IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable
    {
        #region IFrameworkObjectBridge Members
        /// <summary>
        /// Starts with an empty delegate, so OnPropertyChanged can invoke the event without a null
        /// check, even before anyone subscribes.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged = delegate { };
        protected string _tooltipStrCached = null;
        protected object _tooltipInflated = null;
        /// <summary>
        /// Native object this bridge wraps. StaticImage reads its scaling and border settings
        /// through it, and it is set to null on release.
        /// </summary>
        protected unsafe pwmu.StaticImage* mpUnmanagedObject = null;
        /// <summary>
        /// WPF view built in the constructor. View, getElement, moveAndSize and setImageBuffer all
        /// go through it.
        /// </summary>
        protected pwma.StaticImage mrefManagedObject = null;

        public unsafe StaticImageBase(pwmu.StaticImage* pUnmanagedFrameworkObject)
        {
            mpUnmanagedObject = pUnmanagedFrameworkObject;

            mrefManagedObject = null;

            // The pointer is stored before the view is built, so the bridge is complete when the
            // view receives it.
            mrefManagedObject = new pwma.StaticImage(this);
        }

        private unsafe void ReleaseManagedObject()
        {
            // Visual tree cleanup runs first, while both the pointer and the view are still set.
            CleanupVisualTree();
            mpUnmanagedObject = null;
            // The view is disposed only if it implements IDisposable. The reference is dropped
            // either way.
            IDisposable dispose = mrefManagedObject as IDisposable;
            if (dispose != null)
                dispose.Dispose();

            mrefManagedObject = null;
        }

        public virtual IChildControlHost ChildControlHost
        {
            // A static image hosts no children. TabGroupControl overrides this to return itself.
            get { return null; }
        }

        //IManagedObject
        public virtual UIElement View
        {
            get
            {
                return this.mrefManagedObject;
            }
        }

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
            // The setter stores nothing and only raises PropertyChanged with the property's name,
            // so a listener must get the value by other means. The setters below follow the same
            // pattern.
            set { OnPropertyChanged("Caption"); }
        }

        /// <summary>
        /// Turns a tooltip string into tooltip content, and a string without the prefix comes back
        /// unchanged. tooltipStr must not be null, since StartsWith is called on it.
        /// </summary>
        protected object decodeTooltip(string tooltipStr)
        {
            object tooltip = null;

            string prefix = "ExtendedTooltipStyle:";
            if (tooltipStr.StartsWith(prefix))
            {
                char[] delimiters = { '{', '}', '\0' };
                // The string is split on braces and NUL, and empty pieces are dropped. So
                // "ExtendedTooltipStyle:{icons/tip.png}{Save file}" yields
                // ["ExtendedTooltipStyle:", "icons/tip.png", "Save file"]: index 1 is the image
                // path and index 2 the text.
                string[] parts = tooltipStr.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                string imagePath = parts.Length > 1 ? parts[1] : string.Empty;
                string displayText = parts.Length > 2 ? parts[2] : string.Empty;

                // An image is used only when the file exists and there is text. With text but no
                // file only the text is returned, and with no text the result is null. A relative
                // path is resolved against the current directory, both for the existence check and
                // for the URI.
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
            set { OnPropertyChanged("ToolTip"); }
        }

        public virtual bool Enabled
        {
            // U1 marshals the bool as a single byte across the native boundary.
            [param: MarshalAs(UnmanagedType.U1)]
            set { OnPropertyChanged("Enabled"); }
        }

        public virtual bool Visible
        {
            [param: MarshalAs(UnmanagedType.U1)]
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
        { return this.mrefManagedObject; }

        public virtual void moveAndSize(long inX, long inY, long inWidth, long inHeight)
        { this.mrefManagedObject.moveAndSize(inX, inY, inWidth, inHeight); }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raised synchronously, with this bridge as the sender.
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the wrapped native pointer, which is null after the object has been disposed.
        /// </summary>
        public unsafe pwmu.StaticImage* op_Implicit()
        {
            return mpUnmanagedObject;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            // Only the disposing path releases anything; Dispose(false) does nothing here.
            if (disposing)
            {
                ReleaseManagedObject();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    //////////////////////////////////////////////////////// STATIC IMAGE ////////////////////////////////////////////////////////
    public class StaticImage : StaticImageBase, pwma.IStaticImageBridge
    {
        public unsafe StaticImage(pwmu.StaticImage* pUnmanagedObject)
            : base(pUnmanagedObject)
        {
        }

        //IStaticImageBridge
        public void setImageBuffer(IntPtr ptr, int x, int y, int width, int height)
        {
            // Forwards the buffer pointer and rectangle to the view unchanged.
            mrefManagedObject.setImageBuffer(ptr, x, y, width, height);
        }
        
        public virtual unsafe pwma.ImageScaleOptions ScalingMode
        {
            get
            {
                pwma.ImageScaleOptions scale = new pwma.ImageScaleOptions();

                // Native values other than Stretch and Fit fall to the default case and map to
                // Unspecified.
                ImageScaleOptions nativeVal = this.mpUnmanagedObject->get_scalingMode();
                switch (nativeVal)
                {
                    default:
                        scale = pwma.ImageScaleOptions.Unspecified;
                        break;

                    case ImageScaleOptions.Stretch:
                        scale = pwma.ImageScaleOptions.Stretch;
                        break;

                    case ImageScaleOptions.Fit:
                        scale = pwma.ImageScaleOptions.Fit;
                        break;
                }

                return scale;
            }
        }

        public virtual unsafe bool HasBorder
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Read from the native object on each access; nothing is cached.
                return mpUnmanagedObject->get_hasBorder();
            }
        }

        /// <summary>
        /// Passes the flag straight to the base, which does the release.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if (disposing)                base.Dispose(true);
            else                    base.Dispose(false);
        }
    }


    //////////////////////////////////////////////////////// PANEL TAB CONTROL ////////////////////////////////////////////////////////
    public partial class TabGroupControl : PanelTabControlBase, IChildControlHost, pwma.ITabControlBridge
    {
        /// <summary>
        /// Static, so shared by all instances. The brush builders return one of these when it is
        /// not null, and otherwise build a new brush from the native colours.
        /// </summary>
        static LinearGradientBrush _BackgroundBrush = null,
                                   _InactiveTabBackgroundBrush = null,
                                   _ActiveTabBackgroundBrush = null;
        static Brush _BackgroundBrushTabItemPart = null,
                     _TabCloseButtonBackgroundBrush = null,
                     _TabCloseButtonHotBackgroundBrush = null,
                     _ActiveTabTextBrush = null,
                     _InactiveTabTextBrush = null,
                     _CloseButtonNormalBrush = null,
                     _CloseButtonPressedBrush = null;

        /// <summary>
        /// Created on the first read of TabItems.
        /// </summary>
        ObservableCollection<Panel> _tabItems;
        Point mCursorOffset;

        unsafe public TabGroupControl(pwmu.TabGroupControl* pUnmanagedTabGroupControl)
            : base(pUnmanagedTabGroupControl)
        {
            try
            {
                // If the subscription throws, Dispose(true) releases the view and clears the
                // native pointer before the exception is rethrown, so a half-built control does
                // not keep them.
                mrefManagedObject.SelectionChanged += OnTabItemSelectionChanged;
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }

        //IChildControlHost
        public override IChildControlHost ChildControlHost
        {
            // Unlike the base, which returns null, a tab group reports itself as the host for
            // child controls.
            get { return this; }
        }

        unsafe public virtual void AddChildControl(pwmu.IUsesManagedCode* child)
        {
        }

        unsafe public virtual void RemoveChildControl(pwmu.IUsesManagedCode* child)
        {
        }

        public void moveTab(UInt64 oldIndex, UInt64 newIndex)
        {
            // newIndex counts positions before the tab is taken out, but Move expects the final
            // position after removal, so a forward move drops by one. With five tabs, moveTab(1,
            // 4) calls Move(1, 3), and the tab ends up just before the one that was at index 4.
            if (newIndex > oldIndex)
                --newIndex;

            // The UInt64 indexes are cast to int, so they must lie within the collection's range;
            // Move throws otherwise.
            TabItems.Move((int)oldIndex, (int)newIndex);
        }

        public void selectTabIndex(UInt64 inIndex, [MarshalAs(UnmanagedType.U1)]bool expandIfCollapsed)
        {
            // Setting the index on the view can raise the SelectionChanged event subscribed in the
            // constructor.
            mrefManagedObject.SelectedIndex = (int)inIndex;
        }

        public void closeTabIndex(UInt64 inIndex)
        {
            // Removes the tab at that position, and later tabs shift down by one.
            TabItems.RemoveAt((int)inIndex);
        }

        public void setCollapsed([MarshalAs(UnmanagedType.U1)]bool collapsed)
        {
        }

        #region Properties
        public virtual ObservableCollection<Panel> TabItems
        {
            get
            {
                if (_tabItems == null)
                    _tabItems = new ObservableCollection<Panel>();
                return _tabItems;
            }
        }

        unsafe public long TabHeight
        {
            // Read from the native object on each access.
            get { return mpUnmanagedObject->get_desiredHeight(); }
        }

        public CornerRadius TabCornerRadius
        {
            // CornerRadius takes top-left, top-right, bottom-right and bottom-left in that order,
            // so only a tab's top corners are rounded. PanelTabCornerRadius rounds all four.
            get { return new CornerRadius(getCornerRadius(), getCornerRadius(), 0d, 0d); }
        }

        public CornerRadius PanelTabCornerRadius
        {
            get { return new CornerRadius(getCornerRadius(), getCornerRadius(), getCornerRadius(), getCornerRadius()); }
        }

        public unsafe System.Windows.Media.Brush BackgroundBrush
        {
            get
            {
                // Top and bottom colours of the vertical gradient, as packed ARGB values.
                uint startBg = mpUnmanagedObject->get_startBackgroundColor();
                uint endBg = mpUnmanagedObject->get_endBackgroundColor();

                return buildGradientBrush(_BackgroundBrush, startBg, endBg);
            }
        }

        public unsafe System.Windows.Media.Brush InactiveTabBackgroundBrush
        {
            get
            {
                uint startBg = mpUnmanagedObject->get_startInactiveTabBackgroundColor();
                uint endBg = mpUnmanagedObject->get_endInactiveTabBackgroundColor();

                return buildGradientBrush(_InactiveTabBackgroundBrush, startBg, endBg);
            }
        }

        public unsafe System.Windows.Media.Brush ActiveTabBackgroundBrush
        {
            get
            {
                uint startBg = mpUnmanagedObject->get_startActiveTabBackgroundColor();
                uint endBg = mpUnmanagedObject->get_endActiveTabBackgroundColor();

                return buildGradientBrush(_ActiveTabBackgroundBrush, startBg, endBg);
            }
        }

        public virtual Point CursorOffset
        {
            get { return mCursorOffset; }
            set
            {
                mCursorOffset = value;
            }
        }

        public unsafe System.Windows.Media.Brush ActiveTabTextBrush
        {
            get
            {
                // Packed ARGB colour, turned into a brush only when the shared field is null.
                uint brushColor = mpUnmanagedObject->get_activeTabTextColorBrushColor();
                return buildSimpleBrush(_ActiveTabTextBrush, brushColor);
            }
        }

        public unsafe System.Windows.Media.Brush InactiveTabTextColorBrush
        {
            get
            {
                uint brushColor = mpUnmanagedObject->get_inactiveTabTextColorBrushColor();
                return buildSimpleBrush(_InactiveTabTextBrush, brushColor);
            }
        }

        public unsafe System.Windows.Media.Brush CloseButtonNormalBrush
        {
            get
            {
                uint brushColor = mpUnmanagedObject->get_closeButtonNormalBrushColor();
                return buildSimpleBrush(_CloseButtonNormalBrush, brushColor);
            }
        }

        public unsafe System.Windows.Media.Color CloseButtonOnHoverBrushColor
        {
            get
            {
                uint argb = mpUnmanagedObject->get_closeButtonHoverBrushColor();
                // The colour is packed as 0xAARRGGBB. Each shift moves one channel into the low
                // byte and the byte cast drops the rest, so 0x80FF4020 gives A=0x80, R=0xFF,
                // G=0x40, B=0x20.
                byte A = (byte)(argb >> 24);
                byte R = (byte)(argb >> 16);
                byte G = (byte)(argb >> 8);
                byte B = (byte)argb;

                return System.Windows.Media.Color.FromArgb(A, R, G, B);
            }
        }

        public unsafe System.Windows.Media.Brush BackgroundBrushTabItemPart
        {
            get
            {
                uint brushColor = mpUnmanagedObject->get_backgroundBrushTabItemPartColor();
                return buildSimpleBrush(_BackgroundBrushTabItemPart, brushColor);
            }
        }
        #endregion //Properties

        /// <summary>
        /// Returns brush as it is when it is not null. Otherwise builds a new SolidColorBrush from
        /// the packed ARGB colour, unpacked as in CloseButtonOnHoverBrushColor, and does not store
        /// it.
        /// </summary>
        Brush buildSimpleBrush(Brush brush, uint bgColor)
        {
            if (brush == null)
            {
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(bgColor >> 24), (byte)(bgColor >> 16), (byte)(bgColor >> 8), (byte)(bgColor)));
            }

            return brush;
        }

        LinearGradientBrush buildGradientBrush(LinearGradientBrush brush, uint startColor, uint endColor)
        {
            if (brush == null)
            {
                // Assigning the parameter does not touch the caller's static field, so while that
                // field is null each call builds a new brush.
                brush = new System.Windows.Media.LinearGradientBrush();
                // Starting at top centre and ending at bottom centre gives a vertical gradient:
                // startColor at offset 0 on top, endColor at offset 1 at the bottom.
                brush.StartPoint = new System.Windows.Point(0.5, 0);
                brush.EndPoint = new System.Windows.Point(0.5, 1);

                // Freeze the GradientStop.
                GradientStop startStop = new GradientStop(System.Windows.Media.Color.FromArgb((byte)(startColor >> 24), (byte)(startColor >> 16), (byte)(startColor >> 8), (byte)(startColor)), 0d);
                startStop.Freeze();
                GradientStop endStop = new GradientStop(System.Windows.Media.Color.FromArgb((byte)(endColor >> 24), (byte)(endColor >> 16), (byte)(endColor >> 8), (byte)(endColor)), 1d);
                endStop.Freeze();
                brush.GradientStops.Add(startStop);
                brush.GradientStops.Add(endStop);
            }

            return brush;
        }

        #region IFrameworkObjectBridge Members
        /// <summary>
        /// Forwards the flag unchanged to PanelTabControlBase.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if (disposing)                base.Dispose(true);
            else                    base.Dispose(false);
        }
        #endregion
    }
}
