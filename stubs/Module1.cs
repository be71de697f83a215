// Stand-in for the native Windows calls of the Bluetooth stack (Winsock, the process heap, the
// C++ runtime's new and delete, and the Bluetooth device enumeration). It carries no Bluetooth:
// the link runs over TCP sockets bound to 127.0.0.1, and the device enumeration lists the peers
// now connected to them, each named by its loopback endpoint. Every listening socket binds to
// 127.0.0.1 on the port that DALTELIX_LINK_PORT names (default 4700), whatever RFCOMM channel
// is asked for; WSASetService only keeps the registered service classes in a list.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

public unsafe struct _GUID
{
    public uint Data1;
    public ushort Data2;
    public ushort Data3;
    public fixed byte Data4[8];
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct _SOCKADDR_BTH
{
    public ushort addressFamily;
    public ulong btAddr;
    public _GUID serviceClassId;
    public uint port;
}

public unsafe struct _SOCKET_ADDRESS
{
    public void* lpSockaddr;
    public int iSockaddrLength;
}

public struct _CSADDR_INFO
{
    public _SOCKET_ADDRESS LocalAddr;
    public _SOCKET_ADDRESS RemoteAddr;
    public int iSocketType;
    public int iProtocol;
}

public unsafe struct _WSAQUERYSETW
{
    public uint dwSize;
    public char* lpszServiceInstanceName;
    public _GUID* lpServiceClassId;
    public void* lpVersion;
    public char* lpszComment;
    public uint dwNameSpace;
    public _GUID* lpNSProviderId;
    public char* lpszContext;
    public uint dwNumberOfProtocols;
    public void* lpafpProtocols;
    public char* lpszQueryString;
    public uint dwNumberOfCsAddrs;
    public _CSADDR_INFO* lpcsaBuffer;
    public uint dwOutputFlags;
    public void* lpBlob;
}

[StructLayout(LayoutKind.Explicit, Size = 560)]
public unsafe struct _BLUETOOTH_DEVICE_INFO
{
    [FieldOffset(0)] public uint dwSize;
    [FieldOffset(8)] public ulong Address;
    [FieldOffset(16)] public uint ulClassofDevice;
    [FieldOffset(20)] public int fConnected;
    [FieldOffset(24)] public int fRemembered;
    [FieldOffset(28)] public int fAuthenticated;
    [FieldOffset(64)] public fixed char szName[248];
}

[StructLayout(LayoutKind.Sequential)]
public struct _BLUETOOTH_DEVICE_SEARCH_PARAMS
{
    public uint dwSize;
    public int fReturnAuthenticated;
    public int fReturnRemembered;
    public int fReturnUnknown;
    public int fReturnConnected;
    public int fIssueInquiry;
    public byte cTimeoutMultiplier;
    public IntPtr hRadio;
}

internal static unsafe partial class Module1
{
    /// <summary>
    /// The peers now connected, by address, with the name the enumeration gives them.
    /// </summary>
    internal static readonly Dictionary<ulong, string> ConnectedPeers = new Dictionary<ulong, string>();

    private static readonly Dictionary<IntPtr, Queue<KeyValuePair<ulong, string>>> DeviceSearches =
        new Dictionary<IntPtr, Queue<KeyValuePair<ulong, string>>>();
    private static int NextDeviceSearch = 1;

    public static void* @new(uint size)
    {
        return (void*)Marshal.AllocHGlobal((int)size);
    }

