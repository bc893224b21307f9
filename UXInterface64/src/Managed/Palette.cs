/*
 * Managed side of a native palette that exposes the palette's WPF control to the host. create
 * builds the base and then initializes the control, showUI and hideUI toggle its visibility, and
 * the position and padding queries read from it. The palette acts as its own child-control host.
 * Several styling and behavior flags are getter-only auto-properties never assigned in this class,
 * so they return default values unless a subclass overrides them.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Managed;

public class Palette : NativePaletteBase, IChildControlHost, ICommonPalette
{
    public unsafe Palette(Cyrofen.Painter.Framework.Win.Unmanaged.Palette* pUnmanagedObject)
        : base(pUnmanagedObject)
    {
    }

    public override void create()
    {
        base.create();
        // initializeControl runs only after base creation has completed.
        mrefManagedObject.initializeControl();
    }

    public virtual void postCreate()
    {
    }

    public virtual void showUI()
    {
        mrefManagedObject.Visibility = Visibility.Visible;
    }

    public virtual void hideUI()
    {
        // Hidden, unlike Collapsed, keeps the palette's layout space in WPF.
        mrefManagedObject.Visibility = Visibility.Hidden;
    }

    public override IChildControlHost ChildControlHost
    {
        get
        {
            return this;
        }
    }

    public virtual Point GlobalPosition
    {
        get
        {
            // Converts the control's top-left corner (0, 0) to screen coordinates; WPF throws if
            // the control is not connected to a presentation source.
            return mrefManagedObject.PointToScreen(new Point(0.0, 0.0));
        }
    }

    public virtual ValueType Padding
    {
        get
        {
            // The padding value is returned boxed as ValueType.
            return mrefManagedObject.InternalPadding;
        }
    }

    /// <summary>
    /// Never assigned here, so it yields default(Color), with all channels zero and fully
    /// transparent, unless overridden.
    /// </summary>
    public virtual Color MyBackgroundColor { get; }

    public virtual int MyExtraPadding { get; }

    public virtual bool IsHorizontalOrientation
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get;
    }

    public virtual bool HasCloseButton
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get;
    }

    public virtual bool IsMoveable
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get;
    }

    public virtual bool IsResizeable
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get;
    }

    public virtual bool HasWindowChrome
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get;
    }

    public virtual bool SupportsDragDrop
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return true;
        }
    }

    public virtual bool SupportsSnapping
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get;
    }

    public virtual bool SupportsDocking
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return false;
        }
    }

    public virtual float CornerRadius { get; }

    public virtual Color PalettesGrabbersGradientStartColor
    {
        get;
    }

    public virtual Color PalettesGrabbersGradientEndColor
    {
        get;
    }

    public virtual Color FlyoutBackgroundColor
    {
        get;
    }

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            base.Dispose(true);
        }
        else
        {
            base.Dispose(false);
        }
    }
}
