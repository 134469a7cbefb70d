/*
 * Console control event codes; the numbering skips 3 and 4, matching the Windows values.
 */
namespace TORLAFEN
{
    public enum CtrlTypes : int
    {
        CTRL_C_EVENT = 0,
        CTRL_BREAK_EVENT = 1,
        CTRL_CLOSE_EVENT = 2,
        CTRL_LOGOFF_EVENT = 5,
        CTRL_SHUTDOWN_EVENT = 6,
    }
}