    public static void delete(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    public static void CopyValue(std.ValueCopier* s, std.ValueCopier* t)
    {
        *t = *s;
    }

    public static void MoveValue(std.ValueMover* s, std.ValueMover* t)
    {
        *t = *s;
    }

    /// <summary>
    /// Only fReturnConnected is honoured here. The Windows call also returns remembered,
    /// authenticated or unknown devices and can run an inquiry. With no peer listed this returns
    /// IntPtr.Zero, as the Windows call does when nothing is found.
    /// </summary>
    public static IntPtr BluetoothFindFirstDevice(_BLUETOOTH_DEVICE_SEARCH_PARAMS* pbtsp, _BLUETOOTH_DEVICE_INFO* pbtdi)
    {
        Queue<KeyValuePair<ulong, string>> found = new Queue<KeyValuePair<ulong, string>>();
        lock (ConnectedPeers)
        {
            if (pbtsp->fReturnConnected != 0)
            {
                foreach (KeyValuePair<ulong, string> peer in ConnectedPeers)
                {
                    found.Enqueue(peer);
                }
            }
            if (!FillDeviceInfo(found, pbtdi))
            {
                return IntPtr.Zero;
            }
            IntPtr handle = (IntPtr)NextDeviceSearch++;
            DeviceSearches[handle] = found;
            return handle;
        }
    }

    public static int BluetoothFindNextDevice(IntPtr hFind, _BLUETOOTH_DEVICE_INFO* pbtdi)
    {
        lock (ConnectedPeers)
        {
            Queue<KeyValuePair<ulong, string>> found;
            if (!DeviceSearches.TryGetValue(hFind, out found))
            {
                return 0;
            }
            return FillDeviceInfo(found, pbtdi) ? 1 : 0;
        }
    }

    public static int BluetoothFindDeviceClose(IntPtr hFind)
    {
        lock (ConnectedPeers)
        {
            return DeviceSearches.Remove(hFind) ? 1 : 0;
        }
    }

    private static bool FillDeviceInfo(Queue<KeyValuePair<ulong, string>> found, _BLUETOOTH_DEVICE_INFO* pbtdi)
    {
        if (found.Count == 0)
        {
            return false;
        }
        KeyValuePair<ulong, string> peer = found.Dequeue();
        // Only Address, fConnected and szName are written. The Windows call also fills the device
        // class, the remembered and authenticated flags and the last-seen and last-used times, so
        // those keep whatever the caller left.
        pbtdi->Address = peer.Key;
        pbtdi->fConnected = 1;
        string name = peer.Value ?? "";
        int length = Math.Min(name.Length, 247);
        for (int i = 0; i < length; i++)
        {
            pbtdi->szName[i] = name[i];
        }
        pbtdi->szName[length] = '\0';
        return true;
    }

    private const uint INVALID_SOCKET = uint.MaxValue;
    private const int SOCKET_ERROR = -1;
    private const int DEFAULTLINKPORT = 4700;
    private const uint HEAP_ZERO_MEMORY = 8;
    private const int RNRSERVICE_REGISTER = 0;
    private const int RNRSERVICE_DELETE = 2;

    private static readonly Dictionary<uint, Socket> Sockets = new Dictionary<uint, Socket>();
    private static readonly Dictionary<uint, ulong> PeerOfSocket = new Dictionary<uint, ulong>();
    private static readonly List<Guid> Services = new List<Guid>();
    private static uint NextSocket = 1;
    private static int WinsockStarted = 0;

    public static int WSAStartup(ushort wVersionRequested, void* lpWSAData)
    {
        lock (Sockets)
        {
            WinsockStarted++;
        }
        if (lpWSAData != null)
        {
            ((ushort*)lpWSAData)[0] = wVersionRequested;
            ((ushort*)lpWSAData)[1] = wVersionRequested;
        }
        return 0;
    }

    public static int WSACleanup()
    {
        lock (Sockets)
        {
            if (WinsockStarted == 0)
            {
                return SOCKET_ERROR;
            }
            WinsockStarted--;
            return 0;
        }
    }

    /// <summary>
    /// A TCP socket, whatever family and protocol are asked for.
    /// </summary>
    public static uint socket(int af, int type, int protocol)
    {
        return AddSocket(new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp), 0);
    }

