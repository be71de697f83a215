using System;

namespace WellaZo.Device
{
    /// <summary>
    /// Sound Controller
    /// </summary>
    public class SoundController : IDisposable
    {
        /// <summary>
        /// SoundController 생성자
        /// </summary>
        public SoundController() { }
        /// <summary>
        /// Nothing is held, so both branches do nothing; a derived class overrides this to release
        /// its own resources.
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
