// Stand-in for the Win32 API (user32, kernel32) that WellaZo.Device calls. Windows is not on
// these machines, so each call keeps its Win32 name and shape and does its work here instead:
// keys, buttons, the pointer and the key state through X11 (libX11, libXtst); window calls
// through the Form that Control.FromHandle finds, with the layered and transparent styles given
// through XShape (libXext); SetThreadExecutionState through the X screen saver; monitor power
// through DPMS (libXext). ExitWindowsEx never ends this machine's session:
// it refuses and says so on standard error.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WellaZo.Device
{
    internal static unsafe partial class NativeMethods
    {
        public struct HWND__
        {
            public int unused;
        }

        public const int HWND_TOPMOST = -1;
        public const uint SWP_NOSIZE = 0x0001;
        public const uint SWP_NOMOVE = 0x0002;
        public const uint SWP_NOACTIVATE = 0x0010;

        public const uint ES_SYSTEM_REQUIRED = 0x00000001;
        public const uint ES_DISPLAY_REQUIRED = 0x00000002;
        public const uint ES_CONTINUOUS = 0x80000000;

        public const uint WM_SYSCOMMAND = 0x0112;
        public const uint SC_MONITORPOWER = 0xF170;
        public const int MONITOR_ON = -1;
        public const int MONITOR_STANDBY = 1;
        public const int MONITOR_OFF = 2;

        public const uint EWX_LOGOFF = 0x00000000;
        public const uint EWX_SHUTDOWN = 0x00000001;
        public const uint EWX_REBOOT = 0x00000002;
        public const uint EWX_FORCE = 0x00000004;

        public const uint KEYEVENTF_KEYUP = 0x0002;
        public const uint MOUSEEVENTF_MOVE = 0x0001;
        public const uint MOUSEEVENTF_LEFTDOWN = 0x0002;
        public const uint MOUSEEVENTF_LEFTUP = 0x0004;
        public const uint MOUSEEVENTF_RIGHTDOWN = 0x0008;
        public const uint MOUSEEVENTF_RIGHTUP = 0x0010;
        public const uint MOUSEEVENTF_MIDDLEDOWN = 0x0020;
        public const uint MOUSEEVENTF_MIDDLEUP = 0x0040;

        // ---------------------------------------------------------------- keyboard and mouse

        public static short GetKeyState(int nVirtKey)
        {
            bool down = false;
            lock (XLock)
            {
                IntPtr display = Display();
                if (display == IntPtr.Zero)
                {
                    return 0;
                }
                if (nVirtKey == 1 || nVirtKey == 2 || nVirtKey == 4)
                {
                    IntPtr root, child;
                    int rx, ry, wx, wy;
                    uint mask;
                    XQueryPointer(display, XDefaultRootWindow(display), out root, out child, out rx, out ry, out wx, out wy, out mask);
                    uint button = (nVirtKey == 1) ? (1u << 8) : (nVirtKey == 4) ? (1u << 9) : (1u << 10);
                    down = (mask & button) != 0;
                }
                else
                {
                    byte code = KeyCode(display, nVirtKey);
                    if (code != 0)
                    {
                        byte[] keys = new byte[32];
                        XQueryKeymap(display, keys);
                        down = KeyDown(keys, code);
                    }
                }
            }
            return down ? unchecked((short)0x8000) : (short)0;
        }

        public static void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo)
        {
            lock (XLock)
            {
                IntPtr display = Display();
                if (display == IntPtr.Zero)
                {
                    return;
                }
                byte code = KeyCode(display, bVk);
                if (code != 0)
                {
                    XTestFakeKeyEvent(display, code, (dwFlags & KEYEVENTF_KEYUP) == 0, 0);
                    XFlush(display);
                }
            }
        }

        public static void mouse_event(uint dwFlags, int dx, int dy, uint dwData, UIntPtr dwExtraInfo)
        {
            lock (XLock)
            {
                IntPtr display = Display();
                if (display == IntPtr.Zero)
                {
                    return;
                }
                if ((dwFlags & MOUSEEVENTF_MOVE) != 0)
                {
                    XTestFakeRelativeMotionEvent(display, dx, dy, 0);
                }
                if ((dwFlags & MOUSEEVENTF_LEFTDOWN) != 0) XTestFakeButtonEvent(display, 1, true, 0);
                if ((dwFlags & MOUSEEVENTF_LEFTUP) != 0) XTestFakeButtonEvent(display, 1, false, 0);
                if ((dwFlags & MOUSEEVENTF_MIDDLEDOWN) != 0) XTestFakeButtonEvent(display, 2, true, 0);
                if ((dwFlags & MOUSEEVENTF_MIDDLEUP) != 0) XTestFakeButtonEvent(display, 2, false, 0);
                if ((dwFlags & MOUSEEVENTF_RIGHTDOWN) != 0) XTestFakeButtonEvent(display, 3, true, 0);
                if ((dwFlags & MOUSEEVENTF_RIGHTUP) != 0) XTestFakeButtonEvent(display, 3, false, 0);
                XFlush(display);
            }
        }

        // ---------------------------------------------------------------- key to character
        // The keyboard state is the keys held now, as XQueryKeymap reports them; ToUnicode gives
        // the character of a virtual key on the US layout, shifted while a Shift key is held.
        // The US layout has no dead keys.

        public static int GetKeyboardState(byte* lpKeyState)
        {
            lock (XLock)
            {
                IntPtr display = Display();
                if (display == IntPtr.Zero)
                {
                    return 0;
                }
                byte[] keys = new byte[32];
                XQueryKeymap(display, keys);
                for (int vk = 0; vk < 256; vk++)
                {
                    byte code = KeyCode(display, vk);
                    bool down = (code != 0) && KeyDown(keys, code);
                    lpKeyState[vk] = down ? (byte)0x80 : (byte)0;
                }
            }
            return 1;
        }

        public static int ToUnicode(uint wVirtKey, uint wScanCode, byte* lpKeyState, char* pwszBuff, int cchBuff, uint wFlags)
        {
            bool shift = ((lpKeyState[0x10] | lpKeyState[0xA0] | lpKeyState[0xA1]) & 0x80) != 0;
            string pair;
            if (wVirtKey >= 0x41 && wVirtKey <= 0x5A)
            {
                pair = ((char)(wVirtKey + 0x20)).ToString() + (char)wVirtKey;
            }
            else if (wVirtKey >= 0x30 && wVirtKey <= 0x39)
            {
                pair = ((char)wVirtKey).ToString() + ")!@#$%^&*("[(int)wVirtKey - 0x30];
            }
            else if (wVirtKey >= 0x60 && wVirtKey <= 0x69)
            {
                pair = new string((char)(wVirtKey - 0x30), 2);
            }
            else if (!USLayout.TryGetValue((int)wVirtKey, out pair))
            {
                return 0;
            }
            if (cchBuff < 1)
            {
                return 0;
            }
            pwszBuff[0] = pair[shift ? 1 : 0];
            return 1;
        }

        /// <summary>
        /// The other keys that type a character: unshifted, then shifted.
        /// </summary>
        private static readonly Dictionary<int, string> USLayout = new Dictionary<int, string>
        {
            { 0x20, "  " }, { 0x6A, "**" }, { 0x6B, "++" }, { 0x6D, "--" }, { 0x6E, ".." },
            { 0x6F, "//" }, { 0xBA, ";:" }, { 0xBB, "=+" }, { 0xBC, ",<" }, { 0xBD, "-_" },
            { 0xBE, ".>" }, { 0xBF, "/?" }, { 0xC0, "`~" }, { 0xDB, "[{" }, { 0xDC, "\\|" },
            { 0xDD, "]}" }, { 0xDE, "'\"" },
        };

        // ---------------------------------------------------------------- pointer position

        public static int GetCursorPos(POINT* lpPoint)
        {
            lock (XLock)
            {
                IntPtr display = Display();
                if (display == IntPtr.Zero)
                {
                    return 0;
                }
                IntPtr root, child;
                int wx, wy;
                uint mask;
                if (!XQueryPointer(display, XDefaultRootWindow(display), out root, out child, out lpPoint->x, out lpPoint->y, out wx, out wy, out mask))
                {
                    return 0;
                }
            }
            return 1;
        }

        // ---------------------------------------------------------------- windows

        public static HWND__* SetParent(HWND__* hWndChild, HWND__* hWndNewParent)
        {
            IntPtr previous = IntPtr.Zero;
            OnControl(hWndChild, c =>
            {
                previous = (c.Parent != null) ? c.Parent.Handle : IntPtr.Zero;
                c.Parent = (hWndNewParent == null) ? null : Control.FromHandle((IntPtr)hWndNewParent);
            });
            return (HWND__*)previous;
        }

        public static int SetLayeredWindowAttributes(HWND__* hwnd, uint crKey, byte bAlpha, uint dwFlags)
        {
            return OnControl(hwnd, c =>
            {
                Form f = c as Form;
                if (f != null && (dwFlags & 0x00000002) != 0)
                {
                    f.Opacity = bAlpha / 255.0;
                }
            }) ? 1 : 0;
        }

        public static int SetWindowPos(HWND__* hWnd, HWND__* hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags)
        {
            return OnControl(hWnd, c =>
            {
                Form f = c as Form;
                if (f != null && (IntPtr)hWndInsertAfter == (IntPtr)HWND_TOPMOST)
                {
                    f.TopMost = true;
                }
                if ((uFlags & SWP_NOMOVE) == 0)
                {
                    c.Location = new System.Drawing.Point(X, Y);
                }
                if ((uFlags & SWP_NOSIZE) == 0)
                {
                    c.Size = new System.Drawing.Size(cx, cy);
                }
                if (f != null && (uFlags & SWP_NOACTIVATE) == 0)
                {
                    f.Activate();
                }
            }) ? 1 : 0;
        }

        public static int ShowWindow(HWND__* hWnd, int nCmdShow)
        {
            bool wasVisible = false;
            OnControl(hWnd, c =>
            {
                wasVisible = c.Visible;
                Show(c, nCmdShow);
            });
            return wasVisible ? 1 : 0;
        }

        public static int IsWindowVisible(HWND__* hWnd)
        {
            bool visible = false;
            OnControl(hWnd, c => visible = c.Visible);
            return visible ? 1 : 0;
        }

        public static int ShowWindowAsync(HWND__* hWnd, int nCmdShow)
        {
            Control c = Control.FromHandle((IntPtr)hWnd);
            if (c == null || c.IsDisposed)
            {
                return 0;
            }
            c.BeginInvoke(new MethodInvoker(() => Show(c, nCmdShow)));
            return 1;
        }

        public static IntPtr FindWindowW(string lpClassName, string lpWindowName)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (lpWindowName == null || f.Text == lpWindowName)
                {
                    return f.Handle;
                }
            }
            return IntPtr.Zero;
        }

        public static int SendMessageW(IntPtr hWnd, uint Msg, uint wParam, int lParam)
        {
            if (Msg != WM_SYSCOMMAND || wParam != SC_MONITORPOWER)
            {
                return 0;
            }
            lock (XLock)
            {
                IntPtr display = Display();
                if (display == IntPtr.Zero)
                {
                    return 0;
                }
                // DPMS levels: 0 on, 1 standby, 3 off.
                ushort level = (lParam == MONITOR_OFF) ? (ushort)3 : (lParam == MONITOR_STANDBY) ? (ushort)1 : (ushort)0;
                DPMSEnable(display);
                DPMSForceLevel(display, level);
                XFlush(display);
            }
            return 0;
        }

        // ---------------------------------------------------------------- system

        private static bool SavedScreenSaver = false;
        private static int SavedTimeout, SavedInterval, SavedBlanking, SavedExposures;
        private static uint ExecutionState = ES_CONTINUOUS;

        public static uint SetThreadExecutionState(uint esFlags)
        {
            lock (XLock)
            {
                IntPtr display = Display();
                if (display == IntPtr.Zero)
                {
                    return 0;
                }
                bool hold = (esFlags & (ES_DISPLAY_REQUIRED | ES_SYSTEM_REQUIRED)) != 0;
                if (hold && !SavedScreenSaver)
                {
                    XGetScreenSaver(display, out SavedTimeout, out SavedInterval, out SavedBlanking, out SavedExposures);
                    SavedScreenSaver = true;
                    XSetScreenSaver(display, 0, SavedInterval, SavedBlanking, SavedExposures);
                }
                else if (!hold && SavedScreenSaver)
                {
                    XSetScreenSaver(display, SavedTimeout, SavedInterval, SavedBlanking, SavedExposures);
                    SavedScreenSaver = false;
                }
                XSync(display, false);
                uint previous = ExecutionState;
                ExecutionState = esFlags;
                return previous;
            }
        }

        public static int ExitWindowsEx(uint uFlags, uint dwReason)
        {
            Console.Error.WriteLine("ExitWindowsEx(0x{0:X}) refused: this stand-in never ends the session.", uFlags);
            return 0;
        }

        // ---------------------------------------------------------------- layered windows (GDI)
        // Device contexts are handles of this stand-in; a bitmap handle is the one that
        // Bitmap.GetHbitmap gives. UpdateLayeredWindow shows the bitmap selected into the source
        // context on the Form that Control.FromHandle finds, at that place and size, with the
        // constant alpha as the Form's opacity and the window shaped to the bitmap.

        public struct POINT
        {
            public int x;
            public int y;
        }

        public struct SIZE
        {
            public int cx;
            public int cy;
        }

        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        public const byte AC_SRC_OVER = 0x00;
        public const byte AC_SRC_ALPHA = 0x01;
        public const uint ULW_ALPHA = 0x00000002;

        private static readonly Dictionary<Form, System.Drawing.Bitmap> Shown = new Dictionary<Form, System.Drawing.Bitmap>();
        private static readonly Dictionary<IntPtr, IntPtr> DCSelected = new Dictionary<IntPtr, IntPtr>();
        private static long DCCount = 0;

        public static IntPtr GetDC(HWND__* hWnd)
        {
            return CreateCompatibleDC(IntPtr.Zero);
        }

        public static IntPtr CreateCompatibleDC(IntPtr hdc)
        {
            lock (DCSelected)
            {
                IntPtr dc = (IntPtr)(++DCCount);
                DCSelected[dc] = IntPtr.Zero;
                return dc;
            }
        }

        public static IntPtr SelectObject(IntPtr hdc, IntPtr h)
        {
            lock (DCSelected)
            {
                IntPtr previous;
                if (!DCSelected.TryGetValue(hdc, out previous))
                {
                    return IntPtr.Zero;
                }
                DCSelected[hdc] = h;
                return previous;
            }
        }

        public static int DeleteDC(IntPtr hdc)
        {
            lock (DCSelected)
            {
                return DCSelected.Remove(hdc) ? 1 : 0;
            }
        }

        public static int ReleaseDC(HWND__* hWnd, IntPtr hDC)
        {
            return DeleteDC(hDC);
        }

        public static int DeleteObject(IntPtr ho)
        {
            return (ho != IntPtr.Zero && GdipDisposeImage(ho) == 0) ? 1 : 0;
        }

        public static int UpdateLayeredWindow(HWND__* hWnd, IntPtr hdcDst, POINT* pptDst, SIZE* psize, IntPtr hdcSrc, POINT* pptSrc, uint crKey, BLENDFUNCTION* pblend, uint dwFlags)
        {
            IntPtr hbitmap;
            lock (DCSelected)
            {
                if (!DCSelected.TryGetValue(hdcSrc, out hbitmap) || hbitmap == IntPtr.Zero)
                {
                    return 0;
                }
            }
            System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(pptDst->x, pptDst->y, psize->cx, psize->cy);
            System.Drawing.Rectangle source = new System.Drawing.Rectangle(pptSrc->x, pptSrc->y, psize->cx, psize->cy);
            double opacity = pblend->SourceConstantAlpha / 255.0;
            using (System.Drawing.Image image = System.Drawing.Image.FromHbitmap(hbitmap))
            {
                return OnControl(hWnd, c =>
                {
                    Form f = c as Form;
                    if (f == null)
                    {
                        return;
                    }
                    // The bitmap covers the whole window; where Mono gives the window a frame,
                    // it is fitted to the client area inside it. Its pixels with alpha 0 are cut
                    // out of the window (Shape); X has no per-pixel alpha without a compositor,
                    // so the others are blended over black. It is painted over the Form's own
                    // background, which stays the Form's (the locator draws from it).
                    f.Bounds = bounds;
                    System.Drawing.Bitmap shown = new System.Drawing.Bitmap(f.ClientSize.Width, f.ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(shown))
                    {
                        g.DrawImage(image, new System.Drawing.Rectangle(System.Drawing.Point.Empty, shown.Size), source, System.Drawing.GraphicsUnit.Pixel);
                        Shape(f, shown);
                        g.Clear(System.Drawing.Color.Black);
                        g.DrawImage(image, new System.Drawing.Rectangle(System.Drawing.Point.Empty, shown.Size), source, System.Drawing.GraphicsUnit.Pixel);
                    }
                    System.Drawing.Bitmap previous;
                    if (!Shown.TryGetValue(f, out previous))
                    {
                        f.Paint += (sender, e) => e.Graphics.DrawImageUnscaled(Shown[f], 0, 0);
                        f.Disposed += (sender, e) => Shown.Remove(f);
                    }
                    Shown[f] = shown;
                    f.Invalidate();
                    f.Opacity = opacity;
                    if (previous != null)
                    {
                        previous.Dispose();
                    }
                }) ? 1 : 0;
            }
        }

        /// <summary>
        /// Gives a layered Form's X window what its styles ask of Windows, as Mono ignores them:
        /// the pixels of the bitmap with alpha 0 are not part of the window (the XShape bounding
        /// shape), and a window created with WS_EX_TRANSPARENT takes no mouse input (an empty
        /// input shape), so the pointer's events go to the windows beneath.
        /// </summary>
        private static void Shape(Form f, System.Drawing.Bitmap shown)
        {
            int width = shown.Width, height = shown.Height, stride = (width + 7) / 8;
            byte[] mask = new byte[stride * height];
            System.Drawing.Imaging.BitmapData data = shown.LockBits(new System.Drawing.Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
            {
                byte* row = (byte*)data.Scan0 + y * data.Stride;
                for (int x = 0; x < width; x++)
                {
                    if (row[x * 4 + 3] != 0)
                    {
                        mask[y * stride + (x >> 3)] |= (byte)(1 << (x & 7));
                    }
                }
            }
            shown.UnlockBits(data);
            CreateParams cp = (CreateParams)typeof(Control).GetProperty("CreateParams",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f, null);
            lock (XLock)
            {
                IntPtr display = Display();
                if (display == IntPtr.Zero)
                {
                    return;
                }
                // The shapes go on the client window's ancestor that is a child of the root.
                IntPtr root = XDefaultRootWindow(display), window = f.Handle, top = window, r, children;
                uint count;
                while (window != root)
                {
                    top = window;
                    if (XQueryTree(display, top, out r, out window, out children, out count) == 0)
                    {
                        return;
                    }
                    XFree(children);
                }
                int ox, oy;
                XTranslateCoordinates(display, f.Handle, top, 0, 0, out ox, out oy, out r);
                IntPtr pixmap = XCreateBitmapFromData(display, top, mask, (uint)width, (uint)height);
                XShapeCombineMask(display, top, 0 /* ShapeBounding */, ox, oy, pixmap, 0 /* ShapeSet */);
                XFreePixmap(display, pixmap);
                if ((cp.ExStyle & 0x20) != 0) // WS_EX_TRANSPARENT
                {
                    XShapeCombineRectangles(display, top, 2 /* ShapeInput */, 0, 0, IntPtr.Zero, 0, 0 /* ShapeSet */, 0);
                }
                XSync(display, false);
            }
        }

        [DllImport("gdiplus")] private static extern int GdipDisposeImage(IntPtr image);

        // ---------------------------------------------------------------- helpers

        private static readonly object XLock = new object();
        private static IntPtr XDisplay = IntPtr.Zero;

        private static IntPtr Display()
        {
            if (XDisplay == IntPtr.Zero)
            {
                try
                {
                    XDisplay = XOpenDisplay(IntPtr.Zero);
                }
                catch (DllNotFoundException)
                {
                    XDisplay = IntPtr.Zero;
                }
            }
            return XDisplay;
        }

        private static bool OnControl(HWND__* hWnd, Action<Control> action)
        {
            Control c = Control.FromHandle((IntPtr)hWnd);
            if (c == null || c.IsDisposed)
            {
                return false;
            }
            if (c.InvokeRequired)
            {
                c.Invoke(action, c);
            }
            else
            {
                action(c);
            }
            return true;
        }

        private static void Show(Control c, int nCmdShow)
        {
            Form f = c as Form;
            switch (nCmdShow)
            {
                case 0:
                    c.Visible = false;
                    break;
                case 3:
                    if (f != null) f.WindowState = FormWindowState.Maximized;
                    c.Visible = true;
                    break;
                case 6:
                    if (f != null) f.WindowState = FormWindowState.Minimized;
                    c.Visible = true;
                    break;
                case 9:
                    if (f != null) f.WindowState = FormWindowState.Normal;
                    c.Visible = true;
                    break;
                default:
                    c.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Whether XQueryKeymap's bit for the keycode is set.
        /// </summary>
        private static bool KeyDown(byte[] keys, byte code)
        {
            return (keys[code >> 3] & (1 << (code & 7))) != 0;
        }

        private static byte KeyCode(IntPtr display, int vk)
        {
            uint sym;
            if (!KeySyms.TryGetValue(vk, out sym))
            {
                if ((vk >= 0x30 && vk <= 0x39) || (vk >= 0x41 && vk <= 0x5A))
                {
                    sym = (uint)char.ToLowerInvariant((char)vk);
                }
                else if (vk >= 0x60 && vk <= 0x69)
                {
                    sym = 0xFFB0u + (uint)(vk - 0x60);
                }
                else if (vk >= 0x70 && vk <= 0x87)
                {
                    sym = 0xFFBEu + (uint)(vk - 0x70);
                }
                else
                {
                    return 0;
                }
            }
            return XKeysymToKeycode(display, (IntPtr)sym);
        }

        /// <summary>
        /// Windows virtual-key codes and the X keysyms of the same keys (US layout); letters,
        /// digits, the numeric pad and the function keys are computed in KeyCode.
        /// </summary>
        private static readonly Dictionary<int, uint> KeySyms = new Dictionary<int, uint>
        {
            { 0x08, 0xFF08 }, { 0x09, 0xFF09 }, { 0x0C, 0xFF0B }, { 0x0D, 0xFF0D },
            { 0x10, 0xFFE1 }, { 0x11, 0xFFE3 }, { 0x12, 0xFFE9 }, { 0x13, 0xFF13 },
            { 0x14, 0xFFE5 }, { 0x1B, 0xFF1B }, { 0x20, 0x0020 }, { 0x21, 0xFF55 },
            { 0x22, 0xFF56 }, { 0x23, 0xFF57 }, { 0x24, 0xFF50 }, { 0x25, 0xFF51 },
            { 0x26, 0xFF52 }, { 0x27, 0xFF53 }, { 0x28, 0xFF54 }, { 0x2C, 0xFF61 },
            { 0x2D, 0xFF63 }, { 0x2E, 0xFFFF }, { 0x5B, 0xFFEB }, { 0x5C, 0xFFEC },
            { 0x5D, 0xFF67 }, { 0x6A, 0xFFAA }, { 0x6B, 0xFFAB }, { 0x6D, 0xFFAD },
            { 0x6E, 0xFFAE }, { 0x6F, 0xFFAF }, { 0x90, 0xFF7F }, { 0x91, 0xFF14 },
            { 0xA0, 0xFFE1 }, { 0xA1, 0xFFE2 }, { 0xA2, 0xFFE3 }, { 0xA3, 0xFFE4 },
            { 0xA4, 0xFFE9 }, { 0xA5, 0xFFEA }, { 0xAD, 0x1008FF12 }, { 0xAE, 0x1008FF11 },
            { 0xAF, 0x1008FF13 }, { 0xB0, 0x1008FF17 }, { 0xB1, 0x1008FF16 }, { 0xB2, 0x1008FF15 },
            { 0xB3, 0x1008FF14 }, { 0xBA, 0x003B }, { 0xBB, 0x003D }, { 0xBC, 0x002C },
            { 0xBD, 0x002D }, { 0xBE, 0x002E }, { 0xBF, 0x002F }, { 0xC0, 0x0060 },
            { 0xDB, 0x005B }, { 0xDC, 0x005C }, { 0xDD, 0x005D }, { 0xDE, 0x0027 },
        };

        private const string LibX11 = "libX11.so.6";
        private const string LibXtst = "libXtst.so.6";
        private const string LibXext = "libXext.so.6";

        [DllImport(LibX11)] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport(LibX11)] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport(LibX11)] private static extern int XFlush(IntPtr display);
        [DllImport(LibX11)] private static extern int XSync(IntPtr display, bool discard);
        [DllImport(LibX11)] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport(LibX11)] private static extern int XQueryKeymap(IntPtr display, byte[] keys);
        [DllImport(LibX11)]
        private static extern bool XQueryPointer(IntPtr display, IntPtr window, out IntPtr root, out IntPtr child,
            out int rootX, out int rootY, out int winX, out int winY, out uint mask);
        [DllImport(LibX11)]
        private static extern int XGetScreenSaver(IntPtr display, out int timeout, out int interval, out int blanking, out int exposures);
        [DllImport(LibX11)]
        private static extern int XSetScreenSaver(IntPtr display, int timeout, int interval, int blanking, int exposures);
        [DllImport(LibXtst)] private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, ulong delay);
        [DllImport(LibXtst)] private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);
        [DllImport(LibXtst)] private static extern int XTestFakeRelativeMotionEvent(IntPtr display, int dx, int dy, ulong delay);
        [DllImport(LibX11)]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out uint count);
        [DllImport(LibX11)] private static extern int XFree(IntPtr data);
        [DllImport(LibX11)]
        private static extern bool XTranslateCoordinates(IntPtr display, IntPtr src, IntPtr dest, int x, int y, out int destX, out int destY, out IntPtr child);
        [DllImport(LibX11)] private static extern IntPtr XCreateBitmapFromData(IntPtr display, IntPtr drawable, byte[] data, uint width, uint height);
        [DllImport(LibX11)] private static extern int XFreePixmap(IntPtr display, IntPtr pixmap);
        [DllImport(LibXext)] private static extern void XShapeCombineMask(IntPtr display, IntPtr window, int kind, int x, int y, IntPtr pixmap, int op);
        [DllImport(LibXext)]
        private static extern void XShapeCombineRectangles(IntPtr display, IntPtr window, int kind, int x, int y, IntPtr rectangles, int count, int op, int ordering);
        [DllImport(LibXext)] private static extern int DPMSEnable(IntPtr display);
        [DllImport(LibXext)] private static extern int DPMSForceLevel(IntPtr display, ushort level);
    }
}
