namespace FenviDor.Models
{
    /// <summary>
    /// Message sent when CSV header columns change; Channels carries a value chosen by the sender.
    /// </summary>
    public class CSVHeaderMessage
    {
        public int Channels { get; set; }
    }
    public class CSVHeaderMessageMid
    {
        public int Channels { get; set; }
    }
}
