/*
 * Wraps a COM event source so .NET code can receive its events. The constructor stores the source
 * as a connection point container. Init reads that container, so it must run after the
 * constructor; it finds the connection point for one fixed interface ID and creates an empty sink
 * helper list.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace GalviLor {
    internal sealed partial class _DValsaBexOcxEvents_EventProvider : _DValsaBexOcxEvents_Event, IDisposable {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        private void Init() {
            IConnectionPoint custom;
            // The 16 bytes form the interface ID passed to FindConnectionPoint.
            Guid g = new Guid(new byte[] { 0xAB,
                0xC4,
                0x94,
                0x99,
                0x85,
                0xF6,
                0x27,
                0x40,
                0xA9,
                0x7A,
                0xDC,
                0x57,
                0x9D,
                0x66,
                0xCC,
                0x2B
            });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out custom);
            this.m_ConnectionPoint = ((IConnectionPoint)(custom));
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public _DValsaBexOcxEvents_EventProvider(object RCWofEventSource) {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(RCWofEventSource));
        }

        public void Dispose() {
            // Runs the finalizer's cleanup now, then stops the garbage collector from running it a
            // second time.
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
