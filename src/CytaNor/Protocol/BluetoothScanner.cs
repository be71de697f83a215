/*
 * Enumerates the connected Bluetooth devices through the Windows find-first and find-next calls. A
 * fresh record is allocated before each call, so every device found gets its own buffer, which its
 * BluetoothDevice then owns. The scanner holds no state, and its dispose methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CytaNor.Protocol
{
	public class BluetoothScanner : IDisposable
	{
		public BluetoothScanner()
		{
		}

		/// <summary>
		/// Lists the devices connected now. Each BluetoothDevice owns its record and frees it when
		/// disposed; an empty list means none.
		/// </summary>
		public unsafe static List<BluetoothDevice> ScanConnected()
		{
			List<BluetoothDevice> list = new List<BluetoothDevice>();
			_BLUETOOTH_DEVICE_SEARCH_PARAMS search = new _BLUETOOTH_DEVICE_SEARCH_PARAMS();
			search.dwSize = (uint)sizeof(_BLUETOOTH_DEVICE_SEARCH_PARAMS);
			search.fReturnConnected = 1;

			_BLUETOOTH_DEVICE_INFO* info = NewDeviceInfo();
			IntPtr find = Module1.BluetoothFindFirstDevice(&search, info);
			// No device was found or the search failed, so the unused record is freed and an empty
			// list is returned.
			if (find == IntPtr.Zero)
			{
				Module1.delete(info);
				return list;
			}
			// Each pass hands the filled record to a wrapper, then allocates the next one; the
			// last, never filled, is freed after the loop.
			do
			{
				list.Add(new BluetoothDevice(info));
				info = NewDeviceInfo();
			}
			while (Module1.BluetoothFindNextDevice(find, info) != 0);
			Module1.delete(info);
			Module1.BluetoothFindDeviceClose(find);
			return list;
		}

		private unsafe static _BLUETOOTH_DEVICE_INFO* NewDeviceInfo()
		{
			_BLUETOOTH_DEVICE_INFO* info = (_BLUETOOTH_DEVICE_INFO*)Module1.@new((uint)sizeof(_BLUETOOTH_DEVICE_INFO));
			*info = new _BLUETOOTH_DEVICE_INFO();
			// Set after zeroing, because the find calls expect dwSize to hold the structure size.
			info->dwSize = (uint)sizeof(_BLUETOOTH_DEVICE_INFO);
			return info;
		}

		private void ReleaseResources()
		{
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
