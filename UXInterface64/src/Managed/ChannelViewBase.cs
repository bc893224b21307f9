/*
 * Bridges a native channel object to a WPF ChannelView list. It holds the native pointer and
 * builds the view with itself as the view's bridge. It stores layout values until create or
 * moveAndSize applies them, and reads the selection from the native side. Dispose detaches the
 * view from its panel, drops the native pointer and disposes the view when the view supports it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    public class ChannelViewBase : IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable
    {
        protected unsafe Unmanaged.ChannelView* mpUnmanagedObject;
        protected Assembly.ChannelView mrefManagedObject;

        /// <summary>
        /// The view is built here, so View is non-null from construction until Dispose.
        /// </summary>
        public unsafe ChannelViewBase(Unmanaged.ChannelView* pUnmanagedFrameworkObject)
        {
            mpUnmanagedObject = pUnmanagedFrameworkObject;
            mrefManagedObject = new Assembly.ChannelView(this);
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;

        public virtual IChildControlHost ChildControlHost
        {
            get { return null; }
        }

        public virtual UIElement View
        {
            get { return mrefManagedObject; }
        }

        /// <summary>
        /// Plain stored values; setting them does not move the view until create runs.
        /// </summary>
        public virtual long X { get; set; }

        public virtual long Y { get; set; }

        public virtual long FrameworkWidth { get; set; }

        public virtual long FrameworkHeight { get; set; }

        public virtual unsafe int SelectedIndex
        {
            get { return mpUnmanagedObject->get_selectedIndex(); }
        }

        public virtual void moveAndSize(long inX, long inY, long inWidth, long inHeight)
        {
            mrefManagedObject.moveAndSize(inX, inY, inWidth, inHeight);
        }

        public virtual void create()
        {
            moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
        }

        protected void CleanupVisualTree()
        {
            VisualTreeCleanup.removeFromPanel(mrefManagedObject);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list even if a handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            // Only the disposing path does anything; the view is removed from the tree before its
            // reference is cleared, because CleanupVisualTree needs it.
            if (disposing)
            {
                CleanupVisualTree();
                mpUnmanagedObject = null;
                IDisposable disposable = mrefManagedObject as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                mrefManagedObject = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
