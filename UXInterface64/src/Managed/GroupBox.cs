/*
 * Wraps a native group box as a managed control that hosts its own child controls. Its style
 * setters keep nothing and only raise change notifications.
 */
using Cyrofen.Painter.Framework.Win.Assembly;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Managed {
	public class GroupBox : ManagedControlBase, 
		IChildControlHost, 
		IGroupBoxBridge {
		public unsafe GroupBox(Unmanaged.GroupBox* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}

		/// <summary>
		/// Returns itself, so child controls are hosted directly by this group box.
		/// </summary>
		public override IChildControlHost ChildControlHost {
			get { return this; }
		}

		public override void create() {
			base.create();
			mrefManagedObject.initializeControl();
		}

		/// <summary>
		/// When the parent changes, raises notifications for both grip-visibility names.
		/// </summary>
		public virtual void NotifyParentChanged() {
			OnPropertyChanged("IsLeftGripVisible");
			OnPropertyChanged("IsTopGripVisible");
		}

		/// <summary>
		/// Write-only: the assigned brush is dropped and only a BorderBrush change is raised, as in
		/// the setters below.
		/// </summary>
		public virtual Brush BorderBrush {
			set { OnPropertyChanged("BorderBrush"); }
		}

		public virtual Brush BackgroundBrush {
			set { OnPropertyChanged("BackgroundBrush"); }
		}

		public virtual Thickness BorderThickness {
			set { OnPropertyChanged("BorderThickness"); }
		}

		public virtual Thickness Padding {
			set { OnPropertyChanged("Padding"); }
		}

		public virtual CornerRadius CornerRadius {
			set { OnPropertyChanged("CornerRadius"); }
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing) {
			if (disposing) {
				try {
				}
				finally {
					// Base disposal sits in finally so it runs even if the try block throws.
					base.Dispose(disposing);
				}
				return;
			}
			base.Dispose(disposing);
		}
	}
}
