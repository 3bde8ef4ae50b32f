using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    /// <summary>
    /// Reordering these members changes their numbers wherever a value is stored as an integer.
    /// </summary>
    [DataContract(Name = "ImportExportType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ImportExportTypeDto {

        [EnumMember(Value = "Cfg")]
        Cfg,

        [EnumMember(Value = "Csv")]
        Csv,

        [EnumMember(Value = "FL5")]
        FL5,

        [EnumMember(Value = "SIEMENS")]
        SIEMENS,

        [EnumMember(Value = "INOVANCE")]
        INOVANCE,

        [EnumMember(Value = "XML")]
        XML,
        [EnumMember(Value = "C2K")]
        C2K

    }

}
