/*
 * One email receiver, with its group number and whether it is used.
 */
namespace FenviDor.Hmi.Configurations.Email
{
    public interface IReceiverItemModel
    {
        int GroupSerialId { get; }
        bool IsUse { get; }
        string ReceiverMail { get; }
    }
}
