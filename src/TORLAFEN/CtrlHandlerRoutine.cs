/*
 * Callback type that Win32.SetConsoleCtrlHandler registers for console control events.
 */
namespace TORLAFEN
{
    public delegate bool CtrlHandlerRoutine(CtrlTypes CtrlType);
}
