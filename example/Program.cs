/*
 * Allocates three native control structs through Module1, sets a few fields on each, and has
 * Module1 wrap each one to get a managed bridge object. Each bridge gets its position and size
 * before create(), and its View is then added to a WPF Canvas shown in one window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Cyrofen.Painter.Framework.Win.Assembly;
using Managed = Cyrofen.Painter.Framework.Win.Managed;
using Unmanaged = Cyrofen.Painter.Framework.Win.Unmanaged;

namespace UXInterface64.Example
{
    // Does the native program's part: fills a few native controls of the stand-in, has Module1 wrap each,
    // places the bridges, creates their views and shows them in one window.
    internal static unsafe class Program
    {
        /// <summary>
        /// WPF requires the thread that creates windows to be single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Each struct is reset to default right after allocation, so fields not set below
            // start at zero.
            Unmanaged.Slider* slider = (Unmanaged.Slider*)Module1.@new((ulong)sizeof(Unmanaged.Slider));
            *slider = default;
            slider->mMin = 0.0;
            slider->mMax = 100.0;
            // The range 0 to 100 in steps of 5 makes the later setPosition(40.0) a valid step.
            slider->mStep = 5.0;

            Unmanaged.Panel* panel = (Unmanaged.Panel*)Module1.@new((ulong)sizeof(Unmanaged.Panel));
            *panel = default;
            panel->mPanel.mBackgroundColor = 0xFF3C78B4;

            Unmanaged.LibraryView* library = (Unmanaged.LibraryView*)Module1.@new((ulong)sizeof(Unmanaged.LibraryView));
            *library = default;
            // Index 1 points at the second of the three items added below.
            library->mLibraryView.mSelectedIndex = 1;

            Canvas canvas = new Canvas();

            Managed.Slider sliderBridge = (Managed.Slider)Bridge(Module1.WrapSlider(slider));
            // Layout: the panel at Y 50 leaves a 10-unit gap under the 30-high slider, and the
            // library at X 220 sits 10 units right of the 200-wide column.
            sliderBridge.X = 10;
            sliderBridge.Y = 10;
            sliderBridge.FrameworkWidth = 200;
            sliderBridge.FrameworkHeight = 30;
            sliderBridge.create();
            sliderBridge.setPosition(40.0);
            canvas.Children.Add(sliderBridge.View);

            Managed.Panel panelBridge = (Managed.Panel)Bridge(Module1.CreatePanelContainer(panel));
            panelBridge.X = 10;
            panelBridge.Y = 50;
            panelBridge.FrameworkWidth = 200;
            panelBridge.FrameworkHeight = 100;
            panelBridge.create();
            canvas.Children.Add(panelBridge.View);

            Managed.LibraryView libraryBridge = (Managed.LibraryView)Bridge(Module1.CreateLibraryViewContainer(library));
            libraryBridge.X = 220;
            libraryBridge.Y = 10;
            libraryBridge.FrameworkWidth = 200;
            libraryBridge.FrameworkHeight = 140;
            libraryBridge.create();
            for (int i = 0; i < 3; ++i)
                libraryBridge.Items.Add(new LibraryItem());
            libraryBridge.updateSelection();
            canvas.Children.Add(libraryBridge.View);

            Window window = new Window { Title = "UXInterface64 example", Width = 460, Height = 200, Content = canvas };
            new Application().Run(window);
        }

        /// <summary>
        /// The returned object is cast by each caller, so a mismatched bridge type throws
        /// InvalidCastException there.
        /// </summary>
        private static object Bridge(Managed.ObjectContainer* container)
        {
            return Module1.GetHandleTarget((ThreadSlotBlock*)container);
        }
    }
}
