/*
 * Tests Module1's unload and list-slot behaviour. The first test registers two exit callbacks,
 * installs a two-node facet registry and runs the singleton unload handler. It then checks the
 * call order and that the registry and both exit lists are cleared. The second test uses weak
 * references and forced collections to show that a list slot keeps only its current object alive.
 */
using System;
using System.Threading;
using Cyrofen.Painter.Framework.Win.Managed;
using NativeLayouts;
using Xunit;

namespace UXInterface64.Tests
{
    public unsafe class ModuleTests
    {
        /// <summary>
        /// Shared by FirstExit and SecondExit; each appends its digit, so the string records call
        /// order.
        /// </summary>
        private static string sExitOrder = "";

        [Fact]
        public void UnloadRunsTheExitCallbacksNewestFirstOnce()
        {
            Assert.True(Module1.IsStartupComplete());

            Module1._atexit_m(&FirstExit);
            Module1._atexit_m(&SecondExit);
            // Builds a chain of two nodes, so clearing must handle a non-empty list.
            Module1.FacetRegistry = NewFacetNode(NewFacetNode(null));
            b.ModuleUninitializer._ModuleUninitializer.SingletonDomainUnload(null, EventArgs.Empty);
            // "21" means SecondExit, registered last, ran before FirstExit.
            Assert.Equal("21", sExitOrder);
            Assert.True(Module1.FacetRegistry == null);
            Assert.True(Module1.__onexitbegin_m == null);
            Assert.True(Module1.__onexitbegin_app_domain == null);

            _Fac_node* node = NewFacetNode(null);
            Module1.FacetRegistry = node;
            // Calling OnDomainUnload directly leaves the registry untouched, so the test frees the
            // node itself.
            Module1.OnDomainUnload(null, EventArgs.Empty);
            Assert.True(Module1.FacetRegistry == node);
            Module1.FacetRegistry = null;
            Module1.delete(node);
        }

        [Fact]
        public void AListSlotHoldsItsObjectUntilReplacedOrReleased()
        {
            IntPtr block = (IntPtr)Module1.@new(8UL);
            *(ObjectContainer**)block = null;
            WeakReference first = null, second = null;
            RunOnOwnThread(() => first = WrapInto((ListPointer*)block));
            RunOnOwnThread(() => second = WrapInto((ListPointer*)block));

            Collect();
            Assert.False(first.IsAlive);
            // After the second replacement, only the newest bridge is still held by the slot.
            Assert.True(second.IsAlive);

            Module1.ReleaseListBuffer((ListPointer*)block);
            Module1.delete((void*)block);
            Collect();
            Assert.False(second.IsAlive);
        }

        private static void FirstExit()
        {
            sExitOrder += "1";
        }

        private static void SecondExit()
        {
            sExitOrder += "2";
        }

        private static _Fac_node* NewFacetNode(_Fac_node* next)
        {
            // Two pointer-sized fields: the next link, then a null second field.
            _Fac_node** node = (_Fac_node**)Module1.@new(16UL);
            node[0] = next;
            node[1] = null;
            return (_Fac_node*)node;
        }

        private static WeakReference WrapInto(ListPointer* block)
        {
            ObjectContainer* container = Module1.CreateWpfSystemAccessContainer();
            object bridge = Module1.GetHandleTarget((ThreadSlotBlock*)container);
            Assert.IsType<WPFSystemAccess>(bridge);
            Module1.ReplaceListPointer(block, container);
            return new WeakReference(bridge);
        }

        private static void RunOnOwnThread(ThreadStart work)
        {
            Thread thread = new Thread(work);
            thread.Start();
            thread.Join();
        }

        private static void Collect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // The second pass reclaims objects released by finalizers that ran in between.
            GC.Collect();
        }
    }
}
