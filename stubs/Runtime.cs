// Stands in for the native program's C++ runtime: the module's start and exit state, native memory, the exit lists.
using System;
using System.Runtime.InteropServices;

namespace b
{
    // Its first 8 bytes hold the handle of the message shown when the module fails to load.
    internal struct LanguageSupport
    {
        public long mErrorMessageHandle;
    }

    internal static class Progress
    {
        internal enum State { Uninitialized, Started, Completed }
    }
}

internal unsafe partial class Module1
{
    internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static bool InitializedPerProcess, InitializedNative, InitializedNativeByModule, StartupComplete;
    internal static int DomainCount;
    internal static int UnloadRegistered;
    internal static int UnloadSignaled;
    internal static bool IsProgressActive;
    internal static b.Progress.State CurrentProgressState, TargetProgressState, FinalProgressState, PreviousProgressState;
    internal static int LockScopeCount;
    internal static void* ValueHandle;
    internal static object LockObject;

    // The process exit list (__exit_list_size entries) and the app-domain exit list: arrays of encoded delegate*<void>,
    // typed void* since Mono cannot load a field of a function pointer type.
    internal static void* __onexitbegin_m, __onexitend_m;
    internal static ulong __exit_list_size;
    internal static void* __onexitbegin_app_domain, __onexitend_app_domain;
    internal static ulong __exit_list_size_app_domain;

    internal static NativeLayouts._Fac_node* FacetRegistry;

    internal static void* @new(ulong size)
    {
        return Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();
    }

    internal static void delete(void* pointer)
    {
        if (pointer != null)
            Marshal.FreeHGlobal((IntPtr)pointer);
    }

    /// <summary>
    /// Returns the pointer unchanged, unlike the Windows EncodePointer, which returns an encoded
    /// value that only DecodePointer turns back into the pointer.
    /// </summary>
    internal static void* EncodePointer(void* pointer)
    {
        return pointer;
    }

    internal static bool HasProcessExitCallbacks()
    {
        return __onexitbegin_m != __onexitend_m;
    }

    internal static bool HasNativeDllMainReason()
    {
        return __native_dllmain_reason != uint.MaxValue;
    }

    internal static void InitializeDefaultDomain()
    {
        ExitKeepAlive(null);
    }

    internal static void UninitializeDefaultDomain()
    {
        OnAppDomainExit(null);
    }

    /// <summary>
    /// Only flushes Console.Out here, unlike the C runtime's _cexit, which runs the registered
    /// atexit and onexit routines and flushes all open streams without ending the process.
    /// </summary>
    internal static void _cexit()
    {
        Console.Out.Flush();
    }

    internal static int _atexit_m(delegate*<void> f)
    {
        long count = (void**)__onexitend_m - (void**)__onexitbegin_m;
        if ((ulong)count == __exit_list_size)
        {
            __exit_list_size *= 2;
            __onexitbegin_m = Marshal.ReAllocHGlobal((IntPtr)__onexitbegin_m, (IntPtr)(long)(__exit_list_size * (ulong)sizeof(void*))).ToPointer();
            __onexitend_m = (void**)__onexitbegin_m + count;
        }
        *(void**)__onexitend_m = EncodePointer(f);
        __onexitend_m = (void**)__onexitend_m + 1;
        return 0;
    }

    internal static void _exit_callback()
    {
        RunExitList(ref __onexitbegin_m, ref __onexitend_m);
    }

    internal static void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
    }

    // Runs the list's entries newest first, each once (an entry may add more), then frees the list.
    static void RunExitList(ref void* begin, ref void* end)
    {
        if (begin != null)
        {
            while (end > begin)
            {
                end = (void**)end - 1;
                ((delegate*<void>)*(void**)end)();
            }
            Marshal.FreeHGlobal((IntPtr)begin);
            begin = null;
            end = null;
        }
    }

    internal static void TidyFacetRegistryAtExit()
    {
        NativeLayouts._Fac_tidy_reg_t registry = default;
        TidyFacetRegistry(&registry);
    }

    internal static void DestroyFacetNode(NativeLayouts._Fac_node* node)
    {
        if (node->mpFacet != null)
            delete(node->mpFacet);
    }

    internal static void SetLockObject(object lockObject)
    {
        LockObject = lockObject;
    }

    internal static object GetLockObject()
    {
        return LockObject;
    }

    internal static void ClearLockObject()
    {
        LockObject = null;
    }

    internal static void ObjectContainerDestroy(Cyrofen.Painter.Framework.Win.Managed.ObjectContainer* container)
    {
        if (container->mHandle != 0)
            FreeHandle((ThreadSlotBlock*)container);
    }

    internal static void FreeGCHandleValue(long handle)
    {
        GCHandle.FromIntPtr(new IntPtr(handle)).Free();
    }
}