    /// <summary>
    /// Binds to 127.0.0.1 on the link port; the address asked for is not used.
    /// </summary>
    public static int bind(uint s, _SOCKADDR_BTH* name, int namelen)
    {
        Socket socket = GetSocket(s);
        if (socket == null)
        {
            return SOCKET_ERROR;
        }
        try
        {
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, LinkPort()));
            return 0;
        }
        catch (SocketException)
        {
            return SOCKET_ERROR;
        }
    }

    public static int listen(uint s, int backlog)
    {
        Socket socket = GetSocket(s);
        if (socket == null)
        {
            return SOCKET_ERROR;
        }
        try
        {
            socket.Listen(backlog);
            return 0;
        }
        catch (SocketException)
        {
            return SOCKET_ERROR;
        }
    }

    public static int getsockname(uint s, _SOCKADDR_BTH* name, int* namelen)
    {
        Socket socket = GetSocket(s);
        if (socket == null || socket.LocalEndPoint == null)
        {
            return SOCKET_ERROR;
        }
        IPEndPoint local = (IPEndPoint)socket.LocalEndPoint;
        name->btAddr = EndPointAddress(local);
        name->port = (uint)local.Port;
        *namelen = sizeof(_SOCKADDR_BTH);
        return 0;
    }

    /// <summary>
    /// Waits for a connection; the peer's address is made from its loopback endpoint, and the
    /// peer is listed as connected until its socket is closed.
    /// </summary>
    public static uint accept(uint s, _SOCKADDR_BTH* addr, int* addrlen)
    {
        Socket socket = GetSocket(s);
        if (socket == null)
        {
            return INVALID_SOCKET;
        }
        Socket peer;
        try
        {
            peer = socket.Accept();
        }
        catch (Exception)
        {
            return INVALID_SOCKET;
        }
        IPEndPoint remote = (IPEndPoint)peer.RemoteEndPoint;
        ulong address = EndPointAddress(remote);
        lock (ConnectedPeers)
        {
            ConnectedPeers[address] = remote.ToString();
        }
        if (addr != null)
        {
            addr->addressFamily = 32;
            addr->btAddr = address;
            addr->port = 0;
            *addrlen = sizeof(_SOCKADDR_BTH);
        }
        return AddSocket(peer, address);
    }

    /// <summary>
    /// flags is ignored here and in send, so options such as MSG_PEEK have no effect, unlike
    /// Winsock.
    /// </summary>
    public static int recv(uint s, sbyte* buf, int len, int flags)
    {
        Socket socket = GetSocket(s);
        if (socket == null)
        {
            return SOCKET_ERROR;
        }
        byte[] data = new byte[len];
        int count;
        try
        {
            count = socket.Receive(data, 0, len, SocketFlags.None);
        }
        catch (Exception)
        {
            return SOCKET_ERROR;
        }
        Marshal.Copy(data, 0, (IntPtr)buf, count);
        return count;
    }

    public static int send(uint s, sbyte* buf, int len, int flags)
    {
        Socket socket = GetSocket(s);
        if (socket == null)
        {
            return SOCKET_ERROR;
        }
        byte[] data = new byte[len];
        Marshal.Copy((IntPtr)buf, data, 0, len);
        try
        {
            return socket.Send(data, 0, len, SocketFlags.None);
        }
        catch (Exception)
        {
            return SOCKET_ERROR;
        }
    }

    public static int closesocket(uint s)
    {
        Socket socket;
        lock (Sockets)
        {
            if (!Sockets.TryGetValue(s, out socket))
            {
                return SOCKET_ERROR;
            }
            Sockets.Remove(s);
            ulong address;
            if (PeerOfSocket.TryGetValue(s, out address))
            {
                PeerOfSocket.Remove(s);
                lock (ConnectedPeers)
                {
                    ConnectedPeers.Remove(address);
                }
            }
        }
        try
        {
            if (socket.Connected)
            {
                socket.Shutdown(SocketShutdown.Both);
            }
        }
        catch (SocketException)
        {
        }
        socket.Close();
        return 0;
    }

    /// <summary>
    /// Keeps the list of registered service classes; there is no SDP server to publish to.
    /// </summary>
    public static int WSASetService(_WSAQUERYSETW* lpqsRegInfo, int essoperation, uint dwControlFlags)
    {
        if (lpqsRegInfo == null || lpqsRegInfo->lpServiceClassId == null)
        {
            return SOCKET_ERROR;
        }
        Guid service = *(Guid*)lpqsRegInfo->lpServiceClassId;
        lock (Services)
        {
            if (essoperation == RNRSERVICE_REGISTER)
            {
                Services.Add(service);
                return 0;
            }
            if (essoperation == RNRSERVICE_DELETE && Services.Remove(service))
            {
                return 0;
            }
            return SOCKET_ERROR;
        }
    }

    /// <summary>
    /// A fixed 1 rather than a heap handle; HeapAlloc and HeapFree never use it.
    /// </summary>
    public static void* GetProcessHeap()
    {
        return (void*)1;
    }

    public static void* HeapAlloc(void* hHeap, uint dwFlags, uint dwBytes)
    {
        // AllocHGlobal throws OutOfMemoryException on failure, where HeapAlloc returns null.
        byte* p = (byte*)Marshal.AllocHGlobal((int)dwBytes);
        if ((dwFlags & HEAP_ZERO_MEMORY) != 0)
        {
            for (uint i = 0; i < dwBytes; i++)
            {
                p[i] = 0;
            }
        }
        return p;
    }

    public static int HeapFree(void* hHeap, uint dwFlags, void* lpMem)
    {
        delete(lpMem);
        return 1;
    }

    private static int LinkPort()
    {
        int port;
        if (int.TryParse(Environment.GetEnvironmentVariable("DALTELIX_LINK_PORT"), out port))
        {
            return port;
        }
        return DEFAULTLINKPORT;
    }

    /// <summary>
    /// Six address bytes from an endpoint: the IPv4 address over the port, so 127.0.0.1:4700
    /// gives 7F:00:00:01:12:5C.
    /// </summary>
    private static ulong EndPointAddress(IPEndPoint endpoint)
    {
        byte[] ip = endpoint.Address.GetAddressBytes();
        ulong address = 0;
        for (int i = 0; i < 4; i++)
        {
            address = (address << 8) | ip[i];
        }
        return (address << 16) | (ushort)endpoint.Port;
    }

    private static uint AddSocket(Socket socket, ulong peer)
    {
        lock (Sockets)
        {
            uint s = NextSocket++;
            Sockets[s] = socket;
            if (peer != 0)
            {
                PeerOfSocket[s] = peer;
            }
            return s;
        }
    }

    private static Socket GetSocket(uint s)
    {
        lock (Sockets)
        {
            Socket socket;
            return Sockets.TryGetValue(s, out socket) ? socket : null;
        }
    }
}
