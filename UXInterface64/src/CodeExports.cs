/*
 * Links native UI bridge objects to managed wrapper objects. Each Create...Container method
 * allocates an 8-byte native block with @new and stores a GCHandle in those 8 bytes through
 * AllocHandle. It then points that handle at a newly built managed object through SetHandleTarget,
 * so native code holds a plain pointer while the handle keeps the managed object reachable.
 * GetHandleTarget reads the object back and FreeHandle releases the handle, so a block must pass
 * through AllocHandle before any other handle helper is used on it. The other members are thin
 * adapters: they view a native pointer as another layout and forward to a tidy, release or query
 * routine, return fixed values, or have empty bodies.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using NativeLayouts;

internal partial class Module1
{
    /// <summary>
    /// Empty body: alpha is accepted and discarded, and the object e is left exactly as it was.
    /// </summary>
    internal unsafe static void SetOpacity (Cyrofen.Painter.Framework.Object * e, float alpha)
    {
    }

    /// <summary>
    /// Empty body; the object e is not read or modified.
    /// </summary>
    internal unsafe static void ClearObject (Cyrofen.Painter.Framework.Object * e)
    {
    }

    /// <summary>
    /// Always returns false and never writes through outMin or outMax, so the caller's Size buffers
    /// hold after the call whatever they held before. Callers should treat false as no limits
    /// supplied and not read the outputs. The U1 marshalling returns the bool as a single byte.
    /// </summary>
    [return : MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool TryGetSizeLimits (Cyrofen.Painter.Framework.Object * e, Cyrofen.Painter.Utility.Size * outMin, Cyrofen.Painter.Utility.Size * outMax)
    {
        return false;
    }

    [SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static ThreadSlotBlock * AllocHandle (ThreadSlotBlock * e)
    {
        // Allocating with null gives a live handle that keeps nothing alive yet, so the target can
        // be attached later by SetHandleTarget; ToIntPtr turns the handle into a plain integer
        // that native memory can hold.
        IntPtr handle = GCHandle.ToIntPtr (GCHandle.Alloc (null));
        *(long *) e = handle.ToInt64 ();
        return e;
    }

    /// <summary>
    /// Reverses AllocHandle: it rebuilds the GCHandle from the stored 64-bit value, frees it so it
    /// no longer keeps its target alive, and zeroes the slot. Because the slot is zeroed, a second
    /// call passes zero to GCHandle.FromIntPtr, which throws.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeHandle (ThreadSlotBlock * e)
    {
        // The slot holds the handle as a long, so it is rebuilt through IntPtr; in a 64-bit
        // process no bits are lost either way.
        GCHandle handle = GCHandle.FromIntPtr (new IntPtr (*(long *) e));
        // After Free this handle value must not be used again, which is why the slot is cleared
        // immediately after.
        handle.Free ();
        *(long *) e = 0L;
    }

    /// <summary>
    /// Returns the managed object the handle in e currently points at. The result is null until
    /// SetHandleTarget has run. The handle is neither freed nor changed, so this can be called any
    /// number of times while the handle is live.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static object GetHandleTarget (ThreadSlotBlock * e)
    {
        GCHandle handle = GCHandle.FromIntPtr (new IntPtr (*(long *) e));
        return handle.Target;
    }

    /// <summary>
    /// Passes the 64-bit value at the start of the interop handle to FreeGCHandleValue, so an
    /// InteropHandle keeps its handle value in the same leading 8 bytes as the blocks AllocHandle
    /// fills.
    /// </summary>
    internal unsafe static void ReleaseInteropHandle (msclr.interop.details.InteropHandle * e)
    {
        FreeGCHandleValue (*(long *) e);
    }

    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateApplyLightingContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ApplyLighting * inpBridge)
    {
        // 8 bytes is exactly one 64-bit handle value, the only field AllocHandle writes into the
        // block.
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        // The flag is set only after AllocHandle returns, so it records whether the handle step
        // finished without throwing.
        bool allocated = false;
        try
        {
            // If @new returned null, handle creation is skipped; the flag is still set, so the
            // finally block frees nothing in that case.
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            // This runs only when AllocHandle threw, for example with an OutOfMemoryException from
            // GCHandle.Alloc. The raw block is freed before the exception reaches the caller, so
            // no native memory is left allocated.
            if (!allocated)
                @delete ((void *) container);
        }
        // The managed wrapper is built only after the handle exists, and it becomes the handle's
        // target; from then on the handle keeps it reachable until FreeHandle runs on this block.
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ApplyLighting (inpBridge));
        return container;
    }

    /// <summary>
    /// Replaces the target of the handle stored in e, so any previous target is no longer kept
    /// alive by this handle. AllocHandle must already have written a live handle into e. Returns e
    /// for chaining.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static ThreadSlotBlock * SetHandleTarget (ThreadSlotBlock * e, object t)
    {
        GCHandle handle = GCHandle.FromIntPtr (new IntPtr (*(long *) e));
        handle.Target = t;
        return e;
    }

    /// <summary>
    /// Forwards to StringBufferTidy with the fixed arguments true and 0, the same pair
    /// ResetContainer passes to StringContainerTidy.
    /// </summary>
    internal unsafe static void ResetBuffer (StringBuffer * e)
    {
        StringBufferTidy (e, true, 0ul);
    }

    /// <summary>
    /// Empty body: neither e nor _Ptr is read or written.
    /// </summary>
    internal unsafe static void SetCStringPointer (NarrowStringHolder * e, sbyte * * _Ptr)
    {
    }

    /// <summary>
    /// Same shape as ResetBuffer, but for StringContainer; AssignContainer runs this same tidy step
    /// before copying.
    /// </summary>
    internal unsafe static void ResetContainer (StringContainer * e)
    {
        StringContainerTidy (e, true, 0ul);
    }

    internal unsafe static void @delete (void * pointer, void * place)
    {
    }

    /// <summary>
    /// Copy-assignment: clears e, copies _Right into it, and returns e so assignments can be
    /// chained.
    /// </summary>
    internal unsafe static StringContainer * AssignContainer (StringContainer * e, StringContainer * _Right)
    {
        // Without this guard, passing the same block as both arguments would clear the source
        // before StringContainerCopy could read it, leaving the container empty.
        if (e != _Right)
        {
            // The tidy runs first, so the copy writes into an emptied container rather than on top
            // of e's old contents.
            StringContainerTidy (e, true, 0ul);
            StringContainerCopy (e, _Right);
        }
        return e;
    }

    /// <summary>
    /// Returns true for any e, including null, because e is never read.
    /// </summary>
    [return : MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool CanHostWin32Control (Cyrofen.Painter.Framework.Win.Unmanaged.Win32ControlHost * e)
    {
        return true;
    }

    /// <summary>
    /// Uses the same allocate, root and attach sequence as CreateApplyLightingContainer, but hands
    /// the bridge to ControlHost typed as the generic Framework.Object pointer.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateWin32ControlHostContainer (Cyrofen.Painter.Framework.Win.Unmanaged.Win32ControlHost * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        // Only the pointer type changes in this cast; ControlHost receives the same address as
        // inpBridge.
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ControlHost ((Cyrofen.Painter.Framework.Object *) inpBridge));
        return container;
    }

    /// <summary>
    /// Like CanHostWin32Control, returns true without reading e.
    /// </summary>
    [return : MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool CanHostWpfControl (Cyrofen.Painter.Framework.Win.Unmanaged.WPFControlHost * e)
    {
        return true;
    }

    /// <summary>
    /// Wraps a native WPF control host. Unlike the Win32 variant, WPFControlHost receives the
    /// bridge pointer typed as the unmanaged host itself, with no cast.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateWpfControlHostContainer (Cyrofen.Painter.Framework.Win.Unmanaged.WPFControlHost * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.WPFControlHost (inpBridge));
        return container;
    }

    /// <summary>
    /// Takes no bridge pointer. The handle is attached to an App built with its parameterless
    /// constructor, so the container links native code to a managed object that has no native
    /// counterpart passed in.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateAppContainer ()
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        // Each call creates a new App, so two calls yield two separate containers holding two
        // distinct objects.
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Assembly.App ());
        return container;
    }

    /// <summary>
    /// As in CreateAppContainer, no bridge is passed; WPFSystemAccess is built with no arguments
    /// and kept alive by the new handle.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateWpfSystemAccessContainer ()
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.WPFSystemAccess ());
        return container;
    }

    /// <summary>
    /// Container for a channel view. The managed ChannelView receives inpBridge, and the handle in
    /// the returned block keeps that wrapper reachable.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateChannelViewContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ChannelView * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ChannelView (inpBridge));
        return container;
    }

    /// <summary>
    /// inpBridge goes to the ImageListView constructor unchecked; this method does nothing special
    /// for a null bridge.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateImageListViewContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ImageListView * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ImageListView (inpBridge));
        return container;
    }

    /// <summary>
    /// Same three steps for LayerView: allocate 8 bytes, root an empty handle, attach the wrapper
    /// built from inpBridge.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateLayerViewContainer (Cyrofen.Painter.Framework.Win.Unmanaged.LayerView * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.LayerView (inpBridge));
        return container;
    }

    /// <summary>
    /// LibraryCollectionView wrapper; if the handle step throws, the finally block frees the block
    /// and nothing is returned.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateLibraryCollectionViewContainer (Cyrofen.Painter.Framework.Win.Unmanaged.LibraryCollectionView * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.LibraryCollectionView (inpBridge));
        return container;
    }

    /// <summary>
    /// LibraryView wrapper built the same way; the returned pointer is the only reference native
    /// code gets to the new handle.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateLibraryViewContainer (Cyrofen.Painter.Framework.Win.Unmanaged.LibraryView * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.LibraryView (inpBridge));
        return container;
    }

    /// <summary>
    /// Views the cursor description as a TMCStringUTF8 and destroys it, so the description's
    /// leading storage has that string type's layout.
    /// </summary>
    internal unsafe static void ReleaseCursorDescription (Cyrofen.Painter.Framework.CursorDescription * e)
    {
        TMCStringUTF8Destroy ((TMCStringUTF8 *) e);
    }

    /// <summary>
    /// ActiveImage wrapper; the returned block's first 8 bytes hold the handle that roots it.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateActiveImageContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ActiveImage * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ActiveImage (inpBridge));
        return container;
    }

    /// <summary>
    /// BrushDabPreview wrapper built from inpBridge with the shared allocate, root and attach
    /// sequence.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateBrushDabPreviewContainer (Cyrofen.Painter.Framework.Win.Unmanaged.BrushDabPreview * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.BrushDabPreview (inpBridge));
        return container;
    }

    /// <summary>
    /// BrushTracker wrapper. The managed object exists only after the handle does, so a handle
    /// failure never leaves an unrooted wrapper.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateBrushTrackerContainer (Cyrofen.Painter.Framework.Win.Unmanaged.BrushTracker * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.BrushTracker (inpBridge));
        return container;
    }

    /// <summary>
    /// CheckBox wrapper; the container's lifetime, not the bridge's, decides how long the handle
    /// keeps it alive.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateCheckBoxContainer (Cyrofen.Painter.Framework.Win.Unmanaged.CheckBox * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.CheckBox (inpBridge));
        return container;
    }

    /// <summary>
    /// ColorIndicator wrapper created the same way as the other control containers.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateColorIndicatorContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ColorIndicator * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ColorIndicator (inpBridge));
        return container;
    }

    /// <summary>
    /// Views the unmanaged mixer bridge as a ColorMixerControl and returns
    /// ColorMixerControlIsActive's answer; only the pointer type changes.
    /// </summary>
    [return : MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool QueryColorMixer (Cyrofen.Painter.Framework.Win.Unmanaged.ColorMixer * e)
    {
        return ColorMixerControlIsActive ((Cyrofen.Painter.Framework.ColorMixerControl *) e);
    }

    /// <summary>
    /// ColorMixer wrapper; QueryColorMixer reads state from the native control side, while this
    /// builds the managed side.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateColorMixerContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ColorMixer * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ColorMixer (inpBridge));
        return container;
    }

    /// <summary>
    /// Forwards straight to StorageTidy with no extra arguments.
    /// </summary>
    internal unsafe static void ResetStorage (Storage * e)
    {
        StorageTidy (e);
    }

    /// <summary>
    /// ColorSwatchStrip wrapper created with the shared allocate, root and attach sequence.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateColorSwatchStripContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ColorSwatchStrip * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ColorSwatchStrip (inpBridge));
        return container;
    }

    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateColorWheelContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ColorWheel * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ColorWheel (inpBridge));
        return container;
    }

    /// <summary>
    /// Forwards straight to SequenceTidy.
    /// </summary>
    internal unsafe static void ResetSequence (Sequence * e)
    {
        SequenceTidy (e);
    }

    /// <summary>
    /// A CollectionBase pointer is passed on as a CollectionStorage pointer, so this method and
    /// ResetCollectionStorage end in the same tidy call on the same address.
    /// </summary>
    internal unsafe static void ResetCollection (CollectionBase * e)
    {
        CollectionStorageTidy ((CollectionStorage *) e);
    }

    internal unsafe static void ResetCollectionStorage (CollectionStorage * e)
    {
        CollectionStorageTidy (e);
    }

    /// <summary>
    /// ComboBox wrapper built from inpBridge.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateComboBoxContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ComboBox * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ComboBox (inpBridge));
        return container;
    }

    /// <summary>
    /// Returns 1 for every container; e is not read.
    /// </summary>
    internal unsafe static float GetDefaultScale (Cyrofen.Painter.Framework.Win.Unmanaged.Container * e)
    {
        return 1f;
    }

    /// <summary>
    /// Returns 0.2 whatever e points to, which is below the value of 1 that GetDefaultScale
    /// returns.
    /// </summary>
    internal unsafe static float GetMinimumScale (Cyrofen.Painter.Framework.Win.Unmanaged.Container * e)
    {
        return 0.2f;
    }

    /// <summary>
    /// Generic Container wrapper, used for the base container bridge rather than one of the
    /// specific controls.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateGenericContainer (Cyrofen.Painter.Framework.Win.Unmanaged.Container * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.Container (inpBridge));
        return container;
    }

    /// <summary>
    /// CustomPaletteButton wrapper built the same way.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateCustomPaletteButtonContainer (Cyrofen.Painter.Framework.Win.Unmanaged.CustomPaletteButton * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.CustomPaletteButton (inpBridge));
        return container;
    }

    /// <summary>
    /// Two handles are equal when their first 64-bit words match; nothing beyond those 8 bytes is
    /// compared. For example, two handles whose first words both hold the same node address compare
    /// equal even if later fields differ.
    /// </summary>
    [return : MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool AreEqual (ComparableHandle * e, ComparableHandle * _Right)
    {
        return *(long *) e == *(long *) _Right;
    }

    /// <summary>
    /// Copies the first 8 bytes of e into r and returns r; e itself is left unchanged.
    /// </summary>
    internal unsafe static NodeHandle * CopyStdValue (IteratorHandle * e, NodeHandle * r)
    {
        *(long *) r = *(long *) e;
        return r;
    }

    /// <summary>
    /// Stores _Pnode in the first pointer-sized field of e; _Plist is accepted but not stored.
    /// Returns e.
    /// </summary>
    internal unsafe static TreeNodeHolder * SetNodePointer (TreeNodeHolder * e, TreeNode * _Pnode, TreeHead * _Plist)
    {
        *(TreeNode * *) e = _Pnode;
        return e;
    }

    /// <summary>
    /// Divider wrapper built from inpBridge.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateDividerContainer (Cyrofen.Painter.Framework.Win.Unmanaged.Divider * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.Divider (inpBridge));
        return container;
    }

    /// <summary>
    /// EditGradient wrapper built with the same sequence.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateEditGradientContainer (Cyrofen.Painter.Framework.Win.Unmanaged.EditGradient * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.EditGradient (inpBridge));
        return container;
    }

    /// <summary>
    /// Views the unmanaged flyout as the framework Flyout and passes it to FlyoutRelease.
    /// </summary>
    internal unsafe static void ReleaseFlyout (Cyrofen.Painter.Framework.Win.Unmanaged.Flyout * e)
    {
        FlyoutRelease ((Cyrofen.Painter.Framework.Flyout *) e);
    }

    /// <summary>
    /// Flyout wrapper. ReleaseFlyout acts on the native bridge, while this container holds the
    /// managed side.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateFlyoutContainer (Cyrofen.Painter.Framework.Win.Unmanaged.Flyout * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.Flyout (inpBridge));
        return container;
    }

    /// <summary>
    /// DropDownSlider wrapper built from inpBridge.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateDropDownSliderContainer (Cyrofen.Painter.Framework.Win.Unmanaged.DropDownSlider * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.DropDownSlider (inpBridge));
        return container;
    }

    /// <summary>
    /// Passes the object to ObjectRelease viewed as the base Framework.Object, so release goes
    /// through the base type.
    /// </summary>
    internal unsafe static void ReleaseObjectWithCorners (Cyrofen.Painter.Framework.ObjectWithCornersFromAppDefaut * e)
    {
        ObjectRelease ((Cyrofen.Painter.Framework.Object *) e);
    }

    /// <summary>
    /// GroupBox wrapper built the same way.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateGroupBoxContainer (Cyrofen.Painter.Framework.Win.Unmanaged.GroupBox * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.GroupBox (inpBridge));
        return container;
    }

    /// <summary>
    /// Views the unmanaged button as the framework ImageButton and returns ImageButtonIsChecked's
    /// result.
    /// </summary>
    [return : MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool QueryImageButton (Cyrofen.Painter.Framework.Win.Unmanaged.ImageButton * e)
    {
        return ImageButtonIsChecked ((Cyrofen.Painter.Framework.ImageButton *) e);
    }

    /// <summary>
    /// ImageButton wrapper built from inpBridge.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateImageButtonContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ImageButton * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ImageButton (inpBridge));
        return container;
    }

    /// <summary>
    /// Empty body; e is left unchanged.
    /// </summary>
    internal unsafe static void ResetLabel (Cyrofen.Painter.Framework.Win.Unmanaged.Label * e)
    {
    }

    /// <summary>
    /// Empty body: size and just are ignored, and the label is not modified.
    /// </summary>
    internal unsafe static void SetLabelAlignment (Cyrofen.Painter.Framework.Win.Unmanaged.Label * e, int size, Cyrofen.Painter.Utility.TextAlignment.TextAlignmentOptions just)
    {
    }

    /// <summary>
    /// Label wrapper; the two label methods above do nothing to the native label.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateLabelContainer (Cyrofen.Painter.Framework.Win.Unmanaged.Label * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.Label (inpBridge));
        return container;
    }

    internal unsafe static void ReleaseListBuffer (ListPointer * e)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = *(Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * *) e;
        // A null slot means there is nothing to release, and the call does nothing.
        if (container != null)
        {
            // The container is destroyed first so its contents are torn down while its memory is
            // still valid; only then is the block freed.
            ObjectContainerDestroy (container);
            @delete ((void *) container);
        }
    }

    /// <summary>
    /// Installs _Ptr as the container that e owns and destroys the container it replaces.
    /// </summary>
    internal unsafe static void ReplaceListPointer (ListPointer * e, Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * _Ptr)
    {
        // The old pointer is saved before the slot is overwritten so it can still be released.
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * previous = *(Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * *) e;
        *(Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * *) e = _Ptr;
        // The new pointer is already in the slot when the old container is destroyed, so during
        // teardown e never refers to a block being freed. Passing null for _Ptr empties the slot
        // and releases the old container.
        if (previous != null)
        {
            ObjectContainerDestroy (previous);
            @delete ((void *) previous);
        }
    }

    /// <summary>
    /// LevelIndicator wrapper built from inpBridge.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateLevelIndicatorContainer (Cyrofen.Painter.Framework.Win.Unmanaged.LevelIndicator * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.LevelIndicator (inpBridge));
        return container;
    }

    /// <summary>
    /// Returns a fixed width of 120 for every list box; e is not read.
    /// </summary>
    internal unsafe static int GetListBoxDefaultWidth (Cyrofen.Painter.Framework.Win.Unmanaged.ListBox * e)
    {
        return 120;
    }

    /// <summary>
    /// Returns a fixed height of 23, which pairs with the fixed width of 120 above.
    /// </summary>
    internal unsafe static int GetListBoxDefaultHeight (Cyrofen.Painter.Framework.Win.Unmanaged.ListBox * e)
    {
        return 23;
    }

    /// <summary>
    /// ListBox wrapper built with the shared sequence.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateListBoxContainer (Cyrofen.Painter.Framework.Win.Unmanaged.ListBox * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.ListBox (inpBridge));
        return container;
    }

    /// <summary>
    /// MaskedEdit wrapper built from inpBridge the same way.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreateMaskedEditContainer (Cyrofen.Painter.Framework.Win.Unmanaged.MaskedEdit * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.MaskedEdit (inpBridge));
        return container;
    }

    /// <summary>
    /// Panel wrapper. Like every Create method here, it returns a block whose single 8-byte field
    /// is the handle keeping the new managed object reachable.
    /// </summary>
    internal unsafe static Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * CreatePanelContainer (Cyrofen.Painter.Framework.Win.Unmanaged.Panel * inpBridge)
    {
        Cyrofen.Painter.Framework.Win.Managed.ObjectContainer * container = (Cyrofen.Painter.Framework.Win.Managed.ObjectContainer *) @new (8ul);
        bool allocated = false;
        try
        {
            if (container != null)
                AllocHandle ((ThreadSlotBlock *) container);
            allocated = true;
        }
        finally
        {
            if (!allocated)
                @delete ((void *) container);
        }
        SetHandleTarget ((ThreadSlotBlock *) container, new Cyrofen.Painter.Framework.Win.Managed.Panel (inpBridge));
        return container;
    }
}
