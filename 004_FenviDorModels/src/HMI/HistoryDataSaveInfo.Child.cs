/*
 * Holds the editable settings for saving history data as a CSLA child object: where the data goes,
 * size and item limits, cache and delete behaviour, two optional device registers (a near-full
 * warning and remote clearing), and nested database and file-manager settings. An object comes
 * from CreateAsChild, which fills in defaults, or from FetchAsChild, which upgrades an older DTO
 * according to its Version and then copies it in. Save writes every value back into a DTO and
 * stamps it Version 6. The validation rules, IsPropertyEffective and the reference relations all
 * test each register the same way: it matters only when its own flag is set and Target is not
 * UnSave. A ChildChanged handler re-runs the register rules whenever a nested child object
 * changes.
 */
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components.Parts.CustomFileManager;
using FenviDor.Components.Parts.DbOperation;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Components.Parts.DbOperation;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace FenviDor.Models.HMI
{
    [Serializable]
    public class HistoryDataSaveInfo : XmlModelBase<HistoryDataSaveInfo>, IHistoryDataSaveModel
    {
        #region Property Definations

        /// <summary>
        /// Where history data is saved. Child_Create defaults this to UnSave, which switches off
        /// both register checks, so a change to it has to re-run those rules (see
        /// AddBusinessRules).
        /// </summary>
        public static readonly PropertyInfo<HistoryDataSaveTarget> TargetProperty = RegisterProperty<HistoryDataSaveTarget>(c => c.Target);
        public HistoryDataSaveTarget Target
        {
            get
            {
                return GetProperty(TargetProperty);
            }
            set
            {
                SetProperty(TargetProperty, value);
            }
        }

        public static readonly PropertyInfo<string> SubDirectoryNameProperty = RegisterProperty<string>(c => c.SubDirectoryName);
        public string SubDirectoryName
        {
            get
            {
                return GetProperty(SubDirectoryNameProperty);
            }
            set
            {
                SetProperty(SubDirectoryNameProperty, value);
            }
        }

        public static readonly PropertyInfo<uint> MaxLimitProperty = RegisterProperty<uint>(c => c.MaxLimit);
        public uint MaxLimit
        {
            get
            {
                return GetProperty(MaxLimitProperty);
            }
            set
            {
                SetProperty(MaxLimitProperty, value);
            }
        }

        /// <summary>
        /// When true and Target is not UnSave, WarningRegister must have a non-empty Abbreviation
        /// or the object is invalid.
        /// </summary>
        public static readonly PropertyInfo<bool> IsLeavingsLimitProperty = RegisterProperty<bool>(c => c.IsLeavingsLimit);
        public bool IsLeavingsLimit
        {
            get
            {
                return GetProperty(IsLeavingsLimitProperty);
            }
            set
            {
                SetProperty(IsLeavingsLimitProperty, value);
            }
        }

        /// <summary>
        /// Child_Create sets this to 128 * 1024 = 131072; a fetched object takes the DTO value as
        /// it is.
        /// </summary>
        public static readonly PropertyInfo<uint> LeavingsLimitProperty = RegisterProperty<uint>(c => c.LeavingsLimit);
        public uint LeavingsLimit
        {
            get
            {
                return GetProperty(LeavingsLimitProperty);
            }
            set
            {
                SetProperty(LeavingsLimitProperty, value);
            }
        }

        public static readonly PropertyInfo<HistoryDataCacheAction> CacheActionProperty = RegisterProperty<HistoryDataCacheAction>(c => c.CacheAction);
        public HistoryDataCacheAction CacheAction
        {
            get
            {
                return GetProperty(CacheActionProperty);
            }
            set
            {
                SetProperty(CacheActionProperty, value);
            }
        }

        /// <summary>
        /// Register address used for the near-full warning. Child_Create and Child_Fetch both set
        /// it to an AddressInfo, so the rule lambdas read its Abbreviation without a null check.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WarningRegisterProperty = RegisterProperty<AddressInfo>(c => c.WarningRegister);
        public AddressInfo WarningRegister
        {
            get
            {
                return GetProperty(WarningRegisterProperty);
            }
            set
            {
                SetProperty(WarningRegisterProperty, value);
            }
        }

        /// <summary>
        /// Enables CleanRegister in the same way that IsLeavingsLimit enables WarningRegister.
        /// </summary>
        public static readonly PropertyInfo<bool> IsCleanRegisterProperty = RegisterProperty<bool>(c => c.IsCleanRegister);
        public bool IsCleanRegister
        {
            get
            {
                return GetProperty(IsCleanRegisterProperty);
            }
            set
            {
                SetProperty(IsCleanRegisterProperty, value);
            }
        }

        public static readonly PropertyInfo<AddressInfo> CleanRegisterProperty = RegisterProperty<AddressInfo>(c => c.CleanRegister);
        public AddressInfo CleanRegister
        {
            get
            {
                return GetProperty(CleanRegisterProperty);
            }
            set
            {
                SetProperty(CleanRegisterProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> IsAutoSuspendProperty = RegisterProperty<bool>(c => c.IsAutoSuspend);
        public bool IsAutoSuspend
        {
            get
            {
                return GetProperty(IsAutoSuspendProperty);
            }
            set
            {
                SetProperty(IsAutoSuspendProperty, value);
            }
        }

        /// <summary>
        /// Child_Create defaults this to 1000.
        /// </summary>
        public static readonly PropertyInfo<int> MaxMemoryProperty = RegisterProperty<int>(c => c.MaxMemory);
        public int MaxMemory
        {
            get
            {
                return GetProperty(MaxMemoryProperty);
            }
            set
            {
                SetProperty(MaxMemoryProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> IsSaveAsCsvProperty = RegisterProperty<bool>(c => c.IsSaveAsCsv);
        public bool IsSaveAsCsv
        {
            get
            {
                return GetProperty(IsSaveAsCsvProperty);
            }
            set
            {
                SetProperty(IsSaveAsCsvProperty, value);
            }
        }

        /// <summary>
        /// Child_Create defaults this to Days. A DTO older than Version 2 is instead upgraded to
        /// Items with MaxItems 1000, so new and migrated objects start with different limit types.
        /// </summary>
        public static readonly PropertyInfo<HistoryDataSaveLimitType> HistoryDataSaveLimitTypeProperty = RegisterProperty<HistoryDataSaveLimitType>(c => c.HistoryDataSaveLimitType);
        public HistoryDataSaveLimitType HistoryDataSaveLimitType
        {
            get
            {
                return GetProperty(HistoryDataSaveLimitTypeProperty);
            }
            set
            {
                SetProperty(HistoryDataSaveLimitTypeProperty, value);
            }
        }

        public static readonly PropertyInfo<int> MaxItemsProperty = RegisterProperty<int>(c => c.MaxItems);
        public int MaxItems
        {
            get
            {
                return GetProperty(MaxItemsProperty);
            }
            set
            {
                SetProperty(MaxItemsProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> IsAutoDeleteProperty = RegisterProperty<bool>(c => c.IsAutoDelete);
        public bool IsAutoDelete
        {
            get
            {
                return GetProperty(IsAutoDeleteProperty);
            }
            set
            {
                SetProperty(IsAutoDeleteProperty, value);
            }
        }

        /// <summary>
        /// Registered with the Child relationship so CSLA treats it as part of this object's state.
        /// On create it wraps an empty DbOperationDto.
        /// </summary>
        public static readonly PropertyInfo<DbOperationData> DbOperationDataProperty = RegisterProperty<DbOperationData>(d => d.DbOperationData, relationship: RelationshipTypes.Child);
        public DbOperationData DbOperationData
        {
            get
            {
                return GetProperty(DbOperationDataProperty);
            }
            set
            {
                SetProperty(DbOperationDataProperty, value);
            }
        }

        /// <summary>
        /// The field is named DeleteMethodProperty but is registered from the DeleteType lambda, so
        /// its Name is DeleteType; the name test in OnPropertyChanged relies on this.
        /// </summary>
        public static readonly PropertyInfo<GroupDeleteType> DeleteMethodProperty = RegisterProperty<GroupDeleteType>(c => c.DeleteType);
        public GroupDeleteType DeleteType
        {
            get
            {
                return GetProperty(DeleteMethodProperty);
            }
            set
            {
                SetProperty(DeleteMethodProperty, value);
            }
        }

        public static readonly PropertyInfo<FileManagerData> FileManagerDataProperty = RegisterProperty<FileManagerData>(d => d.FileManagerData, relationship: RelationshipTypes.Child);
        public FileManagerData FileManagerData
        {
            get
            {
                return GetProperty(FileManagerDataProperty);
            }
            set
            {
                SetProperty(FileManagerDataProperty, value);
            }
        }

        /// <summary>
        /// Child_Fetch has no version upgrade step for this value; it is copied straight from the
        /// DTO.
        /// </summary>
        public static readonly PropertyInfo<bool> SaveEventCountProperty = RegisterProperty<bool>(d => d.SaveEventCount);
        public bool SaveEventCount
        {
            get { return GetProperty(SaveEventCountProperty); }
            set { SetProperty(SaveEventCountProperty, value); }
        }

        #endregion

        #region Implementation of IHistoryDataSaveModel

        /// <summary>
        /// These explicit members expose the concrete child objects through the narrower types that
        /// IHistoryDataSaveModel declares.
        /// </summary>
        IWritableAddress IHistoryDataSaveModel.WarningRegister
        {
            get { return WarningRegister; }
        }

        IWritableAddress IHistoryDataSaveModel.CleanRegister
        {
            get { return CleanRegister; }
        }

        IDbOperation IHistoryDataSaveModel.DbOperationData
        {
            get { return DbOperationData; }
        }
        IFileManager IHistoryDataSaveModel.FileManagerData
        {
            get { return FileManagerData; }
        }

        #endregion

        /// <summary>
        /// Private so that callers go through CreateAsChild or FetchAsChild.
        /// </summary>
        private HistoryDataSaveInfo() { }

        public static HistoryDataSaveInfo CreateAsChild()
        {
            return DataPortal.CreateChild<HistoryDataSaveInfo>();
        }

        /// <summary>
        /// The defaults are set inside BypassPropertyChecks. base.Child_Create runs after the
        /// block, so the business rules are checked once against the finished defaults.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                SubDirectoryName = "EVENT";
                LeavingsLimit = 128 * 1024;
                WarningRegister = AddressInfo.CreateAsChild();
                CleanRegister = AddressInfo.CreateAsChild();
                Target = HistoryDataSaveTarget.UnSave;
                MaxMemory = 1000;
                // Attaching the ChildChanged handler here covers newly created objects; fetched
                // objects get it through OnFetched.
                BindEvents();
                HistoryDataSaveLimitType = HistoryDataSaveLimitType.Days;
                DbOperationData = new DbOperationData(new DbOperationDto());
                FileManagerData = new FileManagerData(new FileManagerDto());
            }
            base.Child_Create();
        }

        private void BindEvents()
        {
            ChildChanged += HistoryDataSaveInfo_ChildChanged;
        }

        /// <summary>
        /// Child_Fetch calls this as its last step, which attaches the ChildChanged handler to
        /// fetched objects.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            BindEvents();
        }

        /// <summary>
        /// Runs CheckMaxItems when the changed property is Target or DeleteType, matched by
        /// registered property name.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TargetProperty.Name || propertyName == DeleteMethodProperty.Name)
            {
                CheckMaxItems();
            }
        }

        /// <summary>
        /// Editing a field inside WarningRegister or CleanRegister changes the child, not the
        /// parent property, so without this handler the register rules would not run and a stale
        /// empty-Abbreviation error could remain or be missed.
        /// </summary>
        private void HistoryDataSaveInfo_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(WarningRegisterProperty);
            CheckRulesAndNotifyChanged(CleanRegisterProperty);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The message is looked up once, when the rules are added, and the same string is
            // captured by both register rules.
            string strError = StringParser.Parse("${res:FenviDor.Models.HMI_NumberInfo_ADDRESS_IS_NOT_EMPTY}");

            // These empty-bodied rules exist only for their AffectedProperties: a change to Target
            // re-checks both register rules, and a change to IsLeavingsLimit re-checks
            // WarningRegister.
            BusinessRules.AddRule(new Lambda(TargetProperty, _ => { }) { AffectedProperties = { WarningRegisterProperty, CleanRegisterProperty } });
            BusinessRules.AddRule(new Lambda(IsLeavingsLimitProperty, _ => { }) { AffectedProperties = { WarningRegisterProperty } });
            // Example: Target not UnSave, IsLeavingsLimit true and an empty
            // WarningRegister.Abbreviation give the error. With Target UnSave, or with the flag
            // off, the register is ignored even if empty.
            BusinessRules.AddRule(new Lambda(WarningRegisterProperty, t =>
            {
                var target = (HistoryDataSaveInfo)t.Target;
                if (target.Target != HistoryDataSaveTarget.UnSave)
                {
                    if (target.IsLeavingsLimit && string.IsNullOrEmpty(target.WarningRegister.Abbreviation))
                    {
                        t.AddErrorResult(strError);
                    }
                }
            }));

            // Same pattern for the clean register: toggling IsCleanRegister re-checks
            // CleanRegister.
            BusinessRules.AddRule(new Lambda(IsCleanRegisterProperty, _ => { }) { AffectedProperties = { CleanRegisterProperty } });
            BusinessRules.AddRule(new Lambda(CleanRegisterProperty, t =>
            {
                var target = (HistoryDataSaveInfo)t.Target;
                if (target.Target != HistoryDataSaveTarget.UnSave)
                {

                    if (target.IsCleanRegister && string.IsNullOrEmpty(target.CleanRegister.Abbreviation))
                    {
                        t.AddErrorResult(strError);
                    }
                }
            }));
        }

        public void CheckMaxItems()
        {
        }

        /// <summary>
        /// Records each register as an address reference together with the two properties that
        /// decide whether it is in use; these are the same pair that IsPropertyEffective tests.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(CleanRegisterProperty, new IPropertyInfo[] { IsCleanRegisterProperty, TargetProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WarningRegisterProperty, new IPropertyInfo[] { IsLeavingsLimitProperty, TargetProperty }, ReferenceTypes.Address));
        }

        /// <summary>
        /// A register counts as effective only when its own flag is set and Target is not UnSave,
        /// the same condition the validation rules use. Every other property falls back to the base
        /// check.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == CleanRegisterProperty) // 远程清除
            {
                return IsCleanRegister && Target != HistoryDataSaveTarget.UnSave;
            }
            else if (property == WarningRegisterProperty)// 即将装满报警
            {
                return IsLeavingsLimit && Target != HistoryDataSaveTarget.UnSave;
            }
            else
            {
                return base.IsPropertyEffective(property);
            }
        }

        /// <summary>
        /// Goes through the data portal, which invokes the private Child_Fetch with the given DTO.
        /// </summary>
        public static HistoryDataSaveInfo FetchAsChild(HistoryDataSaveInfoDto historyDataSaveInfoDto)
        {
            return DataPortal.FetchChild<HistoryDataSaveInfo>(historyDataSaveInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(HistoryDataSaveInfoDto historyDataSaveInfoDto)
        {
            if (historyDataSaveInfoDto == null)
            {
                throw new ArgumentNullException("historyDataSaveInfoDto");
            }

            // Each check fills in fields that a DTO of that Version lacked, and the DTO passed in
            // is changed in place. Example: a Version 2 DTO gets IsAutoDelete true, an empty
            // DbOperationDto, DeleteType ContinueNext and an empty FileManagerDto, while its
            // IsSaveAsCsv, limit type and MaxItems are kept.
            if (historyDataSaveInfoDto.Version < 1)
            {
                historyDataSaveInfoDto.IsSaveAsCsv = false;
            }
            if (historyDataSaveInfoDto.Version < 2)
            {
                historyDataSaveInfoDto.HistoryDataSaveLimitType = HistoryDataSaveLimitTypeDto.Items;
                historyDataSaveInfoDto.MaxItems = 1000;
            }
            if (historyDataSaveInfoDto.Version < 3)
            {
                historyDataSaveInfoDto.IsAutoDelete = true;
            }
            if (historyDataSaveInfoDto.Version < 4)
            {
                historyDataSaveInfoDto.DbOperationData = new DbOperationDto();
            }
            if (historyDataSaveInfoDto.Version < 5)
            {
                historyDataSaveInfoDto.DeleteType = GroupDeleteTypeDto.ContinueNext;
            }
            if (historyDataSaveInfoDto.Version < 6)
            {
                historyDataSaveInfoDto.FileManagerData = new FileManagerDto();
            }
            // When the local device configuration reports IsGimped as true, Target is forced to
            // UnSave. The null-conditional chain leaves Target unchanged when there is no current
            // project, no local device or no configuration.
            if (HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetLocalDevice()?.TryGetConfiguration()?.IsGimped == true)
            {
                historyDataSaveInfoDto.Target = HistoryDataSaveTargetDto.UnSave;
            }

            using (BypassPropertyChecks)
            {
                Target = historyDataSaveInfoDto.Target.FromDto();
                SubDirectoryName = historyDataSaveInfoDto.SubDirectoryName;
                MaxLimit = historyDataSaveInfoDto.MaxLimit;
                IsLeavingsLimit = historyDataSaveInfoDto.IsLeavingsLimit;
                LeavingsLimit = historyDataSaveInfoDto.LeavingsLimit;
                CacheAction = historyDataSaveInfoDto.CacheAction.FromDto();

                // A null register in the DTO gets an empty one, as in Child_Create.
                if (historyDataSaveInfoDto.WarningRegister != null)
                {
                    WarningRegister = AddressInfo.FetchAsChild(historyDataSaveInfoDto.WarningRegister);
                }
                else
                {
                    WarningRegister = AddressInfo.CreateAsChild();
                }
                IsCleanRegister = historyDataSaveInfoDto.IsCleanRegister;

                if (historyDataSaveInfoDto.CleanRegister != null)
                {
                    CleanRegister = AddressInfo.FetchAsChild(historyDataSaveInfoDto.CleanRegister);
                }
                else
                {
                    CleanRegister = AddressInfo.CreateAsChild();
                }

                IsAutoSuspend = historyDataSaveInfoDto.IsAutoSuspend;
                MaxMemory = historyDataSaveInfoDto.MaxMemory;
                IsSaveAsCsv = historyDataSaveInfoDto.IsSaveAsCsv;
                HistoryDataSaveLimitType = historyDataSaveInfoDto.HistoryDataSaveLimitType.FromDto();
                MaxItems = historyDataSaveInfoDto.MaxItems;
                IsAutoDelete = historyDataSaveInfoDto.IsAutoDelete;
                // For DTOs below Version 4 and Version 6 respectively, the upgrade steps above
                // have already replaced these nested DTOs with empty ones before they are wrapped.
                DbOperationData = new DbOperationData(historyDataSaveInfoDto.DbOperationData);
                DeleteType = historyDataSaveInfoDto.DeleteType.FromDto();
                FileManagerData = new FileManagerData(historyDataSaveInfoDto.FileManagerData);
                SaveEventCount = historyDataSaveInfoDto.SaveEventCount;
            }

            // Called last so that the ChildChanged handler is attached only after every child is
            // in place.
            OnFetched();
        }

        /// <summary>
        /// Writes the current values into an existing DTO, the reverse of Child_Fetch. Nested
        /// register DTOs already present are reused and are only created when missing.
        /// </summary>
        public void Save(HistoryDataSaveInfoDto historyDataSaveInfoDto)
        {
            if (historyDataSaveInfoDto == null)
            {
                throw new ArgumentNullException("historyDataSaveInfoDto");
            }

            historyDataSaveInfoDto.Target = Target.ToDto();
            historyDataSaveInfoDto.SubDirectoryName = SubDirectoryName;
            historyDataSaveInfoDto.MaxLimit = MaxLimit;
            historyDataSaveInfoDto.IsLeavingsLimit = IsLeavingsLimit;
            historyDataSaveInfoDto.LeavingsLimit = LeavingsLimit;
            historyDataSaveInfoDto.CacheAction = CacheAction.ToDto();

            // A null register here leaves the DTO's register as it was rather than clearing it.
            if (WarningRegister != null)
            {
                if (historyDataSaveInfoDto.WarningRegister == null)
                {
                    historyDataSaveInfoDto.WarningRegister = new AddressInfoDto();
                }
                WarningRegister.Save(historyDataSaveInfoDto.WarningRegister);
            }

            historyDataSaveInfoDto.IsCleanRegister = IsCleanRegister;
            if (CleanRegister != null)
            {
                if (historyDataSaveInfoDto.CleanRegister == null)
                {
                    historyDataSaveInfoDto.CleanRegister = new AddressInfoDto();
                }
                CleanRegister.Save(historyDataSaveInfoDto.CleanRegister);
            }

            historyDataSaveInfoDto.IsAutoSuspend = IsAutoSuspend;
            historyDataSaveInfoDto.MaxMemory = MaxMemory;
            historyDataSaveInfoDto.IsSaveAsCsv = IsSaveAsCsv;
            historyDataSaveInfoDto.HistoryDataSaveLimitType = HistoryDataSaveLimitType.ToDto();
            historyDataSaveInfoDto.MaxItems = MaxItems;
            historyDataSaveInfoDto.IsAutoDelete = IsAutoDelete;
            historyDataSaveInfoDto.DbOperationData = DbOperationData.SaveTo();
            historyDataSaveInfoDto.DeleteType = DeleteType.ToDto();
            historyDataSaveInfoDto.FileManagerData = FileManagerData.SaveTo();
            historyDataSaveInfoDto.SaveEventCount = SaveEventCount;
            // Stamped with the newest version, so fetching this DTO later skips every upgrade
            // branch in Child_Fetch, since each of them tests for a Version below 6.
            historyDataSaveInfoDto.Version = 6;
        }
    }
}
