/*
 * Holds an HMI part's PDF export settings as a CSLA child object. These cover a master export
 * switch, the save location and method, an optional password, and five addresses kept as child
 * AddressInfo objects. CreateAsChild fills defaults through Child_Create. FetchAsChild loads an
 * ExportPDFInfoDto through Child_Fetch and upgrades DTOs older than version 1, and Save writes
 * everything back and stamps the version. Lambda rules flag an address with an empty Abbreviation
 * only when the switches put it in use; Dependency rules rerun them when a switch changes, and
 * OnChildChanged reruns them when an address is edited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Csla;
using Csla.Core;
using ICSharpCode.Core;

using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.Components.Parts
{
    /// <summary>
    ///     导出pdf信息
    /// </summary>
    [Serializable]
    public class ExportPDFInfo : XmlModelBase<ExportPDFInfo>, IExportPDFModel
    {
        #region Properties(属性)

        /// <summary>
        ///     导出到PDF
        /// </summary>
        public bool IsExportPDF
        {
            // GetProperty reads the CSLA managed field registered for this property in the list at
            // the end of the class.
            get { return GetProperty(IsExportPDFProperty); }
            // SetProperty runs the rules attached to this property and every Dependency rule keyed
            // on it, so toggling this switch revalidates the trigger, location, file-name,
            // subdirectory and progress settings in one step.
            set { SetProperty(IsExportPDFProperty, value); }
        }

        /// <summary>
        ///     PDF触发登记的地址Abbreviation
        /// </summary>
        public AddressInfo TriggerRegisterAddressPDF
        {
            get { return GetProperty(TriggerRegisterAddressPDFProperty); }
            // The setter is private, so only Child_Create and Child_Fetch replace the address
            // object. Other code edits the returned AddressInfo in place, and those edits reach
            // this object as child changes rather than through this setter.
            private set { SetProperty(TriggerRegisterAddressPDFProperty, value); }
        }

        /// <summary>
        ///     PDF导出位置设定
        /// </summary>
        public CSVExportLocationType PDFExportLocationType
        {
            get { return GetProperty(PDFExportLocationTypeProperty); }
            // Only the RegisterLocation value makes RegisterLocationAddressPDF required and in
            // effect; any other value leaves that address unchecked.
            set { SetProperty(PDFExportLocationTypeProperty, value); }
        }

        /// <summary>
        ///     保存选项
        /// </summary>
        public CSVSaveTargetType SaveTargetPDF
        {
            get { return GetProperty(SaveTargetPDFProperty); }
            // No rule or effectiveness test reads this value; it is only copied to and from the
            // DTO.
            set { SetProperty(SaveTargetPDFProperty, value); }
        }

        /// <summary>
        ///     PDF保存目录登记位置
        /// </summary>
        public AddressInfo RegisterLocationAddressPDF
        {
            get { return GetProperty(RegisterLocationAddressPDFProperty); }
            // Also replaced only during create and fetch, and both of those turn DataTypeIsEnabled
            // off on the new address.
            private set { SetProperty(RegisterLocationAddressPDFProperty, value); }
        }

        /// <summary>
        ///     PDF保存的子目录
        /// </summary>
        public string SubDirectoryPDF
        {
            get { return GetProperty(SubDirectoryPDFProperty); }
            // AddSubDirectoryRule requires this to be non-empty while export is on. A new instance
            // starts with a default name, so the rule passes as soon as export is switched on.
            set { SetProperty(SubDirectoryPDFProperty, value); }
        }

        /// <summary>
        ///     PDF保存方法
        /// </summary>
        public HistoryDataSaveMethod SaveMethodPDF
        {
            get { return GetProperty(SaveMethodPDFProperty); }
            // SingleFile is the only save method under which the custom file-name address can
            // become required or in effect.
            set { SetProperty(SaveMethodPDFProperty, value); }
        }

        /// <summary>
        ///     自定义文件名
        /// </summary>
        public bool IsCustomFileNamePDF
        {
            get { return GetProperty(IsCustomFileNamePDFProperty); }
            // Works only together with export on and SaveMethodPDF set to SingleFile; on its own
            // it makes no address required.
            set { SetProperty(IsCustomFileNamePDFProperty, value); }
        }

        /// <summary>
        ///     自定义文件名登记位置
        /// </summary>
        public AddressInfo CustomFileNameAddressPDF
        {
            get { return GetProperty(CustomFileNameAddressPDFProperty); }
            // Child_Create makes this a hidden-type string address of 16 words; a fetched one
            // keeps whatever shape its DTO describes.
            private set { SetProperty(CustomFileNameAddressPDFProperty, value); }
        }

        /// <summary>
        ///     是否使用导出进度
        /// </summary>
        public bool IsUseProgressRegPDF
        {
            get { return GetProperty(IsUseProgressRegPDFProperty); }
            // Makes ExportProgressAddressPDF required only while IsExportPDF is also true.
            set { SetProperty(IsUseProgressRegPDFProperty, value); }
        }

        /// <summary>
        ///     进度登记地址
        /// </summary>
        public AddressInfo ExportProgressAddressPDF
        {
            get { return GetProperty(ExportProgressAddressPDFProperty); }
            private set { SetProperty(ExportProgressAddressPDFProperty, value); }
        }

        /// <summary>
        ///     子目录地址信息
        /// </summary>
        public AddressInfo SubDirectoryAddressPDF
        {
            get { return GetProperty(SubDirectoryAddressPDFProperty); }
            private set { SetProperty(SubDirectoryAddressPDFProperty, value); }
        }

        /// <summary>
        ///     是否采用子目录地址
        /// </summary>
        public bool IsUseSubAddressDirectoryPDF
        {
            get { return GetProperty(IsUseSubAddressDirectoryPDFProperty); }
            // With export on, this switch makes SubDirectoryAddressPDF need an Abbreviation.
            // SubDirectoryPDF is still checked whenever export is on, whichever way this switch is
            // set.
            set { SetProperty(IsUseSubAddressDirectoryPDFProperty, value); }
        }

        /// <summary>
        ///     是否使用密码
        /// </summary>
        public bool UsePasswordPDF
        {
            get { return GetProperty(UsePasswordPDFProperty); }
            // The password rule reads only this switch, so PasswordPDF is required whenever this
            // is on, even with IsExportPDF off.
            set { SetProperty(UsePasswordPDFProperty, value); }
        }

        /// <summary>
        ///     导出密码
        /// </summary>
        public string PasswordPDF
        {
            get { return GetProperty(PasswordPDFProperty); }
            // Copied to and from the DTO unchanged; the password rule trims it only for its
            // emptiness test, not the stored value.
            set { SetProperty(PasswordPDFProperty, value); }
        }

        /// <summary>
        ///     PDF触发登记的地址Abbreviation
        /// </summary>
        IWritableAddress IExportPDFModel.TriggerRegisterAddressPDF
        {
            // The explicit interface members hand out the same AddressInfo instances typed as
            // IWritableAddress with getters only, so code working through IExportPDFModel can use
            // the addresses but not replace them.
            get { return TriggerRegisterAddressPDF; }
        }


        /// <summary>
        ///     PDF保存目录登记位置
        /// </summary>
        IWritableAddress IExportPDFModel.RegisterLocationAddressPDF
        {
            get { return RegisterLocationAddressPDF; }
        }

        /// <summary>
        ///     自定义文件名地址
        /// </summary>
        IWritableAddress IExportPDFModel.CustomFileNameAddressPDF
        {
            get { return CustomFileNameAddressPDF; }
        }

        /// <summary>
        ///     进度登记地址
        /// </summary>
        IWritableAddress IExportPDFModel.ExportProgressAddressPDF
        {
            get { return ExportProgressAddressPDF; }
        }

        /// <summary>
        ///     子目录地址
        /// </summary>
        IWritableAddress IExportPDFModel.SubDirectoryAddressPDF
        {
            get { return SubDirectoryAddressPDF; }
        }

        #endregion

        #region LifetimeManagement(生存期管理)

        /// <summary>
        /// Private, so instances come only from the data portal through CreateAsChild or
        /// FetchAsChild.
        /// </summary>
        private ExportPDFInfo() { }

        /// <summary>
        ///     创建新的实例
        /// </summary>
        /// <returns></returns>
        public static ExportPDFInfo CreateAsChild()
        {
            // The data portal constructs the object through the private constructor and then runs
            // Child_Create, which fills the default addresses.
            return DataPortal.CreateChild<ExportPDFInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks suppresses rule checks while defaults are assigned, so the
            // half-built object raises no validation errors between assignments.
            using (BypassPropertyChecks)
            {
                // Each address is created through the AddressInfo child factory, so it is a child
                // of this object and its edits later arrive in OnChildChanged.
                TriggerRegisterAddressPDF = AddressInfo.CreateAsChild();
                // The trigger address is a single bit.
                TriggerRegisterAddressPDF.AddressType = AddressType.Bit;

                RegisterLocationAddressPDF = AddressInfo.CreateAsChild();
                // The location address has its data type disabled for editing; Child_Fetch sets
                // the same flag again after loading.
                RegisterLocationAddressPDF.DataTypeIsEnabled = false;

                // A non-empty default name means AddSubDirectoryRule reports nothing when export
                // is first switched on.
                SubDirectoryPDF = "PDF_EVENT";

                // 自定义文件名地址
                CustomFileNameAddressPDF = AddressInfo.CreateAsChild();
                // 字符串型
                CustomFileNameAddressPDF.DataType = DataType.String;
                // 非开放
                CustomFileNameAddressPDF.DataTypeIsVisible = false;
                // 16个字
                CustomFileNameAddressPDF.SetWordCount(16);

                // 进度登记地址
                ExportProgressAddressPDF = AddressInfo.CreateAsChild();
                // 数据型
                ExportProgressAddressPDF.AddressType = AddressType.Word;

                // 子目录地址
                SubDirectoryAddressPDF = AddressInfo.CreateAsChild();
                // 数据型
                SubDirectoryAddressPDF.AddressType = AddressType.Word;
                // 16个字
                SubDirectoryAddressPDF.SetWordCount(16);
            }

            // Called only after every default is in place, so base processing sees fully populated
            // child addresses.
            base.Child_Create();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Runs whenever a child object, such as one of the five addresses, reports a change.
            base.OnChildChanged(e);

            // The event arguments are not inspected: all five address properties are rechecked
            // whichever child changed. For example, typing an Abbreviation into an empty trigger
            // address clears its error here, since no setter of this class runs for that edit.
            CheckRulesAndNotifyChanged(TriggerRegisterAddressPDFProperty);
            CheckRulesAndNotifyChanged(RegisterLocationAddressPDFProperty);
            CheckRulesAndNotifyChanged(CustomFileNameAddressPDFProperty);
            CheckRulesAndNotifyChanged(ExportProgressAddressPDFProperty);
            CheckRulesAndNotifyChanged(SubDirectoryAddressPDFProperty);
        }

        /// <summary>
        /// Public wrapper that reruns every rule, for outside callers that need a fresh validation
        /// state.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Reruns only the rules attached to the given property, for example a single address
        /// property after it was edited elsewhere.
        /// </summary>
        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        #endregion

        #region Validation Rules(验证规则)

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // This Dependency makes a change of IsExportPDF rerun the trigger address rule.
            // Without it, switching export on with an empty trigger address would show no error
            // until the address itself changed.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsExportPDFProperty,
                                                                         TriggerRegisterAddressPDFProperty));

            // TriggerRegister Address
            AddTriggerRegisterAddressRule();

            // One Dependency with two dependents, so toggling export reruns the rules of both the
            // location type and the location address.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsExportPDFProperty,
                                                                         PDFExportLocationTypeProperty,
                                                                         RegisterLocationAddressPDFProperty));

            // Changing the location type reruns the address rule. For example, switching to
            // RegisterLocation while the Abbreviation is empty raises the error at once.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(PDFExportLocationTypeProperty,
                                                                         RegisterLocationAddressPDFProperty));

            AddRegisterLocationAddressRule();

            // These three Dependency rules cover each value the custom file-name rule reads.
            // Changing export, the save method or the custom-name switch therefore each reruns it.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsExportPDFProperty,
                                                                                SaveMethodPDFProperty,
                                                                                IsCustomFileNamePDFProperty,
                                                                                CustomFileNameAddressPDFProperty));

            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(SaveMethodPDFProperty,
                                                                        IsCustomFileNamePDFProperty,
                                                                        CustomFileNameAddressPDFProperty));

            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsCustomFileNamePDFProperty,
                                                                        CustomFileNameAddressPDFProperty));


            AddCustomFileNameAddressRule();

            // Toggling export reruns the subdirectory name check, which applies only while export
            // is on.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsExportPDFProperty,
                                                                         SubDirectoryPDFProperty));

            // 子目录名
            AddSubDirectoryRule();


            // The progress address rule reads two switches, so each switch gets its own Dependency
            // here.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsUseProgressRegPDFProperty,
                                                                         ExportProgressAddressPDFProperty));

            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsExportPDFProperty,
                                                                         ExportProgressAddressPDFProperty));

            // 进度登记地址
            AddExportProgressAddressRule();


            // This links the subdirectory-address switch to SubDirectoryAddressPDFProperty. So
            // turning IsUseSubAddressDirectoryPDF on or off re-runs the subdirectory address rule
            // through this dependency.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsUseSubAddressDirectoryPDFProperty,
                                                                         SubDirectoryAddressPDFProperty));

            // Export on or off also reruns the subdirectory address rule, since export is the
            // second switch that rule reads.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsExportPDFProperty,
                                                                         SubDirectoryAddressPDFProperty));

            // 子目录地址
            AddSubDirectoryAddressRule();

            // Toggling the password switch reruns the password rule, which raises or clears the
            // empty-password error.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(UsePasswordPDFProperty,
                                                                        PasswordPDFProperty));

            // 密码
            AddPasswordRule();
        }


        /// <summary>
        ///     子目录地址
        /// </summary>
        private void AddSubDirectoryAddressRule()
        {
            // Required only when both the subdirectory-address switch and export are on. For
            // example, the switch on, export off and an empty Abbreviation give no error; turning
            // export on then raises it through the Dependency on IsExportPDFProperty.
            var subDirectoryAddressRule = new Csla.Rules.CommonRules.Lambda(SubDirectoryAddressPDFProperty,
                                                                             t =>
                                                                             {
                                                                                 // t.Target is the object being validated, which is
                                                                                 // this ExportPDFInfo instance.
                                                                                 var target = t.Target as ExportPDFInfo;

                                                                                 if (target.IsUseSubAddressDirectoryPDF)
                                                                                 {
                                                                                     if ((target.IsExportPDF) &&
                                                                                         (string.IsNullOrEmpty(target.SubDirectoryAddressPDF.Abbreviation)))
                                                                                     {
                                                                                         // The message is looked up by resource key; all five
                                                                                         // address rules in this class use the same key.
                                                                                         t.AddErrorResult(
                                                                                             StringParser.Parse(
                                                                                                 "${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                                                                                     }
                                                                                 }
                                                                             });

            BusinessRules.AddRule(subDirectoryAddressRule);
        }

        /// <summary>
        ///     进度登记地址
        /// </summary>
        private void AddExportProgressAddressRule()
        {
            // Same shape as the subdirectory address rule: the progress address needs an
            // Abbreviation only while IsUseProgressRegPDF and IsExportPDF are both true.
            var progressAddressRule = new Csla.Rules.CommonRules.Lambda(ExportProgressAddressPDFProperty,
                                                                         t =>
                                                                         {
                                                                             var target = t.Target as ExportPDFInfo;

                                                                             if (target.IsUseProgressRegPDF)
                                                                             {
                                                                                 if ((target.IsExportPDF) &&
                                                                                     (string.IsNullOrEmpty(target.ExportProgressAddressPDF.Abbreviation)))
                                                                                 {
                                                                                     t.AddErrorResult(
                                                                                         StringParser.Parse(
                                                                                             "${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                                                                                 }
                                                                             }
                                                                         });

            BusinessRules.AddRule(progressAddressRule);
        }

        /// <summary>
        ///     触发登记地址有效性
        /// </summary>
        private void AddTriggerRegisterAddressRule()
        {
            // The trigger address is required whenever export is on; no other switch is read.
            var triggerAddressRule = new Csla.Rules.CommonRules.Lambda(TriggerRegisterAddressPDFProperty,
                                                                        t =>
                                                                        {
                                                                            var target = t.Target as ExportPDFInfo;

                                                                            if ((target.IsExportPDF) &&
                                                                                (string.IsNullOrEmpty(target.TriggerRegisterAddressPDF.Abbreviation)))
                                                                            {
                                                                                t.AddErrorResult(
                                                                                    StringParser.Parse(
                                                                                        "${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                                                                            }
                                                                        });

            BusinessRules.AddRule(triggerAddressRule);
        }

        /// <summary>
        ///     PDF保存目录登记地址
        /// </summary>
        private void AddRegisterLocationAddressRule()
        {
            // The location address is required only when export is on and the location type is
            // RegisterLocation; other location types need no address.
            var registerLocationRule = new Csla.Rules.CommonRules.Lambda(RegisterLocationAddressPDFProperty,
                                                                          t =>
                                                                          {
                                                                              var target = t.Target as ExportPDFInfo;

                                                                              if (target.IsExportPDF &&
                                                                                  (target.PDFExportLocationType == CSVExportLocationType.RegisterLocation) &&
                                                                                  (string.IsNullOrEmpty(target.RegisterLocationAddressPDF.Abbreviation)))
                                                                              {
                                                                                  t.AddErrorResult(
                                                                                      StringParser.Parse(
                                                                                          "${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                                                                              }
                                                                          });

            BusinessRules.AddRule(registerLocationRule);
        }

        /// <summary>
        ///     自定义文件名地址有效性
        /// </summary>
        private void AddCustomFileNameAddressRule()
        {
            // The file-name address is required only when export is on, the save method is
            // SingleFile and a custom name is chosen. This same three-part condition appears in
            // IsPropertyEffective and in the reference relation.
            var customFileNameAddressRule = new Csla.Rules.CommonRules.Lambda(CustomFileNameAddressPDFProperty,
                                                                               t =>
                                                                               {
                                                                                   var target = t.Target as ExportPDFInfo;

                                                                                   // With export on and SingleFile but the custom-name
                                                                                   // switch off, an empty Abbreviation passes. Turning
                                                                                   // the custom-name switch on then raises the error
                                                                                   // through the Dependency on
                                                                                   // IsCustomFileNamePDFProperty.
                                                                                   if (target.IsExportPDF &&
                                                                                       (target.SaveMethodPDF == HistoryDataSaveMethod.SingleFile) &&
                                                                                       (target.IsCustomFileNamePDF) &&
                                                                                       (string.IsNullOrEmpty(target.CustomFileNameAddressPDF.Abbreviation)))
                                                                                   {
                                                                                       t.AddErrorResult(
                                                                                           StringParser.Parse(
                                                                                               "${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
                                                                                   }
                                                                               });

            BusinessRules.AddRule(customFileNameAddressRule);
        }

        /// <summary>
        ///     子目录名有效性
        /// </summary>
        private void AddSubDirectoryRule()
        {
            // The subdirectory name must be non-empty while export is on, whether or not the
            // subdirectory address is in use.
            var subDirectoryRule = new Csla.Rules.CommonRules.Lambda(SubDirectoryPDFProperty,
                                                                      t =>
                                                                      {
                                                                          var target = t.Target as ExportPDFInfo;

                                                                          if ((target.IsExportPDF) &&
                                                                              (string.IsNullOrEmpty(target.SubDirectoryPDF)))
                                                                          {
                                                                              // Uses its own resource key rather than the message
                                                                              // shared by the address rules.
                                                                              t.AddErrorResult(StringParser.Parse("${res:子目录名不能为空！}"));
                                                                          }
                                                                      });

            BusinessRules.AddRule(subDirectoryRule);
        }

        /// <summary>
        ///     密码:非空
        /// </summary>
        private void AddPasswordRule()
        {
            var passwordRule = new Csla.Rules.CommonRules.Lambda(PasswordPDFProperty,
                                                                  t =>
                                                                  {
                                                                      var target = t.Target as ExportPDFInfo;

                                                                      // Only the password switch is read; with it off, any
                                                                      // PasswordPDF value passes.
                                                                      if (target.UsePasswordPDF)
                                                                      {
                                                                          // Trim makes a value of only spaces count as empty:
                                                                          // "   " fails, while " a " passes.
                                                                          if (target.PasswordPDF.Trim() == string.Empty)
                                                                          {
                                                                              t.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Main.Export.PasswordValid}"));
                                                                          }

                                                                      }
                                                                  });

            BusinessRules.AddRule(passwordRule);
        }

        #endregion


        #region ReferenceRelations

        /// <summary>
        /// For each of the five addresses, registers the switch properties that govern it, with the
        /// reference type Address. Each list names the same properties that IsPropertyEffective
        /// tests for that address.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // The trigger address hangs on the export switch alone, so the single-property form is
            // used.
            referenceRelations.Add(new ReferenceRelationInfo
                                   (
                                       TriggerRegisterAddressPDFProperty,
                                       IsExportPDFProperty,
                                       ReferenceTypes.Address
                                   ));

            referenceRelations.Add(new ReferenceRelationInfo(
                                       RegisterLocationAddressPDFProperty, new List<IPropertyInfo>
                                                                           {
                                                                               IsExportPDFProperty,
                                                                               PDFExportLocationTypeProperty
                                                                           },
                                       ReferenceTypes.Address
                                   ));

            // Lists all three values in the custom file-name condition, matching its rule and its
            // IsPropertyEffective branch.
            referenceRelations.Add(new ReferenceRelationInfo(
                                       CustomFileNameAddressPDFProperty, new List<IPropertyInfo>
                                                                         {
                                                                             IsExportPDFProperty,
                                                                             SaveMethodPDFProperty,
                                                                             IsCustomFileNamePDFProperty
                                                                         },
                                       ReferenceTypes.Address
                                   ));

            // The progress and subdirectory addresses each pair their own switch with the export
            // switch.
            referenceRelations.Add(new ReferenceRelationInfo(
                                       ExportProgressAddressPDFProperty, new List<IPropertyInfo>
                                                                         {
                                                                             IsUseProgressRegPDFProperty,
                                                                             IsExportPDFProperty
                                                                         },
                                       ReferenceTypes.Address
                                   ));

            referenceRelations.Add(new ReferenceRelationInfo(
                                       SubDirectoryAddressPDFProperty, new List<IPropertyInfo>
                                                                       {
                                                                           IsUseSubAddressDirectoryPDFProperty,
                                                                           IsExportPDFProperty
                                                                       },
                                       ReferenceTypes.Address
                                   ));
        }

        #endregion

        /// <summary>
        /// An address counts as in effect only under the same conditions its validation rule uses.
        /// For example, with export on, the location type set to RegisterLocation and the save method
        /// SingleFile but no custom name, the location address is in effect and the file-name address
        /// is not.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Each branch returns the same condition its address rule checks before it demands an
            // Abbreviation.
            if (property == TriggerRegisterAddressPDFProperty)
            {
                // Export on is enough to put the trigger address in effect.
                return IsExportPDF;
            }

            if (property == RegisterLocationAddressPDFProperty)
            {
                // Example: export on with location type RegisterLocation gives true; export on
                // with any other location type gives false.
                return IsExportPDF &&
                        (PDFExportLocationType == CSVExportLocationType.RegisterLocation);
            }

            if (property == CustomFileNameAddressPDFProperty)
            {
                return IsExportPDF &&
                        (SaveMethodPDF == HistoryDataSaveMethod.SingleFile) &&
                        IsCustomFileNamePDF;
            }

            if (property == ExportProgressAddressPDFProperty)
            {
                // Both the progress switch and export must be on; either one off gives false.
                return IsUseProgressRegPDF &&
                        (IsExportPDF);
            }

            if (property == SubDirectoryAddressPDFProperty)
            {
                // Both export and the subdirectory-address switch must be on; either one off gives
                // false.
                return IsExportPDF &&
                        IsUseSubAddressDirectoryPDF;
            }

            // Any property other than the five addresses gets the base class's answer.
            return base.IsPropertyEffective(property);
        }

        #region DataAccess(数据访问)

        /// <summary>
        /// 根据数据传输对象创建对象
        /// </summary>
        /// <param name="exportPDFInfoDto"></param>
        /// <returns></returns>
        public static ExportPDFInfo FetchAsChild(ExportPDFInfoDto exportPDFInfoDto)
        {
            // The data portal creates the object through the private constructor and calls
            // Child_Fetch with this DTO; Child_Create does not run on this path.
            return DataPortal.FetchChild<ExportPDFInfo>(exportPDFInfoDto);
        }

        /// <summary>
        /// Reached only through DataPortal.FetchChild, which finds this method by its name and
        /// parameter type.
        /// </summary>
        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(ExportPDFInfoDto exportPDFInfoDto)
        {
            // A null DTO throws rather than leaving the object unfilled.
            if (exportPDFInfoDto == null)
            {
                throw new ArgumentNullException("exportPDFInfoDto");
            }

            // DTOs older than version 1 have the four newer settings forced to off or empty before
            // loading, whatever values they held. Save always stamps version 1, so a DTO written
            // by Save skips this block.
            if (exportPDFInfoDto.Version < 1)
            {
                exportPDFInfoDto.IsUseProgressRegPDF = false;
                exportPDFInfoDto.IsUseSubAddressDirectoryPDF = false;
                exportPDFInfoDto.UsePasswordPDF = false;
                // This is an empty string rather than null, so the Trim call in the password rule
                // has a value if the switch is later turned on.
                exportPDFInfoDto.PasswordPDF = string.Empty;
            }

            // These two addresses are fetched unconditionally below, so a missing one is filled
            // with a default DTO first.
            if (exportPDFInfoDto.SubDirectoryAddressPDF == null)
            {
                // Word type and 16 words, the same shape Child_Create gives a new subdirectory
                // address.
                exportPDFInfoDto.SubDirectoryAddressPDF = new AddressInfoDto
                                                          {
                                                              AddressType = AddressTypeDto.Word,
                                                              WordCount = 16
                                                          };
            }

            if (exportPDFInfoDto.ExportProgressAddressPDF == null)
            {
                // Word type, as Child_Create gives a new progress address.
                exportPDFInfoDto.ExportProgressAddressPDF = new AddressInfoDto {AddressType = AddressTypeDto.Word};
            }

            // Values are assigned with checks bypassed, so no rule runs against a partly loaded
            // object.
            using (BypassPropertyChecks)
            {
                IsExportPDF = exportPDFInfoDto.IsExportPDF;

                // The trigger, location and file-name addresses are assigned only when the DTO
                // carries them; no default is made for them on this path.
                if (exportPDFInfoDto.TriggerRegisterAddressPDF != null)
                {
                    TriggerRegisterAddressPDF = AddressInfo.FetchAsChild(
                        exportPDFInfoDto.TriggerRegisterAddressPDF);
                }

                // FromDto converts each DTO enum to its model type; Save uses ToDto for the
                // reverse.
                PDFExportLocationType = exportPDFInfoDto.PDFExportLocationType.FromDto();

                SaveTargetPDF = exportPDFInfoDto.SaveTargetPDF.FromDto();

                if (exportPDFInfoDto.RegisterLocationAddressPDF != null)
                {
                    RegisterLocationAddressPDF = AddressInfo.FetchAsChild(
                        exportPDFInfoDto.RegisterLocationAddressPDF);

                    // The flag is set again after loading, so a fetched location address has its
                    // data type disabled like a new one.
                    RegisterLocationAddressPDF.DataTypeIsEnabled = false;
                }

                // Copied as is; an empty name is reported by the subdirectory rule when rules next
                // run with export on.
                SubDirectoryPDF = exportPDFInfoDto.SubDirectoryPDF;

                SaveMethodPDF = exportPDFInfoDto.SaveMethodPDF.FromDto();

                IsCustomFileNamePDF = exportPDFInfoDto.IsCustomFileNamePDF;

                if (exportPDFInfoDto.CustomFileNameAddressPDF != null)
                {
                    CustomFileNameAddressPDF = AddressInfo.FetchAsChild(
                        exportPDFInfoDto.CustomFileNameAddressPDF);
                }

                IsUseProgressRegPDF = exportPDFInfoDto.IsUseProgressRegPDF;

                // The progress and subdirectory DTOs are never null here because of the defaults
                // filled in above.
                ExportProgressAddressPDF = AddressInfo.FetchAsChild(
                    exportPDFInfoDto.ExportProgressAddressPDF);

                SubDirectoryAddressPDF = AddressInfo.FetchAsChild(
                    exportPDFInfoDto.SubDirectoryAddressPDF);

                IsUseSubAddressDirectoryPDF = exportPDFInfoDto.IsUseSubAddressDirectoryPDF;

                UsePasswordPDF = exportPDFInfoDto.UsePasswordPDF;

                PasswordPDF = exportPDFInfoDto.PasswordPDF;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="exportPDFInfoDto"></param>
        public void Save(ExportPDFInfoDto exportPDFInfoDto)
        {
            // Writes into the caller's DTO rather than returning a new one.
            if (exportPDFInfoDto == null)
            {
                throw new ArgumentNullException("exportPDFInfoDto");
            }

            exportPDFInfoDto.IsExportPDF = IsExportPDF;

            // A null model address is skipped, and the DTO's address is left as it was.
            if (TriggerRegisterAddressPDF != null)
            {
                if (exportPDFInfoDto.TriggerRegisterAddressPDF == null)
                {
                    // Created on demand so AddressInfo.Save has an object to fill; an existing DTO
                    // address is reused.
                    exportPDFInfoDto.TriggerRegisterAddressPDF = new AddressInfoDto();
                }
                
                TriggerRegisterAddressPDF.Save(exportPDFInfoDto.TriggerRegisterAddressPDF);
            }

            // Enums go back through ToDto, the reverse of the FromDto calls in Child_Fetch.
            exportPDFInfoDto.PDFExportLocationType = PDFExportLocationType.ToDto();

            exportPDFInfoDto.SaveTargetPDF = SaveTargetPDF.ToDto();

            if (RegisterLocationAddressPDF != null)
            {
                if (exportPDFInfoDto.RegisterLocationAddressPDF == null)
                {
                    exportPDFInfoDto.RegisterLocationAddressPDF = new AddressInfoDto();
                }

                RegisterLocationAddressPDF.Save(exportPDFInfoDto.RegisterLocationAddressPDF);
            }

            // Copied even when empty; validation, not saving, is where an empty name is reported.
            exportPDFInfoDto.SubDirectoryPDF = SubDirectoryPDF;

            exportPDFInfoDto.SaveMethodPDF = SaveMethodPDF.ToDto();

            exportPDFInfoDto.IsCustomFileNamePDF = IsCustomFileNamePDF;

            if (CustomFileNameAddressPDF != null)
            {
                if (exportPDFInfoDto.CustomFileNameAddressPDF == null)
                {
                    exportPDFInfoDto.CustomFileNameAddressPDF = new AddressInfoDto();
                }

                CustomFileNameAddressPDF.Save(exportPDFInfoDto.CustomFileNameAddressPDF);
            }

            if (ExportProgressAddressPDF != null)
            {
                if (exportPDFInfoDto.ExportProgressAddressPDF == null)
                {
                    exportPDFInfoDto.ExportProgressAddressPDF = new AddressInfoDto();
                }

                ExportProgressAddressPDF.Save(exportPDFInfoDto.ExportProgressAddressPDF);
            }

            if (SubDirectoryAddressPDF != null)
            {
                if (exportPDFInfoDto.SubDirectoryAddressPDF == null)
                {
                    exportPDFInfoDto.SubDirectoryAddressPDF = new AddressInfoDto();
                }

                SubDirectoryAddressPDF.Save(exportPDFInfoDto.SubDirectoryAddressPDF);
            }

            // The switches and password are written unconditionally, so Child_Fetch reads them
            // back as stored once the version is current.
            exportPDFInfoDto.IsUseSubAddressDirectoryPDF = IsUseSubAddressDirectoryPDF;

            exportPDFInfoDto.IsUseProgressRegPDF = IsUseProgressRegPDF;

            exportPDFInfoDto.UsePasswordPDF = UsePasswordPDF;

            exportPDFInfoDto.PasswordPDF = PasswordPDF;

            // Stamped last. With version 1 in place, the next Child_Fetch keeps the progress,
            // subdirectory-address and password values instead of resetting them.
            exportPDFInfoDto.Version = 1;
        }

        #endregion

        #region PropertyInfoList

        /// <summary>
        ///     导出到PDF
        /// </summary>
        public static readonly PropertyInfo<bool>
            IsExportPDFProperty = RegisterProperty<bool>(c => c.IsExportPDF,
                                                          RelationshipTypes.Child);

        /// <summary>
        ///     PDF触发登记的地址Abbreviation
        /// </summary>
        public static readonly PropertyInfo<AddressInfo>
            TriggerRegisterAddressPDFProperty = RegisterProperty<AddressInfo>(c => c.TriggerRegisterAddressPDF,
                                                                               RelationshipTypes.Child);

        /// <summary>
        ///     PDF导出位置设定
        /// </summary>
        public static readonly PropertyInfo<CSVExportLocationType>
            PDFExportLocationTypeProperty = RegisterProperty<CSVExportLocationType>(c => c.PDFExportLocationType,
                                                                                     RelationshipTypes.Child);

        /// <summary>
        ///     保存选项
        /// </summary>
        public static readonly PropertyInfo<CSVSaveTargetType>
            SaveTargetPDFProperty = RegisterProperty<CSVSaveTargetType>(c => c.SaveTargetPDF,
                                                                         RelationshipTypes.Child);

        /// <summary>
        ///     PDF保存目录登记位置
        /// </summary>
        public static readonly PropertyInfo<AddressInfo>
            RegisterLocationAddressPDFProperty = RegisterProperty<AddressInfo>(c => c.RegisterLocationAddressPDF,
                                                                                RelationshipTypes.Child);

        /// <summary>
        ///     PDF保存的子目录
        /// </summary>
        public static readonly PropertyInfo<string>
            SubDirectoryPDFProperty = RegisterProperty<string>(c => c.SubDirectoryPDF,
                                                                RelationshipTypes.Child);

        /// <summary>
        ///     PDF保存方法
        /// </summary>
        public static readonly PropertyInfo<HistoryDataSaveMethod>
            SaveMethodPDFProperty = RegisterProperty<HistoryDataSaveMethod>(c => c.SaveMethodPDF,
                                                                             RelationshipTypes.Child);

        /// <summary>
        ///     自定义文件名
        /// </summary>
        public static readonly PropertyInfo<bool>
            IsCustomFileNamePDFProperty = RegisterProperty<bool>(c => c.IsCustomFileNamePDF,
                                                                  RelationshipTypes.Child);

        /// <summary>
        ///     自定义文件名登记位置
        /// </summary>
        public static readonly PropertyInfo<AddressInfo>
            CustomFileNameAddressPDFProperty =
                RegisterProperty<AddressInfo>(c => c.CustomFileNameAddressPDF, RelationshipTypes.Child);

        /// <summary>
        ///     是否使用导出进度
        /// </summary>
        public static readonly PropertyInfo<bool>
            IsUseProgressRegPDFProperty = RegisterProperty<bool>(c => c.IsUseProgressRegPDF);

        /// <summary>
        ///     进度登记地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo>
            ExportProgressAddressPDFProperty = RegisterProperty<AddressInfo>(c => c.ExportProgressAddressPDF,
                                                                              RelationshipTypes.Child);

        /// <summary>
        ///     子目录地址信息
        /// </summary>
        public static readonly PropertyInfo<AddressInfo>
            SubDirectoryAddressPDFProperty = RegisterProperty<AddressInfo>(c => c.SubDirectoryAddressPDF,
                                                                            RelationshipTypes.Child);

        /// <summary>
        ///     是否采用子目录地址
        /// </summary>
        public static readonly PropertyInfo<bool>
            IsUseSubAddressDirectoryPDFProperty = RegisterProperty<bool>(c => c.IsUseSubAddressDirectoryPDF);

        /// <summary>
        ///     是否使用密码
        /// </summary>
        public static readonly PropertyInfo<bool>
            UsePasswordPDFProperty = RegisterProperty<bool>(c => c.UsePasswordPDF);

        /// <summary>
        ///     导出密码
        /// </summary>
        public static readonly PropertyInfo<string>
            PasswordPDFProperty = RegisterProperty<string>(c => c.PasswordPDF);

        #endregion
    }
}
