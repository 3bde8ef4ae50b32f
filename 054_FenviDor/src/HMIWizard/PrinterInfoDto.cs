/*
 * Data contract holding printer settings: a use flag, the printer type and numbers, serial
 * settings and USB settings, with Default supplying starting values. Every member has
 * EmitDefaultValue false, so false, zero, null and the zero enum value are left out of the XML and
 * read back as those defaults.
 */
using System;
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.HMIWizard
{
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "PrinterInfo")]
    public class PrinterInfoDto
    {
        [DataMember(EmitDefaultValue = false)]
        public Boolean IsUsePrint { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public PrinterTypeDto PrinterType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Int32 PrinterNo { get;set; }

        [DataMember(EmitDefaultValue = false)]
        public Int32 UsBPrinterNo {get;set;}

        #region serial
        [DataMember(EmitDefaultValue = false)]
        public String Tongxun {get;set;}

        [DataMember(EmitDefaultValue = false)]
        public Int32 Bote {get;set;}

        [DataMember(EmitDefaultValue = false)]
        public ParityTypeDto jiou { get;set;} 

        [DataMember(EmitDefaultValue = false)]
        public Int32 Data {get;set;}

        [DataMember(EmitDefaultValue = false)]
        public Int32 Stop {get;set;}

        [DataMember(EmitDefaultValue = false)]
        public String Parity { get; set; }
        #endregion

        #region USB
        /// <summary>
        /// Order = 1 places these members after the serial ones, which have no Order. Within each
        /// group, the data contract serializer writes the members sorted by name.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public String IsChar { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public String Driver { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public String WorkMode { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public Int32 Version { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public String Name { get; set; }
        #endregion 
        
        public PrinterInfoDto()
        {}
        
        [NotNull]
        public static PrinterInfoDto Default()
        {
            // The starting values are Data 8, Stop 1, Bote 9600, jiou None, UsBPrinterNo 2 and
            // PrinterNo 8. Default is not applied when data is read, so a member missing from the
            // XML stays at its type default rather than taking these values.
            return new PrinterInfoDto
                       {
                           Data = 8, Stop = 1, Bote = 9600, jiou = ParityTypeDto.None, UsBPrinterNo = 2, PrinterNo = 8
                       };
        }
    }
}
