/*
 * Backs a XAML resource dictionary; constructing it loads the resources its markup declares.
 */
using System.Windows;

namespace Cyrofen.Painter.Framework.Win.Assembly.Resources
{
    public partial class EllipsisComboBoxItemStyle : ResourceDictionary
    {
        public EllipsisComboBoxItemStyle()
        {
            InitializeComponent();
        }
    }
}
