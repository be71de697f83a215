// Stand-in for the native Windows calls of the Bluetooth stack (Winsock, the process heap, the
// C++ runtime's new and delete, and the Bluetooth device enumeration). It carries no Bluetooth:
// the link runs over TCP sockets bound to 127.0.0.1, and the device enumeration lists the peers
// now connected to them, each named by its loopback endpoint.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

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

    public static void* mm(uint size)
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

    public static void ma(std.ValueCopier* s, std.ValueCopier* t)
    {
        *t = *s;
    }

    public static void mb(std.ValueMover* s, std.ValueMover* t)
    {
        *t = *s;
    }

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
}
