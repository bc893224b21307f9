/*
 * Managed wrapper for a native divider: the constructor casts the divider pointer to a Control
 * pointer for ManagedControlBase, and disposal passes the disposing flag unchanged to the base.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Cyrofen.Painter.Framework.Win.Assembly;
using Cyrofen.Painter.Framework.Win.Unmanaged;

namespace Cyrofen.Painter.Framework.Win.Managed;

public class Divider : ManagedControlBase, IDividerBridge
{
    public unsafe Divider(Cyrofen.Painter.Framework.Win.Unmanaged.Divider* pUnmanagedObject)
        : base((Unmanaged.Control*) pUnmanagedObject)
    {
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
