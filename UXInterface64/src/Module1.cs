/*
 * Connects a native UI layer to managed code and runs this module's load and unload sequence. The
 * static constructor reserves a GC handle in a stack block, calls LoadNativeModule, and frees the
 * handle afterward. While loading, each phase stores a failure message in that handle, so an
 * exception is reported with the message of the phase that failed. Loading counts the domain in
 * DomainCount, initializes the default appdomain, sets up two 32-entry at-exit lists inside a
 * reference-counted lock scope, and registers OnDomainUnload, which later lowers the count and
 * tears down the default domain when it reaches zero. The Wrap methods put a managed wrapper
 * around a native control pointer, reachable through a GC handle in an 8-byte native block that is
 * returned to the caller.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Framework = Cyrofen.Painter.Framework;
using Managed = Cyrofen.Painter.Framework.Win.Managed;
using Unmanaged = Cyrofen.Painter.Framework.Win.Unmanaged;
using WinAssembly = Cyrofen.Painter.Framework.Win.Assembly;

internal partial class Module1
{
    [SecuritySafeCritical]
    static unsafe Module1()
    {
        // The block lives on the stack and holds only the 64-bit GC handle value written by
        // AllocateGCHandle. The later calls read and change that handle through the pointer.
        b.LanguageSupport languageSupport;
        // The handle must exist before LoadNativeModule runs, because every phase calls
        // SetHandleTarget on it to record its failure message.
        CreateNativeHandle(&languageSupport);
        try
        {
            LoadNativeModule(&languageSupport);
        }
        finally
        {
            // This runs in a finally block so the GC handle is released whether loading succeeds
            // or throws a ModuleLoadException.
            FreeNativeHandle(&languageSupport);
        }
    }

    [SecurityCritical]
    internal static unsafe void InitializeModule(b.LanguageSupport* e)
    {
        // The default appdomain is set up first. Its own failure message is stored before this
        // call returns, and the next line replaces it.
        InitializeDefaultAppDomain(e);
        // Each SetHandleTarget labels the phase that follows. If _initatexit_m or
        // RegisterAtExitTidy throws, LoadNativeModule reports this process-initialization message.
        SetHandleTarget((HandleBlock*)e, "The C++ module failed to load during process initialization.\n");
        _initatexit_m();
        RegisterAtExitTidy();
        // The message now changes to the appdomain phase. The per-process at-exit list must
        // already exist before the appdomain list and unload events are set up.
        SetHandleTarget((HandleBlock*)e, "The C++ module failed to load during appdomain initialization.\n");
        _initatexit_app_domain();
        RegisterUnloadEvents(e);
        // OnDomainUnload does nothing while UnloadRegistered is 0. Setting it only after
        // registration succeeds means a partly loaded module never runs the unload teardown.
        UnloadRegistered = 1;
        StartupComplete = true;
    }

    internal static unsafe Managed.ObjectContainer* WrapPressureCurve(Unmanaged.PressureCurve* inpBridge)
    {
        // All the Wrap methods follow this pattern. They allocate an 8-byte native block, place a
        // GC handle in it with AllocHandle, and then point that handle at a new managed wrapper
        // built from the native pointer. The caller owns the returned block.
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            // If AllocHandle throws, the flag stays false. The finally block then frees the 8-byte
            // block so it does not leak while the exception moves up to the caller.
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        // The managed wrapper is reachable only through the handle in ret. It stays alive as long
        // as that handle is allocated.
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.PressureCurve(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapRadioButton(Unmanaged.RadioButton* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.RadioButton(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapRgbCurve(Unmanaged.RGBCurve* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.RGBCurve(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapSearchBox(Unmanaged.SearchBox* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.SearchBox(inpBridge));
        return ret;
    }

    internal static unsafe void ActivateSelector(Unmanaged.Selector* e)
    {
        // The native pointer is cast to the Framework selector type and passed on unchanged.
        // ResetSelector and DestroySelector forward their pointer in the same way.
        SelectorActivate((Framework.Selector*)e);
    }

    internal static unsafe void ResetSelector(Unmanaged.Selector* e)
    {
        SelectorReset((Framework.Selector*)e);
    }

    internal static unsafe void DestroySelector(Unmanaged.Selector* e)
    {
        SelectorDestroy((Framework.Selector*)e);
    }

    internal static unsafe Managed.ObjectContainer* WrapSelector(Unmanaged.Selector* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.Selector(inpBridge));
        return ret;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetSimpleButtonState(Unmanaged.SimpleButton* e)
    {
        return false;
    }

    internal static unsafe void SetSimpleButtonState(Unmanaged.SimpleButton* e, [MarshalAs(UnmanagedType.U1)] bool state)
    {
    }

    internal static unsafe Managed.ObjectContainer* WrapSimpleButton(Unmanaged.SimpleButton* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.SimpleButton(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapSlider(Unmanaged.Slider* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.Slider(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapStaticImage(Unmanaged.StaticImage* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.StaticImage(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapTabGroupControl(Unmanaged.TabGroupControl* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.TabGroupControl(inpBridge));
        return ret;
    }

    /// <summary>
    /// Returns a fixed 120, whatever tree view is passed in.
    /// </summary>
    internal static unsafe int GetTreeViewWidth(Unmanaged.TreeView* e)
    {
        return 120;
    }

    /// <summary>
    /// Returns a fixed item height of 23, whatever tree view is passed in.
    /// </summary>
    internal static unsafe int GetTreeViewItemHeight(Unmanaged.TreeView* e)
    {
        return 23;
    }

    internal static unsafe Managed.ObjectContainer* WrapTreeView(Unmanaged.TreeView* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.TreeView(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapWebView(Unmanaged.WebView* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.WebView(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapWindControl(Unmanaged.WindControl* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.WindControl(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapRecentItemView(Unmanaged.RecentItemView* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.RecentItemView(inpBridge));
        return ret;
    }

    /// <summary>
    /// Takes the same Unmanaged.Palette pointer type as WrapPalette but builds a
    /// Managed.DockPalette. Callers choose the wrapper type by which method they call.
    /// </summary>
    internal static unsafe Managed.ObjectContainer* WrapDockPalette(Unmanaged.Palette* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.DockPalette(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapPalette(Unmanaged.Palette* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.Palette(inpBridge));
        return ret;
    }

    /// <summary>
    /// Unlike the Wrap methods, this takes no native pointer. The handle in the block points to a
    /// new ProgressDialog created from scratch.
    /// </summary>
    internal static unsafe Managed.ObjectContainer* CreateProgressDialog()
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new WinAssembly.ProgressDialog());
        return ret;
    }

    internal static unsafe void DisposeMenu(Unmanaged.Menu* e)
    {
    }

    internal static unsafe Managed.ObjectContainer* WrapMenu(Unmanaged.Menu* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.Menu(inpBridge));
        return ret;
    }

    internal static unsafe void DestroyMenuItem(Unmanaged.MenuItem* e)
    {
        MenuItemDestroy((Framework.MenuItem*)e);
    }

    internal static unsafe Managed.ObjectContainer* WrapMenuItem(Unmanaged.MenuItem* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.MenuItem(inpBridge));
        return ret;
    }

    internal static unsafe Managed.ObjectContainer* WrapNewDialog(Unmanaged.NewDialog* inpBridge)
    {
        Managed.ObjectContainer* ret = (Managed.ObjectContainer*)@new(8UL);
        if (ret != null)
        {
            bool constructed = false;
            try
            {
                AllocHandle((ThreadSlotBlock*)ret);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)ret);
            }
        }
        SetHandleTarget((ThreadSlotBlock*)ret, new Managed.NewDialog(inpBridge));
        return ret;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeUnloadReason()
    {
        // uint.MaxValue counts as a match. Otherwise any value except 1 and 0 gives true. For
        // example, 3 returns true, while 1 and 0 return false.
        if (__native_dllmain_reason == uint.MaxValue)
            return true;
        return __native_dllmain_reason != 1U && __native_dllmain_reason != 0U;
    }

    internal static void ThrowHandlerFailure(Exception innerException, Exception nestedException)
    {
        // Keeps both exceptions: the one that made the module fail to load, and the one thrown
        // later while cleaning up after that failure.
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the " + "C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadFailure(string errorMessage)
    {
        throw new b.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadFailure(string errorMessage, Exception innerException)
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterUninitializer(EventHandler handler)
    {
        // The handler is added to the ModuleUninitializer instance in b. RegisterUnloadEvents uses
        // this to attach OnDomainUnload.
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [SecuritySafeCritical]
    internal static unsafe int ExitKeepAlive(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunExitCallbacks()
    {
        // && binds tighter than ||, so this is true in two cases. The first is when process exit
        // callbacks exist and per-process initialization has not happened. The second is when a
        // native DllMain reason exists, native code is not initialized, and the startup state is
        // still uninitialized.
        return HasProcessExitCallbacks() && !InitializedPerProcess || HasNativeDllMainReason() && !InitializedNative && __native_startup_state == __enative_startup_state.__uninitialized;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsStartupComplete()
    {
        return StartupComplete;
    }

    internal static void ResetUnloadRegistered()
    {
        // Clearing this makes OnDomainUnload do nothing until InitializeModule sets the flag
        // again.
        UnloadRegistered = 0;
    }

    internal static void ResetUnloadSignal()
    {
        // Clearing this lets the Interlocked.Exchange in OnDomainUnload succeed once more, so the
        // unload teardown can run again.
        UnloadSignaled = 0;
    }

    internal static void ResetInitialized()
    {
        IsProgressActive = false;
    }

    /// <summary>
    /// This method and the three after it each set one progress-state field back to Uninitialized.
    /// </summary>
    internal static void ResetPrimaryProgress()
    {
        CurrentProgressState = b.Progress.State.Uninitialized;
    }

    internal static void ResetUnloadProgress()
    {
        TargetProgressState = b.Progress.State.Uninitialized;
    }

    internal static void ResetRegistrationProgress()
    {
        FinalProgressState = b.Progress.State.Uninitialized;
    }

    internal static void ResetSecondaryProgress()
    {
        PreviousProgressState = b.Progress.State.Uninitialized;
    }

    [SecurityCritical]
    internal static unsafe void InitializeDefaultAppDomain(b.LanguageSupport* e)
    {
        // This message is recorded before InitializeDefaultDomain runs, so a throw from that call
        // is reported as a default-appdomain failure.
        SetHandleTarget((HandleBlock*)e, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(b.LanguageSupport* e)
    {
        SetHandleTarget((HandleBlock*)e, "The C++ module failed to load during registration for the unload events.\n");
        // After this, domain unload calls OnDomainUnload, but it acts only once InitializeModule
        // has set UnloadRegistered.
        RegisterUninitializer(OnDomainUnload);
    }

    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    [SecurityCritical]
    internal static unsafe int OnAppDomainExit(void* cookie)
    {
        // Runs the exit callback before resetting the state flags. After that,
        // InitializedPerProcess and InitializedNative are false whether or not this module started
        // the native runtime.
        _exit_callback();
        InitializedPerProcess = false;
        // _cexit runs, and the native startup state is reset, only when this module was the one
        // that initialized native code. Native state started by another party is left as it is.
        if (InitializedNativeByModule)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            InitializedNativeByModule = false;
        }
        InitializedNative = false;
        return 0;
    }

    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnDomainUnload(object source, EventArgs arguments)
    {
        // Both conditions are required. The module must have finished registering, and Exchange
        // must find UnloadSignaled at 0. The first caller sets it to 1, so later or concurrent
        // unload notifications skip the teardown.
        if (UnloadRegistered != 0 && Interlocked.Exchange(ref UnloadSignaled, 1) == 0)
        {
            // The count is lowered atomically, and only the domain that takes it to zero
            // uninitializes the default domain. For example, with DomainCount at 2, the first
            // unload leaves 1 and skips the teardown, and the second leaves 0 and runs it.
            bool lastDomain = Interlocked.Decrement(ref DomainCount) == 0;
            RunAppExitCallback();
            if (lastDomain)
            {
                UninitializeDefaultDomain();
            }
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void CleanupFailedLoad(b.LanguageSupport* e, Exception innerException)
    {
        try
        {
            // This matches the teardown in OnDomainUnload but does not check UnloadRegistered or
            // UnloadSignaled. LoadNativeModule calls it only after its own increment of
            // DomainCount, so this decrement balances that increment.
            bool lastDomain = Interlocked.Decrement(ref DomainCount) == 0;
            RunAppExitCallback();
            if (lastDomain)
            {
                UninitializeDefaultDomain();
            }
        }
        catch (Exception ex)
        {
            // An exception thrown during cleanup is not allowed to hide the original load failure.
            // Both are passed to ThrowHandlerFailure, which always throws.
            ThrowHandlerFailure(innerException, ex);
        }
    }

    [SecurityCritical]
    internal static unsafe b.LanguageSupport* CreateNativeHandle(b.LanguageSupport* e)
    {
        // The block is filled in place and the same pointer is returned, so the call can be used
        // inline.
        AllocateGCHandle((HandleBlock*)e);
        return e;
    }

    [SecurityCritical]
    internal static unsafe void FreeNativeHandle(b.LanguageSupport* e)
    {
        FreeGCHandle((HandleBlock*)e);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void LoadNativeModule(b.LanguageSupport* e)
    {
        // This records whether DomainCount was raised. It stops the catch block from decrementing
        // a count that this load never increased.
        bool domainCounted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleTarget((HandleBlock*)e, "The C++ module failed to load.\n");
            // The try block is empty and the work happens in finally. Finally blocks in a
            // constrained region are not interrupted by thread aborts, so the increment and the
            // flag are set together.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref DomainCount);
                domainCounted = true;
            }
            // Each phase inside InitializeModule replaces the handle's message, so an exception
            // leaves the message of the phase that was running.
            InitializeModule(e);
        }
        catch (Exception ex)
        {
            if (domainCounted)
                CleanupFailedLoad(e, ex);
            // The reported message comes from the GC handle, which means from the last
            // SetHandleTarget before the throw. For example, a throw inside _initatexit_m gives
            // the process-initialization text. The original exception is kept as the inner
            // exception.
            ThrowModuleLoadFailure(GetHandleTarget((HandleBlock*)e), ex);
        }
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe HandleBlock* AllocateGCHandle(HandleBlock* e)
    {
        // GCHandle.Alloc(null) makes a normal handle with no target yet. Its IntPtr value is
        // stored as a 64-bit integer in the first 8 bytes of the block.
        IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(long*)e = intPtr.ToInt64();
        return e;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGCHandle(HandleBlock* e)
    {
        // The handle is rebuilt from the stored 64-bit value. After it is freed, the slot is set
        // to zero so it no longer holds the released handle value.
        GCHandle gchandle = (GCHandle)new IntPtr(*(long*)e);
        gchandle.Free();
        *(long*)e = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe HandleBlock* SetHandleTarget(HandleBlock* e, string t)
    {
        // Replaces the handle's target with the given string. The handle value in the block stays
        // the same, so readers of the same block see the new text.
        GCHandle gchandle = (GCHandle)new IntPtr(*(long*)e);
        gchandle.Target = t;
        return e;
    }

    [SecuritySafeCritical]
    internal static unsafe string GetHandleTarget(HandleBlock* e)
    {
        GCHandle gchandle = (GCHandle)new IntPtr(*(long*)e);
        // The cast assumes the target is a string or null. The handle in the load block only ever
        // receives strings from SetHandleTarget.
        return (string)gchandle.Target;
    }

    internal static unsafe void TidyFacetRegistry(NativeLayouts._Fac_tidy_reg_t* e)
    {
        // Walks a singly linked list whose first pointer-sized field in each node is the next
        // pointer. The list head is moved forward before the node is destroyed and freed, because
        // the next pointer cannot be read after delete. The registry ends up null.
        if (FacetRegistry != null)
        {
            do
            {
                NativeLayouts._Fac_node* node = FacetRegistry;
                FacetRegistry = *(NativeLayouts._Fac_node**)FacetRegistry;
                DestroyFacetNode(node);
                delete((void*)node);
            }
            while (FacetRegistry != null);
        }
    }

    internal static unsafe void RegisterAtExitTidy()
    {
        // Registers TidyFacetRegistryAtExit in the per-process at-exit list, which _initatexit_m
        // must already have allocated.
        _atexit_m(&TidyFacetRegistryAtExit);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetValueHandleTarget()
    {
        if (ValueHandle != null)
        {
            // Rebuilds the GCHandle from the raw ValueHandle pointer and returns that handle boxed
            // as a ValueType. It does not return the handle's target. Returns null when no handle
            // is stored.
            return (ValueType)GCHandle.FromIntPtr(new IntPtr(ValueHandle));
        }
        return null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void SetValueHandleTarget(object value)
    {
        // ValueHandle is cleared before the new lock object is stored, so the old handle value is
        // not left next to the new object.
        ValueHandle = null;
        SetLockObject(value);
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLockObject()
    {
        return GetLockObject() != null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLockScope()
    {
        // The first scope creates a fresh lock object and starts the count at 0 before the
        // increment. Nested scopes only raise the count. For example, two enters give a count of
        // 2.
        if (!HasLockObject())
        {
            SetValueHandleTarget(new object());
            LockScopeCount = 0;
        }
        LockScopeCount = LockScopeCount + 1;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLockScope()
    {
        LockScopeCount = LockScopeCount - 1;
        // The lock object is cleared only when the outermost scope exits. For example, with a
        // count of 2, the first exit leaves 1 and keeps the object, and the second exit leaves 0
        // and clears it.
        if (LockScopeCount == 0)
        {
            ClearLockObject();
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterLock()
    {
        // Monitor.Enter throws on a null argument, so this requires that a lock scope has already
        // created the lock object. TryEnterLock checks that first.
        Monitor.Enter(GetLockObject());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        Monitor.Exit(GetLockObject());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool entered = false;
        // Enters the monitor only when a lock object exists. The result tells the caller whether a
        // matching ExitLock is needed.
        if (HasLockObject())
        {
            EnterLock();
            entered = true;
        }
        return entered;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool exited = false;
        // Mirrors TryEnterLock. It skips Monitor.Exit when no lock object exists, instead of
        // passing null.
        if (HasLockObject())
        {
            ExitLock();
            exited = true;
        }
        return exited;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BeginLockScope()
    {
        // Opening the scope creates the lock object if needed, so this returns true unless setting
        // the lock object failed to make one available.
        EnterLockScope();
        return HasLockObject();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EndLockScope()
    {
        ExitLockScope();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (BeginLockScope())
        {
            // 256 bytes hold 32 pointer-sized entries at 8 bytes each, which matches
            // __exit_list_size. The pointer is stored encoded, and begin equal to end marks the
            // list as empty.
            __onexitbegin_m = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32UL;
            // Returns 1 only when the lock scope produced a lock object. Otherwise it returns 0,
            // and the list pointers are left as they were.
            result = 1;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (BeginLockScope())
        {
            // This is the same 256-byte, 32-entry layout as the per-process list, but for the
            // appdomain list. Unlike _initatexit_m, this method returns 1 even when the lock scope
            // gives no lock object.
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32UL;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // Takes the module that defines b.ThisModule, so method tokens are resolved against this
        // module's metadata.
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        // The incoming pointer value is really a metadata token. It is narrowed to int, resolved
        // to a method in this module, and that method's native entry point is returned as a
        // function pointer.
        RuntimeMethodHandle runtimeMethodHandle = GetThisModuleHandle().ResolveMethodHandle((int)(long)methodToken);
        IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
