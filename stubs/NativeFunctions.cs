// Stands in for the native program: its functions and globals that the module calls.
using NativeLayouts;
using Framework = Cyrofen.Painter.Framework;

internal unsafe partial class Module1
{
    // The brush dab preview bitmap's width and height.
    internal static int BrushDabPreviewWidth = 64;
    internal static int BrushDabPreviewHeight = 64;

    internal static void SelectorActivate(Framework.Selector* e)
    {
        e->mState = Framework.Selector.State.Active;
    }

    internal static void SelectorReset(Framework.Selector* e)
    {
        e->mState = Framework.Selector.State.Inactive;
    }

    internal static void SelectorDestroy(Framework.Selector* e)
    {
        e->mState = Framework.Selector.State.Destroyed;
    }

    internal static void MenuItemDestroy(Framework.MenuItem* e)
    {
        e->mDestroyed = true;
    }

    internal static void FlyoutRelease(Framework.Flyout* e)
    {
        e->mReleased = true;
    }

    internal static void ObjectRelease(Framework.Object* e)
    {
        e->mReleased = true;
    }

    internal static bool ColorMixerControlIsActive(Framework.ColorMixerControl* e)
    {
        return e->mIsActive;
    }

    internal static bool ImageButtonIsChecked(Framework.ImageButton* e)
    {
        return e->mIsChecked;
    }

    internal static bool CustomPaletteButtonIsCommandButton(Framework.CustomPaletteButton* e)
    {
        return e->mIsCommandButton;
    }

    internal static int CustomPaletteButtonGetSpanSize(Framework.CustomPaletteButton* e)
    {
        return e->mSpanSize;
    }

    internal static ImageScaleOptions StaticImageGetScalingMode(Framework.StaticImage* e)
    {
        return e->mScalingMode;
    }

    internal static bool LibraryViewGetHoverFeedback(Framework.LibraryView* e)
    {
        return e->mHoverFeedback;
    }

    internal static bool LibraryViewGetForceReselect(Framework.LibraryView* e)
    {
        return e->mForceReselect;
    }

    internal static bool LibraryViewIsReadOnly(Framework.LibraryView* e)
    {
        return e->mIsReadOnly;
    }

    internal static bool LibraryViewSupportsCopy(Framework.LibraryView* e)
    {
        return e->mSupportsCopy;
    }

    internal static bool LibraryViewSupportsCustomPalettes(Framework.LibraryView* e)
    {
        return e->mSupportsCustomPalettes;
    }

    internal static int LibraryViewGetSelectedIndex(Framework.LibraryView* e, bool inFromBridge)
    {
        return e->mSelectedIndex;
    }

    internal static void LibraryViewNotifySelectionChanged(Framework.LibraryView* e, int inIndex, bool inFromBridge, bool inFireEvent)
    {
        e->mSelectedIndex = inIndex;
    }

    internal static void LibraryViewNotifyDoubleClick(Framework.LibraryView* e, int inIndex, bool inFromBridge)
    {
        e->mDoubleClickedIndex = inIndex;
    }

    internal static bool LibraryViewNotifyCommandClick(Framework.LibraryView* e, int inIndex, bool inFromBridge)
    {
        e->mCommandClickedIndex = inIndex;
        return e->mHandlesCommandClick;
    }

    // The standard library's strings and vectors: free the storage and empty them.
    internal static void StringBufferTidy(StringBuffer* e, bool inBuilt, ulong inNewSize)
    {
        if (inBuilt)
            delete(e->mpChars);
        e->mpChars = null;
        e->mSize = inNewSize;
    }

    internal static void StringContainerTidy(StringContainer* e, bool inBuilt, ulong inNewSize)
    {
        if (inBuilt)
            delete(e->mpChars);
        e->mpChars = null;
        e->mSize = inNewSize;
    }

    internal static void StringContainerCopy(StringContainer* e, StringContainer* _Right)
    {
        e->mpChars = (sbyte*)@new(_Right->mSize + 1);
        System.Buffer.MemoryCopy(_Right->mpChars, e->mpChars, _Right->mSize, _Right->mSize);
        e->mpChars[_Right->mSize] = 0;
        e->mSize = _Right->mSize;
    }

    internal static void TMCStringUTF8Destroy(TMCStringUTF8* e)
    {
        delete(e->mpChars);
        e->mpChars = null;
        e->mSize = 0;
    }

    internal static void SequenceTidy(Sequence* e)
    {
        delete(e->mpFirst);
        e->mpFirst = e->mpLast = e->mpEnd = null;
    }

    internal static void StorageTidy(Storage* e)
    {
        delete(e->mpFirst);
        e->mpFirst = e->mpLast = e->mpEnd = null;
    }

    internal static void CollectionStorageTidy(CollectionStorage* e)
    {
        delete(e->mpFirst);
        e->mpFirst = e->mpLast = e->mpEnd = null;
    }
}
