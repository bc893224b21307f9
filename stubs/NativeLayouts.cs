// Stands in for the native program and its C++ runtime: the native layouts the module reads and writes.

namespace NativeLayouts
{
    public struct _Fac_tidy_reg_t { }

    public unsafe struct _Fac_node
    {
        public _Fac_node* mpNext;
        public void* mpFacet;
    }

    public unsafe struct StringBuffer
    {
        public sbyte* mpChars;
        public ulong mSize;
    }

    public struct NarrowStringHolder { }

    public unsafe struct StringContainer
    {
        public sbyte* mpChars;
        public ulong mSize;
    }

    public unsafe struct TMCStringUTF8
    {
        public sbyte* mpChars;
        public ulong mSize;
    }

    public unsafe struct Sequence
    {
        public void* mpFirst;
        public void* mpLast;
        public void* mpEnd;
    }

    public unsafe struct Storage
    {
        public void* mpFirst;
        public void* mpLast;
        public void* mpEnd;
    }

    public unsafe struct CollectionStorage
    {
        public void* mpFirst;
        public void* mpLast;
        public void* mpEnd;
    }

    public struct CollectionBase
    {
        public CollectionStorage mStorage;
    }

    public unsafe struct ListPointer
    {
        public Cyrofen.Painter.Framework.Win.Managed.ObjectContainer* mpContainer;
    }

    public struct ComparableHandle { public long mValue; }
    public struct NodeHandle { public long mValue; }
    public struct IteratorHandle { public long mValue; }
    public struct TreeNode { }
    public struct TreeHead { }

    public unsafe struct TreeNodeHolder
    {
        public TreeNode* mpNode;
    }
}

namespace msclr.interop.details
{
    public struct InteropHandle
    {
        public long mHandle;
    }
}

// The 8-byte slots that hold a GCHandle.
public struct ThreadSlotBlock
{
    public long mHandle;
}

public struct HandleBlock
{
    public long mHandle;
}

public enum ImageScaleOptions { NoScaling, ScaleToFit, ScaleToFill, Stretch, Fit }

internal static unsafe class NativeMethods
{
    internal static uint GetPanelBackgroundColor(Cyrofen.Painter.Framework.Panel* inPanel)
    {
        return inPanel->mBackgroundColor;
    }

    internal static bool IsAlive(Cyrofen.Painter.Framework.MaskedEdit* inMaskedEdit)
    {
        return inMaskedEdit->mIsLive;
    }

    internal static void RecentItemViewNotifySelectionChanged(Cyrofen.Painter.Framework.RecentItemView* inView, int inIndex, bool inFireEvent)
    {
        inView->mSelectedIndex = inIndex;
    }
}
