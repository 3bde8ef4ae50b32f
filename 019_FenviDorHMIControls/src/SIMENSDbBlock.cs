/*
 * Plain data holder pairing a DB number with a file name.
 */
namespace FenviDor.HMI.Controls
{
    public class SIMENSDbBlock
    {
        public int DBNumber { get; set; }
        public string FileName { get; set; }
    }
}
