/*
 * Holds the editable settings of a G-code editor part and converts them to and from
 * GCodeEditorNormalInfoDto. The constructor copies every DTO value in and loads each of the five
 * register addresses into an AddressModel. SaveTo writes the same values into a new DTO, so a load
 * followed by a save carries the target PLC, the Use flags, the window ids and the addresses.
 * IGCodeEditorNormalModel sees the addresses as IWritableAddress through explicit interface
 * members, while other code uses the public AddressModel properties behind them.
 */
using System;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    /// <summary>
    /// Each register address is paired with a Use flag. This part's address provider and location
    /// manager test that flag before touching the address, and the checker reaches the addresses
    /// through the provider.
    /// </summary>
    public class GCodeEditorNormalModel : ReversableBusinessBase<GCodeEditorNormalModel>, IGCodeEditorNormalModel
    {
        #region Properties (11)

        /// <summary>
        /// 目标PLCId
        /// </summary>
        public Guid TargetPLCId { get; set; }

        /// <summary>
        /// Plc路径
        /// </summary>
        public string TargetPlcPath { get; set; }


        /// <summary>
        /// 是否启用AGE路径寄存器
        /// </summary>
        public bool UseAgePathRegister { get; set; }

        /// <summary>
        /// PLC路径寄存器地址
        /// </summary>
        IWritableAddress IGCodeEditorNormalModel.PathRegisterAddress
        {
            // Returns the same AddressModel instance as the public property, so changes made
            // through either view are shared, and a null set on the public property reads as null
            // here.
            get { return this.PathRegisterAddress; }
        }

        /// <summary>
        /// The public setter accepts null, which SaveTo tolerates by skipping the address. The
        /// constructor assigns a new AddressModel when the DTO holds none.
        /// </summary>
        public AddressModel PathRegisterAddress { get; set; }
        ///// <summary>
        ///// 是否允许访问未锁定的轴
        ///// </summary>
        public bool UseAllowinput { get; set; }

        /// <summary>
        /// 是否启用文件操作指定
        /// </summary>
        public bool UseFileOperation { get; set; }

        /// <summary>
        ///文件操作地址
        /// </summary>
        IWritableAddress IGCodeEditorNormalModel.FileOperationAddress
        {
            get { return this.FileOperationAddress; }
        }

        public AddressModel FileOperationAddress { get; set; }

        /// <summary>
        /// The window ids are copied to and from the DTO unchanged; Guid.Empty passes through like
        /// any other value.
        /// </summary>
        public Guid OpenWindowsID { get; set; }

        public Guid SaveWindowsID { get; set; }

        public Guid TipsSaveWindowsID { get; set; }

        /// <summary>
        /// 是否启用文件下载的Button控件打开/保存文件操作指定字符串
        /// </summary>
        public bool UseFileDownloadRegister
        { get; set; }

        /// <summary>
        ///物理器件ID及支持格式检查
        /// </summary>
        IWritableAddress IGCodeEditorNormalModel.FileDownloadAddress
        {
            get { return this.FileDownloadAddress; }
        }

        public AddressModel FileDownloadAddress { get; set; }

        /// <summary>
        /// 是否启用G代码名称的控件
        /// </summary>
        public bool UseTextNameRegister
        { get; set; }

        /// <summary>
        /// G代码名称
        /// </summary>
        IWritableAddress IGCodeEditorNormalModel.TextNameAddress
        {
            get { return this.TextNameAddress; }
        }

        public AddressModel TextNameAddress { get; set; }

        /// <summary>
        /// 是否启用行、列的控件
        /// </summary>
        public bool UseRowColumnRegister
        { get; set; }

        /// <summary>
        ///行、列
        /// </summary>
        IWritableAddress IGCodeEditorNormalModel.RowColumnAddress
        {
            get { return this.RowColumnAddress; }
        }

        public AddressModel RowColumnAddress { get; set; }

        #endregion Properties

        #region Constructors (2)

        public GCodeEditorNormalModel(GCodeEditorNormalInfoDto gCodeEditorNormalInfoDto)
        {
            // The DTO must not be null: its members are read without a check, so a null argument
            // throws NullReferenceException on the first read.
            using (this.BypassPropertyChecks)
            {
                TargetPLCId = gCodeEditorNormalInfoDto.TargetPLCId;
                TargetPlcPath = gCodeEditorNormalInfoDto.TargetPlcPath;

                // Each address is loaded whatever its Use flag says, so a switched-off register
                // keeps its address and still has it when switched back on. A null DTO address
                // becomes an empty AddressModel. For example, a DTO with only FileOperationAddress
                // set gives four new AddressModel instances and one loaded one.
                UseAgePathRegister = gCodeEditorNormalInfoDto.UseAgePathRegister;
                if (gCodeEditorNormalInfoDto.PathRegisterAddress == null)
                {
                    PathRegisterAddress = new AddressModel();
                }
                else
                {
                    PathRegisterAddress = AddressModel.Load(gCodeEditorNormalInfoDto.PathRegisterAddress);
                }

                UseFileOperation = gCodeEditorNormalInfoDto.UseFileOperation;
                if (gCodeEditorNormalInfoDto.FileOperationAddress == null)
                {
                    FileOperationAddress = new AddressModel();
                }
                else
                {
                    FileOperationAddress = AddressModel.Load(gCodeEditorNormalInfoDto.FileOperationAddress);
                }

                UseAllowinput = gCodeEditorNormalInfoDto.UseAllowinput;

                OpenWindowsID = gCodeEditorNormalInfoDto.OpenWindowsID;
                SaveWindowsID = gCodeEditorNormalInfoDto.SaveWindowsID;
                TipsSaveWindowsID = gCodeEditorNormalInfoDto.TipsSaveWindowsID;

                UseFileDownloadRegister = gCodeEditorNormalInfoDto.UseFileDownloadRegister;
                if (gCodeEditorNormalInfoDto.FileDownloadAddress == null)
                {
                    FileDownloadAddress = new AddressModel();
                }
                else
                {
                    FileDownloadAddress = AddressModel.Load(gCodeEditorNormalInfoDto.FileDownloadAddress);
                }

                UseTextNameRegister = gCodeEditorNormalInfoDto.UseTextNameRegister;
                if (gCodeEditorNormalInfoDto.TextNameAddress == null)
                {
                    TextNameAddress = new AddressModel();
                }
                else
                {
                    TextNameAddress = AddressModel.Load(gCodeEditorNormalInfoDto.TextNameAddress);
                }

                UseRowColumnRegister = gCodeEditorNormalInfoDto.UseRowColumnRegister;
                if (gCodeEditorNormalInfoDto.RowColumnAddress == null)
                {
                    RowColumnAddress = new AddressModel();
                }
                else
                {
                    RowColumnAddress = AddressModel.Load(gCodeEditorNormalInfoDto.RowColumnAddress);
                }
            }
        }

        #endregion Constructors
        #region Methods (1)

        // Public Methods (1)

        public GCodeEditorNormalInfoDto SaveTo()
        {
            // A new DTO is built on each call instead of updating the one passed to the
            // constructor.
            var gCodeEditorNormalDto = new GCodeEditorNormalInfoDto();

            gCodeEditorNormalDto.TargetPLCId = TargetPLCId;
            gCodeEditorNormalDto.TargetPlcPath = TargetPlcPath;//BAH路径
            gCodeEditorNormalDto.UseAgePathRegister = UseAgePathRegister;
            // A null address is skipped, so that DTO field keeps whatever the new DTO holds. For a
            // non-null address, an AddressInfoDto is created if the field is empty, and the model
            // saves into it. Reloading a DTO whose field is null gives an empty AddressModel.
            if (PathRegisterAddress != null)
            {
                if (gCodeEditorNormalDto.PathRegisterAddress == null) { gCodeEditorNormalDto.PathRegisterAddress = new AddressInfoDto(); }
                this.PathRegisterAddress.Save(gCodeEditorNormalDto.PathRegisterAddress);
            }
            gCodeEditorNormalDto.UseFileOperation = UseFileOperation;
            if (FileOperationAddress != null)
            {
                if (gCodeEditorNormalDto.FileOperationAddress == null) { gCodeEditorNormalDto.FileOperationAddress = new AddressInfoDto(); }
                this.FileOperationAddress.Save(gCodeEditorNormalDto.FileOperationAddress);
            }
            // UseAllowinput and the window ids have no address to save and are copied straight
            // across, as in the constructor.
            gCodeEditorNormalDto.UseAllowinput = UseAllowinput;

            gCodeEditorNormalDto.OpenWindowsID = OpenWindowsID;
            gCodeEditorNormalDto.SaveWindowsID = SaveWindowsID;
            gCodeEditorNormalDto.TipsSaveWindowsID = TipsSaveWindowsID;

            gCodeEditorNormalDto.UseFileDownloadRegister = UseFileDownloadRegister;
            if (FileDownloadAddress != null)
            {
                if (gCodeEditorNormalDto.FileDownloadAddress == null) { gCodeEditorNormalDto.FileDownloadAddress = new AddressInfoDto(); }
                this.FileDownloadAddress.Save(gCodeEditorNormalDto.FileDownloadAddress);
            }
            gCodeEditorNormalDto.UseTextNameRegister = UseTextNameRegister;
            if (TextNameAddress != null)
            {
                if (gCodeEditorNormalDto.TextNameAddress == null) { gCodeEditorNormalDto.TextNameAddress = new AddressInfoDto(); }
                this.TextNameAddress.Save(gCodeEditorNormalDto.TextNameAddress);
            }
            gCodeEditorNormalDto.UseRowColumnRegister = UseRowColumnRegister;
            if (RowColumnAddress != null)
            {
                if (gCodeEditorNormalDto.RowColumnAddress == null) { gCodeEditorNormalDto.RowColumnAddress = new AddressInfoDto(); }
                this.RowColumnAddress.Save(gCodeEditorNormalDto.RowColumnAddress);
            }
            // The Use flags are written even when the matching address is null, so flags and
            // addresses round-trip independently.
            return gCodeEditorNormalDto;
        }

        #endregion Methods
    }
}
