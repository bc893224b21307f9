/*
 * Managed library collection view that adds a lazily created, observable list of library views on
 * top of the base bridge.
 */
using System.Collections.ObjectModel;
using Cyrofen.Painter.Framework.Win.Assembly;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    public class LibraryCollectionView : LibraryCollectionViewBase
    {
        public unsafe LibraryCollectionView(Unmanaged.LibraryCollectionView* pUnmanagedLibraryCollectionView)
            : base(pUnmanagedLibraryCollectionView)
        {
        }

        public ObservableCollection<LibraryView> Libraries
        {
            get
            {
                // Created on first read, so callers never get null from this property.
                if (m_Libraries == null)
                {
                    m_Libraries = new ObservableCollection<LibraryView>();
                }
                return m_Libraries;
            }
        }

        protected ObservableCollection<LibraryView> m_Libraries = null;
    }
}
