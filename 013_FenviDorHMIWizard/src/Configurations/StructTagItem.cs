using System;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// The columns of a struct-tag CSV file (drv_N.csv and drv_N_ui.csv), in the order StructTagCollection writes each
    /// row under the header it takes from this type: the tag's definition, the element index and the comment. The
    /// files are read back as DeviceStructTagItemData and DeviceStructTagArrayItemData by these names.
    /// </summary>
    public class StructTagItem
    {
        public Int32 Id { get; set; }

        public String Name { get; set; }

        public String DataType { get; set; }

        public Boolean IsArray { get; set; }

        public Int32 Start { get; set; }

        public Int32 End { get; set; }

        public Int32? Index { get; set; }

        public Int32 Maxvalue { get; set; }

        public Int32 Minvalue { get; set; }

        public Int32 StationNo { get; set; }

        public String Comments { get; set; }
    }
}
