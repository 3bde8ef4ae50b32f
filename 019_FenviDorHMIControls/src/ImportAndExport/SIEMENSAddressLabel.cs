namespace FenviDor.HMI.Controls.ImportAndExport
{
    /// <summary>
    /// One symbol read for the Step7 import: a row of the general tag sheet (name, data type,
    /// logical address and comment), or a leaf of a data block (IsDbBlock, with its block number and
    /// the byte.bit address inside the block).
    /// </summary>
    public class SIEMENSAddressLabel
    {
        public string Name { get; set; }

        public string DataType { get; set; }

        public string LogicalAddress { get; set; }

        public string Comment { get; set; }

        public bool IsDbBlock { get; set; }

        public int DbNumber { get; set; }
    }
}
