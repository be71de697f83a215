/*
 * Wraps an ActiveX control, created from the CLSID below, in a Windows Forms AxHost so that it can
 * be placed on a form like any other control. AxHost calls AttachInterfaces to cast the hosted
 * object to IMediaView and store it in ocx. Every property and method forwards to ocx and throws
 * InvalidActiveXStateException while ocx is null. CreateSink hooks an AxCMediaViewEventMulticaster
 * to the control's _IMediaViewEvents connection point. COM callbacks reach that multicaster, which
 * packs their arguments into event objects and calls back into the wrapper to fire PlayerChange
 * and UserChange. DetachSink ends that connection through the saved cookie.
 */
namespace AxRalsaLia
{
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System;
    using System.Windows.Forms;
    using System.ComponentModel.Design;
    using RalsaLia;

    /// <summary>
    ///Abstract:
    ///This class wraps the ActiveX media view control and exposes it as a .NET control
    ///that can be used just like any other .NET control.
    ///</summary>
    [AxHost.ClsidAttribute("{762da3c8-8630-4136-bc02-7ca4e3d6299e}"), System.ComponentModel.DesignTimeVisible(true), DefaultEvent("PlayerChange")]
    public class AxCMediaView : AxHost
    {
        /// <summary>
        /// The control's interface. It stays null until AttachInterfaces succeeds, so every member
        /// checks it before forwarding.
        /// </summary>
        private IMediaView ocx;

        /// <summary>
        /// Receives the COM event callbacks and is created in CreateSink; this reference keeps it
        /// alive while it is connected.
        /// </summary>
        private AxCMediaViewEventMulticaster eventMulticaster;

        /// <summary>
        /// Handle to the event connection, which DetachSink needs to disconnect. If CreateSink
        /// failed before assigning it, it stays null, and the resulting exception in DetachSink is
        /// absorbed by its catch.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// AxHost creates the ActiveX object from this CLSID string, which must match the
        /// ClsidAttribute on the class.
        /// </summary>
        public AxCMediaView() : 
                base("762da3c8-8630-4136-bc02-7ca4e3d6299e")
        {
        }

        /// <summary>
        /// DispId -515 is the standard OLE dispatch id for a control's window handle. The handle is
        /// returned as an int, and the property is read-only and hidden from the designer.
        /// </summary>
        [DispId(-515), Bindable(BindableSupport.Yes), Browsable(false), ComAliasName("System.Int32"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int HWND
        {
            get
            {
                if ((this.ocx == null))
                {
                    // The ActiveX object is not yet attached, or the cast in AttachInterfaces
                    // failed, so there is nothing to forward to; the same guard recurs in every
                    // member below.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HWND", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.HWND;
            }
        }

        /// <summary>
        /// DispId -524 is the standard OLE dispatch id for the Valid property; both get and set
        /// pass straight through to the control.
        /// </summary>
        [DispId(-524), Bindable(BindableSupport.Yes), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Valid
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Valid", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Valid;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Valid", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Valid = value;
            }
        }

        /// <summary>
        /// Read-only flag reported by the control; the wrapper keeps no copy of it.
        /// </summary>
        [DispId(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool PlayerExist
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PlayerExist", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PlayerExist;
            }
        }

        /// <summary>
        /// The int is passed through unchanged in both directions; the wrapper gives the values no
        /// meaning and checks no range.
        /// </summary>
        [DispId(5), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int WindowMode
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WindowMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WindowMode;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WindowMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WindowMode = value;
            }
        }

        /// <summary>
        /// Hue, Saturation, Contrast and Brightness share this pattern: plain ints forwarded
        /// without clamping, so any limits are enforced only by the control itself.
        /// </summary>
        [DispId(6), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int Hue
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Hue", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Hue;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Hue", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Hue = value;
            }
        }

        [DispId(7), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int Saturation
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Saturation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Saturation;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Saturation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Saturation = value;
            }
        }

