/*
 * Enumerations shared by the data update commands; none sets explicit values, so the members count
 * up from 0 in declaration order.
 */
namespace Autodesk.Electrical.Mechatronics
{
    public enum EMXCommandRunningMode
    {
        BySetting,
        ForceAsynchronous,
        ForceSynchronous,
    }

    public enum EMXDataUpdateCommandType
    {
        LOCALREFRESH,
        SHARESYNC,
    }

    public enum EMXCommandReturnStatus
    {
        Success,
        Fail,
        Cancel,
    }

    public enum EMXDataUpdateFailExceptionType
    {
        UpdateRuntimeMtStore,
        UpdateMtDocFragment,
    }

    public enum PerfMessageType
    {
        EMXBackgroundCancelPerf,
    }
}
