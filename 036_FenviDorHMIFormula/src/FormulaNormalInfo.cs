/*
 * Holds the general settings of one formula as a CSLA child business object: its name, length,
 * group count, several optional addresses, and CSV import/export options. Instances come either
 * from CreateAsChild, which fills in defaults, or from FetchAsChild, which loads a
 * FormulaNormalInfoDto and upgrades data saved at older versions. Save writes the state back into
 * a DTO stamped as version 3. Each optional address is paired with a bool flag that switches it
 * on, and the rules, IsPropertyEffective and the reference relations all rely on those same pairs.
 * Edits on the child addresses and on GuiExport/GuiImport flow back through event handlers and
 * OnChildChanged, which re-run rules and recompute IEValidation.
 */
namespace FenviDor.HMI.Formula
{
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using FenviDor.Components.Common.GuiExport;
    using FenviDor.Components.Common.GuiImport;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.Recipe.Query;
    using FenviDor.Hmi.Formula;
    using FenviDor.Hmi.FormulaLibrary;
    using FenviDor.Hmi.Models.Components.Common.GuiExport;
    using FenviDor.Hmi.Models.Components.Common.GuiImport;
    using FenviDor.Hmi.Reference;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Models.Rules;
    using FenviDor.Reference;
    using ICSharpCode.Core;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Serializable so CSLA can clone it and move it through the data portal. The class keeps no
    /// state outside its registered properties plus the event subscriptions made by BindEvents.
    /// </summary>
    [Serializable]
    public class FormulaNormalInfo : XmlModelBase<FormulaNormalInfo>, IFormulaNormalInfo, INotifyPropertyChanged, IFormulaNormalModel
    {
        /// <summary>
        /// Not entered by the user. OnChildChanged derives it from GuiExport/GuiImport, and the
        /// export-control rule reports an error when it is false while IsEnableCsv is on.
        /// </summary>
        public static readonly PropertyInfo<bool> IEValidationProperty = RegisterProperty<bool>(c => c.IEValidation);

        public bool IEValidation
        {
            get
            {
                return base.GetProperty<bool>(IEValidationProperty);
            }
            set
            {
                base.SetProperty<bool>(IEValidationProperty, value);
            }
        }

        /// <summary>
        /// Child relationship, so CSLA tracks the import settings' dirty and valid state and raises
        /// OnChildChanged when they change.
        /// </summary>
        public static readonly PropertyInfo<GuiImportData> GuiImportProperty = RegisterProperty<GuiImportData>(c => c.GuiImport, RelationshipTypes.Child);

        public GuiImportData GuiImport
        {
            get
            {
                return base.GetProperty<GuiImportData>(GuiImportProperty);
            }
            set
            {
                base.SetProperty<GuiImportData>(GuiImportProperty, value);
            }
        }

        /// <summary>
        /// Child relationship like GuiImport. Its settings drive the IEValidation computation in
        /// OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<GuiExportData> GuiExportProperty = RegisterProperty<GuiExportData>(c => c.GuiExport, RelationshipTypes.Child);

        public GuiExportData GuiExport
        {
            get
            {
                return base.GetProperty<GuiExportData>(GuiExportProperty);
            }
            set
            {
                base.SetProperty<GuiExportData>(GuiExportProperty, value);
            }
        }

        /// <summary>
        /// Turning this on or off re-runs the IEValidation rule through the Dependency registered
        /// in AddBusinessRules.
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnableCsvProperty = RegisterProperty<bool>(c => c.IsEnableCsv);

        public bool IsEnableCsv
        {
            get
            {
                return base.GetProperty<bool>(IsEnableCsvProperty);
            }
            set
            {
                base.SetProperty<bool>(IsEnableCsvProperty, value);
            }
        }

        /// <summary>
        /// Gates StatusAddress: rules, IsPropertyEffective and the reference relation treat that
        /// address as active only while this is true.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseStatusAddressProperty = RegisterProperty<bool>(c => c.IsUseStatusAddress);
        public bool IsUseStatusAddress
        {
            get
            {
                return base.GetProperty<bool>(IsUseStatusAddressProperty);
            }
            set
            {
                base.SetProperty<bool>(IsUseStatusAddressProperty, value);
            }
        }

        /// <summary>
        /// The private setter means the child is replaced only in Child_Create and Child_Fetch.
        /// Callers edit the existing AddressInfo in place, and those edits reach OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> StatusAddressProperty = RegisterProperty<AddressInfo>(c => c.StatusAddress, RelationshipTypes.Child);