        [DispId(8), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int Contrast
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Contrast", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Contrast;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Contrast", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Contrast = value;
            }
        }

        [DispId(9), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int Brightness
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Brightness", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Brightness;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Brightness", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Brightness = value;
            }
        }

        /// <summary>
        /// Write-only: there is no getter, so a value set here cannot be read back through the
        /// wrapper.
        /// </summary>
        [DispId(10), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int UserReturn
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UserReturn", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.UserReturn = value;
            }
        }

        /// <summary>
        /// Fired from RaiseOnPlayerChange when the control calls the multicaster's PlayerChange.
        /// </summary>
        public event _IMediaViewEvents_PlayerChangeEventHandler PlayerChange;

        /// <summary>
        /// Fired from RaiseOnUserChange when the control calls the multicaster's UserChange.
        /// </summary>
        public event _IMediaViewEvents_UserChangeEventHandler UserChange;

        public virtual int CreatePlayer()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CreatePlayer", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The control's int result is returned unchanged; the wrapper does not interpret it.
            int ret = this.ocx.CreatePlayer();
            return ret;
        }

        public virtual void DestroyPlayer()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DestroyPlayer", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DestroyPlayer();
        }

        /// <summary>
        /// The argument is passed by reference so that the control can write an object back into it
        /// for the caller.
        /// </summary>
        public virtual void GetIWMPPlayer4(ref object iwmp4)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetIWMPPlayer4", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetIWMPPlayer4(ref iwmp4);
        }

        public virtual void EvokePlayerChange(int iD, int val, int tag)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EvokePlayerChange", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The three ints are forwarded in the same order as the fields of the PlayerChange
            // event object.
            this.ocx.EvokePlayerChange(iD, val, tag);
        }

        protected override void CreateSink()
        {
            try
            {
                // The multicaster must exist before the cookie, because the cookie registers it as
                // the event sink.
                this.eventMulticaster = new AxCMediaViewEventMulticaster(this);
                // Connects the sink to the _IMediaViewEvents source interface of ocx. If ocx is
                // null or the control does not expose that interface, this throws, and the empty
                // catch leaves the .NET events silent rather than failing control creation.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(RalsaLia._IMediaViewEvents));
            }
            catch (System.Exception )
            {

            }
        }

        protected override void DetachSink()
        {
            try
            {
                // Stops the control from calling the multicaster. Any exception, including a null
                // cookie, is swallowed so that teardown continues.
                this.cookie.Disconnect();
            }
            catch (System.Exception )
            {

            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                // If the hosted object does not implement IMediaView, the cast throws and the
                // catch leaves ocx null. Every later member then throws
                // InvalidActiveXStateException instead of a cast error.
                this.ocx = ((RalsaLia.IMediaView)(this.GetOcx()));
            }
            catch (System.Exception )
            {

            }
        }

        internal void RaiseOnPlayerChange(object sender, _IMediaViewEvents_PlayerChangeEvent e)
        {
            // With no subscribers the delegate is null, and this check keeps the callback from
            // throwing back into the control.
            if ((this.PlayerChange != null))
            {
                this.PlayerChange(sender, e);
            }
        }

        internal void RaiseOnUserChange(object sender, _IMediaViewEvents_UserChangeEvent e)
        {
            // Same guard as RaiseOnPlayerChange: with no handler attached, the callback is
            // ignored.
            if ((this.UserChange != null))
            {
                this.UserChange(sender, e);
            }
        }
    }

    /// <summary>
    ///Summary:
    ///Delegate declaration.
    ///</summary>
    public delegate void _IMediaViewEvents_PlayerChangeEventHandler(object sender, _IMediaViewEvents_PlayerChangeEvent e);

    /// <summary>
    ///Summary:
    ///Delegate declaration.
    ///</summary>
    public delegate void _IMediaViewEvents_UserChangeEventHandler(object sender, _IMediaViewEvents_UserChangeEvent e);

    /// <summary>
    ///Summary:
    ///EventArgs declaration.
    ///</summary>
    public class _IMediaViewEvents_PlayerChangeEvent
    {
        /// <summary>
        /// Public fields carry the PlayerChange callback arguments in the order the control passes
        /// them.
        /// </summary>
        public int iD;

        public int value;

        public int tag;

        /// <summary>
        /// Stores the three callback values exactly as received, with no validation.
        /// </summary>
        public _IMediaViewEvents_PlayerChangeEvent(int iD, int value, int tag)
        {
            this.iD = iD;
            this.value = value;
            this.tag = tag;
        }
    }

    /// <summary>
    ///Summary:
    ///EventArgs declaration.
    ///</summary>
    public class _IMediaViewEvents_UserChangeEvent
    {
        /// <summary>
        /// Same as the PlayerChange event object, with op added ahead of the other three values.
        /// </summary>
        public int op;

        public int iD;

        public int value;

        public int tag;

        /// <summary>
        /// Copies the four callback values as received, in callback order.
        /// </summary>
        public _IMediaViewEvents_UserChangeEvent(int op, int iD, int value, int tag)
        {
            this.op = op;
            this.iD = iD;
            this.value = value;
            this.tag = tag;
        }
    }

    /// <summary>
    ///Summary:
    ///Handles event multicasting.
    ///</summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxCMediaViewEventMulticaster : RalsaLia._IMediaViewEvents
    {
        /// <summary>
        /// The wrapper this sink reports to; its internal Raise methods are the only way events
        /// reach .NET subscribers.
        /// </summary>
        private AxCMediaView parent;

        public AxCMediaViewEventMulticaster(AxCMediaView parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Called by the control through the connection point. It builds the event object and
        /// raises it with the wrapper, not this sink, as sender.
        /// </summary>
        public virtual void PlayerChange(int iD, int value, int tag)
        {
            _IMediaViewEvents_PlayerChangeEvent e = new _IMediaViewEvents_PlayerChangeEvent(iD, value, tag);
            this.parent.RaiseOnPlayerChange(this.parent, e);
        }

        /// <summary>
        /// Called by the control. It packs the four ints in order and raises UserChange on the
        /// wrapper, again with the wrapper as sender.
        /// </summary>
        public virtual void UserChange(int op, int iD, int value, int tag)
        {
            _IMediaViewEvents_UserChangeEvent e = new _IMediaViewEvents_UserChangeEvent(op, iD, value, tag);
            this.parent.RaiseOnUserChange(this.parent, e);
        }
    }
}
