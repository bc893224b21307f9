/*
 * Backs a XAML resource dictionary whose constructor loads its markup-declared resources.
 */
using System.Windows;

namespace Cyrofen.Painter.Framework.Win.Assembly.Resources
{
    public partial class SliderStyle : ResourceDictionary
    {
        public SliderStyle()
        {
            InitializeComponent();
        }
    }
}