        public AddressInfo StatusAddress
        {
            get
            {
                return base.GetProperty<AddressInfo>(StatusAddressProperty);
            }
            private set
            {
                base.SetProperty<AddressInfo>(StatusAddressProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> IsRecipeProperty = RegisterProperty<bool>(c => c.IsRecipe);

        public bool IsRecipe
        {
            get
            {
                return base.GetProperty<bool>(IsRecipeProperty);
            }
            set
            {
                base.SetProperty<bool>(IsRecipeProperty, value);
            }
        }

        /// <summary>
        /// Validated by the Lambda rule in AddBusinessRules. Changes publish
        /// FormulaNameChanging/FormulaNameChanged messages.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get
            {
                return base.GetProperty<string>(NameProperty);
            }
            set
            {
                base.SetProperty<string>(NameProperty, value);
            }
        }

        /// <summary>
        /// Defaults to 1 on create. The rule rejects 0 and anything above 30000.
        /// </summary>
        public static readonly PropertyInfo<int> FormulaLengthProperty = RegisterProperty<int>(c => c.FormulaLength);

        public int FormulaLength
        {
            get
            {
                return base.GetProperty<int>(FormulaLengthProperty);
            }
            set
            {
                base.SetProperty<int>(FormulaLengthProperty, value);
            }
        }

        /// <summary>
        /// Defaults to 1000. It must stay within 1..65535 through MinValue/MaxValue rules, and data
        /// saved before version 1 loads as 1.
        /// </summary>
        public static readonly PropertyInfo<int> GroupCountProperty = RegisterProperty<int>(c => c.GroupCount);

        public int GroupCount
        {
            get
            {
                return base.GetProperty<int>(GroupCountProperty);
            }
            set
            {
                base.SetProperty<int>(GroupCountProperty, value);
            }
        }

        /// <summary>
        /// Copied to and from the DTO unchanged. No rule in this class checks it.
        /// </summary>
        public static readonly PropertyInfo<uint> WordAddressRangeIdProperty = RegisterProperty<uint>(c => c.WordAddressRangeId);

        public uint WordAddressRangeId
        {
            get
            {
                return base.GetProperty<uint>(WordAddressRangeIdProperty);
            }
            set
            {
                base.SetProperty<uint>(WordAddressRangeIdProperty, value);
            }
        }

        public static readonly PropertyInfo<uint> BitAddressRangeIdProperty = RegisterProperty<uint>(c => c.BitAddressRangeId);

        public uint BitAddressRangeId
        {
            get
            {
                return base.GetProperty<uint>(BitAddressRangeIdProperty);
            }
            set
            {
                base.SetProperty<uint>(BitAddressRangeIdProperty, value);
            }
        }

        /// <summary>
        /// Persisted as is, like the two range ids above.
        /// </summary>
        public static readonly PropertyInfo<uint> CurrentFormulaRegIdProperty = RegisterProperty<uint>(c => c.CurrentFormulaRegId);

        public uint CurrentFormulaRegId
        {
            get
            {
                return base.GetProperty<uint>(CurrentFormulaRegIdProperty);
            }
            set
            {
                base.SetProperty<uint>(CurrentFormulaRegIdProperty, value);
            }
        }

        /// <summary>
        /// Gates ExternalAddress: the address must be non-empty only while this is true.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseExternalAddressProperty = RegisterProperty<bool>(c => c.IsUseExternalAddress);

        public bool IsUseExternalAddress
        {
            get
            {
                return base.GetProperty<bool>(IsUseExternalAddressProperty);
            }
            set
            {
                base.SetProperty<bool>(IsUseExternalAddressProperty, value);
            }
        }

        /// <summary>
        /// Created as a word address with DataTypeCase.BitInWord, and the BitInWord case is set
        /// again after every fetch.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ExternalAddressProperty = RegisterProperty<AddressInfo>(c => c.ExternalAddress, RelationshipTypes.Child);
        public AddressInfo ExternalAddress
        {
            get
            {
                return base.GetProperty<AddressInfo>(ExternalAddressProperty);
            }
            private set
            {
                base.SetProperty<AddressInfo>(ExternalAddressProperty, value);
            }
        }

        /// <summary>
        /// Gates CurrentFormulaAddress, both for its required-address rule and for
        /// IsShowCurrFAComment.
        /// </summary>
        public static readonly PropertyInfo<bool> IsClearCurrentFormulaAddressProperty = RegisterProperty<bool>(c => c.IsClearCurrentFormulaAddress);

        public bool IsClearCurrentFormulaAddress
        {
            get
            {
                return base.GetProperty<bool>(IsClearCurrentFormulaAddressProperty);
            }
            set
            {
                base.SetProperty<bool>(IsClearCurrentFormulaAddressProperty, value);
            }
        }

        /// <summary>
        /// Word address. Its PropertyChanged handler also refreshes the CurrFAComment bindings.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CurrentFormulaAddressProperty = RegisterProperty<AddressInfo>(c => c.CurrentFormulaAddress, RelationshipTypes.Child);
        public AddressInfo CurrentFormulaAddress
        {
            get
            {
                return base.GetProperty<AddressInfo>(CurrentFormulaAddressProperty);
            }
            private set
            {
                base.SetProperty<AddressInfo>(CurrentFormulaAddressProperty, value);
            }
        }

        /// <summary>
        /// Gates AllFormulaAddress, both for its required-address rule and for IsShowAllFAComment.
        /// </summary>
        public static readonly PropertyInfo<bool> IsClearAllFormulaAddressProperty = RegisterProperty<bool>(c => c.IsClearAllFormulaAddress);

        public bool IsClearAllFormulaAddress
        {
            get
            {
                return base.GetProperty<bool>(IsClearAllFormulaAddressProperty);
            }
            set
            {
                base.SetProperty<bool>(IsClearAllFormulaAddressProperty, value);
            }
        }

        /// <summary>
        /// Word address. Its PropertyChanged handler also refreshes the AllFAComment bindings.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AllFormulaAddressProperty = RegisterProperty<AddressInfo>(c => c.AllFormulaAddress, RelationshipTypes.Child);
        public AddressInfo AllFormulaAddress
        {
            get
            {
                return base.GetProperty<AddressInfo>(AllFormulaAddressProperty);
            }
            private set
            {
                base.SetProperty<AddressInfo>(AllFormulaAddressProperty, value);
            }
        }

        /// <summary>
        /// Gates OperationAddress, which is checked by CheckAddressValidRule with this flag as an
        /// input.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseOperationAddressProperty = RegisterProperty<bool>(c => c.IsUseOperationAddress);
        public bool IsUseOperationAddress
        {
            get
            {
                return base.GetProperty<bool>(IsUseOperationAddressProperty);
            }
            set
            {
                base.SetProperty<bool>(IsUseOperationAddressProperty, value);
            }
        }

        /// <summary>
        /// Starts from AddressInfoDto.GetBitAddress() on create, and again when loading data older
        /// than version 3.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> OperationAddressProperty = RegisterProperty<AddressInfo>(c => c.OperationAddress, RelationshipTypes.Child);

        public AddressInfo OperationAddress
        {
            get
            {
                return base.GetProperty<AddressInfo>(OperationAddressProperty);
            }
            private set
            {
                base.SetProperty<AddressInfo>(OperationAddressProperty, value);
            }
        }

        /// <summary>
        /// True only when the address has been chosen and its clear option is on. It is recomputed
        /// on read, and the handler for CurrentFormulaAddress raises its change notification.
        /// </summary>
        public bool IsShowCurrFAComment
        {
            get
            {
                return (!this.CurrentFormulaAddress.IsEmpty && this.IsClearCurrentFormulaAddress);
            }
        }

        public bool IsShowAllFAComment
        {
            get
            {
                return (!this.AllFormulaAddress.IsEmpty && this.IsClearAllFormulaAddress);
            }
        }

        /// <summary>
        /// Builds the text from two localized fragments that StringParser resolves from ${res:...}
        /// keys, with the address's register abbreviation placed between them.
        /// </summary>
        public string CurrFAComment
        {
            get
            {
                return (StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalViewModel.Comment11}") + this.CurrentFormulaAddress.GetRegAbbreviation(0) + StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalViewModel.Comment12}"));
            }
        }

