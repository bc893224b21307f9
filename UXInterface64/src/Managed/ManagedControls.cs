/*
 * Thin bridge types, one per kind of native control, that all reuse ManagedControlBase. Each
 * constructor takes a pointer to its own native type and passes it to the base as a generic
 * Control pointer. None add members, so every one gets the same ManagedControl view, layout
 * handling and disposal.
 */
namespace Cyrofen.Painter.Framework.Win.Managed {
	public class ApplyLighting : ManagedControlBase {
		/// <summary>
		/// A pointer cast in unsafe C# performs no conversion or check; the same address is simply
		/// passed to the base as a Control pointer.
		/// </summary>
		public unsafe ApplyLighting(Unmanaged.ApplyLighting* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class BrushTracker : ManagedControlBase {
		public unsafe BrushTracker(Unmanaged.BrushTracker* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	/// <summary>
	/// CheckBox, ComboBox, ListBox, Menu and Label here declare bridge types in this namespace;
	/// they are distinct from the WPF controls of the same names.
	/// </summary>
	public class CheckBox : ManagedControlBase {
		public unsafe CheckBox(Unmanaged.CheckBox* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class ColorIndicator : ManagedControlBase {
		public unsafe ColorIndicator(Unmanaged.ColorIndicator* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class ColorMixer : ManagedControlBase {
		public unsafe ColorMixer(Unmanaged.ColorMixer* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class ColorWheel : ManagedControlBase {
		public unsafe ColorWheel(Unmanaged.ColorWheel* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class ComboBox : ManagedControlBase {
		public unsafe ComboBox(Unmanaged.ComboBox* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class DropDownSlider : ManagedControlBase {
		public unsafe DropDownSlider(Unmanaged.DropDownSlider* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class EditGradient : ManagedControlBase {
		public unsafe EditGradient(Unmanaged.EditGradient* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class ImageButton : ManagedControlBase {
		public unsafe ImageButton(Unmanaged.ImageButton* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class Label : ManagedControlBase {
		public unsafe Label(Unmanaged.Label* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class LevelIndicator : ManagedControlBase {
		public unsafe LevelIndicator(Unmanaged.LevelIndicator* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class ListBox : ManagedControlBase {
		public unsafe ListBox(Unmanaged.ListBox* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class Menu : ManagedControlBase {
		public unsafe Menu(Unmanaged.Menu* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class MenuItem : ManagedControlBase {
		public unsafe MenuItem(Unmanaged.MenuItem* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class NewDialog : ManagedControlBase {
		public unsafe NewDialog(Unmanaged.NewDialog* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class PressureCurve : ManagedControlBase {
		public unsafe PressureCurve(Unmanaged.PressureCurve* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class RGBCurve : ManagedControlBase {
		public unsafe RGBCurve(Unmanaged.RGBCurve* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class WPFControlHost : ManagedControlBase {
		public unsafe WPFControlHost(Unmanaged.WPFControlHost* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}

	public class ControlHost : ManagedControlBase {
		/// <summary>
		/// Unlike the others, this constructor accepts a pointer to the general framework Object
		/// type and casts it to a Control pointer in the same unchecked way.
		/// </summary>
		public unsafe ControlHost(Cyrofen.Painter.Framework.Object* pUnmanagedObject)
			: base((Unmanaged.Control*) pUnmanagedObject) {
		}
	}
}
