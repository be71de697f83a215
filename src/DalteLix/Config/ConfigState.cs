/*
 * Holds one set of user settings as public fields and range-clamped properties, plus a
 * fixed-length array of quick key slots, each holding an index into QuickKeyInfo's key tables.
 * Clone builds an independent copy: it creates a new instance with the same slot count, then
 * copies every setting through the public setters, so clamping runs again on the copy.
 * GetKeyStateInfo and ResetKeyState read the live key state through KeyBoardController for three
 * mouse buttons and the six quick keys. Both need exactly six slots and return false early
 * otherwise.
 */
using System;
using System.Drawing;

namespace DalteLix.Config
{
    public class ConfigState
    {
        public int Version = 0;
        /// <summary>
        /// Its length is fixed when the object is constructed. Afterwards only its contents change,
        /// through SetQuickKey or through the array handed out by GetKeyStateInfo.
        /// </summary>
        private int[] MyQuickKeys;
        /// <summary>
        /// Only the constructor reads this. GetQuickKeyCount reports MyQuickKeys.Length instead.
        /// </summary>
        private int MyQuickKeyCount = 0;
        public int WaitPeriod = 15;
        public int MouseSpeed = 5;			///<マウス速度
        public int MouseAcceleration = 10;	///<マウス加速度
        public string Password = "1234";	///<パスワード
        public int PageSize = 20;	///<PageUp/PageDown使用時のジャンプ行数
        public int IdleDisconnect = 10;	///<指定秒数操作されなったら切断する

        /// <summary>
        /// 表示系
        /// </summary>
        public int DisplayTime = 2;	///<番組情報の表示時間
        public Color ForeColor = Color.White;
        public Color BackColor = Color.Gray;
        private int MyForeOpacity = 95;
        /// <summary>
        /// Values outside 0..100 are clamped rather than rejected, so 150 is stored as 100 and -5
        /// as 0.
        /// </summary>
        public int ForeOpacity
        {
            get { return MyForeOpacity; }
            set
            {
                if (value < 0)
                {
                    MyForeOpacity = 0;
                }
                else if (value > 100)
                {
                    MyForeOpacity = 100;
                }
                else
                {
                    MyForeOpacity = value;
                }
            }
        }
        private int MyBackOpacity = 75;
        /// <summary>
        /// Uses the same 0..100 clamp as ForeOpacity. The default is 75.
        /// </summary>
        public int BackOpacity
        {
            get { return MyBackOpacity; }
            set
            {
                if (value < 0)
                {
                    MyBackOpacity = 0;
                }
                else if (value > 100)
                {
                    MyBackOpacity = 100;
                }
                else
                {
                    MyBackOpacity = value;
                }
            }
        }
        /// <summary>
        /// Scales the percentage to a 0..255 alpha using integer division, so the default 95 gives
        /// 95*255/100 = 242. Because the setter keeps opacity within 0..100, the clamp below never
        /// changes the value.
        /// </summary>
        public byte ForeAlpha
        {
            get
            {
                Int32 aval = (this.ForeOpacity * 255) / 100;
                if (aval < 0)
                {
                    aval = 0;
                }
                else if (aval > 255)
                {
                    aval = 255;
                }
                return (byte)aval;
            }
        }
        /// <summary>
        /// The default 75 gives 75*255/100 = 19125/100, which truncates to 191.
        /// </summary>
        public byte BackAlpha
        {
            get
            {
                Int32 aval = (this.BackOpacity * 255) / 100;
                if (aval < 0)
                {
                    aval = 0;
                }
                else if (aval > 255)
                {
                    aval = 255;
                }
                return (byte)aval;
            }
        }
        public bool WmpPlugin = true;		///<チャンネルリスト表示を有効にするか

