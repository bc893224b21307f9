using System.Windows;

namespace Cyrofen.Painter.Framework.Win.Managed;

public interface IManagedObject
{
    UIElement View { get; }

    /// <summary>
    /// ChannelViewBase applies its stored position and size here.
    /// </summary>
    void create();

    void moveAndSize(long inX, long inY, long inWidth, long inHeight);
}

/// <summary>
/// Marker interface with no members; the type alone carries the meaning.
/// </summary>
public interface IChildControlHost
{
}

public interface ICommonPalette
{
}

// The native object's slot for the GCHandle of its bridge (8 bytes).
public struct ObjectContainer
{
    public long mHandle;
}
