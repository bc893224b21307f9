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
    internal static bool fwl, fwo, fws, fwn;
    internal static int fwp;
    internal static int ProgressIndex;
    internal static int ProgressStepCount;
    internal static bool IsProgressActive;
    internal static b.Progress.State CurrentProgressState, TargetProgressState, FinalProgressState, PreviousProgressState;
    internal static int ExitCode;
    internal static void* FiberHandle;
    internal static object LockObject;

    // The process exit list (fxc entries) and the app-domain exit list: arrays of encoded delegate*<void>,
    // typed void* since Mono cannot load a field of a function pointer type.
    internal static void* fxd, fxe;
    internal static ulong fxc;
    internal static void* __onexitbegin_app_domain, __onexitend_app_domain;
    internal static ulong __exit_list_size_app_domain;

    internal static NativeLayouts._Fac_node* fxb;

    internal static void* @new(ulong size)
    {
        return Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();
    }

    internal static void delete(void* pointer)
    {
        if (pointer != null)
            Marshal.FreeHGlobal((IntPtr)pointer);
    }

    internal static void* EncodePointer(void* pointer)
    {
        return pointer;
    }

    internal static bool khd()
    {
        return fxd != fxe;
    }

    internal static bool khe()
    {
        return __native_dllmain_reason != uint.MaxValue;
    }

    internal static void khh()
    {
        ExitKeepAlive(null);
    }

    internal static void khy()
    {
        OnAppDomainExit(null);
    }

    internal static void _cexit()
    {
        Console.Out.Flush();
    }

    internal static int _atexit_m(delegate*<void> f)
    {
        long count = (void**)fxe - (void**)fxd;
        if ((ulong)count == fxc)
        {
            fxc *= 2;
            fxd = Marshal.ReAllocHGlobal((IntPtr)fxd, (IntPtr)(long)(fxc * (ulong)sizeof(void*))).ToPointer();
            fxe = (void**)fxd + count;
        }
        *(void**)fxe = EncodePointer(f);
        fxe = (void**)fxe + 1;
        return 0;
    }

    internal static void _exit_callback()
    {
        RunExitList(ref fxd, ref fxe);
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

    internal static void kim()
    {
        NativeLayouts._Fac_tidy_reg_t registry = default;
        TidyFacetRegistry(&registry);
    }

    internal static void kij(NativeLayouts._Fac_node* node)
    {
        if (node->mpFacet != null)
            delete(node->mpFacet);
    }

    internal static void kip(object lockObject)
    {
        LockObject = lockObject;
    }

    internal static object kiq()
    {
        return LockObject;
    }

    internal static void kir()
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
