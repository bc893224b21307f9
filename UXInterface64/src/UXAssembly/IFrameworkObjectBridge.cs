/*
 * Interfaces that views in the assembly use to call back into their bridge objects. Most are empty
 * markers, while the slider, library view and recent-item view bridges declare the callbacks those
 * views need.
 */
namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Base marker with no members; views take it in their constructors and cast to a more specific
    /// interface when they need a callback.
    /// </summary>
    public interface IFrameworkObjectBridge
    {
    }

    public interface ISliderBridge : IFrameworkObjectBridge
    {
        void setPreviewValue(double inValue);
    }

    public interface ILibraryViewBridge : IFrameworkObjectBridge
    {
        int SelectedIndex { get; }

        /// <summary>
        /// LibraryView and RecentItemView call this with fireEvent true on user-driven selection
        /// changes.
        /// </summary>
        void notifySelectionChanged(int inIndex, bool fireEvent);

        void notifyDoubleClick(int inIndex);

        /// <summary>
        /// The return value tells LibraryView whether the Ctrl+click was consumed; true marks the
        /// mouse event handled.
        /// </summary>
        bool notifyCommandClick(int inIndex);
    }

    public interface IRecentItemViewBridge : IFrameworkObjectBridge
    {
        void notifySelectionChanged(int inIndex, bool fireEvent);
    }

    public interface IActiveImageBridge : IFrameworkObjectBridge { }
    public interface IChannelViewBridge : IFrameworkObjectBridge { }
    public interface IColorSwatchStripBridge : IFrameworkObjectBridge { }
    public interface ICustomPaletteButtonBridge : IFrameworkObjectBridge { }
    public interface IDividerBridge : IFrameworkObjectBridge { }
    public interface IGroupBoxBridge : IFrameworkObjectBridge { }
    public interface IImageListViewBridge : IFrameworkObjectBridge { }
    public interface ILayerViewBridge : IFrameworkObjectBridge { }
    public interface IMaskedEditBridge : IFrameworkObjectBridge { }
    public interface IPanelBridge : IFrameworkObjectBridge { }
    public interface ISearchBoxBridge : IFrameworkObjectBridge { }
    public interface ISelectorBridge : IFrameworkObjectBridge { }
    public interface ISimpleButtonBridge : IFrameworkObjectBridge { }
    public interface IStaticImageBridge : IFrameworkObjectBridge { }
    public interface ITabControlBridge : IFrameworkObjectBridge { }
    public interface ITreeViewBridge : IFrameworkObjectBridge { }
}
