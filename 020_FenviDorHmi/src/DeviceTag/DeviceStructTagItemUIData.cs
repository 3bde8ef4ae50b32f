namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// A struct tag as the tag library shows it. Ids above 65535 carry a sub id in their upper
    /// part: UIId is the lower part and SubId the upper.
    /// </summary>
    public class DeviceStructTagItemUIData : IDeviceStructTagItemData
    {
        public int Id { get; set; }
        public int UIId { get; set; }
        public int SubId { get; set; }
        public string Name { get; set; }
        public string DataType { get; set; }
        public bool IsArray { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
        public int Maxvalue { get; set; }
        public int Minvalue { get; set; }
        public int StationNo { get; set; }
        public string Comments { get; set; }
    }
}
