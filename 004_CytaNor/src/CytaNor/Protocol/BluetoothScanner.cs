using System;
using System.Runtime.InteropServices;

namespace CytaNor.Protocol
{
	public class BluetoothScanner : IDisposable
	{
		public BluetoothScanner()
		{
		}

		private void ReleaseResources()
		{
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Holds no native resources yet, so disposal only suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