        public string AllFAComment
        {
            get
            {
                return (StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalViewModel.Comment21}") + this.AllFormulaAddress.GetRegAbbreviation(0) + StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalViewModel.Comment22}"));
            }
        }

        /// <summary>
        /// These explicit implementations expose the AddressInfo and Gui children to
        /// IFormulaNormalModel users as read-only interface views.
        /// </summary>
        IWritableAddress IFormulaNormalModel.ExternalAddress
        {
            get
            {
                return this.ExternalAddress;
            }
        }

        IWritableAddress IFormulaNormalModel.CurrentFormulaAddress
        {
            get
            {
                return this.CurrentFormulaAddress;
            }
        }

        IWritableAddress IFormulaNormalModel.AllFormulaAddress
        {
            get
            {
                return this.AllFormulaAddress;
            }
        }

        IWritableAddress IFormulaNormalModel.OperationAddress
        {
            get
            {
                return this.OperationAddress;
            }
        }

        IWritableAddress IFormulaNormalModel.StatusAddress
        {
            get
            {
                return this.StatusAddress;
            }
        }

        IGuiExport IFormulaNormalModel.GuiExport
        {
            get
            {
                return this.GuiExport;
            }
        }

        IGuiImport IFormulaNormalModel.GuiImport
        {
            get
            {
                return this.GuiImport;
            }
        }

        /// <summary>
        /// Private, so instances come only through the DataPortal factory methods below.
        /// </summary>
        private FormulaNormalInfo()
        {
        }

        /// <summary>
        /// DataPortal.CreateChild calls Child_Create on a new instance, so the result is already
        /// populated with defaults.
        /// </summary>
        public static FormulaNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<FormulaNormalInfo>();
        }

        /// <summary>
        /// Fills in defaults for a new formula and then lets the base class run the business rules.
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks suppresses rule checks and change notifications while the
            // defaults are assigned. Without it, each assignment would re-run rules against a
            // half-built object.
            using (BypassPropertyChecks)
            {
                FormulaLength = 1;
                // All three addresses must exist before BindEvents subscribes to them, so they are
                // created here inside the same block.
                ExternalAddress = AddressInfo.CreateAsChild();
                ExternalAddress.AddressType = FenviDor.Hmi.Address.AddressType.Word;
                ExternalAddress.DataTypeCase = DataTypeCase.BitInWord;
                CurrentFormulaAddress = AddressInfo.CreateAsChild();
                CurrentFormulaAddress.AddressType = FenviDor.Hmi.Address.AddressType.Word;
                AllFormulaAddress = AddressInfo.CreateAsChild();
                AllFormulaAddress.AddressType = FenviDor.Hmi.Address.AddressType.Word;
                GroupCount = 1000;


                OperationAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetBitAddress());
                IsRecipe = true;
                StatusAddress = AddressInfo.CreateAsChild();
                IsEnableCsv = false;

                // Export and import start from empty DTOs. Export display is set to "Collapsed"
                // and the history save method to EveryDay.
                GuiExport = new GuiExportData(new FenviDor.Components.Common.GuiExport.GuiExportDto());
                GuiExport.DisplayExportName = "Collapsed";
                GuiExport.SaveMethod = FenviDor.Hmi.Components.Parts.HistoryDataSaveMethod.EveryDay;
                GuiImport = new GuiImportData(new FenviDor.Components.Common.GuiImport.GuiImportDto());
                // Must come after the addresses are assigned, because it hooks their
                // PropertyChanged events.
                BindEvents();
            }
            // Called after the bypass block ends. In CSLA the base Child_Create checks all rules,
            // so the new object's broken rules reflect the defaults.
            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this at the end, so fetched objects get the same event wiring as
        /// created ones.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            BindEvents();
        }

        /// <summary>
        /// Subscribes to the three addresses that have extra handlers. OperationAddress and
        /// StatusAddress changes are handled in OnChildChanged instead.
        /// </summary>
        private void BindEvents()
        {
            this.ExternalAddress.PropertyChanged += new PropertyChangedEventHandler(this.ExternalAddress_PropertyChanged);
            this.CurrentFormulaAddress.PropertyChanged += new PropertyChangedEventHandler(this.CurrentFormulaAddress_PropertyChanged);
            this.AllFormulaAddress.PropertyChanged += new PropertyChangedEventHandler(this.AllFormulaAddress_PropertyChanged);
        }

        /// <summary>
        /// Re-runs ExternalAddress's rules whenever any of its properties changes. This lets the
        /// "select an address" error clear as soon as an address is picked.
        /// </summary>
        private void ExternalAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(ExternalAddressProperty);
        }

        /// <summary>
        /// Besides re-checking rules, it notifies the computed comment properties, which have no
        /// backing field of their own to raise changes.
        /// </summary>
        private void CurrentFormulaAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(CurrentFormulaAddressProperty);
            this.OnPropertyChanged("IsShowCurrFAComment");
            this.OnPropertyChanged("CurrFAComment");
        }

        private void AllFormulaAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(AllFormulaAddressProperty);
            this.OnPropertyChanged("IsShowAllFAComment");
            this.OnPropertyChanged("AllFAComment");
        }

        /// <summary>
        /// Re-evaluates every registered rule on demand. The duplicate-name rule reads sibling
        /// formulas, and changes to them do not trigger that rule by themselves.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Registers all validation for the object. The Dependency entries make toggling a flag
        /// re-run the rules of the address it enables.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The first argument is the trigger and the second is the property whose rules re-run.
            // For example, switching IsUseExternalAddress re-checks whether ExternalAddress is
            // empty.
            var xAbbreviation = new Dependency(IsUseExternalAddressProperty, ExternalAddressProperty);
            BusinessRules.AddRule(xAbbreviation);
            xAbbreviation = new Dependency(IsClearCurrentFormulaAddressProperty, CurrentFormulaAddressProperty);
            BusinessRules.AddRule(xAbbreviation); 
            xAbbreviation = new Dependency(IsClearAllFormulaAddressProperty, AllFormulaAddressProperty);
            BusinessRules.AddRule(xAbbreviation);
            BusinessRules.AddRule(xAbbreviation);

            // Validates Name in stages: empty, forbidden characters, duplicates among sibling
            // formulas, and finally a weighted length limit. The length check runs only if no
            // earlier stage reported an error.
            var @rule = new Lambda(NameProperty, t =>
            {
                var errored = false;

                var formulaNormal = t.Target as FormulaNormalInfo;

                // 名称不能为空
                if (String.IsNullOrEmpty(formulaNormal.Name))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalView.NameNotEmpty}"));
                    errored = true;
                }
                else if (formulaNormal.Name.Contains("\\") ||
                         formulaNormal.Name.Contains("/") ||
                         formulaNormal.Name.Contains(":") ||
                         formulaNormal.Name.Contains("*") ||
                         formulaNormal.Name.Contains("?") ||
                         formulaNormal.Name.Contains("\"") ||
                         formulaNormal.Name.Contains("<") ||
                         formulaNormal.Name.Contains(">") ||
                         formulaNormal.Name.Contains("|") ||
                         formulaNormal.Name.Contains("."))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalView.NameInvalid}"));
                    errored = true;
                }
                else
                {
                    // Walks up two parents to find the owning collection. When this object is not
                    // inside one, the static FormulaCollection.FormulaLists is used.
                    var formulaInfo = formulaNormal.Parent as FormulaInfo;
                    var formulaCollection = formulaInfo.Parent as FormulaCollection;
                    if (formulaCollection == null)
                    {
                        formulaCollection = FormulaCollection.FormulaLists;
                    }

                    if (formulaCollection != null)
                        foreach (var formula in formulaCollection)
                        {
                            // The comparison ignores case and skips the formula that owns this
                            // object. So "Mix" clashes with an existing "MIX", but renaming a
                            // formula to its own name does not. Each clashing formula adds its own
                            // error result.
                            if (formula != formulaInfo &&
                                formula.FormulaDataInfo.FormulaName.ToLower() == formulaNormal.Name.ToLower())
                            {
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalView.NameRepeat}"));
                                errored = true;
                            }
                        }
                }

                if (formulaNormal.Name != String.Empty && formulaNormal.Name.Length > 0 && !errored)
                {
                    var length = 0;
                    for (var i = 0; i < formulaNormal.Name.Length; i++)
                    {
                        var regex = new Regex(@"^[\u4e00-\u9fa5]$");
                        if (regex.IsMatch(formulaNormal.Name.Substring(i, 1)))
                        {
                            // 汉字占用2个字节
                            length += 2;
                        }
                        else
                        {
                            length += 1;
                        }
                    }
                    if (length > 16)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalView.NameLong}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);

            // An enabled external address must have a value. A disabled one is never flagged, even
            // when it is empty.
            rule = new Lambda(ExternalAddressProperty, c =>
            {
                var detail = (FormulaNormalInfo)c.Target;
                if (detail.IsUseExternalAddress && detail.ExternalAddress.IsEmpty)
                {
                    c.AddErrorResult(ExternalAddressProperty, StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalView.PleaseSelectAnAddress}"));
                }
            });
            BusinessRules.AddRule(rule);

            // Same required-address check, gated by IsClearCurrentFormulaAddress.
            rule = new Lambda(CurrentFormulaAddressProperty, c =>
            {
                var detail = (FormulaNormalInfo)c.Target;
                if (detail.IsClearCurrentFormulaAddress && detail.CurrentFormulaAddress.IsEmpty)
                {
                    c.AddErrorResult(CurrentFormulaAddressProperty, StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalView.PleaseSelectAnAddress}"));
                }
            });
            BusinessRules.AddRule(rule);

            // Same required-address check, gated by IsClearAllFormulaAddress.
            rule = new Lambda(AllFormulaAddressProperty, c =>
            {
                var detail = (FormulaNormalInfo)c.Target;
                if (detail.IsClearAllFormulaAddress && detail.AllFormulaAddress.IsEmpty)
                {
                    c.AddErrorResult(AllFormulaAddressProperty, StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaNormalView.PleaseSelectAnAddress}"));
                }
            });
            BusinessRules.AddRule(rule);
            BusinessRules.AddRule(rule);

            // Both conditions are checked independently, so a single value can trigger at most one
            // of them: 0 fails the first, 30001 fails the second, and 1..30000 pass.
            rule = new Lambda(FormulaLengthProperty, c =>
            {
                var detail = (FormulaNormalInfo)c.Target;
                if (detail.FormulaLength == 0)
                {
                    c.AddErrorResult(StringParser.Parse("${res:配方长度不能为0！}"));
                }
                if (detail.FormulaLength > 30000)
                {
                    c.AddErrorResult(StringParser.Parse("${res:RecipeOutOfRange}"));
                }
            });
            BusinessRules.AddRule(rule);
            BusinessRules.AddRule(rule);

            // The messages are supplied as lambdas, so the localized text is resolved when the
            // rule fails rather than at registration.
            BusinessRules.AddRule(new MinValue<int>(GroupCountProperty, 1, () => FenviDor.Services.Fs.StringParser.Parse("${res:Formula_Normal_GroupCountMinRule}")));
            BusinessRules.AddRule(new MaxValue<int>(GroupCountProperty, 65535, () => FenviDor.Services.Fs.StringParser.Parse("${res:Formula_Normal_GroupCountMaxRule}")));
            BusinessRules.AddRule(new Dependency(IsUseOperationAddressProperty, OperationAddressProperty));
            // Validates the operation address with IsUseOperationAddress as an input property, so
            // the check can depend on whether the address is enabled.
            BusinessRules.AddRule(new CheckAddressValidRule(OperationAddressProperty, new IPropertyInfo[] { IsUseOperationAddressProperty }));
            BusinessRules.AddRule(new Dependency(IsUseStatusAddressProperty, StatusAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(StatusAddressProperty, new IPropertyInfo[] { IsUseStatusAddressProperty }));
            // Makes a change to IsEnableCsv re-run the IEValidation rule added just below.
            BusinessRules.AddRule(new Dependency(IsEnableCsvProperty, IEValidationProperty));
            AddExportControlAddressRule();
        }

        private void AddExportControlAddressRule()
        {
            // Fails only when CSV is enabled while IEValidation is false. With CSV off, invalid
            // export/import settings are not reported.
            var rule = new Lambda(IEValidationProperty, t =>
            {
                var detail = t.Target as FormulaNormalInfo;
                if ((detail.IsEnableCsv) && (!detail.IEValidation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:Hmi.Main.DbOperation.ValidError}"));
                }
            });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// Runs before the new value is stored, so the published message carries the name being
        /// replaced.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
            if (propertyName == NameProperty.Name)
            {
                EventAggregator.Publish(new FormulaNameChangingMessage() { Name = Name });
            }
        }

        /// <summary>
        /// Runs after the value is stored, so this message carries the new name. Other
        /// notifications, such as those raised by the address handlers, pass through here without
        /// publishing anything.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == NameProperty.Name)
            {
                EventAggregator.Publish(new FormulaNameChangedMessage() { Name = Name });
            }
        }

        /// <summary>
        /// Reacts to edits inside child objects. Abbreviation edits on the operation and status
        /// addresses re-trigger their rules, and any change to export or import recomputes
        /// IEValidation.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // Only the Abbreviation property counts. Other edits on these addresses do not re-run
            // CheckAddressValidRule from here.
            if (e.ChildObject == OperationAddress)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                {
                    this.PropertyHasChanged(OperationAddressProperty);
                }
            }
            if (e.ChildObject == StatusAddress)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                {
                    this.PropertyHasChanged(StatusAddressProperty);
                }
            }
            // Decides IEValidation from the current export and import settings. When either object
            // is null, the flag is left unchanged and only its rules are re-run.
            if (e.ChildObject == GuiExport || e.ChildObject == GuiImport)
            {
                if (GuiExport != null && GuiImport != null)
                {
                    // With both export and import off there is nothing to validate, so the flag
                    // becomes false. Combined with IsEnableCsv, that raises the export-control
                    // error.
                    if (!GuiExport.UseExport && !GuiImport.UseImport)
                    {
                        this.IEValidation = false;
                        return;
                    }
                    else if (GuiExport.UseExport)
                    {
                        // A fixed sub-directory needs a non-empty SubDir. For example, UseExport
                        // on with SubDir "" sets false and stops before the password check.
                        if (!GuiExport.UseRegSubDir)
                        {
                            if (string.IsNullOrEmpty(GuiExport.SubDir))
                            {
                                this.IEValidation = false;
                                return;
                            }
                            this.IEValidation = true;
                        }
                        else
                        {
                            // A register-driven sub-directory needs an address whose label id is
                            // not Guid.Empty.
                            if (GuiExport.SubDirAddress == null ||
                                GuiExport.SubDirAddress.AddressLabelId == Guid.Empty)
                            {
                                this.IEValidation = false;
                                return;
                            }
                            this.IEValidation = true;
                        }

                        // Runs only after the sub-directory check has passed. An enabled password
                        // must not be empty, and with UsePassword off the sub-directory result
                        // stands.
                        if (GuiExport.UsePassword)
                        {
                            if (string.IsNullOrEmpty(GuiExport.Password))
                            {
                                this.IEValidation = false;
                                return;
                            }
                            this.IEValidation = true;
                        }
                    }
                    else
                    {
                        // Reached when export is off but import is on. Import alone has no extra
                        // conditions here, so the flag becomes true.
                        this.IEValidation = true;
                    }
                }
                // Forces a re-check even when IEValidation kept its value. The early returns above
                // skip this line and depend on the setter to trigger rules.
                this.CheckRulesAndNotifyChanged(IEValidationProperty);
            }
        }

        /// <summary>
        /// Pairs each optional address with the flag that enables it, tagged as an address
        /// reference. These are the same five pairs used by IsPropertyEffective.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AllFormulaAddressProperty, IsClearAllFormulaAddressProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CurrentFormulaAddressProperty, IsClearCurrentFormulaAddressProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ExternalAddressProperty, IsUseExternalAddressProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(OperationAddressProperty, IsUseOperationAddressProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(StatusAddressProperty, IsUseStatusAddressProperty, ReferenceTypes.Address));
           
        }

        /// <summary>
        /// An address counts as effective only while its enabling flag is on. All other properties
        /// fall back to the base decision.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (AllFormulaAddressProperty == property)
            {
                return this.IsClearAllFormulaAddress;
            }
            if (CurrentFormulaAddressProperty == property)
            {
                return this.IsClearCurrentFormulaAddress;
            }
            if (ExternalAddressProperty == property)
            {
                return this.IsUseExternalAddress;
            }
            if (OperationAddressProperty == property)
            {
                return this.IsUseOperationAddress;
            }
            if (StatusAddressProperty == property)
            {
                return this.IsUseStatusAddress;
            }
            return base.IsPropertyEffective(property);
        }
        /// <summary>
        /// DataPortal.FetchChild creates an instance and runs Child_Fetch with this DTO.
        /// </summary>
        public static FormulaNormalInfo FetchAsChild(FormulaNormalInfoDto formulaNormalInfoDto)
        {
            return DataPortal.FetchChild<FormulaNormalInfo>(formulaNormalInfoDto);
        }

        /// <summary>
        /// Loads state from the DTO and upgrades older data before and during the copy. It finishes
        /// by calling OnFetched so the event wiring matches a newly created object.
        /// </summary>
        [Torvoto.Annotations.UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(FormulaNormalInfoDto formulaNormalInfoDto)
        {
            if (formulaNormalInfoDto == null)
            {
                throw new ArgumentNullException("formulaNormalInfoDto");
            }

            // Data before version 3 had no usable operation address, so the DTO is given a
            // disabled default bit address before it is read.
            if (formulaNormalInfoDto.Version < 3)
            {
                formulaNormalInfoDto.IsUseOperationAddress = false;
                formulaNormalInfoDto.OperationAddress = AddressInfoDto.GetBitAddress();
            }

            // Rules and notifications are suppressed while loading, so the object is not marked as
            // changed by its own fetch.
            using (var bypassPropertyChecks = BypassPropertyChecks)
            {
                Name = formulaNormalInfoDto.Name;
                FormulaLength = formulaNormalInfoDto.FormulaLength;
                WordAddressRangeId = formulaNormalInfoDto.WordAddressRangeId;
                BitAddressRangeId = formulaNormalInfoDto.BitAddressRangeId;
                CurrentFormulaRegId = formulaNormalInfoDto.CurrentFormulaRegId;

                IsUseExternalAddress = formulaNormalInfoDto.IsUseExternalAddress;
                // When the DTO lacks an address, the property keeps whatever it already holds, so
                // the null checks here protect only the fetch call.
                if (formulaNormalInfoDto.ExternalAddress != null)
                {
                    ExternalAddress = AddressInfo.FetchAsChild(formulaNormalInfoDto.ExternalAddress);
                    // The BitInWord case is re-applied after every load, whatever the stored DTO
                    // contained.
                    ExternalAddress.DataTypeCase = DataTypeCase.BitInWord;
                }

                IsClearCurrentFormulaAddress = formulaNormalInfoDto.IsClearCurrentFormulaAddress;
                if (formulaNormalInfoDto.CurrentFormulaAddress != null)
                {
                    CurrentFormulaAddress = AddressInfo.FetchAsChild(formulaNormalInfoDto.CurrentFormulaAddress);
                }

                IsClearAllFormulaAddress = formulaNormalInfoDto.IsClearAllFormulaAddress;
                if (formulaNormalInfoDto.AllFormulaAddress != null)
                {
                    AllFormulaAddress = AddressInfo.FetchAsChild(formulaNormalInfoDto.AllFormulaAddress);
                }

                // 兼容老的项目数据中 GroupCount 默认值为0 且本项目中最小值不能为0
                GroupCount = formulaNormalInfoDto.Version < 1 ? 1 : formulaNormalInfoDto.GroupCount;

                // For data before version 2, these range objects are cleared on the caller's DTO,
                // not on this object.
                if (formulaNormalInfoDto.Version < 2)
                {
                    formulaNormalInfoDto.WordAddressRange = null;
                    formulaNormalInfoDto.BitAddressRange = null;
                    formulaNormalInfoDto.CurrentFormulaReg = null;
                }

                IsUseOperationAddress = formulaNormalInfoDto.IsUseOperationAddress;
                // Not guarded by a null check, because the version-3 upgrade above guarantees old
                // data has a value.
                OperationAddress = AddressInfo.FetchAsChild(formulaNormalInfoDto.OperationAddress);
                IsRecipe = formulaNormalInfoDto.IsRecipe;

                // A missing status address is replaced by a fresh empty one, so StatusAddress is
                // never left unassigned after a fetch.
                if (formulaNormalInfoDto.StatusAddress != null)
                    StatusAddress = AddressInfo.FetchAsChild(formulaNormalInfoDto.StatusAddress);
                else
                {
                    StatusAddress = AddressInfo.CreateAsChild();
                }

                IsUseStatusAddress = formulaNormalInfoDto.IsUseStatusAddress;
                IsEnableCsv = formulaNormalInfoDto.IsEnableCsv;
                // Missing export or import data becomes an empty default object. Only the loaded
                // export is given the "Collapsed" display setting here.
                if (formulaNormalInfoDto.GuiExport != null)
                {
                    GuiExport = new GuiExportData(formulaNormalInfoDto.GuiExport);
                    GuiExport.DisplayExportName = "Collapsed";
                }
                else
                {
                    GuiExport = new GuiExportData(new GuiExportDto());
                }

                if (formulaNormalInfoDto.GuiImport != null)
                {
                    GuiImport = new GuiImportData(formulaNormalInfoDto.GuiImport);
                }
                else
                {
                    GuiImport = new GuiImportData(new GuiImportDto());
                }
            }

            // Runs BindEvents. The address objects must all have been assigned above for the
            // subscriptions to succeed.
            this.OnFetched();
        }

        /// <summary>
        /// Copies the state into the supplied DTO, reusing its nested address DTOs when present and
        /// creating them when null. Export and import are replaced wholesale by SaveTo.
        /// </summary>
        public void Save(FormulaNormalInfoDto formulaNormalInfoDto)
        {
            if (formulaNormalInfoDto == null)
            {
                throw new ArgumentNullException("formulaNormalInfoDto");
            }
            // Writing version 3 means a later load skips every upgrade step in Child_Fetch.
            formulaNormalInfoDto.Version = 3;
            formulaNormalInfoDto.Name = Name;

            formulaNormalInfoDto.FormulaLength = FormulaLength;
            formulaNormalInfoDto.WordAddressRangeId = WordAddressRangeId;
            formulaNormalInfoDto.BitAddressRangeId = BitAddressRangeId;
            formulaNormalInfoDto.CurrentFormulaRegId = CurrentFormulaRegId;
            formulaNormalInfoDto.IsUseExternalAddress = IsUseExternalAddress;
            // Each address writes itself into its own nested DTO through AddressInfo.Save. A null
            // address leaves the DTO's existing entry untouched.
            if (ExternalAddress != null)
            {
                if (formulaNormalInfoDto.ExternalAddress == null)
                {
                    formulaNormalInfoDto.ExternalAddress = new AddressInfoDto();
                }
                ExternalAddress.Save(formulaNormalInfoDto.ExternalAddress);
            }

            formulaNormalInfoDto.IsClearCurrentFormulaAddress = IsClearCurrentFormulaAddress;
            if (CurrentFormulaAddress != null)
            {
                if (formulaNormalInfoDto.CurrentFormulaAddress == null)
                {
                    formulaNormalInfoDto.CurrentFormulaAddress = new AddressInfoDto();
                }

                CurrentFormulaAddress.Save(formulaNormalInfoDto.CurrentFormulaAddress);
            }

            formulaNormalInfoDto.IsClearAllFormulaAddress = IsClearAllFormulaAddress;
            if (AllFormulaAddress != null)
            {
                if (formulaNormalInfoDto.AllFormulaAddress == null)
                {
                    formulaNormalInfoDto.AllFormulaAddress = new AddressInfoDto();
                }

                AllFormulaAddress.Save(formulaNormalInfoDto.AllFormulaAddress);
            }

            formulaNormalInfoDto.GroupCount = GroupCount;

            formulaNormalInfoDto.IsUseOperationAddress = IsUseOperationAddress;
            if (OperationAddress != null)
            {
                if (formulaNormalInfoDto.OperationAddress == null)
                {
                    formulaNormalInfoDto.OperationAddress = new AddressInfoDto();
                }

                OperationAddress.Save(formulaNormalInfoDto.OperationAddress);
            }

            formulaNormalInfoDto.IsRecipe = IsRecipe;
            formulaNormalInfoDto.IsUseStatusAddress = IsUseStatusAddress;
            if (StatusAddress != null)
            {
                if (formulaNormalInfoDto.StatusAddress == null)
                {
                    formulaNormalInfoDto.StatusAddress = new AddressInfoDto();
                }
                StatusAddress.Save(formulaNormalInfoDto.StatusAddress);
            }

            formulaNormalInfoDto.IsEnableCsv = IsEnableCsv;
            if (GuiExport != null)
            {
                // Reasserted before saving, so the stored export data always carries the
                // "Collapsed" display value.
                GuiExport.DisplayExportName = "Collapsed";
                formulaNormalInfoDto.GuiExport = GuiExport.SaveTo();
            }
            if (GuiImport != null)
            {
                formulaNormalInfoDto.GuiImport = GuiImport.SaveTo();
            }
        }
    }
}
