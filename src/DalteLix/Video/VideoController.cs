/*
 * Stores video brightness, contrast and saturation for the current user in the registry, in
 * sibling New and Current subkeys under a Settings key that also holds an Enable flag. CreateKeys
 * has to run first, because the setters only open keys that already exist and return false
 * otherwise. Setters write requested values into New, ResetPoll stamps New with the current Unix
 * time in seconds, and every getter returns 50 while Enable is off or unreadable. GetPollActive
 * reads the Current timestamp to tell whether it was written within TimeOut seconds.
 */
using System;
using Microsoft.Win32;
using System.Management;

namespace DalteLix.Video
{
	public class VideoController
	{
        string Settings = @"Software\Zallarel Softworks\UberRemote+WMP\Video\Settings";
        string EnableFactor = @"Enable";
        string TimeStampFactor = @"TimeStamp";
        string SettingsNew = @"Software\Zallarel Softworks\UberRemote+WMP\Video\Settings\New";
        string SettingsCurrent = @"Software\Zallarel Softworks\UberRemote+WMP\Video\Settings\Current";
        string ContrastFactor = @"Contrast";
        string BrightnessFactor = @"Brightness";
        string SaturationFactor = @"Saturation";   

        /// <summary>
        /// TimeOut is in seconds, matching the units of GetTimeStampNow.
        /// </summary>
        long TimeOut = 60 * 2; // two minutes

		public VideoController()
		{
		}

        /// <summary>
        /// Returns defaultval with success false when the key is missing, the value is missing, the
        /// stored value is negative, or anything throws. A value not stored as a QWord also ends in
        /// the catch; the key is closed on that path too.
        /// </summary>
        public long GetLongRegValue(string subkey_str, string value_str, long defaultval, ref bool success)
        {
            success = false;
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                if (rk == null) return defaultval;

                using RegistryKey rkey = rk.OpenSubKey(subkey_str);
                if (rkey != null)
                {
                    long val = (long)rkey.GetValue(value_str, -1);
                    if (val < 0) val = defaultval;
                    else success = true;
                    rkey.Close();
                    return val;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
            }
            return defaultval;
        }

        public bool SetLongRegValue(string subkey_str, string value_str, long val)
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                if (rk == null) return false;

                // Opened writable; a missing subkey gives null, and the method returns false
                // without creating it.
                RegistryKey rkey = rk.OpenSubKey(subkey_str, true);
                if (rkey != null)
                {
                    // Stored as QWord, which GetLongRegValue can unbox to long.
                    rkey.SetValue(value_str, val, RegistryValueKind.QWord);
                    rkey.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
            }
            return false;
        }

        public bool SetIntRegValue(string subkey_str, string value_str, int val)
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                if (rk == null) return false;

