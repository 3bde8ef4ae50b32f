/*
 * Plain holder pairing a channel id with its address text.
 */
namespace FenviDor.Models.HMI
{
    public class SampleChannelInfo
    {
        public int ChannelId { get; set; }

        public string Address { get; set; }

        public SampleChannelInfo()
        {
        }
    }
}
