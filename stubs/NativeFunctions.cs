// Stands in for the native program: its functions and globals that the module calls.
using NativeLayouts;
using Framework = Cyrofen.Painter.Framework;

internal unsafe partial class Module1
{
    // The brush dab preview bitmap's width and height.
    internal static int fxl = 64;
    internal static int fxm = 64;

    internal static void kus(Framework.Selector* e)
    {
        e->mState = Framework.Selector.State.Active;
    }

    internal static void kur(Framework.Selector* e)
    {
        e->mState = Framework.Selector.State.Inactive;
    }

    internal static void kuq(Framework.Selector* e)
    {
        e->mState = Framework.Selector.State.Destroyed;
    }

    internal static void kxv(Framework.MenuItem* e)
    {
        e->mDestroyed = true;
    }

    internal static void krd(Framework.Flyout* e)
    {
        e->mReleased = true;
    }

    internal static void kkz(Framework.Object* e)
    {
        e->mReleased = true;
    }

    internal static bool kon(Framework.ColorMixerControl* e)
    {
        return e->mIsActive;
    }

    internal static bool ihx(Framework.ImageButton* e)
    {
        return e->mIsChecked;
    }

    internal static bool hum(Framework.CustomPaletteButton* e)
    {
        return e->mIsCommandButton;
    }

    internal static int kqe(Framework.CustomPaletteButton* e)
    {
        return e->mSpanSize;
    }

    internal static ImageScaleOptions gvo(Framework.StaticImage* e)
    {
        return e->mScalingMode;
    }

    internal static bool gqf(Framework.LibraryView* e)
    {
        return e->mHoverFeedback;
    }

    internal static bool gqb(Framework.LibraryView* e)
    {
        return e->mForceReselect;
    }

    internal static bool gqc(Framework.LibraryView* e)
    {
        return e->mIsReadOnly;
    }

    internal static bool gqd(Framework.LibraryView* e)
    {
        return e->mSupportsCopy;
    }

    internal static bool gqe(Framework.LibraryView* e)
    {
        return e->mSupportsCustomPalettes;
    }

    internal static int kmr(Framework.LibraryView* e, bool inFromBridge)
    {
        return e->mSelectedIndex;
    }

    internal static void kmi(Framework.LibraryView* e, int inIndex, bool inFromBridge, bool inFireEvent)
    {
        e->mSelectedIndex = inIndex;
    }

    internal static void kmq(Framework.LibraryView* e, int inIndex, bool inFromBridge)
    {
        e->mDoubleClickedIndex = inIndex;
    }

    internal static bool kmp(Framework.LibraryView* e, int inIndex, bool inFromBridge)
    {
        e->mCommandClickedIndex = inIndex;
        return e->mHandlesCommandClick;
    }

    // The standard library's strings and vectors: free the storage and empty them.
    internal static void gdf(StringBuffer* e, bool inBuilt, ulong inNewSize)
    {
        if (inBuilt)
            delete(e->mpChars);
        e->mpChars = null;
        e->mSize = inNewSize;
    }

    internal static void gdp(StringContainer* e, bool inBuilt, ulong inNewSize)
    {
        if (inBuilt)
            delete(e->mpChars);
        e->mpChars = null;
        e->mSize = inNewSize;
    }

    internal static void gcx(StringContainer* e, StringContainer* _Right)
    {
        e->mpChars = (sbyte*)@new(_Right->mSize + 1);
        System.Buffer.MemoryCopy(_Right->mpChars, e->mpChars, _Right->mSize, _Right->mSize);
        e->mpChars[_Right->mSize] = 0;
        e->mSize = _Right->mSize;
    }

    internal static void kkt(TMCStringUTF8* e)
    {
        delete(e->mpChars);
        e->mpChars = null;
        e->mSize = 0;
    }

    internal static void hrg(NativeBlock24A* e)
    {
        delete(e->mpFirst);
        e->mpFirst = e->mpLast = e->mpEnd = null;
    }

    internal static void hjy(NativeBlock24D* e)
    {
        delete(e->mpFirst);
        e->mpFirst = e->mpLast = e->mpEnd = null;
    }

    internal static void hrn(NativeBlock24F* e)
    {
        delete(e->mpFirst);
        e->mpFirst = e->mpLast = e->mpEnd = null;
    }
}
