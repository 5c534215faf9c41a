/*
 * Connects .NET event handlers to a COM connection point. The constructor takes an object that
 * must cast to IConnectionPointContainer, and the first add_ call looks up the connection point
 * for one event interface. Each add_ method creates a sink helper, advises it on the connection
 * point, and stores the returned cookie and the delegate on the helper. Each remove_ method
 * unadvises the first helper holding an equal delegate and tears down the connection point once no
 * helpers remain. All add and remove calls lock on the instance, so they are serialized.
 */
namespace NPdfPreviewLib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class _DNPdfPreviewEvents_EventProvider : _DNPdfPreviewEvents_Event, IDisposable
    {
        /// <summary>
        /// Set only by the constructor; Init reads it to find the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One entry per live subscription; null before the first add and again after the last
        /// remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not yet initialized or already torn down; the add_ methods test it to decide
        /// whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint h = null;
            // The interface ID comes from a fixed 16-byte table and is passed by ref, as
            // FindConnectionPoint requires.
            Guid riid = new Guid(new byte[] { 0x41, 0xe0, 0x42, 0xa4, 0x8e, 0x6f, 0x22, 70, 0x9e, 0x9d, 0xa5, 12, 0x40, 0x42, 0x18, 0x52 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out h);
            this.m_ConnectionPoint = (IConnectionPoint)h;
            // A fresh list here means no helper from an earlier teardown is ever reused.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Adding the same handler twice advises two separate helpers with two cookies, so it takes
        /// two remove calls to drop both.
        /// </summary>
        public void add_AfterDelSignature(_DNPdfPreviewEvents_AfterDelSignatureEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    // The connection point is looked up only when the first handler for any of the
                    // three events arrives.
                    this.Init();
                }
                _DNPdfPreviewEvents_SinkHelper ctrl = new _DNPdfPreviewEvents_SinkHelper();
                int num = 0;
                // The cookie returned here is the only key Unadvise accepts later, so it is saved
                // on the helper.
                this.m_ConnectionPoint.Advise(ctrl, out num);
                ctrl.m_dwCookie = num;
                ctrl.m_AfterDelSignatureDelegate = handler;
                this.m_aEventSinkHelpers.Add(ctrl);
            }
        }

        /// <summary>
        /// Same steps as add_AfterDelSignature; the helper carries only the AfterMultiSign
        /// delegate.
        /// </summary>
        public void add_AfterMultiSign(_DNPdfPreviewEvents_AfterMultiSignEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DNPdfPreviewEvents_SinkHelper ctrl = new _DNPdfPreviewEvents_SinkHelper();
                int num = 0;
                this.m_ConnectionPoint.Advise(ctrl, out num);
                ctrl.m_dwCookie = num;
                ctrl.m_AfterMultiSignDelegate = handler;
                this.m_aEventSinkHelpers.Add(ctrl);
            }
        }

        /// <summary>
        /// Same steps as add_AfterDelSignature; the helper carries only the AfterSignPDF delegate.
        /// </summary>
        public void add_AfterSignPDF(_DNPdfPreviewEvents_AfterSignPDFEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DNPdfPreviewEvents_SinkHelper ctrl = new _DNPdfPreviewEvents_SinkHelper();
                int num = 0;
                this.m_ConnectionPoint.Advise(ctrl, out num);
                ctrl.m_dwCookie = num;
                ctrl.m_AfterSignPDFDelegate = handler;
                this.m_aEventSinkHelpers.Add(ctrl);
            }
        }

        public _DNPdfPreviewEvents_EventProvider(object connectionPtCont)
        {
            // The cast throws InvalidCastException if the object is not a connection point
            // container; no COM lookup happens until the first add.
            this.m_ConnectionPointContainer = (IConnectionPointContainer)connectionPtCont;
        }

        public void Dispose()
        {
            // Invokes the type's non-public Finalize method through reflection, then tells the GC
            // not to run the finalizer a second time.
            typeof(_DNPdfPreviewEvents_EventProvider).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }

        public void remove_AfterDelSignature(_DNPdfPreviewEvents_AfterDelSignatureEventHandler handler)
        {
            lock (this)
            {
                // If no handler was ever added, or all were removed, the call does nothing.
                if (this.m_aEventSinkHelpers != null)
                {
                    // The count is read before RemoveAt, and the loop breaks right after a
                    // removal, so the shrinking list is never indexed past its end.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DNPdfPreviewEvents_SinkHelper ctrl = (_DNPdfPreviewEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Delegate Equals compares both target and method, so a new delegate for
                        // the same method on the same object still matches.
                        if ((ctrl.m_AfterDelSignatureDelegate != null) && ctrl.m_AfterDelSignatureDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(ctrl.m_dwCookie);
                            // Example: with two helpers, count is 2, so removing one keeps the
                            // connection point for the other; with count 1 the list is now empty
                            // and the connection point is released.
                            if (count > 1)
                            {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            // Nulling both fields makes the next add_ call run Init again.
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as remove_AfterDelSignature, matching only helpers whose AfterMultiSign
        /// delegate is set.
        /// </summary>
        public void remove_AfterMultiSign(_DNPdfPreviewEvents_AfterMultiSignEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DNPdfPreviewEvents_SinkHelper ctrl = (_DNPdfPreviewEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((ctrl.m_AfterMultiSignDelegate != null) && ctrl.m_AfterMultiSignDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(ctrl.m_dwCookie);
                            if (count > 1)
                            {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as remove_AfterDelSignature, matching only helpers whose AfterSignPDF
        /// delegate is set.
        /// </summary>
        public void remove_AfterSignPDF(_DNPdfPreviewEvents_AfterSignPDFEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DNPdfPreviewEvents_SinkHelper ctrl = (_DNPdfPreviewEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((ctrl.m_AfterSignPDFDelegate != null) && ctrl.m_AfterSignPDFDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(ctrl.m_dwCookie);
                            if (count > 1)
                            {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
    }
}
