using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
namespace RalsaLia
{
    internal sealed partial class _IRemoteServicesEvents_EventProvider : _IRemoteServicesEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;

        private ArrayList m_aEventSinkHelpers;

        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid riid = new Guid(new byte[16] { 34, 183, 31, 114, 32, 95, 131, 70, 161, 19, 2, 251, 112, 133, 121, 71 });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = ppCP;
            m_aEventSinkHelpers = new ArrayList();
        }

        public _IRemoteServicesEvents_EventProvider(object RCWObj)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)RCWObj;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
    internal sealed partial class _IMediaViewEvents_EventProvider : _IMediaViewEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;

        private ArrayList m_aEventSinkHelpers;

        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint ppCP = null;
            // This identifier names the outgoing interface whose connection point the sinks attach
            // to.
            Guid riid = new Guid(new byte[16] { 65, 241, 2, 240, 89, 193, 133, 69, 136, 124, 33, 52, 105, 142, 237, 242 });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = ppCP;
            m_aEventSinkHelpers = new ArrayList();
        }

        public void add_PlayerChange(_IMediaViewEvents_PlayerChangeEventHandler eventHandler)
        {
            // All adds and removes lock the same object, so the list and the connection point
            // change together.
            Monitor.Enter(this);
            try
            {
                // The connection point is looked up lazily on the first add and again after the
                // last remove released it.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IMediaViewEvents_SinkHelper sinkHelper = new _IMediaViewEvents_SinkHelper();
                int pdwCookie = 0;
                // Each add advises a new sink, even for a handler already added. The cookie is
                // kept so the remove can unadvise that sink.
                m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
                sinkHelper.m_dwCookie = pdwCookie;
                sinkHelper.m_PlayerChangeDelegate = eventHandler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_PlayerChange(_IMediaViewEvents_PlayerChangeEventHandler eventHandler)
        {
            Monitor.Enter(this);
            try
            {
                // A null list means nothing was added yet or the last sink was already removed, so
                // there is nothing to unadvise.
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    _IMediaViewEvents_SinkHelper sinkHelper = (_IMediaViewEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // The list holds sinks for both events, so a sink made for the other event has
                    // a null delegate here and is skipped.
                    if (sinkHelper.m_PlayerChangeDelegate != null && sinkHelper.m_PlayerChangeDelegate.Equals(eventHandler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        // count was read before RemoveAt, so a value of 1 means this was the last
                        // sink of either kind. Example: one PlayerChange and one UserChange sink
                        // give count 2, and the connection point stays open.
                        if (count <= 1)
                        {
                            // The connection point and the list are both cleared so the next add
                            // runs Init again and gets a fresh connection point.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // Only the first matching sink is removed; a handler added twice needs two
                        // removes.
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void add_UserChange(_IMediaViewEvents_UserChangeEventHandler eventHandler)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IMediaViewEvents_SinkHelper sinkHelper = new _IMediaViewEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
                sinkHelper.m_dwCookie = pdwCookie;
                sinkHelper.m_UserChangeDelegate = eventHandler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_UserChange(_IMediaViewEvents_UserChangeEventHandler eventHandler)
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    _IMediaViewEvents_SinkHelper sinkHelper = (_IMediaViewEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (sinkHelper.m_UserChangeDelegate != null && sinkHelper.m_UserChangeDelegate.Equals(eventHandler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public _IMediaViewEvents_EventProvider(object RCWObj)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)RCWObj;
        }

        event _IMediaViewEvents_PlayerChangeEventHandler _IMediaViewEvents_Event.PlayerChange
        {
            add { add_PlayerChange(value); }
            remove { remove_PlayerChange(value); }
        }

        event _IMediaViewEvents_UserChangeEventHandler _IMediaViewEvents_Event.UserChange
        {
            add { add_UserChange(value); }
            remove { remove_UserChange(value); }
        }

        ~_IMediaViewEvents_EventProvider()
        {
            Release();
        }

        /// <summary>
        /// Unadvises every sink still attached and releases the connection point.
        /// </summary>
        private void Release()
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    return;
                }
                for (int index = 0; index < m_aEventSinkHelpers.Count; index++)
                {
                    m_ConnectionPoint.Unadvise(((_IMediaViewEvents_SinkHelper)m_aEventSinkHelpers[index]).m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void Dispose()
        {
            Release();
            GC.SuppressFinalize(this);
        }
    }
}
