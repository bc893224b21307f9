/*
 * Connects a native brush dab preview to a WPF dynamic image. BrushDabPreviewBase holds the native
 * pointer and the view it builds on construction, forwards layout and turns setters into
 * PropertyChanged events. BrushDabPreview adds a BGRA bitmap and load and mouse-down handlers once
 * create runs. Disposal goes subclass first: the handlers come off the view, then the base clears
 * the visual tree, drops the pointer and disposes the view. MixerContent is null until create has
 * run.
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
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Cyrofen.Painter.Framework.Win.Assembly;
using Cyrofen.Painter.Framework.Win.Assembly.CustomControls;
using Cyrofen.Painter.Framework.Win.Unmanaged;

namespace Cyrofen.Painter.Framework.Win.Managed
{
	public partial class BrushDabPreviewBase : IFrameworkObjectBridge, INotifyPropertyChanged, IManagedObject, IDisposable
	{
		protected string _tooltipStrCached;

		protected object _tooltipInflated;

		protected unsafe Cyrofen.Painter.Framework.Win.Unmanaged.BrushDabPreview* mpUnmanagedObject;

		protected DynamicImage mrefManagedObject;

		public unsafe BrushDabPreviewBase(Cyrofen.Painter.Framework.Win.Unmanaged.BrushDabPreview* pUnmanagedFrameworkObject)
		{
			mpUnmanagedObject = pUnmanagedFrameworkObject;
			mrefManagedObject = null;
			// Built last, with this bridge passed in; View, getElement and moveAndSize all use
			// this instance until Dispose sets it to null.
			mrefManagedObject = new DynamicImage(this);
		}

		private unsafe void releaseManagedObject()
		{
			// Called while the view is still set; the pointer is nulled before the view is
			// disposed, and the view is disposed only when it implements IDisposable.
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
				OnPropertyChanged("Caption");
			}
		}

		protected object decodeTooltip(string tooltipStr)
		{
			string prefix = "ExtendedTooltipStyle:";
			object result = null;
			// Only strings that start with the prefix are parsed; others come back unchanged.
			// Splitting on braces and NUL with empty entries dropped turns prefix{dab.png}{Round}
			// into three parts, the path dab.png and the text Round. With both an existing file
			// and non-empty text a GraphicalToolTip is built; with text only, the text is
			// returned; with no text, null.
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
		public unsafe Cyrofen.Painter.Framework.Win.Unmanaged.BrushDabPreview* op_Implicit()
		{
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
			// Finalization is suppressed because Dispose(false) frees nothing here.
			GC.SuppressFinalize(this);
		}
	}
	public partial class BrushDabPreview : BrushDabPreviewBase
	{
		protected RoutedEventHandler _elementLoadedHandler;

		protected MouseButtonEventHandler _mouseButtonDownHandler;

		private WriteableBitmap _bitmapBuffer;

		public unsafe BrushDabPreview(Cyrofen.Painter.Framework.Win.Unmanaged.BrushDabPreview* pUnmanagedObject)
			: base(pUnmanagedObject)
		{
			// Stays false if either delegate assignment throws, so the finally disposes the view
			// the base constructor already built.
			bool constructed = false;
			try
			{
				// Stored in fields so that detachHandlers removes the same delegate instances that
				// create added.
				_elementLoadedHandler = BrushDabPreview_Loaded;
				_mouseButtonDownHandler = BrushDabPreview_MouseDown;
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

		private void detachHandlers()
		{
			mrefManagedObject.Loaded -= _elementLoadedHandler;
			mrefManagedObject.MouseDown -= _mouseButtonDownHandler;
		}

		public override void create()
		{
			base.create();
			// The buffer size comes from the native module; with Bgra32 each pixel takes 4 bytes,
			// so a 64-pixel-wide preview has rows of 256 bytes, at 96 DPI.
			_bitmapBuffer = new WriteableBitmap(Module1.BrushDabPreviewWidth, Module1.BrushDabPreviewHeight, 96.0, 96.0, PixelFormats.Bgra32, null);
			mrefManagedObject.Loaded += _elementLoadedHandler;
			mrefManagedObject.MouseDown += _mouseButtonDownHandler;
		}

		public Point getGlobalOrigin()
		{
			return mrefManagedObject.GetGlobalOrigin();
		}

		public virtual WriteableBitmap MixerContent => _bitmapBuffer;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// Must run before the base release, which sets mrefManagedObject to null; the
					// finally still runs the base release if detaching throws.
					detachHandlers();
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
