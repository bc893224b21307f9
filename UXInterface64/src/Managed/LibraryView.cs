/*
 * Exposes a native library view's state to a WPF list view. After create, the view uses this
 * object as its DataContext. Items, DisplayAsList and IconSize are held here and raise
 * PropertyChanged, while selection, hover, read-only and copy flags are read from the native
 * object on every call. User actions flow back to the native side through the notify methods, and
 * updateSelection pushes native selection changes to the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Cyrofen.Painter.Framework.Win.Assembly;
using Cyrofen.Painter.Framework.Win.Assembly.CustomControls;
using Cyrofen.Painter.Framework.Win.Unmanaged;

namespace Cyrofen.Painter.Framework.Win.Managed
{
	public class LibraryView : FrameworkObjectBase, ILibraryViewBridge
	{
		protected ObservableCollection<LibraryItem> _items;

		protected bool _displayAsList;

		protected int _iconDisplaySize;

		public unsafe LibraryView(Cyrofen.Painter.Framework.Win.Unmanaged.LibraryView* pUnmanagedLibraryView)
			: base(pUnmanagedLibraryView)
		{
			// If creating the collection throws, the finally disposes the view the base
			// constructor built.
			bool constructed = false;
			try
			{
				// Starts as an empty collection rather than null.
				_items = new ObservableCollection<LibraryItem>();
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		private void releaseItems()
		{
			if (_items != null)
			{
				// Only the reference is dropped; the collection's items stay in place for anything
				// still holding it.
				_items = null;
			}
		}

		public override void create()
		{
			base.create();
			// Set after base.create so the view's bindings resolve against this bridge's
			// properties.
			mrefManagedObject.DataContext = this;
		}

		public virtual void updateSelection()
		{
			// The notification comes first, so listeners reading SelectedIndex get the native
			// value before the view updates its own selection.
			OnPropertyChanged("SelectedIndex");
			mrefManagedObject.updateSelection();
		}

		public virtual void removeSelection()
		{
			mrefManagedObject.removeSelection();
		}

		public virtual void SetItemVisibility(IntPtr itemID, Visibility visibility)
		{
			itemID.Equals(IntPtr.Zero);
		}

		public virtual ObservableCollection<LibraryItem> Items
		{
			get
			{
				return _items;
			}
			set
			{
				_items = value;
				// Raised on every assignment, even when the same collection is assigned again.
				OnPropertyChanged("Items");
			}
		}

		public virtual bool DisplayAsList
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return _displayAsList;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				// Only a real change raises a notification.
				if (_displayAsList != value)
				{
					_displayAsList = value;
					OnPropertyChanged("DisplayAsList");
				}
			}
		}

		public virtual unsafe bool HoverFeedback
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.LibraryViewGetHoverFeedback((Cyrofen.Painter.Framework.LibraryView*)mpUnmanagedObject);
			}
		}

		public virtual unsafe bool ForceReselect
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.LibraryViewGetForceReselect((Cyrofen.Painter.Framework.LibraryView*)mpUnmanagedObject);
			}
		}

		public virtual long IconSize
		{
			get
			{
				return _iconDisplaySize;
			}
			set
			{
				// Compared as a long but stored narrowed to int, so only values in int range
				// round-trip; 48 is stored and returned as 48.
				if (_iconDisplaySize != value)
				{
					_iconDisplaySize = (int)value;
					OnPropertyChanged("IconSize");
				}
			}
		}

		public virtual unsafe int SelectedIndex
		{
			get
			{
				// Read from the native object each time and never cached; like the other native
				// reads here, it needs the pointer that Dispose clears.
				return Module1.LibraryViewGetSelectedIndex((Cyrofen.Painter.Framework.LibraryView*)mpUnmanagedObject, true);
			}
		}

		public virtual unsafe void notifySelectionChanged(int inIndex, [MarshalAs(UnmanagedType.U1)] bool fireEvent)
		{
			Module1.LibraryViewNotifySelectionChanged((Cyrofen.Painter.Framework.LibraryView*)mpUnmanagedObject, inIndex, true, fireEvent);
		}

		public virtual unsafe void notifyDoubleClick(int inIndex)
		{
			Module1.LibraryViewNotifyDoubleClick((Cyrofen.Painter.Framework.LibraryView*)mpUnmanagedObject, inIndex, true);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool notifyCommandClick(int inIndex)
		{
			return Module1.LibraryViewNotifyCommandClick((Cyrofen.Painter.Framework.LibraryView*)mpUnmanagedObject, inIndex, true);
		}

		public virtual unsafe bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.LibraryViewIsReadOnly((Cyrofen.Painter.Framework.LibraryView*)mpUnmanagedObject);
			}
		}

		public virtual unsafe bool SupportsCopy
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.LibraryViewSupportsCopy((Cyrofen.Painter.Framework.LibraryView*)mpUnmanagedObject);
			}
		}

		public virtual unsafe bool SupportsCustomPalettes
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.LibraryViewSupportsCustomPalettes((Cyrofen.Painter.Framework.LibraryView*)mpUnmanagedObject);
			}
		}

		public virtual void SetItemName(IntPtr itemID, string newName)
		{
			itemID.Equals(IntPtr.Zero);
		}

		public virtual void SetAllowsMultipleSelection([MarshalAs(UnmanagedType.U1)] bool allowsMultipleSelection)
		{
			SelectionMode selectionMode;
			// Only Single or Multiple is ever set; Extended is never chosen.
			if (!allowsMultipleSelection)
			{
				selectionMode = SelectionMode.Single;
			}
			else
			{
				selectionMode = SelectionMode.Multiple;
			}
			mrefManagedObject.SelectionMode = selectionMode;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// The finally still runs the base release if dropping the items throws.
				try
				{
					releaseItems();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
