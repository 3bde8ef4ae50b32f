/*
 * Holds email sending settings: server, port, account and password, an optional verification mode
 * of None, SSL or TLS, sender name and address, optional status output addresses, and receivers
 * split into groups with a current group number.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.Email
{
    public interface IEmailConfigModel
    {
        bool UseEmail { get; }
        string Server { get; }
        int Port { get; }
        string Account { get; }
        string Password { get; }
        bool UseServerVerification { get; }
        ServerVerificationType ServerVerificationType { get; }
        string Name { get; }
        string SenderMail { get; }
        bool IsOutput { get; }
        IWritableAddress SendStatus { get; }
        IWritableAddress ReturnStatus { get; }
        IEnumerable<IReceiverItemModel> ReceiverItems { get; }
        int CurrentReceiverGroup { get; }
    }
}
