/*
 * Names three kinds of client for the event log: Web, Client and App.
 */
namespace FenviDor.Services.EventLog
{
    public enum EnumClientType
    {
        Web,
        Client,
        App
    }
}
