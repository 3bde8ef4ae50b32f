/*
 * Holds the settings for exporting historical data to CSV: the master export switch, a bit address
 * that triggers the export, where and how files are written, an optional progress register, an
 * optional register for the sub-directory, and an optional password. Instances come from
 * CreateAsChild, which runs Child_Create to build the five address children with defaults, or from
 * FetchAsChild, which runs Child_Fetch to load a DTO. Save writes the values back into a DTO
 * stamped version 2. Each address is required by its business rule, and reported as in use by
 * IsPropertyEffective, under the same set of switches. OnChildChanged rechecks those rules
 * whenever an address child changes.
 */
namespace FenviDor.Components.Parts
{
    using System;
    using System.Reflection;

    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Components.Parts.ExportCSV;
    using FenviDor.Hmi.Reference;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;
    using ICSharpCode.Core;

    /// <summary>
    /// 历史数据CSV导出配置信息。
    /// </summary>
    [Serializable]
    public class ExportCSVInfo : XmlModelBase<ExportCSVInfo>, IExportCSVModel
    {
        #region 私有构造函数

        /// <summary>
        /// Private so instances are built only through the CSLA data portal, by CreateAsChild or
        /// FetchAsChild.
        /// </summary>
        private ExportCSVInfo()
            : base()
        {
        }

        #endregion 私有构造函数

        #region 公共方法

        /// <summary>
        /// 创建历史数据CSV导出配置信息实例。
        /// </summary>
        /// <returns>历史数据CSV导出配置信息实例。</returns>
        public static ExportCSVInfo CreateAsChild()
        {
            // DataPortal.CreateChild runs Child_Create on the new instance, so the object comes
            // back with all five address children already set.
            return DataPortal.CreateChild<ExportCSVInfo>();
        }

        #endregion 公共方法

        #region 基类重写

        /// <summary>
        /// 初始化子。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the setters, including the private address setters, assign
            // values without running rules during construction.
            using (BypassPropertyChecks)
            {
                // The trigger register is a bit address, unlike the progress and sub-directory
                // addresses, which are words.
                this.TriggerRegisterAddress = AddressInfo.CreateAsChild();
                this.TriggerRegisterAddress.AddressType = AddressType.Bit;

                this.RegisterLocationAddress = AddressInfo.CreateAsChild();
                // The location address has its data type locked. Child_Fetch sets the same flag
                // after loading, so new and loaded objects behave alike.
                this.RegisterLocationAddress.DataTypeIsEnabled = false;

                // A non-empty default means a new object that turns export on still passes
                // AddSubDirectoryRule until the user clears this name.
                this.SubDirectory = "CSV_EVENT";

                // The file name is read from registers as a string 16 words long, and its data
                // type selector is hidden because string is the only valid choice.
                this.CustomFileNameAddress = AddressInfo.CreateAsChild();
                this.CustomFileNameAddress.DataType = DataType.String;
                this.CustomFileNameAddress.DataTypeIsVisible = false;
                this.CustomFileNameAddress.SetWordCount(16);

                // The progress register is a word address. Child_Fetch gives the same type to
                // older data that has no progress address.
                this.ExportProgressAddress = AddressInfo.CreateAsChild();
                this.ExportProgressAddress.AddressType = AddressType.Word;

                // The Word type and the 16-word length match the default Child_Fetch supplies when
                // a DTO has no sub-directory address.
                this.SubDirectoryAddress = AddressInfo.CreateAsChild();
                this.SubDirectoryAddress.AddressType = AddressType.Word;
                this.SubDirectoryAddress.SetWordCount(16);
            }

            // The base call comes after the defaults are assigned, so the CSLA create step checks
            // rules against the finished object.
            base.Child_Create();
        }

