/*
 * Holds the GUI import settings as a CSLA business object, converts them to and from GuiImportDto,
 * and hands its address children out through IGuiImport as INewAddress. UseImport gates everything
 * else: the DTO constructor and SaveTo copy the trigger address, the path address and UseProgress
 * only while it is true. They copy the progress address only when UseProgress is also true. The
 * three address properties are registered as new-address references whatever the flags.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.GuiImport;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.Components.Common.GuiImport
{
    /// <summary>
    /// GUI IMPORT -データ本体（トリガーアドレス）を格納した新アドレスデータ
    /// </summary>
    [Serializable]
    public partial class GuiImportData : ReversableBusinessBase<GuiImportData>, Hmi.Components.Parts.Recipe.Query.IGuiImport
    {
        /// <summary>
        /// GUI IMPORT - インポートを許可するか否か
        /// </summary>
        public static readonly PropertyInfo<bool> UseImportProperty = RegisterProperty<bool>(c => c.UseImport);

        /// <summary>
        /// GUI IMPORT - インポートを許可するか否か
        /// </summary>
        public bool UseImport
        {
            // When false, the location manager resolves nothing, and load and save skip every
            // other field.
            get { return GetProperty(UseImportProperty); }
            set { SetProperty(UseImportProperty, value); }
        }

        /// <summary>
        /// GUI IMPORT - トリガーアドレスプロパティ。
        /// </summary>
        public static readonly PropertyInfo<AddressData> TriggerAddressProperty = RegisterProperty<AddressData>(c => c.TriggerAddress, RelationshipTypes.Child);

        /// <summary>
        /// GUI IMPORT - トリガーアドレスプロパティ。
        /// </summary>
        public AddressData TriggerAddress
        {
            // Assigned on load only when the DTO has UseImport set, and read by SaveTo only when
            // UseImport is true, so the two conditions must stay matched.
            get { return GetProperty(TriggerAddressProperty); }
            set { SetProperty(TriggerAddressProperty, value); }
        }

        /// <summary>
        /// インポートパスアドレスプロパティ。
        /// </summary>
        public static readonly PropertyInfo<AddressData> PathAddressProperty = RegisterProperty<AddressData>(c => c.PathAddress, RelationshipTypes.Child);

        /// <summary>
        /// インポートパスアドレスプロパティ。
        /// </summary>
        public AddressData PathAddress
        {
            // Has no flag of its own: with import on it is always loaded, saved and resolvable,
            // like the trigger.
            get { return GetProperty(PathAddressProperty); }
            set { SetProperty(PathAddressProperty, value); }
        }

        /// <summary>
        /// GUI IMPORT - 進捗状況の読み込みを許可するか否か
        /// </summary>
        public static readonly PropertyInfo<bool> UseProgressProperty = RegisterProperty<bool>(c => c.UseProgress);

        /// <summary>
        /// GUI IMPORT - 進捗状況の読み込みを許可するか否か
        /// </summary>
        public bool UseProgress
        {
            // Only read from the DTO when UseImport is set, so with import off it keeps its
            // default false.
            get { return GetProperty(UseProgressProperty); }
            set { SetProperty(UseProgressProperty, value); }
        }

        /// <summary>
        /// GUI IMPORT - 進捗状況格納アドレスデータプロパティ。
        /// </summary>
        public static readonly PropertyInfo<AddressData> ProgressAddressProperty = RegisterProperty<AddressData>(c => c.ProgressAddress, RelationshipTypes.Child);

        /// <summary>
        /// GUI IMPORT - 進捗状況格納アドレスデータプロパティ。
        /// </summary>
        public AddressData ProgressAddress
        {
            // Used only when UseImport and UseProgress are both true, by the constructor, by
            // SaveTo and by the location manager alike.
            get { return GetProperty(ProgressAddressProperty); }
            set { SetProperty(ProgressAddressProperty, value); }
        }

        #region IGuiImport Members

        Hmi.Address.INewAddress Hmi.Components.Parts.Recipe.Query.IGuiImport.TriggerAddress
        {
            // These explicit IGuiImport members return the same AddressData children typed as
            // INewAddress, which is how GuiImportLocationManager reads them.
            get { return TriggerAddress; }
        }

        Hmi.Address.INewAddress Hmi.Components.Parts.Recipe.Query.IGuiImport.PathAddress
        {
            get { return PathAddress; }
        }

        Hmi.Address.INewAddress Hmi.Components.Parts.Recipe.Query.IGuiImport.ProgressAddress
        {
            get { return ProgressAddress; }
        }

        #endregion
    }

    public partial class GuiImportData
    {
        /// <summary>
        /// デフォルトのコンストラクタ。
        /// </summary>
        public GuiImportData() {}

        /// <summary>
        /// DTOからデータの復元を行うコンストラクタ。
        /// </summary>
        /// <param name="dto"></param>
        public GuiImportData([NotNull] GuiImportDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // BypassPropertyChecks lets the setters assign without the checks a normal set runs.
            using (BypassPropertyChecks)
            {
                    UseImport = dto.UseImport;
                    // With UseImport false in the DTO only the flag is copied, and every address
                    // stays unassigned.
                    if (dto.UseImport)
                    {
                        TriggerAddress = new AddressData(dto.TriggerAddress);
                        PathAddress = new AddressData(dto.PathAddress);
                        UseProgress = dto.UseProgress;
                        if (dto.UseProgress)
                        {
                            ProgressAddress = new AddressData(dto.ProgressAddress);
                        }
                    }
            }
        }

        /// <summary>
        /// データをDTOに変換して保存する。
        /// </summary>
        /// <returns></returns>
        public GuiImportDto SaveTo()
        {
            // UseImport is the one field saved in every case; with import off the other DTO fields
            // keep their defaults.
            var dto = new GuiImportDto {UseImport = UseImport};

            if (UseImport)
            {
                // Requires TriggerAddress and PathAddress, and ProgressAddress when UseProgress is
                // on, to be assigned while UseImport is true; a load with import off assigns none
                // of them.
                dto.TriggerAddress = TriggerAddress.SaveTo();
                dto.PathAddress = PathAddress.SaveTo();
                dto.UseProgress = UseProgress;
                if (UseProgress)
                {
                    dto.ProgressAddress = ProgressAddress.SaveTo();
                }
            }

            return dto;
        }

        /// <summary>
        /// All three addresses are registered as NewAddress references without regard to UseImport
        /// or UseProgress, after the base relations are added.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(TriggerAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(PathAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(ProgressAddressProperty, ReferenceTypes.NewAddress));
        }
    }
}
