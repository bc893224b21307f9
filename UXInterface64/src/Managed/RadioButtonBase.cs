/*
 * Bridges a native radio button to a WPF RadioButton view from the assembly namespace, with the
 * same create and Dispose lifecycle as the other bridge bases.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
namespace Cyrofen.Painter.Framework.Win.Managed
{
	public unsafe class RadioButtonBase : Cyrofen.Painter.Framework.Win.Assembly.IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable
	{
		protected Cyrofen.Painter.Framework.Win.Unmanaged.RadioButton* mpUnmanagedObject;
		protected Cyrofen.Painter.Framework.Win.Assembly.RadioButton mrefManagedObject;

		public RadioButtonBase(Cyrofen.Painter.Framework.Win.Unmanaged.RadioButton* pUnmanagedFrameworkObject)
		{
			mpUnmanagedObject = pUnmanagedFrameworkObject;
			mrefManagedObject = new Cyrofen.Painter.Framework.Win.Assembly.RadioButton(this);
		}

		/// <summary>
		/// Declared without a default handler, so it stays null until someone subscribes;
		/// OnPropertyChanged checks for that.
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged;

		public virtual IChildControlHost ChildControlHost
		{
			get { return null; }
		}

		public virtual UIElement View
		{
			get { return mrefManagedObject; }
		}

		public virtual long X { get; set; }

		public virtual long Y { get; set; }

		public virtual long FrameworkWidth { get; set; }

		public virtual long FrameworkHeight { get; set; }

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
			// The local copy keeps the check and the call on one delegate even if the last handler
			// is removed between them.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// The view must still be referenced here because CleanupVisualTree reads
				// mrefManagedObject; clearing it first would break the removal from the panel.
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
