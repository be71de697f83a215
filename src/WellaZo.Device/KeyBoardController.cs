using System;
using static WellaZo.Device.NativeMethods;

namespace WellaZo.Device
{
    /// <summary>
    /// KeyBoardController
    /// </summary>
    public class KeyBoardController : IDisposable
    {
        /// <summary>
        /// KeyBoardController 생성자
        /// </summary>
        public KeyBoardController() { }
        /// <summary>
        /// 키 상태를 확인한다
        /// </summary>
        /// <param name="key">USHORT key</param> 키
        /// <param name="toggle">bool toggle</param> 토글 상태
        /// <returns>bool</returns>
        public static bool GetVirtualKeyState(ushort key, ref bool toggle)
        {
            // The cast to ushort makes the shift below yield 0 or 1. On the signed short, a held
            // key would shift to -1.
            ushort bits  = (ushort)GetKeyState(key);
            // A set low bit means the key is toggled on, so 0x8001 reads as held and toggled.
            toggle = (bits & 0x0001) == 1;   // toggle 값 true or false
            return (bits >> 15) == 1; // 키 상태 리턴 (눌림 상태 true or false)
        }
        /// <summary>
        /// 가상 키를 누르거나 뗀다
        /// </summary>
        /// <param name="key">USHORT key</param> 가상 키
        /// <param name="down">bool down</param> true 누름, false 뗌
        public static void SendVirtualKey(ushort key, bool down)
        {
            keybd_event((byte)key, 0, down ? 0 : KEYEVENTF_KEYUP, UIntPtr.Zero);
        }
        /// <summary>
        /// 가상 키를 현재 키보드 상태의 유니코드 문자로 바꾼다
        /// </summary>
        /// <param name="vk">BYTE vk</param> 가상 키
        /// <param name="c">char c</param> 문자
        /// <param name="isDead">bool isDead</param> 데드 키 여부
        /// <returns>bool</returns> 문자가 있으면 true
        public static unsafe bool ConvertVirtualKeyToUnicode(byte vk, out char c, out bool isDead)
        {
            c = '\0';
            isDead = false;
            byte* state = stackalloc byte[256];
            char* buffer = stackalloc char[4];
            if (0 == GetKeyboardState(state))
            {
                return false;
            }
            // A dead key gives -1 and its own character; no character gives 0.
            int count = ToUnicode(vk, 0, state, buffer, 4, 0);
            if (count == 0)
            {
                return false;
            }
            isDead = (count < 0);
            c = buffer[0];
            return true;
        }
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
