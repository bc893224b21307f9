/*
 * Binds a native search box to SearchBoxWrapper and the search-box bridge interface, adding
 * nothing beyond disposal forwarding.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
namespace Cyrofen.Painter.Framework.Win.Managed
{
	public class SearchBox : SearchBoxWrapper, Cyrofen.Painter.Framework.Win.Assembly.ISearchBoxBridge
	{
		public unsafe SearchBox(Cyrofen.Painter.Framework.Win.Unmanaged.SearchBox* unmanagedObject) : base(unmanagedObject)
		{
		}

		/// <summary>
		/// Passes disposing through unchanged, so the base releases objects only on explicit
		/// disposal.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				base.Dispose(true);
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
