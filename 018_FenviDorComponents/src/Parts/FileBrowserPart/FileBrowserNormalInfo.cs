/*
 * Holds the normal settings of a file browser part as a CSLA child object: font type, size and
 * color, date format and separator, a list of allowed file extension names, and two optional
 * addresses that each have their own on/off flag. An instance is built fresh through
 * CreateAsChild, which passes its arguments to Child_Create, or from a DTO through FetchAsChild
 * and Child_Fetch. Save writes the same fields back into a DTO marked as version 2.
 * IsOutputAddressRule, IsPropertyEffective and InitializeReferenceRelations each tie an address to
 * its flag, and OnChildChanged reports address edits as changes of this object.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;

namespace FenviDor.Components.Parts.FileBrowserPart {
    [Serializable]
    public class FileBrowserNormalInfo : XmlModelBase<FileBrowserNormalInfo>, IFileBrowserNormalModel {
        #region cons

        /// <summary>
        /// The constructor is private, so instances are made only through the data portal factories
        /// below.
        /// </summary>
        private FileBrowserNormalInfo() {
            
        }

        [NotNull]
        public static FileBrowserNormalInfo CreateAsChild(FileBrowserFontType fontType = FileBrowserFontType.BitmapFont,
            string fontColor = "#FF000000", bool isInitExtensionNames = true) {
            // The arguments reach Child_Create in this order. By default the font is BitmapFont, the
            // color is opaque black in ARGB hex, and the extension list is seeded.
            return DataPortal.CreateChild<FileBrowserNormalInfo>(fontType, fontColor, isInitExtensionNames);
        }

        #endregion

        #region Properties

        public static readonly global::Csla.PropertyInfo<FileBrowserFontType> FontTypeProperty =
            RegisterProperty<FileBrowserFontType>(c => c.FontType);

        public FileBrowserFontType FontType {
            get { return GetProperty(FontTypeProperty); }
            set { SetProperty(FontTypeProperty, value); }
        }

        public static readonly global::Csla.PropertyInfo<int> FontSizeProperty =
            RegisterProperty<int>(c => c.FontSize);

        public int FontSize {
            get { return GetProperty(FontSizeProperty); }
            set { SetProperty(FontSizeProperty, value); }
        }

        public static readonly global::Csla.PropertyInfo<string> FontColorProperty =
            RegisterProperty<string>(c => c.FontColor);

        public string FontColor {
            get { return GetProperty(FontColorProperty); }
            set { SetProperty(FontColorProperty, value); }
        }

        public static readonly global::Csla.PropertyInfo<DateFormat> DateFormatProperty =
            RegisterProperty<DateFormat>(c => c.DateFormat);

        public DateFormat DateFormat {
            get { return GetProperty(DateFormatProperty); }
            set { SetProperty(DateFormatProperty, value); }
        }

        public static readonly global::Csla.PropertyInfo<DateSeparator> DateSeparatorProperty =
            RegisterProperty<DateSeparator>(c => c.DateSeparator);

        public DateSeparator DateSeparator {
            get { return GetProperty(DateSeparatorProperty); }
            set { SetProperty(DateSeparatorProperty, value); }
        }

        /// <summary>
        /// The list is registered as a child relationship, so its edit and validity state rolls up
        /// into this object.
        /// </summary>
        public static readonly global::Csla.PropertyInfo<FileExtensionNameCollection>
            ExtensionNameCollectionProperty =
                RegisterProperty<FileExtensionNameCollection>(c => c.ExtensionNameCollection, RelationshipTypes.Child);

        /// <summary>
        /// Child_Create and Child_Fetch both assign this list, so it is set on every instance those
        /// paths produce.
        /// </summary>
        [NotNull]
        public FileExtensionNameCollection ExtensionNameCollection {
            get { return GetProperty(ExtensionNameCollectionProperty); }
            private set { SetProperty(ExtensionNameCollectionProperty, value); }
        }

        public static readonly global::Csla.PropertyInfo<bool> IsOutputAddressProperty =
            RegisterProperty<bool>(c => c.IsOutputAddress);

        public bool IsOutputAddress {
            get { return GetProperty(IsOutputAddressProperty); }
            set { SetProperty(IsOutputAddressProperty, value); }
        }

        /// <summary>
        /// Keeps the output address that was removed when IsOutputAddress was turned off, so
        /// turning the flag back on restores it instead of building a new default. It is a plain
        /// field, not a registered property, so Save does not write it.
        /// </summary>
        private AddressData _preOutputAddress;

        /// <summary>
        /// This can be null while IsOutputAddress is off, because IsOutputAddressRule clears it
        /// then.
        /// </summary>
        public static readonly global::Csla.PropertyInfo<AddressData> OutputAddressProperty =
            RegisterProperty<AddressData>(c => c.OutputAddress, RelationshipTypes.Child);

        public AddressData OutputAddress {
            get { return GetProperty(OutputAddressProperty); }
            set { SetProperty(OutputAddressProperty, value); }
        }

        public static readonly global::Csla.PropertyInfo<bool> IsFileOperationAddressProperty =
            RegisterProperty<bool>(c => c.IsFileOperationAddress);

        public bool IsFileOperationAddress {
            get { return GetProperty(IsFileOperationAddressProperty); }
            set { SetProperty(IsFileOperationAddressProperty, value); }
        }

        public static readonly global::Csla.PropertyInfo<AddressInfo>
            FileOperationAddressProperty =
                RegisterProperty<AddressInfo>(c => c.FileOperationAddress, RelationshipTypes.Child);

        public AddressInfo FileOperationAddress {
            get { return GetProperty(FileOperationAddressProperty); }
            set { SetProperty(FileOperationAddressProperty, value); }
        }

        /// <summary>
        /// 当前是否选择的HMIPath
        /// </summary>
        public static readonly global::Csla.PropertyInfo<bool> IsSelectedHMIPathProperty =
            RegisterProperty<bool>(c => c.IsSelectedHMIPath);

        /// <summary>
        /// 当前是否选择的HMIPath
        /// </summary>
        public bool IsSelectedHMIPath {
            get { return GetProperty(IsSelectedHMIPathProperty); }
            set { SetProperty(IsSelectedHMIPathProperty, value); }
        }

        #endregion

        #region interface Properties

        /// <summary>
        /// These explicit implementations expose the concrete addresses through the narrower
        /// interface types, and the public properties stay available.
        /// </summary>
        INewAddress IFileBrowserNormalModel.OutputAddress {
            get { return OutputAddress; }
        }

        IWritableAddress IFileBrowserNormalModel.FileOperationAddress {
            get { return FileOperationAddress; }
        }

        #endregion

        /// <summary>
        /// Pairs each address property with the flag that switches it on. The output address gets
        /// the NewAddress reference type and the file operation address gets Address.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations) {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(OutputAddressProperty, IsOutputAddressProperty,
                Hmi.Reference.ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(FileOperationAddressProperty,
                IsFileOperationAddressProperty, Hmi.Reference.ReferenceTypes.Address));
        }

        /// <summary>
        /// An address counts as effective only while its flag is set. For example, with
        /// IsOutputAddress false, OutputAddress is reported as not effective even if it still holds
        /// a value. All other properties fall through to the base.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property) {
            if (property == OutputAddressProperty)
                return IsOutputAddress;
            if (property == FileOperationAddressProperty)
                return IsFileOperationAddress;

            return base.IsPropertyEffective(property);
        }

        #region validate

        class IsOutputAddressRule : PropertyRule {
            public IsOutputAddressRule()
                : base(IsOutputAddressProperty) {
                // With both switches off, this rule runs only when IsOutputAddress is set through
                // its checked setter. It does not run from CheckRules, as a property affected by
                // another rule, or inside BypassPropertyChecks blocks such as the ones in the
                // loaders.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                // OutputAddress is listed as affected because this rule rewrites it.
                AffectedProperties.Add(OutputAddressProperty);
            }

            protected override void Execute(RuleContext context) {
                var target = (FileBrowserNormalInfo) context.Target;
                var cs = HmiServices.ProjectService.CurrentProject?.Services;
                // Turning the flag on restores the address kept at the last turn-off. If none was
                // kept, it builds a word address from the project's device service with the
                // arguments 50 and false, the same default that Child_Create uses. Turning the
                // flag off stores the current address and clears the property, so switching off
                // and then on gives back the same object.
                if (target.IsOutputAddress) {
                    target.OutputAddress = target._preOutputAddress ?? AddressData.CreateWord(cs.DeviceService, 50, false);
                }
                else {
                    target._preOutputAddress = target.OutputAddress;
                    target.OutputAddress = null;
                }
            }
        }

        protected override void AddBusinessRules() {
            base.AddBusinessRules();
            // The Dependency rule reruns the rules on OutputAddress whenever IsOutputAddress
            // changes, so its validation follows the flag.
            BusinessRules.AddRule(new Dependency(IsOutputAddressProperty, OutputAddressProperty));
            BusinessRules.AddRule(new IsOutputAddressRule());
        }

        #endregion

        protected override void OnChildChanged(ChildChangedEventArgs e) {
            base.OnChildChanged(e);
            // Nothing is passed on while no project is open or the open project has no services.
            if (HmiServices.ProjectService.CurrentProject?.Services == null) return;

            // The output address is reported as changed only when an address label id changed or
            // the changed child is raw address data. The file operation address is reported for
            // every child change, including edits in the extension list.
            if (e.ChildObject != null &&
                ((e.PropertyChangedArgs != null &&
                  e.PropertyChangedArgs.PropertyName ==
                  AddressData.AddressLabelIdProperty.Name) ||
                 e.ChildObject is AddressRawData)) {
                PropertyHasChanged(OutputAddressProperty);
            }
            PropertyHasChanged(FileOperationAddressProperty);
        }

        #region cycle handler

        /// <summary>
        /// This runs under CreateAsChild. Property checks are bypassed, so assigning defaults fires
        /// no rules, not even IsOutputAddressRule.
        /// </summary>
        [UsedImplicitly]
        private void Child_Create(FileBrowserFontType fontType, string fontColor, bool isInitExtensionNames) {
            using (BypassPropertyChecks) {
                FontType = fontType;
                FontColor = fontColor;
                ExtensionNameCollection = FileExtensionNameCollection.CreateAsChild();
                if(isInitExtensionNames) {
                    // A new browser starts with two entries, "*" and "fspkg", unless the caller
                    // asks for an empty list.
                    ExtensionNameCollection.AddFileExtensionNameItem("*");
                    ExtensionNameCollection.AddFileExtensionNameItem("fspkg");
                }
                // Without the current project's services, the output address is left unassigned.
                var cs = HmiServices.ProjectService.CurrentProject?.Services;
                if (cs != null) {
                    OutputAddress = AddressData.CreateWord(cs.DeviceService, 50, false);
                }
                // The file operation address becomes a bit address with its data type, speed and
                // system register choices hidden. Child_Fetch repeats this setup when a DTO has no
                // such address.
                FileOperationAddress = AddressInfo.CreateAsChild();
                FileOperationAddress.AddressType = AddressType.Bit;
                FileOperationAddress.DataTypeIsVisible = false;
                FileOperationAddress.SpeedIsVisible = false;
                FileOperationAddress.SysRegIsVisible = false;
            }
            // This call comes after the bypass block ends, so the parameterless creation step runs
            // with all defaults already in place.
            Child_Create();
        }

        [NotNull]
        public static FileBrowserNormalInfo FetchAsChild(
            [NotNull] FileBrowserNormalInfoDto fileBrowserNormalInfoDto) {
            if (fileBrowserNormalInfoDto == null) throw new ArgumentNullException(nameof(fileBrowserNormalInfoDto));

            return DataPortal.FetchChild<FileBrowserNormalInfo>(fileBrowserNormalInfoDto);
        }

        [UsedImplicitly]
        private void Child_Fetch([NotNull] FileBrowserNormalInfoDto fileBrowserNormalInfoDto) {
            if (fileBrowserNormalInfoDto == null) throw new ArgumentNullException(nameof(fileBrowserNormalInfoDto));

            // A DTO older than version 2 has its output-address flag forced off before it is read,
            // and a version 0 DTO also gets BitmapFont instead of its stored font type. For
            // example, a version 1 DTO keeps its FontType but loads with IsOutputAddress false and
            // no OutputAddress. This writes to the caller's DTO.
            if (fileBrowserNormalInfoDto.Version < 2)
                fileBrowserNormalInfoDto.IsOutputAddress = false;

            // Checks are bypassed, so setting IsOutputAddress here does not run
            // IsOutputAddressRule or any other rule.
            using (BypassPropertyChecks) {
                FontType = fileBrowserNormalInfoDto.Version < 1
                    ? FileBrowserFontType.BitmapFont
                    : fileBrowserNormalInfoDto.FontType.FromDto();
                FontSize = fileBrowserNormalInfoDto.FontSize;
                FontColor = fileBrowserNormalInfoDto.FontColor;
                DateFormat = fileBrowserNormalInfoDto.DateFormat.FromDto();
                DateSeparator = fileBrowserNormalInfoDto.DateSeparator.FromDto();
                ExtensionNameCollection =
                    FileExtensionNameCollection.FetchAsChild(fileBrowserNormalInfoDto.ExtensionNameCollection);
                IsOutputAddress = fileBrowserNormalInfoDto.IsOutputAddress;
                // OutputAddress is built only when the flag is set. A stored but disabled address
                // in the DTO is ignored, and the property stays unassigned.
                if (fileBrowserNormalInfoDto.IsOutputAddress) {
                    OutputAddress = new AddressData(fileBrowserNormalInfoDto.OutputAddress);
                }
                IsFileOperationAddress = fileBrowserNormalInfoDto.IsFileOperationAddress;
                IsSelectedHMIPath = fileBrowserNormalInfoDto.IsSelectedHMIPath;
                // When the DTO has no file operation address, one is created with the same bit
                // setup as in Child_Create.
                if (fileBrowserNormalInfoDto.FileOperationAddress != null) {
                    FileOperationAddress =
                        AddressInfo.FetchAsChild(fileBrowserNormalInfoDto.FileOperationAddress);
                }
                else {
                    FileOperationAddress = AddressInfo.CreateAsChild();
                    FileOperationAddress.AddressType = AddressType.Bit;
                    FileOperationAddress.DataTypeIsVisible = false;
                    FileOperationAddress.SpeedIsVisible = false;
                    FileOperationAddress.SysRegIsVisible = false;
                }
            }
        }

        public void Save([NotNull] FileBrowserNormalInfoDto fileBrowserNormalInfoDto) {
            if (fileBrowserNormalInfoDto == null) throw new ArgumentNullException(nameof(fileBrowserNormalInfoDto));

            // Writing version 2 makes a later Child_Fetch skip both upgrade branches.
            fileBrowserNormalInfoDto.Version = 2;
            fileBrowserNormalInfoDto.FontType = FontType.ToDto();
            fileBrowserNormalInfoDto.FontSize = FontSize;
            fileBrowserNormalInfoDto.FontColor = FontColor;
            fileBrowserNormalInfoDto.DateFormat = DateFormat.ToDto();
            fileBrowserNormalInfoDto.DateSeparator = FenviDor.GraphicsDesigner.Presentation.Shapes.DateSeparatorExtension.ToDto(DateSeparator);
            if (fileBrowserNormalInfoDto.ExtensionNameCollection == null) {
                fileBrowserNormalInfoDto.ExtensionNameCollection = new List<FileExtensionNameItemDto>();
            }
            // Items are appended to the DTO list, so any entries already in it are kept.
            ExtensionNameCollection.Save(fileBrowserNormalInfoDto.ExtensionNameCollection);
            fileBrowserNormalInfoDto.IsOutputAddress = IsOutputAddress;
            // While the flag is off, the DTO's OutputAddress is left as it was.
            if (IsOutputAddress) {
                fileBrowserNormalInfoDto.OutputAddress = OutputAddress.SaveTo();
            }
            fileBrowserNormalInfoDto.IsFileOperationAddress = IsFileOperationAddress;
            // The file operation address is written whatever its flag says, into the DTO's
            // existing AddressInfoDto or a new one.
            if (FileOperationAddress != null) {
                if (fileBrowserNormalInfoDto.FileOperationAddress == null) {
                    fileBrowserNormalInfoDto.FileOperationAddress = new AddressInfoDto();
                }
                FileOperationAddress.Save(fileBrowserNormalInfoDto.FileOperationAddress);
            }
            fileBrowserNormalInfoDto.IsSelectedHMIPath = IsSelectedHMIPath;
        }

        #endregion
    }
}