                RegistryKey rkey = rk.OpenSubKey(subkey_str, true);
                if (rkey != null)
                {
                    // Stored as DWord, which GetIntRegValue reads back as int.
                    rkey.SetValue(value_str, val, RegistryValueKind.DWord);
                    rkey.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
            }
            return false;
        }

        public int GetIntRegValue(string subkey_str, string value_str, int defaultval, ref bool success)
        {
            success = false;
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                if (rk == null) return defaultval;

                using RegistryKey rkey = rk.OpenSubKey(subkey_str);
                if (rkey != null)
                {
                    // A missing value returns the -1 default and, like any negative stored value,
                    // gives defaultval with success false; a value of another kind fails this cast
                    // and lands in the catch.
                    int val = (int)rkey.GetValue(value_str, -1);
                    if (val < 0) val = defaultval;
                    else success = true;
                    rkey.Close();
                    return val;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
            }
            return defaultval;
        }

		public void CreateKeys(bool enable)
		{
			try
			{
				RegistryKey rk = Registry.CurrentUser;
				if (rk == null) return;

				// CreateSubKey also opens an existing key, so a second call resets Enable and sets
				// all three factors back to 50.
				RegistryKey rsettings = rk.CreateSubKey(Settings);
				if (rsettings != null)
				{
					if(enable) rsettings.SetValue(EnableFactor, 1);
					else rsettings.SetValue(EnableFactor, 0);
					rsettings.Close();
				}

				RegistryKey rcurrent = rk.CreateSubKey(SettingsCurrent);
				if (rcurrent != null)
				{
					rcurrent.SetValue(BrightnessFactor, 50);
					rcurrent.SetValue(ContrastFactor, 50);
					rcurrent.SetValue(SaturationFactor, 50);
					// Current gets timestamp 0, which GetPollActive reads as not active, while New
					// below is stamped with the present time.
					rcurrent.SetValue(TimeStampFactor, (long)0, RegistryValueKind.QWord);
					rcurrent.Close();
				}

				RegistryKey rnew = rk.CreateSubKey(SettingsNew);
				if (rnew != null)
				{
					rnew.SetValue(BrightnessFactor, 50);
					rnew.SetValue(ContrastFactor, 50);
					rnew.SetValue(SaturationFactor, 50);
					rnew.SetValue(TimeStampFactor, GetTimeStampNow(), RegistryValueKind.QWord);
					rnew.Close();
				}

				rk.Close();
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debug.Print(ex.Message);
			}
		}

		/// <summary>
		/// These write to New only and leave its timestamp unchanged; ResetPoll updates it.
		/// </summary>
		public bool SetNewBrightness(int val)
		{
			return SetIntRegValue(SettingsNew, BrightnessFactor, val);
		}
		public bool SetNewContrast(int val)
		{
			return SetIntRegValue(SettingsNew, ContrastFactor, val);
		}
		public bool SetNewColor(int val)
		{
			return SetIntRegValue(SettingsNew, SaturationFactor, val);
		}

		public long GetTimeStampNow()
		{
            DateTime unow = System.DateTime.UtcNow;
            DateTime unixbase = new System.DateTime(1970, 1, 1, 0, 0, 0);
            // Whole seconds since the Unix epoch, truncated: 3.9 s of elapsed ticks gives 3.
            return (unow.Ticks - unixbase.Ticks) / TimeSpan.TicksPerSecond;
		}

		public int GetCurrentBrightness(ref bool success)
		{
			// If Enable cannot be read, success is false; if it reads as off, success stays true
			// and 50 comes back, the same as a stored 50.
			bool enable = GetEnable(ref success);
			if (!success) return 50;
			if (!enable) return 50;

			return GetIntRegValue(SettingsCurrent, BrightnessFactor, 50, ref success);
		}
		public int GetCurrentContrast(ref bool success)
		{
			bool enable = GetEnable(ref success);
			if (!success) return 50;
			if (!enable) return 50;

			return GetIntRegValue(SettingsCurrent, ContrastFactor, 50, ref success);
		}
		public int GetCurrentColor(ref bool success)
		{
			bool enable = GetEnable(ref success);
			if (!success) return 50;
			if (!enable) return 50;

			return GetIntRegValue(SettingsCurrent, SaturationFactor, 50, ref success);
		}

		/// <summary>
		/// The New getters follow the same Enable rule as the Current getters above.
		/// </summary>
		public int GetNewBrightness(ref bool success)
		{
            bool enable = GetEnable(ref success);
            if (!success) return 50;
            if (!enable) return 50;

			return GetIntRegValue(SettingsNew, BrightnessFactor, 50, ref success);
		}
		public int GetNewContrast(ref bool success)
		{
            bool enable = GetEnable(ref success);
            if (!success) return 50;
            if (!enable) return 50;

			return GetIntRegValue(SettingsNew, ContrastFactor, 50, ref success);
		}
		public int GetNewColor(ref bool success)
		{
            bool enable = GetEnable(ref success);
            if (!success) return 50;
            if (!enable) return 50;

			return GetIntRegValue(SettingsNew, SaturationFactor, 50, ref success);
		}

		public bool ResetPoll()
		{
			// Only New's timestamp changes; the Current timestamp, which GetPollActive reads, is
			// left as it is.
			return SetLongRegValue(SettingsNew, TimeStampFactor, GetTimeStampNow());
		}

		public bool GetPollActive()
		{
			bool success = false;
			// A missing or negative timestamp leaves success false and reports inactive.
			long timestamp = GetLongRegValue(SettingsCurrent, TimeStampFactor, -1, ref success);
			if (!success) return false;
            if (timestamp == 0) return false;

			long now = GetTimeStampNow();
			// With TimeOut 120, a stored 1000 and a now of 1100 give 100 ≤ 120, so the poll is
			// active; a now of 1121 gives 121, so it is inactive. A timestamp later than now
			// counts as active.
			if (now >= timestamp)
			{
                return (now - timestamp <= TimeOut);
			}
			return true;
		}

        public void SetEnable(bool enable)
        {
            // The result of the write is not returned; with no Settings key, the flag is simply
            // not written.
            if (enable) SetIntRegValue(Settings, EnableFactor, 1);
            else SetIntRegValue(Settings, EnableFactor, 0);
        }

        public bool GetEnable(ref bool success)
        {
            // A missing Enable value reads as 0, so the method returns false with success false.
            int enable = GetIntRegValue(Settings, EnableFactor, 0, ref success);
            return enable != 0;
        }

	}
}
