/*
 * OPC UA server settings: an enable flag, description, URL, name and port, and an optional user
 * name and password login.
 */
namespace FenviDor.Hmi.Configurations.OPCUA
{
    public interface IOPCUAConfigModel
    {
        bool UseOPCUA { get; }
        string Desciption { get; }
        string ServerUrl { get; }
        string ServerName { get; }
        int ServerPort { get; }
        bool UseUserAuthentication { get; }
        string Username { get; }
        string Password { get; }
    }
}
