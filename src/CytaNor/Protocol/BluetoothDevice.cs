/*
 * Wraps one native device record and owns it from construction or SetData until Dispose or a later
 * SetData with a different pointer deletes it. GetName and GetAddress read raw fields at fixed
 * byte offsets, and return null or zero when no record is held.
 */
using System;
using System.Runtime.InteropServices;

namespace CytaNor.Protocol
{
	public unsafe class BluetoothDevice : IDisposable
	{
		private _BLUETOOTH_DEVICE_INFO* MyDeviceInfo;

		public BluetoothDevice()
		{
			MyDeviceInfo = null;
		}

		public BluetoothDevice(_BLUETOOTH_DEVICE_INFO* info)
		{
			MyDeviceInfo = info;
		}

		private void ReleaseDeviceInfo()
		{
			_BLUETOOTH_DEVICE_INFO* myDeviceInfo = MyDeviceInfo;
			if (myDeviceInfo != null)
			{
				Module1.delete(myDeviceInfo);
				MyDeviceInfo = null;
			}
		}

		/// <summary>
		/// Takes ownership of the record as the constructor does; a record held before, if another,
		/// is deleted.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetData(_BLUETOOTH_DEVICE_INFO* info)
		{
			// Skipped when the same pointer is passed again, so a held record is never deleted and
			// then kept.
			if (MyDeviceInfo != info)
			{
				ReleaseDeviceInfo();
			}
			MyDeviceInfo = info;
			return info != null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsValid()
		{
			return MyDeviceInfo != null;
		}

		public string GetName()
		{
			_BLUETOOTH_DEVICE_INFO* myDeviceInfo = MyDeviceInfo;
			if (myDeviceInfo != null)
			{
				// Reads a null-terminated UTF-16 string starting 64 bytes into the record; the
				// string constructor copies the characters.
				return new string((char*)((long)myDeviceInfo + 64));
			}
			return null;
		}

		public ulong GetAddress()
		{
			_BLUETOOTH_DEVICE_INFO* myDeviceInfo = MyDeviceInfo;
			if (myDeviceInfo != null)
			{
				// Zero also comes back for an empty wrapper, so only IsValid tells the two apart.
				return *(ulong*)((long)myDeviceInfo + 8);
			}
			return 0uL;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// With disposing false, nothing is freed.
			if (disposing)
			{
				_BLUETOOTH_DEVICE_INFO* myDeviceInfo = MyDeviceInfo;
				if (myDeviceInfo != null)
				{
					Module1.delete(myDeviceInfo);
					// Cleared, so a second Dispose deletes nothing and GetName and GetAddress
					// find no record.
					MyDeviceInfo = null;
				}
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
