/*
 * Links a native tree view to the WPF control that draws it. The constructor stores the native
 * pointer and creates the control, handing it this object. View, getElement and moveAndSize all
 * reach that control. Most property setters discard their value and only raise PropertyChanged
 * with their own name. decodeTooltip turns a tooltip string into plain text or into a tooltip that
 * combines an image and text. Dispose(true) cleans the visual tree, clears the native pointer,
 * then disposes and releases the control.
 */
namespace Cyrofen.Painter.Framework.Win.Managed {
    using Cyrofen.Painter.Framework.Win.Assembly;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Media.Imaging;
    
    
    public partial class TreeViewBase : IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable {
        
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        
        protected string _tooltipStrCached;
        
        protected object _tooltipInflated;
        
        /// <summary>
        /// Native counterpart of this bridge. This class does not free it; destruction only sets it
        /// to null.
        /// </summary>
        unsafe protected Cyrofen.Painter.Framework.Win.Unmanaged.TreeView* mpUnmanagedObject;
        
        protected Cyrofen.Painter.Framework.Win.Assembly.TreeView mrefManagedObject;
        
        public unsafe TreeViewBase(Cyrofen.Painter.Framework.Win.Unmanaged.TreeView* pUnmanagedFrameworkObject) {
            this.mpUnmanagedObject = pUnmanagedFrameworkObject;
            this.mrefManagedObject = null;
            // Passing this gives the control a reference back to the bridge, which lasts until
            // DestroyManagedObject clears the field.
            this.mrefManagedObject = new Cyrofen.Painter.Framework.Win.Assembly.TreeView(this);
        }
        unsafe internal void DestroyManagedObject() {
            // Called before either reference is cleared.
            this.CleanupVisualTree();
            this.mpUnmanagedObject = null;
            // The as-cast yields null when the control type does not implement IDisposable, and in
            // that case disposal is skipped.
            System.IDisposable _refManagedObjectDisposable = this.mrefManagedObject as IDisposable;
            if ((_refManagedObjectDisposable != null)) {
                _refManagedObjectDisposable.Dispose();
            }
            this.mrefManagedObject = null;
        }
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            // Each add and remove holds a lock on this instance, so concurrent subscriptions
            // cannot overwrite each other's combined delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                        this._propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this._propertyChanged, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                        this._propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this._propertyChanged, value)));
            }
        }
        protected virtual void raise_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // With no subscribers the delegate is null, and the call is skipped.
            this._propertyChanged?.Invoke(sender, e);
        }
        
        public virtual IChildControlHost ChildControlHost {
            get {
                // Always returns null.
                return default(IChildControlHost);
            }
        }
        
        public virtual System.Windows.UIElement View {
            get {
                return this.mrefManagedObject;
            }
        }
        
        /// <summary>
        /// Auto-properties initialised to 0. moveAndSize leaves them untouched.
        /// </summary>
        public virtual long X {
            get;
            set;
        } = 0;
        
        public virtual long Y {
            get;
            set;
        } = 0;
        
        public virtual long FrameworkWidth {
            get;
            set;
        } = 0;
        
        public virtual long FrameworkHeight {
            get;
            set;
        } = 0;
        
        // Setter-only.
        public virtual string Caption {
            // Nothing is stored; the only effect is a PropertyChanged for "Caption".
            set {
                this.OnPropertyChanged("Caption");
            }
        }
        
        protected object decodeTooltip(string tooltipStr) {
            string _overlay;
            BitmapImage _highlightImage;
            object _retVal = null;
            string _prefix = "ExtendedTooltipStyle:";
            // tooltipStr must not be null, or StartsWith throws. Input without the prefix is
            // returned as it is.
            if (tooltipStr.StartsWith(_prefix)) {
                // Split the properties on the '{' and '}' delimiters.
                char[] charSeparators = new char[3] {
                        '{',
                        '}',
                        '\0'};
                // RemoveEmptyEntries drops the empty pieces between '}' and '{'.
                // "ExtendedTooltipStyle:{leaf.png}{Oak}" gives three parts: the prefix text,
                // "leaf.png" and "Oak".
                string[] _tooltipParts = tooltipStr.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries);
                string _path = _tooltipParts.Length > 1 ? _tooltipParts[1] : string.Empty;
                _overlay = _tooltipParts.Length > 2 ? _tooltipParts[2] : string.Empty;
                // An image tooltip needs an existing file, non-empty text and at least three
                // parts. If any test fails, the text-only branch is tried.
                if ((((System.IO.File.Exists(_path) && (_overlay.Length > 0)) && (_path.Length > 0)) 
                            && (_tooltipParts.Length >= 3))) {
                    // Load the highlight image from the file on disk.
                    _highlightImage = new System.Windows.Media.Imaging.BitmapImage();
                    _highlightImage.BeginInit();
                    // GetFullPath makes a relative path absolute using the current directory, so
                    // that a file URI can be formed.
                    _highlightImage.UriSource = new System.Uri(System.IO.Path.GetFullPath(_path));
                    _highlightImage.EndInit();
                    GraphicalToolTip _richToolTip = new GraphicalToolTip();
                    _richToolTip.ToolTipImageSource = _highlightImage;
                    _richToolTip.ToolTipText = _overlay;
                    _retVal = _richToolTip;
                }
                else if ((_overlay.Length > 0)) {
                    // Reached when the image file is missing. If the text is also empty, null is
                    // returned. "ExtendedTooltipStyle:Oak" has no braces, leaves one part, and so
                    // returns null.
                    _retVal = _overlay;
                }
                // Splitting has broken the string, do nothing.
            }
            else {
                _retVal = tooltipStr;
            }
            return _retVal;
        }
        
        // Setter-only.
        public virtual object ToolTip {
            set {
                this.OnPropertyChanged("ToolTip");
            }
        }
        
        // Setter-only.
        public virtual bool Enabled {
            // The setter receives the bool as one byte when marshalled from native code.
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                this.OnPropertyChanged("Enabled");
            }
        }
        
        // Setter-only.
        public virtual bool Visible {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                this.OnPropertyChanged("Visible");
            }
        }
        
        // Setter-only.
        public virtual System.Windows.TextAlignment TextAlignment {
            set {
                this.OnPropertyChanged("TextAlignment");
            }
        }
        
        // Setter-only.
        public virtual System.Windows.TextTrimming TextTrimming {
            set {
                this.OnPropertyChanged("TextTrimming");
            }
        }
        
        // Setter-only.
        public virtual System.Windows.TextWrapping TextWrapping {
            set {
                this.OnPropertyChanged("TextWrapping");
            }
        }
        
        // Setter-only.
        public virtual float FontSize {
            set {
                this.OnPropertyChanged("FontSize");
            }
        }
        
        public virtual System.Windows.UIElement getElement() {
            return this.mrefManagedObject;
        }
        
        public virtual void moveAndSize(long inX, long inY, long inWidth, long inHeight) {
            // Fails with NullReferenceException after disposal, when the control field is null.
            this.mrefManagedObject.moveAndSize(inX, inY, inWidth, inHeight);
        }
        
        protected virtual void OnPropertyChanged(string propertyName) {
            this.raise_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        
        unsafe public Cyrofen.Painter.Framework.Win.Unmanaged.TreeView* op_Implicit() {
            // Null once DestroyManagedObject has cleared the pointer.
            return this.mpUnmanagedObject;
        }
        
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // Only the disposing path does work. Dispose(false) leaves everything as it is.
            if (disposing) {
                this.DestroyManagedObject();
            }
        }
        public void Dispose() {
            this.Dispose(true);
            // SuppressFinalize comes after cleanup so the garbage collector skips finalizing this
            // object.
            System.GC.SuppressFinalize(this);
        }
    }
}
