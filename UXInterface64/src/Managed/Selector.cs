/*
 * Extends SelectorWrapper with raw image loading and three colors, each looked up through
 * getColorFromTraits with a fixed numeric value beside the trait.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Media;
using trait = Cyrofen.Painter.Utility.IDrawingTraits.Trait;
namespace Cyrofen.Painter.Framework.Win.Managed
{
	public partial class Selector : SelectorWrapper, Cyrofen.Painter.Framework.Win.Assembly.ISelectorBridge
	{
		public unsafe Selector(Cyrofen.Painter.Framework.Win.Unmanaged.Selector* pUnmanagedObject) : base(pUnmanagedObject)
		{
		}

		/// <summary>
		/// A null buffer is ignored; otherwise pointer and size go to the control as given, so size
		/// must match the buffer.
		/// </summary>
		public unsafe void SetImage(byte* mem, int size)
		{
			if (mem != null)
			{
				mrefManagedObject.SetImage(mem, size);
			}
		}

		public virtual Color disabledColor
		{
			get
			{
				return getColorFromTraits(4285427310U, trait.kBorderColor);
			}
		}

		public virtual Color selectedColor
		{
			get
			{
				// selectedColor and hoverColor pass the same fixed value but different traits.
				return getColorFromTraits(4294967040U, trait.kTextHighlightColor);
			}
		}

		public virtual Color hoverColor
		{
			get
			{
				return getColorFromTraits(4294967040U, trait.kButtonHoverColor);
			}
		}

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
