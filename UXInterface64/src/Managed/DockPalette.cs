/*
 * Wraps a native palette object for a dockable palette whose content is a managed control. The
 * unmanaged pointer goes to the base class, and create runs the base creation before the managed
 * control is initialized. showUI and hideUI only switch that control's visibility. The properties
 * report the palette's screen position, its padding and fixed capability flags, and the palette
 * acts as its own child control host.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Cyrofen.Painter.Framework.Win.Assembly;


namespace Cyrofen.Painter.Framework.Win.Managed
{
	unsafe public class DockPalette : NativePaletteBase, IChildControlHost, ICommonPalette
	{
		public DockPalette(Cyrofen.Painter.Framework.Win.Unmanaged.Palette* pUnmanagedObject)
		: base(pUnmanagedObject)
		{
		}

		private void InitializeComponent()
		{
		}

		public override void create()
		{
			// The base creation runs first, and only then is the managed control initialized, so
			// that order is kept.
			base.create();
            mrefManagedObject.initializeControl();
		}

		#region ICommonPalette Members

		public virtual void postCreate()
		{
		}

		///<summary>
		/// Makes the palette visible.
		///</summary>
		public virtual void showUI()
		{
			// Sets the managed control's visibility directly; there is no other visibility state
			// to keep in step.
			mrefManagedObject.Visibility = System.Windows.Visibility.Visible;
		}

		///<summary>
		/// Hides the palette.
		///</summary>
		public virtual void hideUI()
		{
			// Hidden keeps the control's layout space, which Collapsed would give up.
			mrefManagedObject.Visibility = System.Windows.Visibility.Hidden;
		}

		#endregion

		#region Properties

		override public IChildControlHost ChildControlHost
		{
			get
			{
				return this;
			}
		}

		virtual public System.Windows.Point GlobalPosition
		{   
			get
			{
				// Converts the control's top-left corner (0, 0) to screen coordinates, so the
				// control must be shown in a window for this to work.
				return mrefManagedObject.PointToScreen(new System.Windows.Point(0, 0));
			}
		}

		virtual public System.ValueType Padding
		{
			get
			{
				return mrefManagedObject.InternalPadding;
			}
		}

		virtual public System.Windows.Media.Color MyBackgroundColor
		{
			get;
		}

		virtual public int MyExtraPadding
		{
			get;
		}

		/// <summary>
		/// The get-only auto properties here are never assigned, so they return default values:
		/// false, zero, or a transparent black Color.
		/// </summary>
		virtual public bool IsHorizontalOrientation
		{
			// The bool is marshalled to native callers as one byte.
			[return : MarshalAsAttribute(UnmanagedType.U1)]
			get;
		}

		virtual public bool HasCloseButton
		{
			[return : MarshalAsAttribute(UnmanagedType.U1)]
			get;
		}

		virtual public bool IsMoveable
		{
			[return : MarshalAsAttribute(UnmanagedType.U1)]
			get;
		}

		virtual public bool IsResizeable
		{
			[return : MarshalAsAttribute(UnmanagedType.U1)]
			get;
		}

		virtual public bool HasWindowChrome
		{
			[return : MarshalAsAttribute(UnmanagedType.U1)]
			get;
		}

		virtual public bool SupportsDragDrop
		{
			[return : MarshalAsAttribute(UnmanagedType.U1)]
			get
			{
				return true;
			}
		}

		virtual public bool SupportsSnapping
		{
			[return : MarshalAsAttribute(UnmanagedType.U1)]
			get;
		}

		virtual public bool SupportsDocking
		{
			[return : MarshalAsAttribute(UnmanagedType.U1)]
            get { return false; }
		}

        virtual public float CornerRadius
		{
			get;
		}

		virtual public System.Windows.Media.Color PalettesGrabbersGradientStartColor
		{
			get;
		}

		virtual public System.Windows.Media.Color PalettesGrabbersGradientEndColor
		{
			get;
		}

		virtual public System.Windows.Media.Color FlyoutBackgroundColor
		{
			get;
		}
		#endregion

		[HandleProcessCorruptedStateExceptions]
		override protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{      
			base.Dispose(disposing);
		}
	}
}
