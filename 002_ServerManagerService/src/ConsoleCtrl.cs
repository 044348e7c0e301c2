/*
 * Routes console control signals such as Ctrl+C through the Win32 SetConsoleCtrlHandler hook to
 * subscribers of ControlEvent.
 */
using System.Runtime.InteropServices;

namespace ServerManager.Service
{
    public class ConsoleCtrl
    {
        [DllImport("Kernel32")]
        private static extern bool SetConsoleCtrlHandler(ControlEventHandler e, bool add);

        public delegate void ControlEventHandler(ConsoleEvent consoleEvent);
        public event ControlEventHandler ControlEvent;

        /// <summary>
        /// Holding the delegate in a field keeps it from being garbage collected while native code
        /// still calls it.
        /// </summary>
        private ControlEventHandler eventHandler = null;

        public enum ConsoleEvent
        {
            CtrlC = 0,
            CtrlBreak = 1,
            CtrlClose = 2,
            CtrlLogoff = 5,
            CtrlShutdown = 6
        }

        public ConsoleCtrl()
        {
            this.eventHandler = new ControlEventHandler(Handler);
            SetConsoleCtrlHandler(eventHandler, true);
        }

        private void Handler(ConsoleEvent consoleEvent)
        {
            // With no subscribers the signal is dropped and nothing is called.
            this.ControlEvent?.Invoke(consoleEvent);
        }
    }
}
