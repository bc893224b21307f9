/*
 * Moves slider settings between the native slider and its WPF view. Position and thumb orientation
 * are pushed into the view, while the fill, live, discrete, tick, range and step settings are read
 * from the native object on each access. Preview values go the other way, from this bridge into
 * the native object.
 */
using System.Runtime.InteropServices;
using System.Windows;
using pwmu = Cyrofen.Painter.Framework.Win.Unmanaged;
using Cyrofen.Painter.Framework.Win.Assembly;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Cyrofen.Painter.Framework.Win.Managed
{
    public class Slider : SliderBase, ISliderBridge
    {
        unsafe public Slider(pwmu.Slider* pUnmanagedObject)
            : base(pUnmanagedObject)
        {
        }

        /// <summary>
        /// Sets the view's Value directly; no check against Min and Max is made here.
        /// </summary>
        public void setPosition(double inPosition)
        {
            mrefManagedObject.Value = inPosition;
        }
        public void setThumbOrientation(ThumbOrientation inThumbOrientation)
        {
            // None changes only the tick placement and keeps the current orientation. The other
            // four cases set both, and the V-prefixed ones give a vertical slider. Values not
            // listed change nothing.
            switch (inThumbOrientation)
            {
                case ThumbOrientation.None:
                    {
                        mrefManagedObject.TickPlacement = TickPlacement.None;
                        break;
                    }
                case ThumbOrientation.TopOrLeft:
                    {
                        mrefManagedObject.TickPlacement = TickPlacement.TopLeft;
                        mrefManagedObject.Orientation = System.Windows.Controls.Orientation.Horizontal;
                        break;
                    }
                case ThumbOrientation.BottomOrRight:
                    {
                        mrefManagedObject.TickPlacement = TickPlacement.BottomRight;
                        mrefManagedObject.Orientation = System.Windows.Controls.Orientation.Horizontal;
                        break;
                    }
                case ThumbOrientation.VTopOrLeft:
                    {
                        mrefManagedObject.TickPlacement = TickPlacement.TopLeft;
                        mrefManagedObject.Orientation = System.Windows.Controls.Orientation.Vertical;
                        break;
                    }
                case ThumbOrientation.VBottomOrRight:
                    {
                        mrefManagedObject.TickPlacement = TickPlacement.BottomRight;
                        mrefManagedObject.Orientation = System.Windows.Controls.Orientation.Vertical;
                        break;
                    }
            }
        }
        unsafe public virtual bool IsFilled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Read through the native pointer each time; U1 marshals the result as a one-byte
                // bool.
                return mpUnmanagedObject->get_isFilled();
            }
        }
        unsafe public virtual bool IsLive 
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return mpUnmanagedObject->get_isLive();
            }
        }
        unsafe public virtual bool IsDiscrete
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return mpUnmanagedObject->get_isDiscrete();
            }
        }
        unsafe public virtual bool HasTicks 
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return mpUnmanagedObject->get_hasTicks();
            }
        }
        unsafe public virtual double Min 
        {
            get
            {
                // Range and step are not cached, so a change on the native side shows up on the
                // next read.
                return mpUnmanagedObject->get_min();
            }
        }
        unsafe public virtual double Max 
        {
            get
            {
                return mpUnmanagedObject->get_max();
            }
        }
        unsafe public virtual double Step
        {
            get
            {
                return mpUnmanagedObject->get_step();
            }
        }
        unsafe public virtual void setPreviewValue(double inValue)
        {
            // Sends the value to the native object; this call leaves the view's Value unchanged.
            mpUnmanagedObject->setPreviewValue(inValue);
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            // Forwards the flag to SliderBase, which does the release.
            if (disposing)                base.Dispose(true);
            else                    base.Dispose(false);
        }
    }
}
