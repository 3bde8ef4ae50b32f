/*
 * Names four log kinds, one combining performance and user-operation logging.
 */
namespace FenviDor.Spy.Common.Util
{
    public enum LogType
    {
        PerfLog,
        UserOperationLog,
        SQLTraceLog,
        PerfAndUserOperationLog
    }
}
