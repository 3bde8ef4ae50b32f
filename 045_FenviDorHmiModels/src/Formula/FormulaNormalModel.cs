/*
 * Holds the basic settings of a formula: its name, its length, its group count, three address
 * range ids, and several optional addresses, each paired with a flag. It also holds CSV enablement
 * and the GUI import and export settings. Load builds a model from a FormulaNormalInfoDto through
 * LoadCore, which upgrades older DTO versions as it reads. Save writes the model back into a
 * caller-supplied DTO and stamps it as version 3. The explicit interface members expose the same
 * address and import/export objects through IFormulaNormalModel without copying them.
 */
namespace FenviDor.Hmi.Models.Formula
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Formula;
    using FenviDor.Hmi.Models.Common;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Common.GuiExport;
    using FenviDor.Hmi.Models.Components.Common.GuiImport;
    using FenviDor.HMI.Formula;
    using FenviDor.Components.Common.GuiImport;
    using FenviDor.Components.Common.GuiExport;
    using FenviDor.Models.HMI;

    [Serializable]
    public class FormulaNormalModel : ModelBaseModel, IFormulaNormalModel
    {
        public string Name { get; set; }

        public int FormulaLength { get; set; }

        public int GroupCount { get; set; }

        public uint WordAddressRangeId { get; set; }

        public uint BitAddressRangeId { get; set; }

        public uint CurrentFormulaRegId { get; set; }

        public bool IsUseExternalAddress { get; set; }

        public AddressModel ExternalAddress { get; set; }

        public bool IsClearCurrentFormulaAddress { get; set; }

        public AddressModel CurrentFormulaAddress { get; set; }

        public bool IsClearAllFormulaAddress { get; set; }

        public AddressModel AllFormulaAddress { get; set; }

        public bool IsUseOperationAddress { get; set; }

        public AddressModel OperationAddress { get; set; }

        public bool IsUseStatusAddress { get; set; }

        public AddressModel StatusAddress { get; set; }

        public bool IsEnableCsv { get; set; }

        public GuiExportData GuiExport { get; set; }

        public GuiImportData GuiImport { get; set; }

        /// <summary>
        /// Explicit interface implementations. They return the concrete AddressModel, GuiExportData
        /// and GuiImportData instances typed as the interface types, so IFormulaNormalModel callers
        /// see the same objects this class holds.
        /// </summary>
        IWritableAddress IFormulaNormalModel.ExternalAddress
        {
            get { return this.ExternalAddress; }
        }

        IWritableAddress IFormulaNormalModel.CurrentFormulaAddress
        {
            get { return this.CurrentFormulaAddress; }
        }

        IWritableAddress IFormulaNormalModel.AllFormulaAddress
        {
            get { return this.AllFormulaAddress; }
        }

        IWritableAddress IFormulaNormalModel.OperationAddress
        {
            get { return this.OperationAddress; }
        }

        IWritableAddress IFormulaNormalModel.StatusAddress
        {
            get { return this.StatusAddress; }
        }

        FenviDor.Hmi.Components.Parts.Recipe.Query.IGuiExport IFormulaNormalModel.GuiExport
        {
            get { return this.GuiExport; }
        }

        FenviDor.Hmi.Components.Parts.Recipe.Query.IGuiImport IFormulaNormalModel.GuiImport
        {
            get { return this.GuiImport; }
        }

        /// <summary>
        /// Factory for a model read from a DTO. A null DTO throws ArgumentNullException, and
        /// LoadCore then fills every field of the new instance.
        /// </summary>
        [NotNull]
        public static FormulaNormalModel Load(FormulaNormalInfoDto formulaNormalInfoDto)
        {
            if (formulaNormalInfoDto == null) { throw new ArgumentNullException("formulaNormalInfoDto"); }

            var loaded = new FormulaNormalModel();
            loaded.LoadCore(formulaNormalInfoDto);
            return loaded;
        }

        /// <summary>
        /// LoadCore alters the DTO it is given as well as reading it. Old-version defaults, cleared
        /// ranges and a default status address are written back into the caller's object.
        /// </summary>
        private void LoadCore(FormulaNormalInfoDto formulaNormalInfoDto)
        {
            // DTOs before version 3 have no operation address. This branch disables the operation
            // address and gives the DTO a default bit address, so the unconditional load of
            // OperationAddress further down has a value to read.
            if (formulaNormalInfoDto.Version < 3)
            {
                formulaNormalInfoDto.IsUseOperationAddress = false;
                formulaNormalInfoDto.OperationAddress = AddressInfoDto.GetBitAddress();
            }

            this.Name = formulaNormalInfoDto.Name;
            this.FormulaLength = formulaNormalInfoDto.FormulaLength;
            this.WordAddressRangeId = formulaNormalInfoDto.WordAddressRangeId;
            this.BitAddressRangeId = formulaNormalInfoDto.BitAddressRangeId;
            this.CurrentFormulaRegId = formulaNormalInfoDto.CurrentFormulaRegId;

            this.IsUseExternalAddress = formulaNormalInfoDto.IsUseExternalAddress;
            // When the DTO has no external address, ExternalAddress is left null. The current and
            // all-formula addresses follow the same pattern, and Save then skips writing them.
            if (formulaNormalInfoDto.ExternalAddress != null) { this.ExternalAddress = AddressModel.Load(formulaNormalInfoDto.ExternalAddress); }

            this.IsClearCurrentFormulaAddress = formulaNormalInfoDto.IsClearCurrentFormulaAddress;
            if (formulaNormalInfoDto.CurrentFormulaAddress != null) { this.CurrentFormulaAddress = AddressModel.Load(formulaNormalInfoDto.CurrentFormulaAddress); }

            this.IsClearAllFormulaAddress = formulaNormalInfoDto.IsClearAllFormulaAddress;
            if (formulaNormalInfoDto.AllFormulaAddress != null) { this.AllFormulaAddress = AddressModel.Load(formulaNormalInfoDto.AllFormulaAddress); }


            // Version 0 DTOs predate group counts and are treated as one group. For example, a
            // Version 0 DTO with GroupCount 5 still yields GroupCount 1.
            this.GroupCount = formulaNormalInfoDto.Version < 1 ? 1 : formulaNormalInfoDto.GroupCount;

            // For DTOs before version 2, the range and register objects are cleared on the DTO
            // itself. Only their ids, copied above, are carried into the model.
            if (formulaNormalInfoDto.Version < 2)
            {
                formulaNormalInfoDto.WordAddressRange = null;
                formulaNormalInfoDto.BitAddressRange = null;
                formulaNormalInfoDto.CurrentFormulaReg = null;
            }

            this.IsUseOperationAddress = formulaNormalInfoDto.IsUseOperationAddress;
            this.OperationAddress = AddressModel.Load(formulaNormalInfoDto.OperationAddress);

            this.IsUseStatusAddress = formulaNormalInfoDto.IsUseStatusAddress;
            // A missing status address is replaced on the DTO with a default bit address before
            // loading, so StatusAddress is never left null after a load.
            if (formulaNormalInfoDto.StatusAddress == null) { formulaNormalInfoDto.StatusAddress = AddressInfoDto.GetBitAddress(); }
            this.StatusAddress = AddressModel.Load(formulaNormalInfoDto.StatusAddress);

            this.IsEnableCsv = formulaNormalInfoDto.IsEnableCsv;

            // Missing GUI import or export settings are replaced with data built from empty DTOs,
            // so both properties are non-null after a load.
            if (formulaNormalInfoDto.GuiImport != null)
            {
                this.GuiImport = new GuiImportData(formulaNormalInfoDto.GuiImport);
            }
            else
            {
                this.GuiImport = new GuiImportData(new GuiImportDto());
            }

            if (formulaNormalInfoDto.GuiExport != null)
            {
                this.GuiExport = new GuiExportData(formulaNormalInfoDto.GuiExport);
            }
            else
            {
                this.GuiExport = new GuiExportData(new GuiExportDto());
            }
        }

        /// <summary>
        /// Save writes into an existing DTO rather than returning a new one. A null DTO throws
        /// ArgumentNullException.
        /// </summary>
        public void Save(FormulaNormalInfoDto formulaNormalInfoDto)
        {
            if (formulaNormalInfoDto == null) { throw new ArgumentNullException("formulaNormalInfoDto"); }

            // Save always writes version 3. A DTO written here is not run through the
            // older-version upgrades in LoadCore when it is loaded again.
            formulaNormalInfoDto.Version = 3;

            formulaNormalInfoDto.Name = this.Name;
            formulaNormalInfoDto.FormulaLength = this.FormulaLength;
            formulaNormalInfoDto.WordAddressRangeId = this.WordAddressRangeId;
            formulaNormalInfoDto.BitAddressRangeId = this.BitAddressRangeId;
            formulaNormalInfoDto.CurrentFormulaRegId = this.CurrentFormulaRegId;

            formulaNormalInfoDto.IsUseExternalAddress = this.IsUseExternalAddress;
            if (this.ExternalAddress != null)
            {
                // The address is saved into the DTO's existing AddressInfoDto, and one is created
                // only when the DTO has none. A model address that is null leaves the DTO's
                // address untouched.
                if (formulaNormalInfoDto.ExternalAddress == null) { formulaNormalInfoDto.ExternalAddress = new AddressInfoDto(); }
                this.ExternalAddress.Save(formulaNormalInfoDto.ExternalAddress);
            }

            formulaNormalInfoDto.IsClearCurrentFormulaAddress = this.IsClearCurrentFormulaAddress;
            if (this.CurrentFormulaAddress != null)
            {
                if (formulaNormalInfoDto.CurrentFormulaAddress == null) { formulaNormalInfoDto.CurrentFormulaAddress = new AddressInfoDto(); }
                this.CurrentFormulaAddress.Save(formulaNormalInfoDto.CurrentFormulaAddress);
            }

            formulaNormalInfoDto.IsClearAllFormulaAddress = this.IsClearAllFormulaAddress;
            if (this.AllFormulaAddress != null)
            {
                if (formulaNormalInfoDto.AllFormulaAddress == null) { formulaNormalInfoDto.AllFormulaAddress = new AddressInfoDto(); }
                this.AllFormulaAddress.Save(formulaNormalInfoDto.AllFormulaAddress);
            }


            formulaNormalInfoDto.GroupCount = this.GroupCount;

            formulaNormalInfoDto.IsUseOperationAddress = this.IsUseOperationAddress;
            if (this.OperationAddress != null)
            {
                if (formulaNormalInfoDto.OperationAddress == null) { formulaNormalInfoDto.OperationAddress = new AddressInfoDto(); }
                this.OperationAddress.Save(formulaNormalInfoDto.OperationAddress);
            }
            formulaNormalInfoDto.IsEnableCsv = this.IsEnableCsv;

            formulaNormalInfoDto.IsUseStatusAddress = this.IsUseStatusAddress;
            if (this.StatusAddress != null)
            {
                if (formulaNormalInfoDto.StatusAddress == null) { formulaNormalInfoDto.StatusAddress = new AddressInfoDto(); }
                this.StatusAddress.Save(formulaNormalInfoDto.StatusAddress);
            }
            formulaNormalInfoDto.IsEnableCsv = this.IsEnableCsv;
            // Unlike the addresses, the GUI export and import settings replace the DTO's objects
            // with freshly produced ones from SaveTo.
            if (this.GuiExport != null)
            {
                formulaNormalInfoDto.GuiExport = this.GuiExport.SaveTo();
            }
            if (this.GuiImport != null)
            {
                formulaNormalInfoDto.GuiImport = this.GuiImport.SaveTo();
            }
        }
    }
}
