/*
 * Extension that places an element inside a Canvas by its left and top offsets and sets its width
 * and height from integer values.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cyrofen.Painter.Framework.Win
{
    public static class FrameworkElementExtensions
    {
        public static void moveAndSize(this FrameworkElement element, long x, long y, long width, long height)
        {
            Canvas.SetLeft(element, x);
            Canvas.SetTop(element, y);
            element.Width = width;
            element.Height = height;
        }
    }
}
