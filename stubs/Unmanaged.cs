// Stands in for the native program: the native side of each control (Win::Unmanaged), as the bridges reach it.
using System;
using Cyrofen.Painter.Utility;

namespace Cyrofen.Painter.Framework.Win.Unmanaged
{
    public struct Control { }
    public struct IUsesManagedCode { }

    public struct ApplyLighting { }
    public struct BrushTracker { }
    public struct CheckBox { }
    public struct ColorIndicator { }
    public struct ColorSwatchStrip { }
    public struct ColorWheel { }
    public struct ComboBox { }
    public struct Container { }
    public struct Divider { }
    public struct DropDownSlider { }
    public struct EditGradient { }
    public struct GroupBox { }
    public struct Label { }
    public struct LayerView { }
    public struct LevelIndicator { }
    public struct LibraryCollectionView { }
    public struct ListBox { }
    public struct Menu { }
    public struct NewDialog { }
    public struct Palette { }
    public struct PressureCurve { }
    public struct RGBCurve { }
    public struct SearchBox { }
    public struct SimpleButton { }
    public struct TreeView { }
    public struct WebView { }
    public struct WindControl { }
    public struct WPFControlHost { }

    // Each of these is its framework object (a C++ base class at offset 0), so its pointer is cast to that object.
    public struct ActiveImage { public Framework.StaticImage mStaticImage; }
    public struct ColorMixer { public Framework.ColorMixerControl mColorMixerControl; }
    public struct CustomPaletteButton { public Framework.CustomPaletteButton mButton; }
    public struct Flyout { public Framework.Flyout mFlyout; }
    public struct ImageButton { public Framework.ImageButton mImageButton; }
    public struct LibraryView { public Framework.LibraryView mLibraryView; }
    public struct MaskedEdit { public Framework.MaskedEdit mMaskedEdit; }
    public struct MenuItem { public Framework.MenuItem mMenuItem; }
    public struct Panel { public Framework.Panel mPanel; }
    public struct Win32ControlHost { public Framework.Object mObject; }

    public struct BrushDabPreview
    {
        public double mMouseDownX;
        public double mMouseDownY;

        public void onMouseDown(double inX, double inY)
        {
            mMouseDownX = inX;
            mMouseDownY = inY;
        }
    }

    public struct ChannelView
    {
        public int mSelectedIndex;

        public int get_selectedIndex() { return mSelectedIndex; }
    }

    public struct ImageListView
    {
        public int mSelectedIndex;

        public int get_selectedIndex() { return mSelectedIndex; }
    }

    public struct RadioButton
    {
        public bool mChecked;

        public void setChecked(bool inChecked) { mChecked = inChecked; }
    }

    public unsafe struct RecentItemView
    {
        public Framework.RecentItemView mRecentItemView;

        // An item of the view; its address is the item id the bridge passes.
        public struct Item
        {
            public byte* mpPixels;
            public int mWidth;
            public int mHeight;
        }

        public byte* getPrimaryImage(IntPtr inItemID, int* outWidth, int* outHeight)
        {
            Item* item = (Item*)inItemID;
            if (item->mpPixels == null)
                return null;
            *outWidth = item->mWidth;
            *outHeight = item->mHeight;
            return item->mpPixels;
        }
    }

    public unsafe struct Selector
    {
        public Framework.Selector mSelector;
        public IDrawingTraits* mpDrawingTraits;

        public bool getTraitColor(IDrawingTraits.Trait inTrait, uint* outArgb)
        {
            if (mpDrawingTraits == null)
                return false;
            switch (inTrait)
            {
                case IDrawingTraits.Trait.kBorderColor:
                    *outArgb = mpDrawingTraits->mBorderColor;
                    return true;
                case IDrawingTraits.Trait.kTextHighlightColor:
                    *outArgb = mpDrawingTraits->mTextHighlightColor;
                    return true;
                case IDrawingTraits.Trait.kButtonHoverColor:
                    *outArgb = mpDrawingTraits->mButtonHoverColor;
                    return true;
            }
            return false;
        }
    }

    public struct Slider
    {
        public bool mIsFilled;
        public bool mIsLive;
        public bool mIsDiscrete;
        public bool mHasTicks;
        public double mMin;
        public double mMax;
        public double mStep;
        public double mPreviewValue;

        public bool get_isFilled() { return mIsFilled; }
        public bool get_isLive() { return mIsLive; }
        public bool get_isDiscrete() { return mIsDiscrete; }
        public bool get_hasTicks() { return mHasTicks; }
        public double get_min() { return mMin; }
        public double get_max() { return mMax; }
        public double get_step() { return mStep; }
        public void setPreviewValue(double inValue) { mPreviewValue = inValue; }
    }

    public struct StaticImage
    {
        public Framework.StaticImage mStaticImage;
        public bool mHasBorder;

        public ImageScaleOptions get_scalingMode() { return mStaticImage.mScalingMode; }
        public bool get_hasBorder() { return mHasBorder; }
    }

    public struct TabGroupControl
    {
        public int mDesiredHeight;
        public uint mStartBackgroundColor;
        public uint mEndBackgroundColor;
        public uint mStartInactiveTabBackgroundColor;
        public uint mEndInactiveTabBackgroundColor;
        public uint mStartActiveTabBackgroundColor;
        public uint mEndActiveTabBackgroundColor;
        public uint mActiveTabTextColor;
        public uint mInactiveTabTextColor;
        public uint mCloseButtonNormalColor;
        public uint mCloseButtonHoverColor;
        public uint mBackgroundTabItemPartColor;
        public int mSelectedIndex;
        public double mCornerRadius;

        public int get_desiredHeight() { return mDesiredHeight; }
        public uint get_startBackgroundColor() { return mStartBackgroundColor; }
        public uint get_endBackgroundColor() { return mEndBackgroundColor; }
        public uint get_startInactiveTabBackgroundColor() { return mStartInactiveTabBackgroundColor; }
        public uint get_endInactiveTabBackgroundColor() { return mEndInactiveTabBackgroundColor; }
        public uint get_startActiveTabBackgroundColor() { return mStartActiveTabBackgroundColor; }
        public uint get_endActiveTabBackgroundColor() { return mEndActiveTabBackgroundColor; }
        public uint get_activeTabTextColorBrushColor() { return mActiveTabTextColor; }
        public uint get_inactiveTabTextColorBrushColor() { return mInactiveTabTextColor; }
        public uint get_closeButtonNormalBrushColor() { return mCloseButtonNormalColor; }
        public uint get_closeButtonHoverBrushColor() { return mCloseButtonHoverColor; }
        public uint get_backgroundBrushTabItemPartColor() { return mBackgroundTabItemPartColor; }
        public void setSelectedIndex(int inIndex) { mSelectedIndex = inIndex; }
        public double get_cornerRadius() { return mCornerRadius; }
    }
}