        private int MyOnScreenDisplay = 1;
        /// <summary>
        /// Clamped to 0..2, so any value of 3 or more becomes 2 and any negative value becomes 0.
        /// </summary>
        public int OnScreenDisplay		///<OSD表示方式
        {
            get { return this.MyOnScreenDisplay; }
            set
            {
                if (value < 0)
                {
                    MyOnScreenDisplay = 0;
                }
                else if (value >= 3)
                {
                    MyOnScreenDisplay = 2;
                }
                else
                {
                    MyOnScreenDisplay = value;
                }
            }
        }
        public int SkipStep = 10;		///<リモコンの早送り・逆戻しボタン押下時のスキップ量
        public int FadeTime = 1;		///<ビデオのシーン替わりの時、画像が切り替わる時間

        private int MyDisplayInterval = 50;
        /// <summary>
        /// Clamped to 30..1000, so for example 10 is stored as 30.
        /// </summary>
        public int DisplayInterval
        {
            get { return this.MyDisplayInterval; }
            set
            {
                if (value < 30)
                {
                    MyDisplayInterval = 30;
                }
                else if (value > 1000)
                {
                    MyDisplayInterval = 1000;
                }
                else
                {
                    MyDisplayInterval = value;
                }
            }
        }
        public int DisplayRender = 5;

        private int MyMouseInterval = 50;
        /// <summary>
        /// Clamped to 30..200, which is a narrower upper bound than DisplayInterval has.
        /// </summary>
        public int MouseInterval
        {
            get { return this.MyMouseInterval; }
            set
            {
                if (value < 30)
                {
                    MyMouseInterval = 30;
                }
                else if (value > 200)
                {
                    MyMouseInterval = 200;
                }
                else
                {
                    MyMouseInterval = value;
                }
            }
        }

        public bool OSDScrollEnable = true;
        private float MyOSDScrollSpeed = - 0.035f;
        /// <summary>
        /// Kept within -0.1..-0.005, so any finite input yields a negative speed. A positive input
        /// such as 0.02 is above -0.005 and is stored as -0.005.
        /// </summary>
        public float OSDScrollSpeed
        {
            get { return this.MyOSDScrollSpeed; }
            set
            {
                if (value < -0.1f)
                {
                    MyOSDScrollSpeed = - 0.1f;
                }
                else if (value > -0.005f)
                {
                    MyOSDScrollSpeed = -0.005f;
                }
                else
                {
                    MyOSDScrollSpeed = value;
                }
            }
        }
        public int OSDScrollStart = 5000;

        public bool AutoStart = false;
        public bool ConnectionsDisable = false;
        public bool InfoBalloonDisable = false;
        public bool OSDStandalone = false;
        public bool ScreenSaverDisable = false;
        public bool StandByDisable = false;
        public bool SkippingEnable = true;
        public bool MasterVolumeEnable = true;
        public int RunCount = 0;
        public bool MediaListEnable = false;

