/*
 * Base bridge for native controls. It keeps the native control pointer and creates a
 * ManagedControl view bound to itself. It applies the stored X, Y, FrameworkWidth and
 * FrameworkHeight when create is called. Dispose removes the view from its parent panel, disposes
 * the view if it is disposable, then clears both references.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;

using pwmu = Cyrofen.Painter.Framework.Win.Unmanaged;
using pwma = Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed {
	public class ManagedControlBase : pwma.IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable {
		/// <summary>
		/// Starting with an empty delegate means the event is never null, so OnPropertyChanged can
		/// raise it without a check.
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged = delegate { };
		protected unsafe pwmu.Control* mpUnmanagedObject = null;
		protected pwma.ManagedControl mrefManagedObject = null;

		public unsafe ManagedControlBase(pwmu.Control* pUnmanagedFrameworkObject) {
			mpUnmanagedObject = pUnmanagedFrameworkObject;
			mrefManagedObject = new pwma.ManagedControl(this);
		}

		public virtual IChildControlHost ChildControlHost {
			get { return null; }
		}

		public virtual UIElement View {
			get { return mrefManagedObject; }
		}

		public virtual long X { get; set; }

		public virtual long Y { get; set; }

		public virtual long FrameworkWidth { get; set; }

		public virtual long FrameworkHeight { get; set; }

		public virtual void moveAndSize(long inX, long inY, long inWidth, long inHeight) {
			mrefManagedObject.moveAndSize(inX, inY, inWidth, inHeight);
		}

		public virtual void create() {
			moveAndSize(X, Y, FrameworkWidth, FrameworkHeight);
		}

		protected void CleanupVisualTree() {
			VisualTreeCleanup.removeFromPanel(mrefManagedObject);
		}

		protected virtual void OnPropertyChanged(string propertyName) {
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			// Dispose(false) does nothing; all cleanup here runs only on the explicit Dispose
			// path, which passes true.
			if (disposing) {
				CleanupVisualTree();
				mpUnmanagedObject = null;
				IDisposable dispose = mrefManagedObject as IDisposable;
				if (dispose != null)
					dispose.Dispose();
				mrefManagedObject = null;
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
