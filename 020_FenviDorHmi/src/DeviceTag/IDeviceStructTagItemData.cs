/*
 * Describes one struct tag item; every member is read-only except Maxvalue and Minvalue, which
 * implementers must make settable.
 */
namespace FenviDor.Hmi.DeviceTag
{
    public interface IDeviceStructTagItemData
    {
        int Id { get; }
        string Name { get; }
        string DataType { get; }

        bool IsArray { get; }
        int Start { get; }
        int End { get; }
        int Maxvalue { get; set; }
        int Minvalue { get; set; }

        int StationNo { get; }
        string Comments { get; } 
    }
}