        /// <summary>
        /// A zero or negative quickKeyCount gives an empty quick key array, so GetKeyStateInfo and
        /// ResetKeyState then return false. Slot i starts out holding key index i.
        /// </summary>
        public ConfigState(int quickKeyCount)
        {
            MyQuickKeyCount = 0;
            if(quickKeyCount > 0){ MyQuickKeyCount = quickKeyCount; }
            MyQuickKeys = new int[MyQuickKeyCount];
            for (int i = 0; i < MyQuickKeys.Length; i++)
            {
                MyQuickKeys[i] = i;
            }
        }
        /// <summary>
        /// The new instance starts with slot i holding i, and each slot is then overwritten through
        /// SetQuickKey. If SetQuickKey rejects a value, that slot keeps the new default.
        /// </summary>
        public ConfigState Clone()
        {
            ConfigState cs = new ConfigState(GetQuickKeyCount());

            for (int i = 0; i < MyQuickKeys.Length; i++)
            {
                cs.SetQuickKey(i, MyQuickKeys[i]);
            }

            // Values are copied through the properties, so already-clamped values pass through the
            // setters unchanged.
            cs.MouseSpeed = this.MouseSpeed;
            cs.MouseAcceleration = this.MouseAcceleration;
            cs.Password = this.Password;
            cs.PageSize = this.PageSize;
            cs.IdleDisconnect = this.IdleDisconnect;
            cs.ForeColor = this.ForeColor;
            cs.BackColor = this.BackColor;
            cs.ForeOpacity = this.ForeOpacity;
            cs.BackOpacity = this.BackOpacity;
            cs.DisplayTime = this.DisplayTime;
            cs.AutoStart = this.AutoStart;
            cs.WmpPlugin = this.WmpPlugin;
            cs.OnScreenDisplay = this.OnScreenDisplay;
            cs.ConnectionsDisable = this.ConnectionsDisable;
            cs.InfoBalloonDisable = this.InfoBalloonDisable;
            cs.OSDStandalone = this.OSDStandalone;
            cs.ScreenSaverDisable = this.ScreenSaverDisable;
            cs.StandByDisable = this.StandByDisable;
            cs.RunCount = this.RunCount;
            cs.SkipStep = this.SkipStep;
            cs.FadeTime = this.FadeTime;
            cs.DisplayInterval = this.DisplayInterval;
            cs.DisplayRender = this.DisplayRender;
            cs.MouseInterval = this.MouseInterval;
            cs.OSDScrollEnable = this.OSDScrollEnable;
            cs.OSDScrollSpeed = this.OSDScrollSpeed;
            cs.OSDScrollStart = this.OSDScrollStart;
            cs.SkippingEnable = this.SkippingEnable;
            cs.MasterVolumeEnable = this.MasterVolumeEnable;
            cs.MediaListEnable = this.MediaListEnable;
            cs.Version = this.Version;
            cs.WaitPeriod = this.WaitPeriod;

            return cs;
        }
        public Int32 GetQuickKeyCount()
        {
            return MyQuickKeys.Length;
        }
        /// <summary>
        /// An out-of-range idx returns 0 with success set to false. Since 0 is also a valid key
        /// index, callers must check success rather than the return value.
        /// </summary>
        public Int32 GetQuickKey(Int32 idx , ref bool success)
        {
            success = false;
            if (idx >= 0 && idx < MyQuickKeys.Length)
            {
                success = true;
                return MyQuickKeys[idx];
            }
            return 0;
        }
        /// <summary>
        /// Rejects an idx outside the slot array and any val that is not a valid index into
        /// QuickKeyInfo.KEYLIST. In either case the slot is left unchanged and the method returns
        /// false.
        /// </summary>
        public bool SetQuickKey(Int32 idx, Int32 val)
        {
            if (idx >= 0 && idx < MyQuickKeys.Length)
            {
                if (val >= 0 && val < DalteLix.Input.QuickKeyInfo.KEYLIST.Length)
                {
                    MyQuickKeys[idx] = val;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The three 12-entry arrays share one layout. Slot 0 is the left mouse button, slot 1 the
        /// middle and slot 2 the right, queried as virtual keys 1, 4 and 2, the same pairing
        /// ResetKeyState uses to release them. Slots 3-5 are always false, and slots 6-11 hold the
        /// six quick keys in slot order.
        /// </summary>
        public bool GetKeyStateInfo( ref bool[] lockables, ref bool[] locks, ref bool[] downs, ref Int32[] idxs, ref string[] quickkeys )
        {
            // idxs receives the internal array itself, not a copy, so writing through it changes
            // this object's quick keys. It is assigned even when the method then returns false.
            idxs = MyQuickKeys;
            if (idxs == null)
            {
                return false;
            }
            else if (idxs.Length != 6)
            {
                return false;
            }
            // Labels are looked up per slot, so quickkeys[i] names the key whose states sit at
            // index 6 + i of the other arrays.
            quickkeys = new string[idxs.Length];
            for (int i = 0; i < idxs.Length; i++)
            {
                quickkeys[i] = DalteLix.Input.QuickKeyInfo.GetKeyLabel(idxs[i]);
            }
            lockables = new bool[ 12 ];

            for ( int i = 0; i < lockables.Length; i++ )
            {
                lockables[i] = false;
            }
            // Mouse buttons are reported as lockable and slots 3-5 are not. Lockability of each
            // quick key comes from QuickKeyInfo for the key assigned to it.
            lockables[0] = true;
            lockables[1] = true;
            lockables[2] = true;
            lockables[3] = false;
            lockables[4] = false;
            lockables[5] = false;

            for (int i = 0; i < 6; i++)
            {
                lockables[6 + i] = DalteLix.Input.QuickKeyInfo.GetKeyLockable(idxs[i]);
            }

            locks = new bool[ 12 ];

            for (int i = 0; i < locks.Length; i++)
            {
                locks[i] = false;
            }
            // The success flag from every query is ignored; only the returned state is used.
            bool success = false;

            // These are the same queries used for downs[0..2] below, so the lock and down entries
            // of each mouse button come from identical calls.
            locks[0] = WellaZo.Device.KeyBoardController.GetVirtualKeyState(1, ref success);
            locks[1] = WellaZo.Device.KeyBoardController.GetVirtualKeyState(4, ref success);
            locks[2] = WellaZo.Device.KeyBoardController.GetVirtualKeyState(2, ref success);

            locks[3] = false;
            locks[4] = false;
            locks[5] = false;

            // A quick key that is not lockable reports false here without the keyboard being
            // queried.
            for (int i = 0; i < 6; i++)
            {
                if (lockables[6 + i])
                {
                    locks[6 + i] = WellaZo.Device.KeyBoardController.GetVirtualKeyState(DalteLix.Input.QuickKeyInfo.KEYVIRTUAL[idxs[i]], ref success);
                }
                else
                {
                    locks[6 + i] = false;
                }
            }

            downs = new bool[12];
            for (int i = 0; i < downs.Length; i++)
            {
                downs[i] = false;
            }
            downs[0] = WellaZo.Device.KeyBoardController.GetVirtualKeyState(1, ref success);
            downs[1] = WellaZo.Device.KeyBoardController.GetVirtualKeyState(4, ref success);
            downs[2] = WellaZo.Device.KeyBoardController.GetVirtualKeyState(2, ref success);
            downs[3] = false;
            downs[4] = false;
            downs[5] = false;

            // Unlike locks, the down state is queried for every quick key, lockable or not.
            for (int i = 0; i < 6; i++)
            {
                downs[6 + i] = WellaZo.Device.KeyBoardController.GetVirtualKeyState(DalteLix.Input.QuickKeyInfo.KEYVIRTUAL[idxs[i]], ref success);
            }
            return true;
        }
        /// <summary>
        /// Releases whatever is currently reported as held. Each pressed mouse button gets a
        /// button-up through MouseController, and each pressed quick key gets a key-up through
        /// SendVirtualKey. Keys that are not pressed are left alone.
        /// </summary>
        public bool ResetKeyState()
        {
            int[] idxs = MyQuickKeys;
            if (idxs == null)
            {
                return false;
            }
            else if (idxs.Length != 6)
            {
                return false;
            }

            bool success = false;

            if (WellaZo.Device.KeyBoardController.GetVirtualKeyState(1, ref success))
            {
                WellaZo.Device.MouseController.LeftButton(false);
            }
            if (WellaZo.Device.KeyBoardController.GetVirtualKeyState(4, ref success))
            {
                WellaZo.Device.MouseController.MidButton(false);
            }
            if (WellaZo.Device.KeyBoardController.GetVirtualKeyState(2, ref success))
            {
                WellaZo.Device.MouseController.RightButton(false);
            }

            // The key sent is looked up through KEYVIRTUAL by the slot's stored index, the same
            // lookup GetKeyStateInfo uses. A quick key therefore releases whatever key its slot
            // currently maps to.
            for (int i = 0; i < 6; i++)
            {
                if (WellaZo.Device.KeyBoardController.GetVirtualKeyState(DalteLix.Input.QuickKeyInfo.KEYVIRTUAL[idxs[i]], ref success))
                {
                    WellaZo.Device.KeyBoardController.SendVirtualKey(DalteLix.Input.QuickKeyInfo.KEYVIRTUAL[idxs[i]], false);
                }
            }
            return true;
        }
    }
}
