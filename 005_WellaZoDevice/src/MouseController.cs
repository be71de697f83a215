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
