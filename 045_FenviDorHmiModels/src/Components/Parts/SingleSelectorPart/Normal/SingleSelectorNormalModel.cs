/*
 * Holds the basic settings of a single selector part and copies them to and from
 * SingleSelectorNormalInfoDto. These cover tab order, state attribute, scroll bar and touch
 * options, data source, date display, recipe values and five addresses. Load upgrades older DTOs
 * in place before reading them, and Save writes version 2, so loading a saved DTO skips both
 * upgrade steps. Enum-like values go through FromDto on load and ToDto on save. Addresses are held
 * as AddressModel, and the interface exposes them as IWritableAddress.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Csla;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Newtonsoft.Json;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.SingleSelectorPart;
using DateSeparator = FenviDor.Hmi.Components.Parts.HelpToolsPart.DateSeparator;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal
{
    [Serializable]
    public class SingleSelectorNormalModel : ModelBaseModel, ISingleSelectorNormalModel
    {
        #region プロパティ

        public bool TabOrderIsEnabled { get; set; }
        public int TabOrder { get; set; }
        public StateAttribType StateAttribType { get; set; }
        public bool IsUseScrollBar { get; set; }
        public int ScrollBarWidth { get; set; }
        public bool IsUseTouchGesture { get; set; }

        public DataSourceRootType DataSourceRootType { get; set; }
        public bool IsReadAndWriteAddressDifferent { get; set; }
        public bool IsWriteControlEnable { get; set; }

        /// <summary>
        /// Null until LoadCore finds an address in the DTO; Save skips this address while it is
        /// null.
        /// </summary>
        public AddressModel ReadAddress { get; set; }

        /// <summary>
        /// These explicit interface members return the same AddressModel objects typed as
        /// IWritableAddress, so readers through ISingleSelectorNormalModel see these properties.
        /// </summary>
        IWritableAddress ISingleSelectorNormalModel.ReadAddress { get { return ReadAddress; } }

        public AddressModel WriteAddress { get; set; }

        IWritableAddress ISingleSelectorNormalModel.WriteAddress { get { return WriteAddress; } }

        public AddressModel AuthorizedReadWriteAddress { get; set; }

        IWritableAddress ISingleSelectorNormalModel.AuthorizedReadWriteAddress { get { return AuthorizedReadWriteAddress; } }

        public AddressModel WriteControlAddress { get; set; }

        IWritableAddress ISingleSelectorNormalModel.WriteControlAddress { get { return WriteControlAddress; } }

        /// <summary>
        /// Nullable, but the upgrade in LoadCore sets Guid.Empty rather than null for DTOs below
        /// version 2.
        /// </summary>
        public Guid? SampleId { get; set; }

        public DateFormat DateFormat { get; set; }

        public DateSeparator DateSeparator { get; set; }

        public Guid RecipeId { get; set; }

        public string UnionKey { get; set; }

        public bool IsEnterAddress { get; set; }

        public bool DisplayFourDigitYear { get; set; }

        public AddressModel DataSourceAddress { get; set; }

        IWritableAddress ISingleSelectorNormalModel.DataSourceAddress { get { return DataSourceAddress; } }

        #endregion

        #region Load&Save

        /// <summary>
        /// Rejects a null DTO; the model starts with default values and is then filled by LoadCore.
        /// </summary>
        [NotNull]
        public static SingleSelectorNormalModel Load([NotNull] SingleSelectorNormalInfoDto singleSelectorNormalInfoDto)
        {
            if (singleSelectorNormalInfoDto == null)
                throw new ArgumentNullException("singleSelectorNormalInfoDto");

            var model = new SingleSelectorNormalModel();
            model.LoadCore(singleSelectorNormalInfoDto);
            return model;
        }

        private void LoadCore(SingleSelectorNormalInfoDto singleSelectorNormalInfoDto)
        {

            // For DTOs below version 1, a new word address with UseAddressReferenceIsVisible
            // turned off overwrites whatever the field held, so the address load below always
            // finds one.
            if (singleSelectorNormalInfoDto.Version < 1)
            {
                singleSelectorNormalInfoDto.AuthorizedReadWriteAddress = AddressInfoDto.GetWordAddress();
                singleSelectorNormalInfoDto.AuthorizedReadWriteAddress.UseAddressReferenceIsVisible = false;
            }

            // The checks build on each other. A version 0 DTO gets both the address and SampleId
            // set to Guid.Empty, a version 1 DTO gets only the SampleId step, and a version 2 DTO
            // gets neither. Both steps change the caller's DTO, and they must run before the
            // copying below so the model receives the upgraded values.
            if (singleSelectorNormalInfoDto.Version < 2)
            {
                singleSelectorNormalInfoDto.SampleId = Guid.Empty;
            }

            

            // Scalar settings are copied directly; StateAttribType and DataSourceRootType go
            // through FromDto, matching the ToDto calls in Save.
            TabOrderIsEnabled = singleSelectorNormalInfoDto.TabOrderIsEnabled;
            TabOrder = singleSelectorNormalInfoDto.TabOrder;
            StateAttribType = singleSelectorNormalInfoDto.StateAttribType.FromDto();
            IsUseScrollBar = singleSelectorNormalInfoDto.IsUseScrollBar;
            ScrollBarWidth = singleSelectorNormalInfoDto.ScrollBarWidth;
            IsUseTouchGesture = singleSelectorNormalInfoDto.IsUseTouchGesture;
            DataSourceRootType = singleSelectorNormalInfoDto.DataSourceRootType.FromDto();
            IsReadAndWriteAddressDifferent = singleSelectorNormalInfoDto.IsReadAndWriteAddressDifferent;
            IsWriteControlEnable = singleSelectorNormalInfoDto.IsWriteControlEnable;

            // An address missing from the DTO leaves the property null; no default is created
            // apart from the upgraded authorized address above.
            if (singleSelectorNormalInfoDto.ReadAddress != null)
            {
                ReadAddress = AddressModel.Load(singleSelectorNormalInfoDto.ReadAddress);
            }

            if (singleSelectorNormalInfoDto.WriteAddress != null)
            {
                WriteAddress = AddressModel.Load(singleSelectorNormalInfoDto.WriteAddress);
            }

            if (singleSelectorNormalInfoDto.AuthorizedReadWriteAddress != null)
            {
                AuthorizedReadWriteAddress = AddressModel.Load(singleSelectorNormalInfoDto.AuthorizedReadWriteAddress);
            }

            if (singleSelectorNormalInfoDto.WriteControlAddress != null)
            {
                WriteControlAddress = AddressModel.Load(singleSelectorNormalInfoDto.WriteControlAddress);
            }

            SampleId = singleSelectorNormalInfoDto.SampleId;
            DateFormat = singleSelectorNormalInfoDto.DateFormat.FromDto();
            DateSeparator = singleSelectorNormalInfoDto.DateSeparator.FromDto();
            DisplayFourDigitYear = singleSelectorNormalInfoDto.DisplayFourDigitYear;
            RecipeId = singleSelectorNormalInfoDto.RecipeId;
            UnionKey = singleSelectorNormalInfoDto.UnionKey;

            // DataSourceAddress follows the same rule as the other addresses: only a non-null DTO
            // value replaces the null default.
            if (singleSelectorNormalInfoDto.DataSourceAddress != null)
            {
                DataSourceAddress = AddressModel.Load(singleSelectorNormalInfoDto.DataSourceAddress);
            }
            IsEnterAddress = singleSelectorNormalInfoDto.IsEnterAddress;
        }

        /// <summary>
        /// Writes every field into the DTO the caller supplies; a null DTO throws before anything
        /// is written.
        /// </summary>
        public void Save(SingleSelectorNormalInfoDto singleSelectorNormalInfoDto)
        {
            if (singleSelectorNormalInfoDto == null)
                throw new ArgumentNullException("singleSelectorNormalInfoDto");

            singleSelectorNormalInfoDto.TabOrderIsEnabled = TabOrderIsEnabled;
            singleSelectorNormalInfoDto.TabOrder = TabOrder;
            singleSelectorNormalInfoDto.StateAttribType = StateAttribType.ToDto();
            singleSelectorNormalInfoDto.IsUseScrollBar = IsUseScrollBar;
            singleSelectorNormalInfoDto.ScrollBarWidth = ScrollBarWidth;
            singleSelectorNormalInfoDto.IsUseTouchGesture = IsUseTouchGesture;
            singleSelectorNormalInfoDto.DataSourceRootType = DataSourceRootType.ToDto();
            singleSelectorNormalInfoDto.IsReadAndWriteAddressDifferent = IsReadAndWriteAddressDifferent;
            singleSelectorNormalInfoDto.IsWriteControlEnable  = IsWriteControlEnable ;

            // A missing DTO address object is created first so AddressModel.Save has a target. A
            // null model address leaves the DTO's existing address untouched rather than clearing
            // it, so an address already in the DTO survives Save.
            if (ReadAddress != null)
            {
                if (singleSelectorNormalInfoDto.ReadAddress == null) singleSelectorNormalInfoDto.ReadAddress = new AddressInfoDto();
                ReadAddress.Save(singleSelectorNormalInfoDto.ReadAddress);
            }

            if (WriteAddress != null)
            {
                if (singleSelectorNormalInfoDto.WriteAddress == null) singleSelectorNormalInfoDto.WriteAddress = new AddressInfoDto();
                WriteAddress.Save(singleSelectorNormalInfoDto.WriteAddress);
            }

            if (AuthorizedReadWriteAddress != null)
            {
                if (singleSelectorNormalInfoDto.AuthorizedReadWriteAddress == null) singleSelectorNormalInfoDto.AuthorizedReadWriteAddress = new AddressInfoDto();
                AuthorizedReadWriteAddress.Save(singleSelectorNormalInfoDto.AuthorizedReadWriteAddress);
            }

            if (WriteControlAddress != null)
            {
                if (singleSelectorNormalInfoDto.WriteControlAddress == null) singleSelectorNormalInfoDto.WriteControlAddress = new AddressInfoDto();
                WriteControlAddress.Save(singleSelectorNormalInfoDto.WriteControlAddress);
            }

            singleSelectorNormalInfoDto.SampleId = SampleId;
            singleSelectorNormalInfoDto.DateFormat = DateFormat.ToDto();
            singleSelectorNormalInfoDto.DateSeparator = DateSeparator.ToDto();
            singleSelectorNormalInfoDto.DisplayFourDigitYear = DisplayFourDigitYear;
            // Version 2 marks the DTO as already upgraded, so LoadCore skips both upgrade steps
            // for it. Where this assignment sits among the other writes does not matter.
            singleSelectorNormalInfoDto.Version = 2;
            singleSelectorNormalInfoDto.RecipeId = RecipeId;
            singleSelectorNormalInfoDto.UnionKey = UnionKey;

            // Same null rule as the four addresses above: nothing is written while the model
            // address is null.
            if (DataSourceAddress != null)
            {
                if (singleSelectorNormalInfoDto.DataSourceAddress == null) singleSelectorNormalInfoDto.DataSourceAddress = new AddressInfoDto();
                DataSourceAddress.Save(singleSelectorNormalInfoDto.DataSourceAddress);
            }
            singleSelectorNormalInfoDto.IsEnterAddress = IsEnterAddress;
        }

        #endregion
    }
}
