/*
 * Wraps a native palette button pointer for managed code. The constructor hands the pointer to
 * NativeButtonBase, IsCommandButton and SpanSize pass the base's unmanaged pointer to Module1
 * functions, and invalidate and create forward to the managed object and the base class.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Cyrofen.Painter.Framework.Win.Assembly;
using Cyrofen.Painter.Framework.Win.Unmanaged;

namespace Cyrofen.Painter.Framework.Win.Managed;

public class CustomPaletteButton : NativeButtonBase, ICustomPaletteButtonBridge
{
    public unsafe CustomPaletteButton(Cyrofen.Painter.Framework.Win.Unmanaged.CustomPaletteButton* pUnmanagedObject)
        : base(pUnmanagedObject)
    {
    }

    public void invalidate()
    {
        mrefManagedObject.invalidate();
    }

    public override void create()
    {
        base.create();
    }

    /// <summary>
    /// Write-only property: setting it raises change notification for BadgeNumber through the base
    /// class.
    /// </summary>
    public virtual int BadgeNumber
    {
        set
        {
            base.OnPropertyChanged("BadgeNumber");
        }
    }

    public virtual unsafe bool IsCommandButton
    {
        // Marshals the bool as a single byte when it crosses the native boundary.
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.CustomPaletteButtonIsCommandButton((Cyrofen.Painter.Framework.CustomPaletteButton*)mpUnmanagedObject);
        }
    }

    public virtual unsafe int SpanSize
    {
        get
        {
            return Module1.CustomPaletteButtonGetSpanSize((Cyrofen.Painter.Framework.CustomPaletteButton*)mpUnmanagedObject);
        }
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
