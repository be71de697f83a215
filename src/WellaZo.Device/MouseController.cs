using System;
using static WellaZo.Device.NativeMethods;

namespace WellaZo.Device
{
    /// <summary>
    /// Mouse Controller
    /// </summary>
    public class MouseController : IDisposable
    {
        /// <summary>
        /// Mouse Controller 생성자
        /// </summary>
        public MouseController() { }

        /// <summary>
        /// 왼쪽 버튼을 누르거나 뗀다
        /// </summary>
        public static void LeftButton(bool down)
        {
            mouse_event(down ? MOUSEEVENTF_LEFTDOWN : MOUSEEVENTF_LEFTUP, 0, 0, 0, UIntPtr.Zero);
        }
        /// <summary>
        /// 가운데 버튼을 누르거나 뗀다
        /// </summary>
        public static void MidButton(bool down)
        {
            mouse_event(down ? MOUSEEVENTF_MIDDLEDOWN : MOUSEEVENTF_MIDDLEUP, 0, 0, 0, UIntPtr.Zero);
        }
        /// <summary>
        /// 오른쪽 버튼을 누르거나 뗀다
        /// </summary>
        public static void RightButton(bool down)
        {
            mouse_event(down ? MOUSEEVENTF_RIGHTDOWN : MOUSEEVENTF_RIGHTUP, 0, 0, 0, UIntPtr.Zero);
        }

        /// <summary>
        /// Moves the pointer by dx, dy pixels
        /// </summary>
        public static void MoveCursor(int dx, int dy)
        {
            mouse_event(MOUSEEVENTF_MOVE, dx, dy, 0, UIntPtr.Zero);
        }

        /// <summary>
        /// Holds no resources, so this does nothing in either case; it is where a derived class
        /// releases what it adds.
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
