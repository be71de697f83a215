using Microsoft.VisualC;
using System;
using System.Drawing;
using System.Windows.Forms;
using static WellaZo.Device.NativeMethods;

namespace WellaZo.Device
{
    /// <summary>
    /// Screen Controller
    /// </summary>
    public class ScreenController : IDisposable
    {
        /// <summary>
        /// ScreenController 생성자
        /// </summary>
        public ScreenController() { }
        /// <summary>
        /// Get the mouse pointer position on the screen
        /// </summary>
        /// <param name="point">the position, in screen coordinates</param>
        /// <returns>bool</returns>
        public static unsafe bool GetCursorPosition(ref Point point)
        {
            POINT p;
            if (0 == GetCursorPos(&p))
            {
                return false;
            }
            point.X = p.x;
            point.Y = p.y;
            return true;
        }
        /// <summary>
        /// Set parent window(To Desktop)
        /// </summary>
        /// <param name="handle">target window handle</param>
        /// <returns>bool</returns>
        public static unsafe bool SetDestopAsParent(IntPtr handle)
        {
            // A null parent makes the desktop the parent. The result of SetParent is not examined,
            // so this always returns true.
            SetParent((HWND__*)handle.ToPointer(), (HWND__*)0);
            return true;
        }
        /// <summary>
        /// Set window opacity
        /// </summary>
        /// <param name="handle">target window handle</param>
        /// <param name="alpha">alpha attribute 0-255</param>
        /// <returns>bool</returns>
        public static unsafe bool SetLayeredWindowAlpha(IntPtr handle, int alpha) 
        {
            // The alpha is cast to byte, so values outside 0-255 wrap: 256 gives 0 and 300 gives
            // 44. The window must already carry the layered extended style or the call fails.
            return 1 == SetLayeredWindowAttributes((HWND__*)handle.ToPointer(), 0, (byte)alpha, 0x00000002);           
        }
        /// <summary>
        /// Set window position to the topmost
        /// </summary>
        /// <param name="handle">taraget window handle</param>
        /// <param name="activate">alwayon</param>
        /// <returns>bool</returns>
        public static unsafe bool SetWindowPosToTopMost(IntPtr handle, bool activate)
        {
            // Both branches put the window in the topmost band without moving or resizing it.
            // Passing false adds SWP_NOACTIVATE, so focus stays where it is.
            if (activate)
                return 1 == SetWindowPos((HWND__*)handle.ToPointer(), (HWND__*)HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
            else
                return 1 == SetWindowPos((HWND__*)handle.ToPointer(), (HWND__*)HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
        }
        /// <summary>
        /// Show window without means
        /// </summary>
        /// <param name="handle">target window handle</param>
        /// <param name="activate"></param>
        /// <returns>bool</returns>
        public static unsafe bool ShowWindow(IntPtr handle, bool activate)
        {
            // The activate flag picks one of two show commands. The native result tells whether the
            // window was visible before, not whether the call worked, so the window's visibility
            // after the call is the result.
            NativeMethods.ShowWindow((HWND__*)handle.ToPointer(), (activate) ? 5 : 4);
            return 0 != NativeMethods.IsWindowVisible((HWND__*)handle.ToPointer());
        }
        /// <summary>
        /// Show window asyncthnously without means
        /// </summary>
        /// <param name="handle">target window handle</param>
        /// <param name="activate"></param>
        /// <returns>bool</returns>
        public static unsafe bool ShowWindowAsync(IntPtr handle, bool activate) 
        {
            // The same choice as ShowWindow, but the command is posted to the window's thread, so
            // the call does not wait for a window owned by another thread.
            return (activate) ? (1 == NativeMethods.ShowWindowAsync((HWND__*)handle.ToPointer(), 5)) : (1 == NativeMethods.ShowWindowAsync((HWND__*)handle.ToPointer(), 4));
        }
        /// <summary>
        /// Change window state
        /// </summary>
        /// <param name="handle">target window handle</param>
        /// <param name="state">FormWindowState state(Maximized, Minimized, Normal)</param>
        /// <returns>bool</returns>
        public static unsafe bool ChangeWindowState(IntPtr handle, FormWindowState state)
        {
            // Only Maximized, Minimized and Normal are mapped. The default branch is reached only
            // by a value cast outside those three members, and it returns false without touching
            // the window.
            switch (state)
            {
                case FormWindowState.Maximized:
                {
                    NativeMethods.ShowWindow((HWND__*)handle.ToPointer(), 3);
                    if (0 != NativeMethods.IsWindowVisible((HWND__*)handle.ToPointer())) 
                    {
                        return true;
                    }
                    else 
                    {
                        return false;
                    }
                }
                case FormWindowState.Minimized:
                {
                    NativeMethods.ShowWindow((HWND__*)handle.ToPointer(), 6);
                    if (0 != NativeMethods.IsWindowVisible((HWND__*)handle.ToPointer()))
                    {
                        return true;
                    }
                    else 
                    {
                        return false;
                    }
                }
                case FormWindowState.Normal:
                {
                    NativeMethods.ShowWindow((HWND__*)handle.ToPointer(), 9);
                    if (0 != NativeMethods.IsWindowVisible((HWND__*)handle.ToPointer()))
                    {
                        return true;
                    }
                    else 
                    {
                        return false;
                    }
                }
                default:
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Change window state
        /// </summary>
        /// <param name="handle">target window handle</param>
        /// <param name="state">FormWindowState state(Maximized, Minimized, Normal)</param>
        /// <returns>bool</returns>
        public static unsafe bool ChangeWindowStateAsync(IntPtr handle, FormWindowState state)
        {
            // Mirrors ChangeWindowState but posts the command, so it returns without waiting on
            // the window's thread. The result is compared the same way.
            switch (state)
            {
                case FormWindowState.Maximized:
                    {
                        if (1 == NativeMethods.ShowWindowAsync((HWND__*)handle.ToPointer(), 3))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                case FormWindowState.Minimized:
                    {
                        if (1 == NativeMethods.ShowWindowAsync((HWND__*)handle.ToPointer(), 6))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                case FormWindowState.Normal:
                    {
                        if (1 == NativeMethods.ShowWindowAsync((HWND__*)handle.ToPointer(), 9))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        /// <summary>
        /// Draw a bitmap to a layered window
        /// </summary>
        /// <param name="handle">target window handle (a window with the layered style)</param>
        /// <param name="x">window left on the screen</param>
        /// <param name="y">window top on the screen</param>
        /// <param name="width">window width</param>
        /// <param name="height">window height</param>
        /// <param name="srcX">left of the part of the bitmap shown</param>
        /// <param name="srcY">top of the part of the bitmap shown</param>
        /// <param name="bitmap">32bpp bitmap with per-pixel alpha</param>
        /// <param name="alpha">constant alpha 0-255 over the whole window</param>
        /// <returns>bool</returns>
        public static unsafe bool DrawToLayeredWindow(IntPtr handle, int x, int y, int width, int height, int srcX, int srcY, ref Bitmap bitmap, int alpha)
        {
            IntPtr screenDC = GetDC((HWND__*)0);
            IntPtr memDC = CreateCompatibleDC(screenDC);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr oldBitmap = IntPtr.Zero;
            try
            {
                // The background colour with zero alpha keeps the bitmap's own alpha channel.
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                oldBitmap = SelectObject(memDC, hBitmap);

                POINT dst = new POINT { x = x, y = y };
                POINT src = new POINT { x = srcX, y = srcY };
                SIZE size = new SIZE { cx = width, cy = height };
                BLENDFUNCTION blend = new BLENDFUNCTION { BlendOp = AC_SRC_OVER, BlendFlags = 0, SourceConstantAlpha = (byte)alpha, AlphaFormat = AC_SRC_ALPHA };

                return 0 != UpdateLayeredWindow((HWND__*)handle.ToPointer(), screenDC, &dst, &size, memDC, &src, 0, &blend, ULW_ALPHA);
            }
            finally
            {
                if (hBitmap != IntPtr.Zero)
                {
                    SelectObject(memDC, oldBitmap);
                    DeleteObject(hBitmap);
                }
                DeleteDC(memDC);
                ReleaseDC((HWND__*)0, screenDC);
            }
        }
        /// <summary>
        /// Nothing is held, so both branches do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return; // 만일, 디스포즈 해지되었으면, 리턴한다... 일반화 패턴임다...
            }
        }
        public void Dispose() // IDisposable 구현해야됨다.. 강제성이 있습니다!
        {
            // Dispose() 호출
            Dispose(true);  // true는 사용자가 명시적/암시적으로 호출한 경우로 메소드 설명
            // 가비지 컬렉터의 실행 취소
            GC.SuppressFinalize(this);
        }
    }
}
