/*
 * Holds the query and export settings of an operation-log part as a CSLA child business object. It
 * keeps a search on/off flag, a query type, three child addresses (one bit address and two word
 * addresses), and child CSV and PDF export settings. Child_Create builds default children.
 * Child_Fetch loads the object from a DTO, and Save writes it back into one, stamping Version 1 so
 * the upgrade step in Child_Fetch only affects older DTOs. Validation rules demand non-empty
 * addresses only while searching is enabled, and IsPropertyEffective and the reference relations
 * express the same conditions. OnChildChanged re-raises address edits on the owning property so
 * those rules see them.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.OperateLogPart
{
    [Serializable]
    public class OperateLogQueryInfo : XmlModelBase<OperateLogQueryInfo>, IOperateLogQueryModel
    {
        /// <summary>
        /// Master switch for searching: every address rule and every IsPropertyEffective answer for
        /// an address depends on it.
        /// </summary>
        public static readonly PropertyInfo<bool> UseSearchFunctionProperty = RegisterProperty<bool>(a => a.UseSearchFunction);
        public bool UseSearchFunction
        {
            get { return GetProperty(UseSearchFunctionProperty); }
            set { SetProperty(UseSearchFunctionProperty, value); }
        }

        /// <summary>
        /// Only consulted for the register-control address, which is required and effective solely
        /// when this equals RegisterControl.
        /// </summary>
        public static readonly PropertyInfo<OperateLogQueryType> QueryTypeProperty = RegisterProperty<OperateLogQueryType>(a => a.QueryType);
        public OperateLogQueryType QueryType
        {
            get { return GetProperty(QueryTypeProperty); }
            set { SetProperty(QueryTypeProperty, value); }
        }

        /// <summary>
        /// Registered with the Child relationship so CSLA counts this address's edit and validity
        /// state as part of the owner. The setter is private and only used during create and fetch,
        /// and the explicit interface member below exposes it as IWritableAddress.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RegisterControlAddressProperty = RegisterProperty<AddressInfo>(c => c.RegisterControlAddress, RelationshipTypes.Child);
        IWritableAddress IOperateLogQueryModel.RegisterControlAddress { get { return RegisterControlAddress; } }
        public AddressInfo RegisterControlAddress
        {
            get { return GetProperty(RegisterControlAddressProperty); }
            private set { SetProperty(RegisterControlAddressProperty, value); }
        }


        public static readonly PropertyInfo<AddressInfo> TriggerBitAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerBitAddress, RelationshipTypes.Child);
        IWritableAddress IOperateLogQueryModel.TriggerBitAddress { get { return TriggerBitAddress; } }
        public AddressInfo TriggerBitAddress
        {
            get { return GetProperty(TriggerBitAddressProperty); }
            private set { SetProperty(TriggerBitAddressProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> SearchRegisterAddressProperty = RegisterProperty<AddressInfo>(c => c.SearchRegisterAddress, RelationshipTypes.Child);
        IWritableAddress IOperateLogQueryModel.SearchRegisterAddress { get { return SearchRegisterAddress; } }
        public AddressInfo SearchRegisterAddress
        {
            get { return GetProperty(SearchRegisterAddressProperty); }
            private set { SetProperty(SearchRegisterAddressProperty, value); }
        }

        /// <summary>
        /// ExportCsvInfo, with different casing, returns this same child typed as IExportCSVModel;
        /// ExportPdfInfo does the same for the PDF child.
        /// </summary>
        public static readonly PropertyInfo<ExportCSVInfo> ExportCSVInfoProperty = RegisterProperty<ExportCSVInfo>(c => c.ExportCSVInfo, RelationshipTypes.Child);
        public IExportCSVModel ExportCsvInfo { get { return ExportCSVInfo; } }
        public ExportCSVInfo ExportCSVInfo
        {
            get { return GetProperty(ExportCSVInfoProperty); }
            private set { SetProperty(ExportCSVInfoProperty, value); }
        }

        public static readonly PropertyInfo<ExportPDFInfo> ExportPDFInfoProperty = RegisterProperty<ExportPDFInfo>(c => c.ExportPDFInfo, RelationshipTypes.Child);
        public IExportPDFModel ExportPdfInfo { get { return ExportPDFInfo; } }
        public ExportPDFInfo ExportPDFInfo
        {
            get { return GetProperty(ExportPDFInfoProperty); }
            private set { SetProperty(ExportPDFInfoProperty, value); }
        }

        #region Factory

        /// <summary>
        /// Instances come only from CreateAsChild or FetchAsChild through the data portal.
        /// </summary>
        private OperateLogQueryInfo()
        {
            /* require use of factory method */
        }

        public static OperateLogQueryInfo CreateAsChild()
        {
            return DataPortal.CreateChild<OperateLogQueryInfo>();
        }

        /// <summary>
        /// Creates every child up front, so a new object never starts with a missing address or
        /// export child.
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign children without running rules
            // or raising change notifications during construction.
            using (BypassPropertyChecks)
            {
                RegisterControlAddress = AddressInfo.CreateAsChild();
                // The register-control and search-register addresses are word addresses, while the
                // trigger below is a bit address.
                RegisterControlAddress.AddressType = AddressType.Word;
                TriggerBitAddress = AddressInfo.CreateAsChild();
                TriggerBitAddress.AddressType = AddressType.Bit;
                SearchRegisterAddress = AddressInfo.CreateAsChild();
                SearchRegisterAddress.AddressType = AddressType.Word;
                ExportCSVInfo = ExportCSVInfo.CreateAsChild();
                ExportPDFInfo = ExportPDFInfo.CreateAsChild();
            }
            // Base creation runs after the children exist, so anything it does sees a complete
            // object.
            base.Child_Create();
        }

        #endregion Factory

        #region Business Rules

        /// <summary>
        /// The three address rules are added after the base rules and are independent of each
        /// other, so their order does not matter.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddTriggerBitAddressRule();
            AddSearchRegisterAddressRule();
            AddRegisterControlAddressRule();

          
        }

        private void AddTriggerBitAddressRule()
        {
            // Adds an error to the trigger address when searching is on and its Abbreviation is
            // null or empty. For example, with UseSearchFunction false an empty abbreviation
            // passes, and with true the same value fails.
            var rule = new Lambda(TriggerBitAddressProperty, t =>
              {
                  var target = t.Target as OperateLogQueryInfo;
                  if (target.UseSearchFunction && string.IsNullOrEmpty(target.TriggerBitAddress.Abbreviation))
                  {
                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.ErrorResult_Address_Cannot_Be_Empty}"));
                  }
              });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        ///     Address值验证
        /// </summary>
        private void AddSearchRegisterAddressRule()
        {
            // Applies the same condition as the trigger rule, to the search-register address.
            var rule = new Lambda(SearchRegisterAddressProperty, t =>
              {
                  var target = t.Target as OperateLogQueryInfo;
                  if (target.UseSearchFunction && string.IsNullOrEmpty(target.SearchRegisterAddress.Abbreviation))
                  {
                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.ErrorResult_Address_Cannot_Be_Empty}"));
                  }
              });
            BusinessRules.AddRule(rule);
        }

        private void AddRegisterControlAddressRule()
        {
            var rule = new Lambda(RegisterControlAddressProperty, t =>
              {
                  var target = t.Target as OperateLogQueryInfo;
                  // All three conditions must hold. With UseSearchFunction true but any QueryType
                  // other than RegisterControl, an empty register-control address still passes.
                  if (target.UseSearchFunction && target.QueryType == OperateLogQueryType.RegisterControl && string.IsNullOrEmpty(target.RegisterControlAddress.Abbreviation))
                  {
                      t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.ErrorResult_Address_Cannot_Be_Empty}"));
                  }
              });
            BusinessRules.AddRule(rule);
        }

        #endregion

        #region CheckRules

        /// <summary>
        /// Runs every rule of this object; the overload below limits the run to the rules of one
        /// property.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// Public pass-through to the base method, so outside callers can re-validate a property
        /// and raise its change notification in one call.
        /// </summary>
        public void CheckRulesAndNotifyChanged(IPropertyInfo property)
        {
            base.CheckRulesAndNotifyChanged(property);
        }

        #endregion CheckRules

        #region Reference Relations

        /// <summary>
        /// When a property inside one of the address children changes, this marks the owning
        /// address property as changed, so its lambda rule is evaluated again. Children are matched
        /// by reference, and events without PropertyChangedArgs are ignored.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.ChildObject != null && e.PropertyChangedArgs != null)
            {
                if (e.ChildObject == TriggerBitAddress)
                {
                    PropertyHasChanged(TriggerBitAddressProperty);
                }
                if (e.ChildObject == SearchRegisterAddress)
                {
                    PropertyHasChanged(SearchRegisterAddressProperty);
                }
                if (e.ChildObject == RegisterControlAddress)
                {
                    PropertyHasChanged(RegisterControlAddressProperty);
                }
            }

            // The base call still runs in every case, so normal child-change propagation
            // continues.
            base.OnChildChanged(e);
        }

        /// <summary>
        /// Declares which properties each address reference depends on. The register-control
        /// address depends on both UseSearchFunction and QueryType, and the other two depend on
        /// UseSearchFunction only.
        /// </summary>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(RegisterControlAddressProperty, new IPropertyInfo[] { UseSearchFunctionProperty, QueryTypeProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(TriggerBitAddressProperty, UseSearchFunctionProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(SearchRegisterAddressProperty, UseSearchFunctionProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// Mirrors the validation conditions. With UseSearchFunction true and QueryType
        /// RegisterControl, all three addresses are effective; with another query type, only the
        /// trigger and search-register addresses are. Properties not handled here fall through to
        /// the base.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == RegisterControlAddressProperty)
            {
                return UseSearchFunction && QueryType == OperateLogQueryType.RegisterControl;
            }
            if (property == TriggerBitAddressProperty)
            {
                return UseSearchFunction;
            }
            if (property == SearchRegisterAddressProperty)
            {
                return UseSearchFunction;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion Reference Relations

        #region Data Access

        public static OperateLogQueryInfo FetchAsChild(OperateLogQueryInfoDto operateLogQueryInfoDto)
        {
            return DataPortal.FetchChild<OperateLogQueryInfo>(operateLogQueryInfoDto);
        }

        [Obfuscation(Feature = "renaming")]
        private void Child_Fetch(OperateLogQueryInfoDto operateLogQueryInfoDto)
        {
            // A null DTO is rejected before anything is assigned.
            if (operateLogQueryInfoDto == null)
            {
                throw new ArgumentNullException("operateLogQueryInfoDto");
            }

#pragma warning disable 612,618
            if (operateLogQueryInfoDto.Version < 1 && operateLogQueryInfoDto.ExportPDFInfo == null)
            {
                operateLogQueryInfoDto.ExportPDFInfo = new ExportPDFInfoDto
                 {
                     TriggerRegisterAddressPDF = AddressInfoDto.GetBitAddress(),
                     RegisterLocationAddressPDF = AddressInfoDto.GetWordAddress(),
                     SubDirectoryPDF = "PDF_EVENT",
                     CustomFileNameAddressPDF = new AddressInfoDto
                     {
                         DataType = FenviDor.Models.HMI.DataTypeDto.String,
                         DataTypeIsVisible = false,
                         WordCount = 16
                     },
                     ExportProgressAddressPDF = AddressInfoDto.GetWordAddress(),
                     SubDirectoryAddressPDF = AddressInfoDto.GetWordAddress()
                 };
                // Widens the sub-directory address to 16 words after the helper creates it,
                // matching the custom file-name address.
                operateLogQueryInfoDto.ExportPDFInfo.SubDirectoryAddressPDF.WordCount = 16;
            }
#pragma warning restore 612,618
            // Values are loaded with rule checks bypassed, so no rule runs while the object is
            // only partly filled.
            using (BypassPropertyChecks)
            {
                UseSearchFunction = operateLogQueryInfoDto.UseSearchFunction;
                QueryType = operateLogQueryInfoDto.QueryType.FromDto();

                // A missing DTO child leaves its property unassigned, because fetching does not
                // run Child_Create. The null checks in Save handle that case.
                if (operateLogQueryInfoDto.RegisterControlAddress != null)
                {
                    RegisterControlAddress = AddressInfo.FetchAsChild(operateLogQueryInfoDto.RegisterControlAddress);
                }
                if (operateLogQueryInfoDto.TriggerBitAddress != null)
                {
                    TriggerBitAddress = AddressInfo.FetchAsChild(operateLogQueryInfoDto.TriggerBitAddress);
                }
                if (operateLogQueryInfoDto.SearchRegisterAddress != null)
                {
                    SearchRegisterAddress = AddressInfo.FetchAsChild(operateLogQueryInfoDto.SearchRegisterAddress);
                }
                if (operateLogQueryInfoDto.ExportCSVInfo != null)
                {
                    ExportCSVInfo = ExportCSVInfo.FetchAsChild(operateLogQueryInfoDto.ExportCSVInfo);
                }
                if (operateLogQueryInfoDto.ExportPDFInfo != null)
                {
                    ExportPDFInfo = ExportPDFInfo.FetchAsChild(operateLogQueryInfoDto.ExportPDFInfo);
                }
            }
        }

        /// <summary>
        /// Writes into the caller's DTO. Existing child DTOs are reused and filled in place, a new
        /// one is created only where the DTO has none, and a null child on this object leaves the
        /// DTO's value untouched.
        /// </summary>
        public void Save(OperateLogQueryInfoDto operateLogQueryInfoDto)
        {
            if (operateLogQueryInfoDto == null)
            {
                throw new ArgumentNullException("operateLogQueryInfoDto");
            }

            operateLogQueryInfoDto.UseSearchFunction = UseSearchFunction;
            operateLogQueryInfoDto.QueryType = QueryType.ToDto();

            if (RegisterControlAddress != null)
            {
                if (operateLogQueryInfoDto.RegisterControlAddress == null)
                {
                    operateLogQueryInfoDto.RegisterControlAddress = new AddressInfoDto();
                }
                RegisterControlAddress.Save(operateLogQueryInfoDto.RegisterControlAddress);
            }
            if (TriggerBitAddress != null)
            {
                if (operateLogQueryInfoDto.TriggerBitAddress == null)
                {
                    operateLogQueryInfoDto.TriggerBitAddress = new AddressInfoDto();
                }
                TriggerBitAddress.Save(operateLogQueryInfoDto.TriggerBitAddress);
            }
            if (SearchRegisterAddress != null)
            {
                if (operateLogQueryInfoDto.SearchRegisterAddress == null)
                {
                    operateLogQueryInfoDto.SearchRegisterAddress = new AddressInfoDto();
                }
                SearchRegisterAddress.Save(operateLogQueryInfoDto.SearchRegisterAddress);
            }
            if (ExportCSVInfo != null)
            {
                if (operateLogQueryInfoDto.ExportCSVInfo == null)
                {
                    operateLogQueryInfoDto.ExportCSVInfo = new ExportCSVInfoDto();
                }
                ExportCSVInfo.Save(operateLogQueryInfoDto.ExportCSVInfo);
            }
            if (ExportPDFInfo != null)
            {
                if (operateLogQueryInfoDto.ExportPDFInfo == null)
                {
                    operateLogQueryInfoDto.ExportPDFInfo = new ExportPDFInfoDto();
                }
                ExportPDFInfo.Save(operateLogQueryInfoDto.ExportPDFInfo);
            }

            // Stamping Version 1 keeps the PDF-default upgrade in Child_Fetch from running when
            // this DTO is loaded again.
            operateLogQueryInfoDto.Version = 1;
        }

        #endregion
    }
}
