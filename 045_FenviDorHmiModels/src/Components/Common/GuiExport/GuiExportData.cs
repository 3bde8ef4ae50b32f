/*
 * Holds the GUI export settings as a CSLA business object and converts them to and from
 * GuiExportDto. UseExport gates most of the content, while UseRegSubDir, UseProgress,
 * UseCustomFileName and LocationType decide which address children are loaded and saved. The DTO
 * constructor and SaveTo test matching conditions, so a field skipped on load is also skipped on
 * save. SubDir, UseRegSubDir, SaveMethod, the password fields and DisplayExportName are kept
 * whether or not export is on. The object also serves as IGuiExport, handing its AddressData
 * children out as INewAddress, and it registers all five of them as new-address references.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.GuiExport;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using FenviDor.Hmi.Components.Parts.Recipe.Query;

namespace FenviDor.Hmi.Models.Components.Common.GuiExport
{
    /// <summary>
    /// GUIエクスポート格納データ。
    /// </summary>
    [Serializable]
    public partial class GuiExportData : ReversableBusinessBase<GuiExportData>, Hmi.Components.Parts.Recipe.Query.IGuiExport
    {
        /// <summary>
        /// GUI EXPORT - エクスポートを許可するか否かのプロパティ識別子。
        /// </summary>
        public static readonly PropertyInfo<bool> UseExportProperty = RegisterProperty<bool>(c => c.UseExport);

        /// <summary>
        /// GUI EXPORT - エクスポートを許可するか否かプロパティ。
        /// </summary>
        public bool UseExport
        {
            // Gates the trigger, LocationType, SaveTargetType, UseProgress, UseCustomFileName and
            // every address child on both load and save.
            get { return GetProperty(UseExportProperty); }
            set { SetProperty(UseExportProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - トリガーアドレスプロパティ識別子。
        /// </summary>
        public static readonly PropertyInfo<AddressData> TriggerAddressProperty = RegisterProperty<AddressData>(c => c.TriggerAddress, RelationshipTypes.Child);

        /// <summary>
        /// GUI EXPORT - トリガーアドレスプロパティ
        /// </summary>
        public AddressData TriggerAddress
        {
            // Assigned by the DTO constructor only when the DTO has UseExport set, and read by
            // SaveTo only when UseExport is true; changing one of these conditions without the
            // other breaks the round trip.
            get { return GetProperty(TriggerAddressProperty); }
            set { SetProperty(TriggerAddressProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - 場所格納タイププロパティ識別子。
        /// </summary>
        public static readonly PropertyInfo<Hmi.Components.Parts.CSVExportLocationType> LocationTypeProperty = RegisterProperty<Hmi.Components.Parts.CSVExportLocationType>(c => c.LocationType);

        /// <summary>
        /// GUI EXPORT - 場所格納タイププロパティ。
        /// </summary>
        public Hmi.Components.Parts.CSVExportLocationType LocationType
        {
            // Only RegisterLocation brings PositionAddress into use, in the constructor, in SaveTo
            // and in the export address provider alike.
            get { return GetProperty(LocationTypeProperty); }
            set { SetProperty(LocationTypeProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT -保存先プロパティ識別子。
        /// </summary>
        public static readonly PropertyInfo<Hmi.Components.Parts.CSVSaveTargetType> SaveTargetTypeProperty = RegisterProperty<Hmi.Components.Parts.CSVSaveTargetType>(c => c.SaveTargetType);

        /// <summary>
        /// GUI EXPORT - 保存先格納プロパティ。
        /// </summary>
        public Hmi.Components.Parts.CSVSaveTargetType SaveTargetType
        {
            // Loaded and saved only while export is on; otherwise it keeps its default.
            get { return GetProperty(SaveTargetTypeProperty); }
            set { SetProperty(SaveTargetTypeProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - 排出位置格納アドレス。
        /// </summary>
        public static readonly PropertyInfo<AddressData> PositionAddressProperty = RegisterProperty<AddressData>(c => c.PositionAddress, RelationshipTypes.Child);

        /// <summary>
        /// GUI EXPORT - 排出位置格納アドレス。
        /// </summary>
        public AddressData PositionAddress
        {
            // Loaded when the DTO's LocationType is RegisterLocation and saved when this object's
            // LocationType is, so both sides must keep that value in step.
            get { return GetProperty(PositionAddressProperty); }
            set { SetProperty(PositionAddressProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - サブディレクトリの利用を許可するか否か
        /// </summary>
        public static readonly PropertyInfo<bool> UseRegSubDirProperty = RegisterProperty<bool>(c => c.UseRegSubDir);

        /// <summary>
        /// GUI EXPORT - サブディレクトリの利用を許可するか否か
        /// </summary>
        public bool UseRegSubDir
        {
            // Copied and saved even with export off, but SubDirAddress is only touched when this
            // flag and UseExport are both true.
            get { return GetProperty(UseRegSubDirProperty); }
            set { SetProperty(UseRegSubDirProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - サブディレクトリ名。UsregSubDirがFalseの場合は対象外
        /// </summary>
        public static readonly PropertyInfo<string> SubDirProperty = RegisterProperty<string>(c => c.SubDir);

        /// <summary>
        /// GUI EXPORT - サブディレクトリ名。UsregSubDirがFalseの場合は対象外
        /// </summary>
        public string SubDir
        {
            // Saved as is, whatever UseRegSubDir and UseExport hold.
            get { return GetProperty(SubDirProperty); }
            set { SetProperty(SubDirProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - サブディレクトリ名を格納したアドレス
        /// </summary>
        public static readonly PropertyInfo<AddressData> SubDirAddressProperty = RegisterProperty<AddressData>(c => c.SubDirAddress, RelationshipTypes.Child);

        /// <summary>
        /// GUI EXPORT - サブディレクトリ名を格納したアドレス
        /// </summary>
        public AddressData SubDirAddress
        {
            get { return GetProperty(SubDirAddressProperty); }
            set { SetProperty(SubDirAddressProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - 進捗状況の読み込みを許可するか否か
        /// </summary>
        public static readonly PropertyInfo<bool> UseProgressProperty = RegisterProperty<bool>(c => c.UseProgress);

        /// <summary>
        /// GUI EXPORT - 進捗状況の読み込みを許可するか否か
        /// </summary>
        public bool UseProgress
        {
            // Read from the DTO only when UseExport is set, so with export off it keeps its
            // default false and the progress address is skipped.
            get { return GetProperty(UseProgressProperty); }
            set { SetProperty(UseProgressProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - 進捗状況格納アドレスデータプロパティ識別子
        /// </summary>
        public static readonly PropertyInfo<AddressData> ProgressAddressProperty = RegisterProperty<AddressData>(c => c.ProgressAddress, RelationshipTypes.Child);

        /// <summary>
        /// GUI EXPORT - 進捗状況格納アドレスデータプロパティ
        /// </summary>
        public AddressData ProgressAddress
        {
            get { return GetProperty(ProgressAddressProperty); }
            set { SetProperty(ProgressAddressProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - 保存方法プロパティ識別子。
        /// </summary>
        public static readonly PropertyInfo<Hmi.Components.Parts.HistoryDataSaveMethod> SaveMethodProperty = RegisterProperty<Hmi.Components.Parts.HistoryDataSaveMethod>(c => c.SaveMethod);

        /// <summary>
        /// GUI EXPORT - 保存方法プロパティ。
        /// </summary>
        public Hmi.Components.Parts.HistoryDataSaveMethod SaveMethod
        {
            get { return GetProperty(SaveMethodProperty); }
            set { SetProperty(SaveMethodProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - ファイル名指定の使用許可/不許可
        /// </summary>
        public static readonly PropertyInfo<bool> UseCustomFileNameProperty = RegisterProperty<bool>(c => c.UseCustomFileName);
        
        /// <summary>
        /// GUI EXPORT - ファイル名指定の使用許可/不許可
        /// </summary>
        public bool UseCustomFileName
        {
            // Read and saved only while export is on; the constructor tests this property after
            // assigning it, which is the same as testing the DTO flag.
            get { return GetProperty(UseCustomFileNameProperty); }
            set { SetProperty(UseCustomFileNameProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - ファイル名を格納するアドレス
        /// </summary>
        public static readonly PropertyInfo<AddressData> CustomFileNameAddressProperty = RegisterProperty<AddressData>(c => c.CustomFileNameAddress, RelationshipTypes.Child);

        /// <summary>
        /// GUI EXPORT - ファイル名を格納するアドレス
        /// </summary>
        public AddressData CustomFileNameAddress
        {
            get { return GetProperty(CustomFileNameAddressProperty); }
            set { SetProperty(CustomFileNameAddressProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - パスワードを使うか否か
        /// </summary>
        public static readonly PropertyInfo<bool> UsePasswordProperty = RegisterProperty<bool>(c => c.UsePassword);

        /// <summary>
        /// GUI EXPORT - パスワードを使うか否か
        /// </summary>
        public bool UsePassword
        {
            // A DTO below version 1 always loads with this false, whatever it held.
            get { return GetProperty(UsePasswordProperty); }
            set { SetProperty(UsePasswordProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - パスワード
        /// </summary>
        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);

        /// <summary>
        /// GUI EXPORT - パスワード
        /// </summary>
        public string Password
        {
            // A DTO below version 1 loads with an empty string here; the value is saved whatever
            // UseExport holds.
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        /// <summary>
        /// GUI EXPORT - エクスポートボタンの表示状態設定。
        /// </summary>
        public static readonly PropertyInfo<string> DisplayExportNameProperty = RegisterProperty<string>(c => c.DisplayExportName);

        /// <summary>
        /// GUI EXPORT - エクスポートボタンの表示状態設定。
        /// </summary>
        public string DisplayExportName
        {
            // After the DTO constructor this is never null or empty, since a missing value becomes
            // "Visible".
            get { return GetProperty(DisplayExportNameProperty); }
            set { SetProperty(DisplayExportNameProperty, value); }
        }

        #region IGuiExport Members

        Hmi.Address.INewAddress Hmi.Components.Parts.Recipe.Query.IGuiExport.TriggerAddress
        {
            // These explicit IGuiExport members return the same AddressData children typed as
            // INewAddress, which is how the export address provider reads them.
            get { return TriggerAddress; }
        }

        Hmi.Address.INewAddress Hmi.Components.Parts.Recipe.Query.IGuiExport.PositionAddress
        {
            get { return PositionAddress; }
        }

        Hmi.Address.INewAddress Hmi.Components.Parts.Recipe.Query.IGuiExport.SubDirAddress
        {
            get { return SubDirAddress; }
        }

        Hmi.Address.INewAddress Hmi.Components.Parts.Recipe.Query.IGuiExport.ProgressAddress
        {
            get { return ProgressAddress; }
        }

        Hmi.Address.INewAddress Hmi.Components.Parts.Recipe.Query.IGuiExport.CustomFileNameAddress
        {
            get { return CustomFileNameAddress; }
        }

        #endregion
    }

    public partial class GuiExportData
    {
        /// <summary>
        /// デフォルトのコンストラクタ。
        /// </summary>
        public GuiExportData() {}

        /// <summary>
        /// DTOからデータの復元を行うコンストラクタ。
        /// </summary>
        /// <param name="dto"></param>
        public GuiExportData([NotNull] GuiExportDto dto)
        {
            // Null is rejected before anything else, including the fix-ups below that write to the
            // DTO itself.
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // バージョン0から1への変換。
            if (dto.Version < 1)
            {
                // These writes change the caller's DTO, not only this object. Example: a version 0
                // DTO with UsePassword true and a password loads with UsePassword false and an
                // empty Password.
                dto.UsePassword = false;
                dto.Password = string.Empty;
            }

            // BypassPropertyChecks lets the setters assign without the checks a normal set runs,
            // such as business rules.
            using (BypassPropertyChecks)
            {
                    UseExport = dto.UseExport;
                    SubDir = dto.SubDir;
                    // SaveMethod is mapped from its DTO enum on every load, not only when export
                    // is on.
                    SaveMethod = Hmi.Components.Parts.HistoryDataSaveMethodExtension.FromDto(dto.SaveMethod);
                    UseRegSubDir = dto.UseRegSubDir;
                    UsePassword = dto.UsePassword;
                    Password = dto.Password;
                    // With UseExport false in the DTO, every address child stays unassigned and
                    // the remaining export fields keep their defaults.
                    if (dto.UseExport)
                    {
                        TriggerAddress = new AddressData(dto.TriggerAddress);
                        LocationType = Hmi.Components.Parts.CSVExportLocationTypeExtension.FromDto(dto.LocationType);
                        SaveTargetType = Hmi.Components.Parts.CSVSaveTargetTypeExtension.FromDto(dto.SaveTargetType);
                        UseCustomFileName = dto.UseCustomFileName;
                        // The position address is read only for the RegisterLocation location type, as in
                        // SaveTo.
                        if (dto.LocationType == FenviDor.Components.Parts.CSVExportLocationTypeDto.RegisterLocation)
                        {
                            PositionAddress = new AddressData(dto.PositionAddress);
                        }

                        if (dto.UseRegSubDir)
                        {
                            // Tests the DTO flag already copied into UseRegSubDir above, so the
                            // object's flag and its sub-directory address agree.
                            SubDirAddress = new AddressData(dto.SubDirAddress);
                        }

                        UseProgress = dto.UseProgress;
                        if (dto.UseProgress)
                        {
                            ProgressAddress = new AddressData(dto.ProgressAddress);
                        }

                        // The file-name address is read only with UseCustomFileName, as the build
                        // compiles it.
                        if (UseCustomFileName)
                        {
                            CustomFileNameAddress = new AddressData(dto.CustomFileNameAddress);
                        }
                    }

                    if (String.IsNullOrEmpty(dto.DisplayExportName))
                    {
                        // The default is also written back into the caller's DTO before it is
                        // copied.
                        dto.DisplayExportName = "Visible";
                    }
                    DisplayExportName = dto.DisplayExportName;
            }
        }

        /// <summary>
        /// データをDTOに変換して保存する。
        /// </summary>
        /// <returns></returns>
        public GuiExportDto SaveTo()
        {
            // Fields set here are saved in every case; the rest are saved only when UseExport is
            // true, and otherwise the DTO keeps its own defaults.
            var dto = new GuiExportDto
                      {
                          UseExport = UseExport,
                          SubDir = SubDir,
                          UseRegSubDir = UseRegSubDir,
                          SaveMethod = SaveMethod.ToDto(),
                          UsePassword = UsePassword,
                          Password = Password,
                          DisplayExportName = this.DisplayExportName
                      };

            if (UseExport)
            {
                // Requires the trigger, and every address the flags below select, to be assigned
                // while UseExport is true; a load from a DTO with export off assigns none of them.
                dto.TriggerAddress = TriggerAddress.SaveTo();
                dto.LocationType = LocationType.ToDto();
                dto.SaveTargetType = SaveTargetType.ToDto();
                dto.UseCustomFileName = this.UseCustomFileName;
                if (LocationType == FenviDor.Hmi.Components.Parts.CSVExportLocationType.RegisterLocation)
                {
                    dto.PositionAddress = PositionAddress.SaveTo();
                }

                if (UseRegSubDir)
                {
                    dto.SubDirAddress = SubDirAddress.SaveTo();
                }

                // Saved only in this branch, matching the load, which leaves UseProgress false
                // when export is off.
                dto.UseProgress = UseProgress;
                if (UseProgress)
                {
                    dto.ProgressAddress = ProgressAddress.SaveTo();
                }

                // This uses the same condition as the constructor.
                if (UseCustomFileName)
                {
                    dto.CustomFileNameAddress = CustomFileNameAddress.SaveTo();
                }
            }

            // The version is always written as 1. Example: a version 0 DTO loaded and saved again
            // comes back as version 1 with UsePassword false and an empty password.
            dto.Version = 1;

            return dto;
        }

        /// <summary>
        /// All five addresses are registered as NewAddress references whatever the flags say, after
        /// the base relations are added.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(TriggerAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(PositionAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(SubDirAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(ProgressAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(CustomFileNameAddressProperty, ReferenceTypes.NewAddress));
        }
    }
}