        /// <summary>
        /// 引发子对象已经改变事件。
        /// </summary>
        /// <param name="e">子对象已经改变事件参数。</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Editing a field inside an address child, such as its Abbreviation, changes no
            // property of this object itself. Each of the five address properties is therefore
            // rechecked here, so their Lambda rules see the new value.
            base.OnChildChanged(e);

            this.CheckRulesAndNotifyChanged(TriggerRegisterAddressProperty);
            this.CheckRulesAndNotifyChanged(RegisterLocationAddressProperty);
            this.CheckRulesAndNotifyChanged(CustomFileNameAddressProperty);
            this.CheckRulesAndNotifyChanged(ExportProgressAddressProperty);
            this.CheckRulesAndNotifyChanged(SubDirectoryAddressProperty);

        }

        /// <summary>
        /// 检查业务规则。
        /// </summary>
        public void CheckRules()
        {
            // Public entry point that lets code outside the class rerun every business rule, for
            // example before saving.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 检查属性业务规则。
        /// </summary>
        /// <param name="property">属性信息。</param>
        public void CheckRules(IPropertyInfo property)
        {
            // Reruns only the rules attached to the given property, plus whatever its Dependency
            // rules pull in.
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// 添加业务规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Base rules are added first, then each address rule is added together with the
            // Dependency rules that recheck it when a gating switch changes.
            base.AddBusinessRules();

            // Turning export on or off reruns the trigger address rule, so its error appears or
            // clears at once.
            this.BusinessRules.AddRule(new Dependency(IsExportCSVProperty, TriggerRegisterAddressProperty));
            this.AddTriggerRegisterAddressRule();

            // The location address is needed only when exporting with the RegisterLocation location type.
            // Both switches are listed so that changing either one rechecks it.
            this.BusinessRules.AddRule(new Dependency(IsExportCSVProperty, CSVExportLocationTypeProperty, RegisterLocationAddressProperty));
            // Switching the location type alone, with export unchanged, also rechecks the location
            // address.
            this.BusinessRules.AddRule(new Dependency(CSVExportLocationTypeProperty, RegisterLocationAddressProperty));
            this.AddRegisterLocationAddressRule();

            // The custom file name address depends on three switches: export on, Custom save
            // method and IsCustomFileName. Each switch has its own dependency chain down to the
            // address.
            this.BusinessRules.AddRule(new Dependency(IsExportCSVProperty, SaveMethodProperty, IsCustomFileNameProperty, CustomFileNameAddressProperty));
            // Changing the save method rechecks the file name switch and, through it, the address.
            this.BusinessRules.AddRule(new Dependency(SaveMethodProperty, IsCustomFileNameProperty, CustomFileNameAddressProperty));
            this.BusinessRules.AddRule(new Dependency(IsCustomFileNameProperty, CustomFileNameAddressProperty));
            this.AddCustomFileNameAddressRule();

            // Toggling export rechecks the sub-directory name, whose rule applies only while
            // export is on.
            this.BusinessRules.AddRule(new Dependency(IsExportCSVProperty, SubDirectoryProperty));
            this.AddSubDirectoryRule();

            // Both switches gate the progress address, so each one gets its own Dependency rule to
            // trigger a recheck.
            this.BusinessRules.AddRule(new Dependency(IsUseProgressRegProperty, ExportProgressAddressProperty));
            this.BusinessRules.AddRule(new Dependency(IsExportCSVProperty, ExportProgressAddressProperty));
            this.AddExportProgressAddressRule();

            // Same two-switch pattern as the progress address: turning either switch off clears
            // the error on the sub-directory address.
            this.BusinessRules.AddRule(new Dependency(IsUseSubAddressDirectoryProperty, SubDirectoryAddressProperty));
            this.BusinessRules.AddRule(new Dependency(IsExportCSVProperty, SubDirectoryAddressProperty));
            this.AddSubDirectoryAddressRule();

            // Turning the password switch on rechecks the password, so an empty one is flagged at
            // once.
            this.BusinessRules.AddRule(new Dependency(UsePasswordProperty, PasswordProperty));
            this.AddPasswordRule();
        }

        /// <summary>
        /// 添加子目录名地址业务规则。
        /// </summary>
        private void AddSubDirectoryAddressRule()
        {
            // Fails only when both the sub-directory register switch and export are on and the
            // address has no Abbreviation. For example, export on, switch on and Abbreviation ""
            // gives an error; turning the switch off reruns this rule through its Dependency rule
            // and clears it.
            Lambda rule = new Lambda(SubDirectoryAddressProperty, t =>
                {
                    var exportCSVInfo = (ExportCSVInfo)t.Target;
                    if (exportCSVInfo.IsUseSubAddressDirectory && exportCSVInfo.IsExportCSV && string.IsNullOrEmpty(exportCSVInfo.SubDirectoryAddress.Abbreviation))
                    {
                        // StringParser.Parse turns the ${res:...} key into text from the
                        // resources. All the address rules in this class use this same message
                        // key.
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                    }
                });
            this.BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加导出进度地址业务规则。
        /// </summary>
        private void AddExportProgressAddressRule()
        {
            // Mirrors the sub-directory address rule: the progress address is required only when
            // both the progress register switch and export are on.
            Lambda rule = new Lambda(ExportProgressAddressProperty, t =>
            {
                var exportCSVInfo = (ExportCSVInfo)t.Target;
                if (exportCSVInfo.IsUseProgressReg && exportCSVInfo.IsExportCSV && string.IsNullOrEmpty(exportCSVInfo.ExportProgressAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                }
            });
            this.BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加触发寄存器地址业务规则。
        /// </summary>
        private void AddTriggerRegisterAddressRule()
        {
            // The trigger address needs only the export switch. With export on and an address that
            // has no Abbreviation, the object is invalid.
            Lambda rule = new Lambda(TriggerRegisterAddressProperty, t =>
                {
                    var exportCSVInfo = (ExportCSVInfo)t.Target;
                    if (exportCSVInfo.IsExportCSV && string.IsNullOrEmpty(exportCSVInfo.TriggerRegisterAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                    }
                });
            this.BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加导出地址业务规则。
        /// </summary>
        private void AddRegisterLocationAddressRule()
        {
            Lambda rule = new Lambda(RegisterLocationAddressProperty, t =>
            {
                var exportCSVInfo = (ExportCSVInfo)t.Target;
                // Only the RegisterLocation location type reads the location from a register. Other
                // location types leave this address unchecked.
                if (exportCSVInfo.IsExportCSV && exportCSVInfo.CSVExportLocationType == CSVExportLocationType.RegisterLocation && string.IsNullOrEmpty(exportCSVInfo.RegisterLocationAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                }
            });
            this.BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加自定义文件名地址业务规则。
        /// </summary>
        private void AddCustomFileNameAddressRule()
        {
            // Needs all three switches: export on, save method EveryDay, and custom file name on.
            // For example, with IsCustomFileName true but any other save method, no error is
            // raised even if the address is empty.
            Lambda rule = new Lambda(CustomFileNameAddressProperty, t =>
            {
                var exportCSVInfo = (ExportCSVInfo)t.Target;
                if (exportCSVInfo.IsExportCSV && exportCSVInfo.SaveMethod == HistoryDataSaveMethod.EveryDay && exportCSVInfo.IsCustomFileName && string.IsNullOrEmpty(exportCSVInfo.CustomFileNameAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                }
            });
            this.BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加子目录名业务规则。
        /// </summary>
        private void AddSubDirectoryRule()
        {
            // Checks only for null or "", so a name made of spaces passes this rule. With export
            // off, even an empty name is accepted.
            Lambda rule = new Lambda(SubDirectoryProperty, t =>
            {
                var exportCSVInfo = (ExportCSVInfo)t.Target;
                if (exportCSVInfo.IsExportCSV && string.IsNullOrEmpty(exportCSVInfo.SubDirectory))
                {
                    t.AddErrorResult(StringParser.Parse("${res:子目录名不能为空！}"));
                }
            });
            this.BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Adds the password rule, which depends only on UsePassword, not on the export switch.
        /// </summary>
        private void AddPasswordRule()
        {
            // The password is trimmed before the comparison, so "   " counts as empty and gives
            // the error, while " a " passes.
            Lambda rule = new Lambda(PasswordProperty, t =>
            {
                var exportCSVInfo = t.Target as ExportCSVInfo;
                if (exportCSVInfo.UsePassword && exportCSVInfo.Password.Trim() == string.Empty)
                {
                    // This message is resolved through the FenviDor.Services.Fs StringParser, not
                    // the ICSharpCode.Core one used by the address rules.
                    t.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Main.Export.PasswordValid}"));
                }
            });

            this.BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 初始化引用关系。
        /// </summary>
        /// <param name="referenceRelations">引用关系集合。</param>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
        {
            // The base relations come first. Each relation added after pairs one address with the
            // switches that gate it, the same sets that IsPropertyEffective checks.
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(TriggerRegisterAddressProperty, IsExportCSVProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(RegisterLocationAddressProperty, new IPropertyInfo[] { IsExportCSVProperty, CSVExportLocationTypeProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CustomFileNameAddressProperty, new IPropertyInfo[] { IsExportCSVProperty, SaveMethodProperty, IsCustomFileNameProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ExportProgressAddressProperty, new IPropertyInfo[] { IsUseProgressRegProperty, IsExportCSVProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(SubDirectoryAddressProperty, new IPropertyInfo[] { IsUseSubAddressDirectoryProperty, IsExportCSVProperty }, ReferenceTypes.Address));
        }

        /// <summary>
        /// 检测属性是否启用。
        /// </summary>
        /// <param name="property">属性。</param>
        /// <returns>true-启用，false-禁用。</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Property info objects are static singletons, so == compares identity. This works
            // because callers pass the registered fields of this class.
            if (property == TriggerRegisterAddressProperty)
            {
                return this.IsExportCSV;
            }

            if (property == RegisterLocationAddressProperty)
            {
                // RegisterLocation is the only location type that uses the location address, the same
                // condition as its rule.
                return this.IsExportCSV && this.CSVExportLocationType == CSVExportLocationType.RegisterLocation;
            }

            if (property == CustomFileNameAddressProperty)
            {
                // IsCustomFileName only matters with the EveryDay (new file) save method, so both must
                // hold as well as export.
                return this.IsExportCSV && this.SaveMethod == HistoryDataSaveMethod.EveryDay && IsCustomFileName;
            }

            // Needs both the progress switch and export, the same condition as
            // AddExportProgressAddressRule.
            if (property == ExportProgressAddressProperty)
            {
                return this.IsUseProgressReg && this.IsExportCSV;
            }

            // Needs both export and the sub-directory register switch, the same condition as
            // AddSubDirectoryAddressRule.
            if (property == SubDirectoryAddressProperty)
            {
                return this.IsExportCSV && this.IsUseSubAddressDirectory;
            }

            // Properties without their own condition, including SubDirectory and Password, use the
            // base class answer.
            return base.IsPropertyEffective(property);
        }

        #endregion 基类重写

        #region 访问和保存

        /// <summary>
        /// 以数据传输对象构建作为子对象的历史数据CSV导出实例。
        /// </summary>
        /// <param name="exportCSVInfoDto">历史数据CSV导出实例数据传输对象。</param>
        /// <returns>历史数据CSV导出实例。</returns>
        public static ExportCSVInfo FetchAsChild(ExportCSVInfoDto exportCSVInfoDto)
        {
            // DataPortal.FetchChild calls the private Child_Fetch with this DTO.
            return DataPortal.FetchChild<ExportCSVInfo>(exportCSVInfoDto);
        }

        /// <summary>
        /// 以数据传输对象中的数据，构建作为子对象的历史数据CSV导出实例。
        /// </summary>
        /// <param name="exportCSVInfoDto">历史数据CSV导出实例数据传输对象。</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(ExportCSVInfoDto exportCSVInfoDto)
        {
            // A null DTO is rejected before any field is read.
            if (exportCSVInfoDto == null)
            {
                throw new ArgumentNullException("exportCSVInfoDto");
            }

            // The version upgrade is done on the DTO before the values are copied. For example, a
            // version 0 DTO goes through both branches, so both register switches and the password
            // switch come out off, with an empty password. A version 2 DTO skips both branches.
            var oldVersion = exportCSVInfoDto.Version;
            if (oldVersion < 1)
            {
                exportCSVInfoDto.IsUseProgressReg = false;
                exportCSVInfoDto.IsUseSubAddressDirectory = false;
            }

            if (oldVersion < 2)
            {
                exportCSVInfoDto.UsePassword = false;
                exportCSVInfoDto.Password = string.Empty;
            }

            // Missing progress and sub-directory addresses are given the same Word type, and for
            // the sub-directory 16 words, that Child_Create uses. This is why those two are
            // fetched below without a null check.
            if (exportCSVInfoDto.SubDirectoryAddress == null)
            {
                exportCSVInfoDto.SubDirectoryAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word, WordCount = 16 };
            }

            if (exportCSVInfoDto.ExportProgressAddress == null)
            {
                exportCSVInfoDto.ExportProgressAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word };
            }

            // Loading under BypassPropertyChecks sets the private address setters without running
            // rules.
            using (this.BypassPropertyChecks)
            {
                this.IsExportCSV = exportCSVInfoDto.IsExportCSV;
                // When the DTO has no trigger address the property is left unset. Save skips null
                // addresses, so nothing is written for it.
                if (exportCSVInfoDto.TriggerRegisterAddress != null)
                {
                    this.TriggerRegisterAddress = AddressInfo.FetchAsChild(exportCSVInfoDto.TriggerRegisterAddress);
                }

                // The enum values are converted from their DTO forms with FromDto, the reverse of
                // the ToDto calls in Save.
                this.CSVExportLocationType = exportCSVInfoDto.CSVExportLocationType.FromDto();
                this.SaveTarget = exportCSVInfoDto.SaveTarget.FromDto();

                if (exportCSVInfoDto.RegisterLocationAddress != null)
                {
                    this.RegisterLocationAddress = AddressInfo.FetchAsChild(exportCSVInfoDto.RegisterLocationAddress);
                    // FetchAsChild builds a new address, so the locked data type set in
                    // Child_Create is applied again here.
                    this.RegisterLocationAddress.DataTypeIsEnabled = false;
                }

                this.SubDirectory = exportCSVInfoDto.SubDirectory;
                this.SaveMethod = exportCSVInfoDto.SaveMethod.FromDto();
                this.IsCustomFileName = exportCSVInfoDto.IsCustomFileName;
                // A missing file name address is left unset, like the trigger and location
                // addresses.
                if (exportCSVInfoDto.CustomFileNameAddress != null)
                {
                    this.CustomFileNameAddress = AddressInfo.FetchAsChild(exportCSVInfoDto.CustomFileNameAddress);
                }

                this.IsUseProgressReg = exportCSVInfoDto.IsUseProgressReg;
                // The null defaults set above guarantee a DTO here, so these two addresses are
                // always created.
                this.ExportProgressAddress = AddressInfo.FetchAsChild(exportCSVInfoDto.ExportProgressAddress);
                this.SubDirectoryAddress = AddressInfo.FetchAsChild(exportCSVInfoDto.SubDirectoryAddress);
                this.IsUseSubAddressDirectory = exportCSVInfoDto.IsUseSubAddressDirectory;

                this.UsePassword = exportCSVInfoDto.UsePassword;
                this.Password = exportCSVInfoDto.Password;
            }
        }

        /// <summary>
        /// 将数据保存到数据传输对象中。
        /// </summary>
        /// <param name="exportCSVInfoDto">历史数据CSV导出实例数据传输对象。</param>
        public void Save(ExportCSVInfoDto exportCSVInfoDto)
        {
            // Save writes into a DTO supplied by the caller, so a null DTO is rejected.
            if (exportCSVInfoDto == null)
            {
                throw new ArgumentNullException("exportCSVInfoDto");
            }

            exportCSVInfoDto.IsExportCSV = this.IsExportCSV;
            // A null address is skipped. When the DTO has no child address yet, an empty one is
            // created so AddressInfo.Save has a target to write into.
            if (this.TriggerRegisterAddress != null)
            {
                if (exportCSVInfoDto.TriggerRegisterAddress == null)
                {
                    exportCSVInfoDto.TriggerRegisterAddress = new AddressInfoDto();
                }

                this.TriggerRegisterAddress.Save(exportCSVInfoDto.TriggerRegisterAddress);
            }

            // ToDto converts each enum to its DTO form, matching the FromDto calls in Child_Fetch.
            exportCSVInfoDto.CSVExportLocationType = this.CSVExportLocationType.ToDto();
            exportCSVInfoDto.SaveTarget = this.SaveTarget.ToDto();

            if (this.RegisterLocationAddress != null)
            {
                if (exportCSVInfoDto.RegisterLocationAddress == null)
                {
                    exportCSVInfoDto.RegisterLocationAddress = new AddressInfoDto();
                }

                this.RegisterLocationAddress.Save(exportCSVInfoDto.RegisterLocationAddress);
            }

            exportCSVInfoDto.SubDirectory = this.SubDirectory;
            exportCSVInfoDto.SaveMethod = this.SaveMethod.ToDto();
            exportCSVInfoDto.IsCustomFileName = this.IsCustomFileName;
            if (this.CustomFileNameAddress != null)
            {
                if (exportCSVInfoDto.CustomFileNameAddress == null)
                {
                    exportCSVInfoDto.CustomFileNameAddress = new AddressInfoDto();
                }

                this.CustomFileNameAddress.Save(exportCSVInfoDto.CustomFileNameAddress);
            }

            // The progress and sub-directory addresses follow the same create-if-missing pattern
            // as the other three.
            if (this.ExportProgressAddress != null)
            {
                if (exportCSVInfoDto.ExportProgressAddress == null)
                {
                    exportCSVInfoDto.ExportProgressAddress = new AddressInfoDto();
                }

                this.ExportProgressAddress.Save(exportCSVInfoDto.ExportProgressAddress);
            }

            if (this.SubDirectoryAddress != null)
            {
                if (exportCSVInfoDto.SubDirectoryAddress == null)
                {
                    exportCSVInfoDto.SubDirectoryAddress = new AddressInfoDto();
                }

                this.SubDirectoryAddress.Save(exportCSVInfoDto.SubDirectoryAddress);
            }

            exportCSVInfoDto.IsUseSubAddressDirectory = this.IsUseSubAddressDirectory;
            exportCSVInfoDto.IsUseProgressReg = this.IsUseProgressReg;

            exportCSVInfoDto.UsePassword = this.UsePassword;
            exportCSVInfoDto.Password = this.Password;
            // Stamping version 2 makes a later Child_Fetch of this DTO skip both upgrade branches,
            // keeping the saved switches and password.
            exportCSVInfoDto.Version = 2;
        }

        #endregion 访问和保存
        #region 属性

        /// <summary>
        /// 是否导出CSV属性信息。
        /// </summary>
        public static readonly PropertyInfo<bool> IsExportCSVProperty =
            RegisterProperty<bool>(c => c.IsExportCSV, RelationshipTypes.PrivateField);

        /// <summary>
        /// 触发地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TriggerRegisterAddressProperty =
            RegisterProperty<AddressInfo>(c => c.TriggerRegisterAddress, RelationshipTypes.PrivateField);

        /// <summary>
        /// 导出地址类型。
        /// </summary>
        public static readonly PropertyInfo<CSVExportLocationType> CSVExportLocationTypeProperty =
            RegisterProperty<CSVExportLocationType>(c => c.CSVExportLocationType, RelationshipTypes.PrivateField);

        /// <summary>
        /// 保存目标类型。
        /// </summary>
        public static readonly PropertyInfo<CSVSaveTargetType> SaveTargetProperty =
            RegisterProperty<CSVSaveTargetType>(c => c.SaveTarget, RelationshipTypes.PrivateField);

        /// <summary>
        /// CSV写入寄存器地址属性。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RegisterLocationAddressProperty =
            RegisterProperty<AddressInfo>(c => c.RegisterLocationAddress, RelationshipTypes.PrivateField);

        /// <summary>
        /// 子目录名属性。
        /// </summary>
        public static readonly PropertyInfo<string> SubDirectoryProperty =
            RegisterProperty<string>(c => c.SubDirectory, RelationshipTypes.PrivateField);

        /// <summary>
        /// 保存方式属性。
        /// </summary>
        public static readonly PropertyInfo<HistoryDataSaveMethod> SaveMethodProperty =
            RegisterProperty<HistoryDataSaveMethod>(c => c.SaveMethod, RelationshipTypes.PrivateField);

        /// <summary>
        /// 是否使用自定义文件名。
        /// </summary>
        public static readonly PropertyInfo<bool> IsCustomFileNameProperty =
            RegisterProperty<bool>(c => c.IsCustomFileName, RelationshipTypes.PrivateField);

        /// <summary>
        /// 自定义文件名地址属性。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CustomFileNameAddressProperty =
            RegisterProperty<AddressInfo>(c => c.CustomFileNameAddress, RelationshipTypes.PrivateField);

        /// <summary>
        /// 是否启用导出进度寄存器。
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseProgressRegProperty = RegisterProperty<bool>(c => c.IsUseProgressReg);

        /// <summary>
        /// 导出进度地址属性。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ExportProgressAddressProperty = RegisterProperty<AddressInfo>(c => c.ExportProgressAddress, RelationshipTypes.PrivateField);

        /// <summary>
        /// 导出目录地址属性。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SubDirectoryAddressProperty = RegisterProperty<AddressInfo>(c => c.SubDirectoryAddress, RelationshipTypes.PrivateField);

        /// <summary>
        /// 是否可启用开关辅助路径寄存器。
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseSubAddressDirectoryProperty = RegisterProperty<bool>(c => c.IsUseSubAddressDirectory);

        /// <summary>
        /// 是否可启用密码。
        /// </summary>
        public static readonly PropertyInfo<bool> UsePasswordProperty = RegisterProperty<bool>(c => c.UsePassword);

        /// <summary>
        /// 密码属性
        /// </summary>
        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);
        #endregion

        #region IExportCSVModel

        /// <summary>
        /// Master switch: every address rule and the SubDirectory rule pass while it is off,
        /// whatever the other switches say. The password rule does not read it.
        /// </summary>
        public bool IsExportCSV
        {
            get { return GetProperty(IsExportCSVProperty); }
            set { SetProperty(IsExportCSVProperty, value); }
        }

        /// <summary>
        /// The interface sees the address only as IWritableAddress. The public property keeps the
        /// AddressInfo type.
        /// </summary>
        IWritableAddress IExportCSVModel.TriggerRegisterAddress
        {
            get { return TriggerRegisterAddress; }
        }

        public AddressInfo TriggerRegisterAddress
        {
            get { return GetProperty(TriggerRegisterAddressProperty); }
            // Private setter: only Child_Create and Child_Fetch replace the address object. Other
            // code edits the existing child, which raises OnChildChanged.
            private set { SetProperty(TriggerRegisterAddressProperty, value); }
        }

        /// <summary>
        /// Only RegisterLocation makes the location address required and in use.
        /// </summary>
        public CSVExportLocationType CSVExportLocationType
        {
            get { return GetProperty(CSVExportLocationTypeProperty); }
            set { SetProperty(CSVExportLocationTypeProperty, value); }
        }

        /// <summary>
        /// Copied in Child_Fetch and Save, but no rule or effectiveness check in this class reads
        /// it.
        /// </summary>
        public CSVSaveTargetType SaveTarget
        {
            get { return GetProperty(SaveTargetProperty); }
            set { SetProperty(SaveTargetProperty, value); }
        }

        IWritableAddress IExportCSVModel.RegisterLocationAddress
        {
            get { return RegisterLocationAddress; }
        }

        public AddressInfo RegisterLocationAddress
        {
            get { return GetProperty(RegisterLocationAddressProperty); }
            private set { SetProperty(RegisterLocationAddressProperty, value); }
        }

        public string SubDirectory
        {
            get { return GetProperty(SubDirectoryProperty); }
            set { SetProperty(SubDirectoryProperty, value); }
        }

        /// <summary>
        /// Only EveryDay lets IsCustomFileName make the file name address required.
        /// </summary>
        public HistoryDataSaveMethod SaveMethod
        {
            get { return GetProperty(SaveMethodProperty); }
            set { SetProperty(SaveMethodProperty, value); }
        }

        public bool IsCustomFileName
        {
            get { return GetProperty(IsCustomFileNameProperty); }
            set { SetProperty(IsCustomFileNameProperty, value); }
        }

        IWritableAddress IExportCSVModel.CustomFileNameAddress
        {
            get { return CustomFileNameAddress; }
        }

        public AddressInfo CustomFileNameAddress
        {
            get { return GetProperty(CustomFileNameAddressProperty); }
            private set { SetProperty(CustomFileNameAddressProperty, value); }
        }

        /// <summary>
        /// Has Dependency rules, but unlike the other switches it is not registered with
        /// RelationshipTypes.PrivateField.
        /// </summary>
        public bool IsUseProgressReg
        {
            get { return GetProperty(IsUseProgressRegProperty); }
            set { SetProperty(IsUseProgressRegProperty, value); }
        }

        IWritableAddress IExportCSVModel.ExportProgressAddress
        {
            get { return ExportProgressAddress; }
        }

        public AddressInfo ExportProgressAddress
        {
            get { return GetProperty(ExportProgressAddressProperty); }
            private set { SetProperty(ExportProgressAddressProperty, value); }
        }

        IWritableAddress IExportCSVModel.SubDirectoryAddress
        {
            get { return SubDirectoryAddress; }
        }

        public AddressInfo SubDirectoryAddress
        {
            get { return GetProperty(SubDirectoryAddressProperty); }
            private set { SetProperty(SubDirectoryAddressProperty, value); }
        }

        /// <summary>
        /// Gates the sub-directory register together with IsExportCSV. Child_Fetch resets it to
        /// false for DTOs older than version 1.
        /// </summary>
        public bool IsUseSubAddressDirectory
        {
            get { return GetProperty(IsUseSubAddressDirectoryProperty); }
            set { SetProperty(IsUseSubAddressDirectoryProperty, value); }
        }

        /// <summary>
        /// When true, the password rule rejects an empty or whitespace-only Password. Child_Fetch
        /// resets it to false for DTOs older than version 2.
        /// </summary>
        public bool UsePassword
        {
            get { return GetProperty(UsePasswordProperty); }
            set { SetProperty(UsePasswordProperty, value); }
        }

        /// <summary>
        /// Saved and loaded as given. Its rule trims it only for the empty check.
        /// </summary>
        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }
        #endregion
    }
}
