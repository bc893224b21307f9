/*
 * Wraps a native active image for WPF: it adds a mouse-move hook to the cursor-releasing base,
 * forwards pixel buffers to the managed view and reports the native scaling mode. create must run
 * before mouse moves reach ActiveImage_MouseMove.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Input;
using Cyrofen.Painter.Framework.Win.Assembly;
using Cyrofen.Painter.Framework.Win.Unmanaged;

namespace Cyrofen.Painter.Framework.Win.Managed
{
	public class ActiveImage : CursoredActiveImage, IActiveImageBridge
	{
		public unsafe ActiveImage(Cyrofen.Painter.Framework.Win.Unmanaged.ActiveImage* pUnmanagedObject)
			: base(pUnmanagedObject)
		{
		}

		public override void create()
		{
			base.create();
			// Subscribed only after base.create has run; the handler does nothing here and is
			// there to be overridden.
			mrefManagedObject.MouseMove += ActiveImage_MouseMove;
		}

		public virtual void ActiveImage_MouseMove(object sender, MouseEventArgs e)
		{
		}

		public void setImageBuffer(IntPtr ptr, int x, int y, int width, int height)
		{
			mrefManagedObject.setImageBuffer(ptr, x, y, width, height);
		}

		public virtual unsafe ImageScaleOptions ScalingMode
		{
			get
			{
				ImageScaleOptions result = ImageScaleOptions.NoScaling;
				// The native pointer is reinterpreted as a static image for this query; any native
				// value outside the three named modes leaves the result at NoScaling.
				global::ImageScaleOptions imageScaleOptions = Module1.StaticImageGetScalingMode((Cyrofen.Painter.Framework.StaticImage*)mpUnmanagedObject);
				if (imageScaleOptions == global::ImageScaleOptions.NoScaling)
				{
					result = ImageScaleOptions.NoScaling;
				}
				else if (imageScaleOptions == global::ImageScaleOptions.ScaleToFit)
				{
					result = ImageScaleOptions.ScaleToFit;
				}
				else if (imageScaleOptions == global::ImageScaleOptions.ScaleToFill)
				{
					result = ImageScaleOptions.ScaleToFill;
				}
				return result;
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
