using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RalsaLia
{

    /// <summary>
    /// Sink for _IRemoteServicesEvents; it has no handler members, so it only holds the
    /// connection-point cookie.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IRemoteServicesEvents_SinkHelper : _IRemoteServicesEvents
    {
        /// <summary>
        /// Cookie returned when this sink is advised; it has to be kept so the same connection can
        /// be unadvised later.
        /// </summary>
        public int m_dwCookie;

        internal _IRemoteServicesEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IMediaViewEvents_SinkHelper : _IMediaViewEvents
    {
        /// <summary>
        /// Handlers may be left null; each callback then returns without doing anything, so events
        /// raised before anyone subscribes are dropped.
        /// </summary>
        public _IMediaViewEvents_PlayerChangeEventHandler m_PlayerChangeDelegate;
        public _IMediaViewEvents_UserChangeEventHandler m_UserChangeDelegate;
        public int m_dwCookie;

        /// <summary>
        /// Called by the COM source through the connection point; the three ints are forwarded
        /// unchanged, in the same order, to the managed handler.
        /// </summary>
        public void PlayerChange(int a, int b, int c)
        {
            if (this.m_PlayerChangeDelegate != null)
            {
                this.m_PlayerChangeDelegate(a, b, c);
                return;
            }
        }

        public void UserChange(int a, int b, int c, int d)
        {
            if (this.m_UserChangeDelegate != null)
            {
                this.m_UserChangeDelegate(a, b, c, d);
                return;
            }
        }

        /// <summary>
        /// Zero cookie and null handlers mark a sink that is not yet advised and has no
        /// subscribers.
        /// </summary>
        internal _IMediaViewEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_PlayerChangeDelegate = null;
            this.m_UserChangeDelegate = null;
        }
    }

    /// <summary>
    /// Coclass wrapper; the empty stub bodies are routed by the runtime to the native object, and
    /// ComSourceInterfaces exposes _IMediaViewEvents as its event source.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [Guid("762DA3C8-8630-4136-BC02-7CA4E3D6299E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("RalsaLia._IMediaViewEvents\0\0")]
    public class CMediaViewClass : IMediaView, CMediaView, _IMediaViewEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1)]
        public virtual extern int CreatePlayer();
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void DestroyPlayer();

        /// <summary>
        /// The object comes back through an IDispatch ref parameter, so callers pass a variable and
        /// read the player from it after the call.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetIWMPPlayer4([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object iwmp4);

        /// <summary>
        /// DispId 11 has to match the native type library; the dispatch IDs here are not
        /// sequential.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EvokePlayerChange([In] int ID, [In] int val, [In] int Tag);

        [DispId(-515)]
        public virtual extern int HWND { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [DispId(-524)]
        public virtual extern bool Valid { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(4)]
        public virtual extern bool PlayerExist { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [DispId(5)]
        public virtual extern int WindowMode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(6)]
        public virtual extern int Hue { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(7)]
        public virtual extern int Saturation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(8)]
        public virtual extern int Contrast { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(9)]
        public virtual extern int Brightness { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(10)]
        public virtual extern int UserReturn { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        public virtual extern event _IMediaViewEvents_PlayerChangeEventHandler PlayerChange;
        public virtual extern event _IMediaViewEvents_UserChangeEventHandler UserChange;
    }

    /// <summary>
    /// The coclass's default interface, with its events.
    /// </summary>
    [ComImport]
    [Guid("2A059B09-9F54-4FC0-9D2A-D8F64E78D6E7")]
    [CoClass(typeof(CMediaViewClass))]
    public interface CMediaView : IMediaView, _IMediaViewEvents_Event
    {
    }

    [ComImport]
    [Guid("2A059B09-9F54-4FC0-9D2A-D8F64E78D6E7")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMediaView
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int CreatePlayer();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void DestroyPlayer();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetIWMPPlayer4([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object iwmp4);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void EvokePlayerChange([In] int ID, [In] int val, [In] int Tag);

        [DispId(-515)]
        int HWND { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [DispId(-524)]
        bool Valid { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(4)]
        bool PlayerExist { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [DispId(5)]
        int WindowMode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(6)]
        int Hue { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(7)]
        int Saturation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(8)]
        int Contrast { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(9)]
        int Brightness { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(10)]
        int UserReturn { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
    }

    /// <summary>
    /// Dispatch-only event interface; the DispIds on PlayerChange and UserChange must stay in step
    /// with the native source.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("F002F141-C159-4585-887C-2134698EEDF2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IMediaViewEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1)]
        void PlayerChange([In] int ID, [In] int Value, [In] int Tag);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void UserChange([In] int Op, [In] int ID, [In] int Value, [In] int Tag);
    }

    [ComEventInterface(typeof(_IMediaViewEvents), typeof(_IMediaViewEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IMediaViewEvents_Event
    {
        event _IMediaViewEvents_PlayerChangeEventHandler PlayerChange;
        event _IMediaViewEvents_UserChangeEventHandler UserChange;
    }

    /// <summary>
    /// The remote services' outgoing interface; it declares no events.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("721FB722-5F20-4683-A113-02FB70857947")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IRemoteServicesEvents
    {
    }

    [ComEventInterface(typeof(_IRemoteServicesEvents), typeof(_IRemoteServicesEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IRemoteServicesEvents_Event
    {
    }

    [ComVisible(false)]
    public delegate void _IMediaViewEvents_PlayerChangeEventHandler([In] int ID, [In] int Value, [In] int Tag);

    [ComVisible(false)]
    public delegate void _IMediaViewEvents_UserChangeEventHandler([In] int Op, [In] int ID, [In] int Value, [In] int Tag);
}
