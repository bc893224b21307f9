// Stands in for the native program: the framework objects (and utility types) that the module reaches through casts.

namespace Cyrofen.Painter.Framework
{
    public struct Object
    {
        public bool mReleased;
    }

    public struct ObjectWithCornersFromAppDefaut
    {
        public Object mObject;
    }

    public struct CursorDescription
    {
        public NativeLayouts.TMCStringUTF8 mName;
    }

    public struct ColorMixerControl
    {
        public bool mIsActive;
    }

    public struct CustomPaletteButton
    {
        public bool mIsCommandButton;
        public int mSpanSize;
    }

    public struct Flyout
    {
        public bool mReleased;
    }

    public struct ImageButton
    {
        public bool mIsChecked;
    }

    public struct LibraryView
    {
        public bool mHoverFeedback;
        public bool mForceReselect;
        public bool mIsReadOnly;
        public bool mSupportsCopy;
        public bool mSupportsCustomPalettes;
        public bool mHandlesCommandClick;
        public int mSelectedIndex;
        public int mDoubleClickedIndex;
        public int mCommandClickedIndex;
    }

    public struct MaskedEdit
    {
        public bool mIsLive;
    }

    public struct MenuItem
    {
        public bool mDestroyed;
    }

    public struct Panel
    {
        public uint mBackgroundColor;
    }

    public struct RecentItemView
    {
        public int mSelectedIndex;
    }

    public struct Selector
    {
        public enum State { Inactive, Active, Destroyed }

        public State mState;
    }

    public struct StaticImage
    {
        public ImageScaleOptions mScalingMode;
    }
}

namespace Cyrofen.Painter.Utility
{
    public struct Size { }

    public struct TextAlignment
    {
        public enum TextAlignmentOptions { }
    }

    public struct IDrawingTraits
    {
        public enum Trait { kBorderColor, kTextHighlightColor, kButtonHoverColor }

        public uint mBorderColor;
        public uint mTextHighlightColor;
        public uint mButtonHoverColor;
    }
}

namespace Cyrofen.Painter.Interop.Win32
{
    internal struct HWND { }
}

namespace Cyrofen.Painter.DataBinding.Layers
{
    public struct IChangeDescription { }
}
