/*
 * Pairs a native selector pointer with a WPF Selector custom control that the constructor creates,
 * passing this wrapper as its bridge. Property setters keep no value and only raise
 * PropertyChanged with the property name; moveAndSize forwards directly to the control. Release
 * clears the visual tree, drops the pointer and disposes the control, in that order.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
namespace Cyrofen.Painter.Framework.Win.Managed
{
	public unsafe partial class SelectorWrapper : Cyrofen.Painter.Framework.Win.Assembly.IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable
	{
		protected string _tooltipStrCached;
		protected object _tooltipInflated;
		/// <summary>
		/// Nulled on release, after which the implicit pointer conversion returns null.
		/// </summary>
		protected Cyrofen.Painter.Framework.Win.Unmanaged.Selector* mpUnmanagedObject;
		/// <summary>
		/// Built in the constructor; View, getElement and getManagedObject all return this one
		/// control.
		/// </summary>
		protected Cyrofen.Painter.Framework.Win.Assembly.CustomControls.Selector mrefManagedObject;

		public SelectorWrapper(Cyrofen.Painter.Framework.Win.Unmanaged.Selector* pUnmanagedFrameworkObject)
		{
			mpUnmanagedObject = pUnmanagedFrameworkObject;
			mrefManagedObject = new Cyrofen.Painter.Framework.Win.Assembly.CustomControls.Selector(this);
		}

		/// <summary>
		/// CleanupVisualTree must run before the control reference is cleared.
		/// </summary>
		private void ReleaseObjects()
		{
			CleanupVisualTree();
			mpUnmanagedObject = null;
			// The control type converts to IDisposable directly, so only a null reference skips
			// Dispose.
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

		/// <summary>
		/// Stored values only; moveAndSize does not change them.
		/// </summary>
		public virtual long X { get; set; }

		public virtual long Y { get; set; }

		public virtual long FrameworkWidth { get; set; }

		public virtual long FrameworkHeight { get; set; }

		public virtual string Caption
		{
			set { OnPropertyChanged("Caption"); }
		}

		/// <summary>
		/// Example: "ExtendedTooltipStyle:{C:\b.png}{Open}" splits into "ExtendedTooltipStyle:",
		/// "C:\b.png" and "Open"; parts[1] is the image path, parts[2] the text. An existing file
		/// with text yields a GraphicalToolTip, text alone the string, neither null; strings
		/// lacking the prefix come back unchanged, and null input throws.
		/// </summary>
		protected object decodeTooltip(string tooltipStr)
		{
			const string extendedPrefix = "ExtendedTooltipStyle:";
			object result = null;
			if (tooltipStr.StartsWith(extendedPrefix))
			{
				// Empty entries are dropped and NUL also separates, so a trailing terminator adds
				// no part; a brace within the text would split it.
				string[] parts = tooltipStr.Split(new char[] { '{', '}', '\0' }, StringSplitOptions.RemoveEmptyEntries);
				string imagePath = parts.Length > 1 ? parts[1] : string.Empty;
				string text = parts.Length > 2 ? parts[2] : string.Empty;
				if (System.IO.File.Exists(imagePath) && text.Length > 0)
				{
					System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
					image.BeginInit();
					// A relative path is resolved against the current directory.
					image.UriSource = new Uri(System.IO.Path.GetFullPath(imagePath));
					image.EndInit();
					Cyrofen.Painter.Framework.Win.Assembly.GraphicalToolTip toolTip = new Cyrofen.Painter.Framework.Win.Assembly.GraphicalToolTip();
					toolTip.ToolTipImageSource = image;
					toolTip.ToolTipText = text;
					result = toolTip;
				}
				else if (text.Length > 0)
				{
					result = text;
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
			set { OnPropertyChanged("ToolTip"); }
		}

		public virtual bool Enabled
		{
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
		{
			return mrefManagedObject;
		}

		public virtual void moveAndSize(long inX, long inY, long inWidth, long inHeight)
		{
			mrefManagedObject.moveAndSize(inX, inY, inWidth, inHeight);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first keeps an unsubscribe between the test and the call from
			// nulling it.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public static implicit operator Cyrofen.Painter.Framework.Win.Unmanaged.Selector*(SelectorWrapper wrapper)
		{
			return wrapper.mpUnmanagedObject;
		}

		public Cyrofen.Painter.Framework.Win.Assembly.CustomControls.Selector getManagedObject()
		{
			return mrefManagedObject;
		}

		/// <summary>
		/// Release happens only when disposing is true; false does nothing.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseObjects();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
