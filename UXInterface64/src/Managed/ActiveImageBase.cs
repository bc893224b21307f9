/*
 * Bridges a native active image to a WPF view. ActiveImageBase keeps the native pointer and the
 * managed view it builds at construction, forwards layout to that view, and turns property setters
 * into PropertyChanged notifications. CursoredActiveImage adds cursor release on top. Teardown
 * runs through Dispose(true): the subclass frees its own parts first, then the base clears the
 * visual tree, nulls the pointer and disposes the view. After that both references are null, so
 * members that use them would reach null.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Cyrofen.Painter.Framework.Win.Assembly;
using Cyrofen.Painter.Framework.Win.Assembly.CustomControls;
using Cyrofen.Painter.Framework.Win.Unmanaged;

namespace Cyrofen.Painter.Framework.Win.Managed
{
	public partial class ActiveImageBase : IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable
	{
		protected string _tooltipStrCached;

		protected object _tooltipInflated;

		protected unsafe Cyrofen.Painter.Framework.Win.Unmanaged.ActiveImage* mpUnmanagedObject;

		protected Cyrofen.Painter.Framework.Win.Assembly.ActiveImage mrefManagedObject;

		public unsafe ActiveImageBase(Cyrofen.Painter.Framework.Win.Unmanaged.ActiveImage* pUnmanagedFrameworkObject)
		{
			mpUnmanagedObject = pUnmanagedFrameworkObject;
			mrefManagedObject = null;
			// The view is built last and is handed this bridge; View and getElement both return
			// this same instance until Dispose.
			mrefManagedObject = new Cyrofen.Painter.Framework.Win.Assembly.ActiveImage(this);
		}

		private unsafe void releaseManagedObject()
		{
			// Runs first, while the pointer and view are both still set; the view is then disposed
			// only if it implements IDisposable.
			CleanupVisualTree();
			mpUnmanagedObject = null;
			IDisposable disposable = mrefManagedObject as IDisposable;
			disposable?.Dispose();
			mrefManagedObject = null;
		}

		public virtual event PropertyChangedEventHandler PropertyChanged;

		[SpecialName]
		protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(sender, e);
		}

		public virtual IChildControlHost ChildControlHost
		{
			get;
		}

		public virtual UIElement View => mrefManagedObject;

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
				// Setters of this kind only raise PropertyChanged under their own name; the
				// assigned value is not kept by them.
				OnPropertyChanged("Caption");
			}
		}

		protected object decodeTooltip(string tooltipStr)
		{
			string prefix = "ExtendedTooltipStyle:";
			object result = null;
			// A prefixed string is split on braces and NUL with empty pieces dropped:
			// "ExtendedTooltipStyle:{tip.png}{Save}" gives [prefix, "tip.png", "Save"], so an
			// existing tip.png yields a GraphicalToolTip and a missing one yields the text "Save".
			// "ExtendedTooltipStyle:{}{Save}" gives [prefix, "Save"], which treats Save as the
			// path with no text, so the result is null. A null argument throws at StartsWith.
			if (tooltipStr.StartsWith(prefix))
			{
				string[] parts = tooltipStr.Split(new char[3]
				{
					'{',
					'}',
					'\0'
				}, StringSplitOptions.RemoveEmptyEntries);
				string imagePath = parts.Length > 1 ? parts[1] : string.Empty;
				string displayText = parts.Length > 2 ? parts[2] : string.Empty;
				if (System.IO.File.Exists(imagePath) && displayText.Length > 0)
				{
					System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
					bitmapImage.BeginInit();
					// The path is resolved against the current directory, the same base
					// File.Exists used above.
					bitmapImage.UriSource = new Uri(System.IO.Path.GetFullPath(imagePath));
					bitmapImage.EndInit();
					GraphicalToolTip graphicalToolTip = new GraphicalToolTip();
					graphicalToolTip.ToolTipImageSource = bitmapImage;
					graphicalToolTip.ToolTipText = displayText;
					result = graphicalToolTip;
				}
				else if (displayText.Length > 0)
				{
					result = displayText;
				}
			}
			else
			{
				result = tooltipStr;
			}
			return result;
		}

		public virtual object ToolTip
		{
			set
			{
				OnPropertyChanged("ToolTip");
			}
		}

		public virtual bool Enabled
		{
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				OnPropertyChanged("Enabled");
			}
		}

		public virtual bool Visible
		{
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				OnPropertyChanged("Visible");
			}
		}

		public virtual TextAlignment TextAlignment
		{
			set
			{
				OnPropertyChanged("TextAlignment");
			}
		}

		public virtual TextTrimming TextTrimming
		{
			set
			{
				OnPropertyChanged("TextTrimming");
			}
		}

		public virtual TextWrapping TextWrapping
		{
			set
			{
				OnPropertyChanged("TextWrapping");
			}
		}

		public virtual float FontSize
		{
			set
			{
				OnPropertyChanged("FontSize");
			}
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
			raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		[SpecialName]
		public unsafe Cyrofen.Painter.Framework.Win.Unmanaged.ActiveImage* op_Implicit()
		{
			// Returns null once Dispose has run.
			return mpUnmanagedObject;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				releaseManagedObject();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Dispose(false) does nothing in this class, so only this explicit path releases the
			// view.
			GC.SuppressFinalize(this);
		}
	}
	public class CursoredActiveImage : ActiveImageBase
	{
		private int m_CursorId;

		private Cursor m_refCursor;

		public unsafe CursoredActiveImage(Cyrofen.Painter.Framework.Win.Unmanaged.ActiveImage* pUnmanagedFrameworkObject)
			: base(pUnmanagedFrameworkObject)
		{
		}

		private void releaseCursor()
		{
			// Set to null after the first release, so repeated disposal does not dispose the
			// cursor twice.
			if (m_refCursor != null)
			{
				m_refCursor.Dispose();
				m_refCursor = null;
			}
		}

		public override void create()
		{
			base.create();
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// The finally makes the base release the view even when the cursor's Dispose
				// throws.
				try
				{
					releaseCursor();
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
