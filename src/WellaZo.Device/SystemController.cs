using System;
using static WellaZo.Device.NativeMethods;

namespace WellaZo.Device
{
    /// <summary>
    /// System Controller
    /// </summary>
    public partial class SystemController : IDisposable
    {
        /// <summary>
        /// SystemController 생성자
        /// </summary>
        public SystemController() { }

        /// <summary>
        /// 프레젠테이션 모드 시작
        /// </summary>
        /// <returns>bool 值 - 성공여부</returns>
        public static bool StartPresentationMode()
        {
            // ES_CONTINUOUS keeps these flags until the next call from this thread, so
            // EndPresentationMode must run on the same thread. A zero result means failure.
            return SetThreadExecutionState(ES_DISPLAY_REQUIRED | ES_SYSTEM_REQUIRED | ES_CONTINUOUS) != 0;
        }
        /// <summary>
        /// 프레젠테이션 모드 종료
        /// </summary>
        /// <returns>bool 值 - 성공여부</returns>
        public static bool EndPresentationMode()
        {
            // ES_CONTINUOUS alone clears the display and system flags set by
            // StartPresentationMode.
            return SetThreadExecutionState(ES_CONTINUOUS) != 0;
        }
        /// <summary>
        /// 모니터 전원 끄기
        /// </summary>
        public static bool MonitorOff()
        {
            // FindWindowW with two nulls picks the first top-level window as the receiver.
            // SendMessageW waits for it to handle the command, and its result is not examined.
            SendMessageW(FindWindowW(null, null), WM_SYSCOMMAND, SC_MONITORPOWER, MONITOR_OFF);
            return true;
        }
        /// <summary>
        /// 모니터 전원 켜기
        /// </summary>
        public static bool MonitorOn()
        {
            SendMessageW(FindWindowW(null, null), WM_SYSCOMMAND, SC_MONITORPOWER, MONITOR_ON);
            return true;
        }
        /// <summary>
        /// 모니터 대기모드 전환
        /// </summary>
        public static bool MonitorStandby()
        {
            SendMessageW(FindWindowW(null, null), WM_SYSCOMMAND, SC_MONITORPOWER, MONITOR_STANDBY);
            return true;
        }
        /// <summary>
        /// 컴퓨터 종료하기
        /// </summary>
        public static bool ComputerShutDown()
        {
            // EWX_FORCE closes applications without asking them, so unsaved work in them is lost.
            return ExitWindow(EWX_SHUTDOWN | EWX_FORCE);
        }
        /// <summary>
        /// 컴퓨터 재부팅하기
        /// </summary>
        public static bool ComputerReboot()
        {
            return ExitWindow(EWX_REBOOT | EWX_FORCE);
        }
        /// <summary>
        /// 컴퓨터 로그오프하기
        /// </summary>
        public static bool ComputerLogOff()
        {
            return ExitWindow(EWX_LOGOFF | EWX_FORCE);
        }
        /// <summary>
        /// 윈도우 종료 요청
        /// </summary>
        private static bool ExitWindow(uint flags)
        {
            return ExitWindowsEx(flags, 0) != 0;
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
