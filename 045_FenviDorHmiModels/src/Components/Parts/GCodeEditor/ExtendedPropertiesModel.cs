/*
 * Holds the extended display and file-handling settings of a G-code editor part as a CSLA-style
 * business object, and converts them to and from ExtendedPropertiesInfoDto. The constructor copies
 * each DTO value into a registered managed property inside a BypassPropertyChecks block. Enum-like
 * values go through FromDto, and each address sub-object goes through AddressModel.Load, with a
 * fresh empty AddressModel in place of any null address. SaveTo reverses the path: it builds a new
 * DTO, converts enums back with ToDto and writes each non-null address into an AddressInfoDto
 * through AddressModel.Save. Values are held by the framework's property store through GetProperty
 * and SetProperty, not in backing fields, so the static PropertyInfo registrations and the
 * accessors must stay paired.
 */
namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    using System;
    using Csla;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Models;

    /// <summary>
    /// Implements the GCodeEditorPart extended-properties interface, so the editor part can work
    /// with this model through that interface. Every public property follows one pattern: a static
    /// PropertyInfo registered once per type, and instance accessors that read and write through
    /// it. Adding a setting therefore means a registration, an accessor pair, a line in the
    /// constructor and a line in SaveTo, or the value will not survive a round trip.
    /// </summary>
    public class ExtendedPropertiesModel : FenviDor.Hmi.Models.Common.ReversableBusinessBase<ExtendedPropertiesModel>, FenviDor.Hmi.Components.Parts.GCodeEditorPart.IGCodeExtendedPropertiesModel
    {
        #region プロパティ要素

        /// <summary>
        /// The lambda lets RegisterProperty take the property name from the expression, so the
        /// registration follows the accessor if it is renamed. Colours are kept as plain strings,
        /// and nothing in this class checks their format.
        /// </summary>
        public static readonly PropertyInfo<String> BackgroundColorProperty
            = RegisterProperty<String>(c => c.BackgroundColor);

        public String BackgroundColor
        {
            get { return (this.GetProperty(BackgroundColorProperty)); }
            set { this.SetProperty(BackgroundColorProperty, value); }
        }

        public static readonly PropertyInfo<String> RowBackgroundColorProperty
            = RegisterProperty<String>(c => c.RowBackgroundColor);

        public String RowBackgroundColor
        {
            get { return (this.GetProperty(RowBackgroundColorProperty)); }
            set { this.SetProperty(RowBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Boolean settings default to false in the property store until the constructor assigns
        /// them from the DTO.
        /// </summary>
        public static readonly PropertyInfo<Boolean> UseLineNumberProperty
            = RegisterProperty<Boolean>(c => c.UseLineNumber);

        public Boolean UseLineNumber
        {
            get { return (this.GetProperty(UseLineNumberProperty)); }
            set { this.SetProperty(UseLineNumberProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseOuterFrameProperty
            = RegisterProperty<Boolean>(c => c.UseOuterFrame);

        public Boolean UseOuterFrame
        {
            get { return (this.GetProperty(UseOuterFrameProperty)); }
            set { this.SetProperty(UseOuterFrameProperty, value); }
        }

        /// <summary>
        /// Typed with the graphics designer's own dash-style enum rather than the DTO's type. The
        /// constructor converts with FromDto and SaveTo converts with ToDto, and the mapping
        /// between the two lives in those extension methods.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.GraphicsDesigner.Presentation.Media.DashStyleType> OutlineBorderDashStyleProperty
            = RegisterProperty<FenviDor.GraphicsDesigner.Presentation.Media.DashStyleType>(c => c.OutlineBorderDashStyle);

        public FenviDor.GraphicsDesigner.Presentation.Media.DashStyleType OutlineBorderDashStyle
        {
            get { return (this.GetProperty(OutlineBorderDashStyleProperty)); }
            set { this.SetProperty(OutlineBorderDashStyleProperty, value); }
        }

        /// <summary>
        /// Copied unchanged in both directions, so this class enforces no range on the border size;
        /// zero or negative values pass through as given.
        /// </summary>
        public static readonly PropertyInfo<Double> OutlineBorderSizeProperty
            = RegisterProperty<Double>(c => c.OutlineBorderSize);

        public Double OutlineBorderSize
        {
            get { return (this.GetProperty(OutlineBorderSizeProperty)); }
            set { this.SetProperty(OutlineBorderSizeProperty, value); }
        }

        public static readonly PropertyInfo<String> OutlineBorderColorProperty
            = RegisterProperty<String>(c => c.OutlineBorderColor);

        public String OutlineBorderColor
        {
            get { return (this.GetProperty(OutlineBorderColorProperty)); }
            set { this.SetProperty(OutlineBorderColorProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseOpenFileProperty
            = RegisterProperty<Boolean>(c => c.UseOpenFile);

        public Boolean UseOpenFile
        {
            get { return (this.GetProperty(UseOpenFileProperty)); }
            set { this.SetProperty(UseOpenFileProperty, value); }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the AddressModel as a child
        /// object owned by this one and not as a simple value. The other address properties are
        /// registered the same way.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Models.Address.AddressModel> TriggerAddressProperty
            = RegisterProperty<FenviDor.Hmi.Models.Address.AddressModel>(c => c.TriggerAddress,
                                                                              RelationshipTypes.Child);

        public FenviDor.Hmi.Models.Address.AddressModel TriggerAddress
        {
            get
            {
                return (this.GetProperty(TriggerAddressProperty));
            }
            set
            {
                this.SetProperty(TriggerAddressProperty, value);
            }
        }

        /// <summary>
        /// One of the seven AddressModel children. The constructor and SaveTo handle each of them
        /// with the same null-checking pattern.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Models.Address.AddressModel> PathAddressProperty
            = RegisterProperty<FenviDor.Hmi.Models.Address.AddressModel>(c => c.PathAddress,
                                                                              RelationshipTypes.Child);

        public FenviDor.Hmi.Models.Address.AddressModel PathAddress
        {
            get
            {
                return (this.GetProperty(PathAddressProperty));
            }
            set
            {
                this.SetProperty(PathAddressProperty, value);
            }
        }

        public static readonly PropertyInfo<Boolean> UseFileSaveAsProperty
            = RegisterProperty<Boolean>(c => c.UseFileSaveAs);

        public Boolean UseFileSaveAs
        {
            get { return (this.GetProperty(UseFileSaveAsProperty)); }
            set { this.SetProperty(UseFileSaveAsProperty, value); }
        }

        public static readonly PropertyInfo<FenviDor.Hmi.Models.Address.AddressModel> TriggerSaveAsAddressProperty
            = RegisterProperty<FenviDor.Hmi.Models.Address.AddressModel>(c => c.TriggerSaveAsAddress,
                                                                              RelationshipTypes.Child);

        public FenviDor.Hmi.Models.Address.AddressModel TriggerSaveAsAddress
        {
            get
            {
                return (this.GetProperty(TriggerSaveAsAddressProperty));
            }
            set
            {
                this.SetProperty(TriggerSaveAsAddressProperty, value);
            }
        }

        /// <summary>
        /// Reuses the CSV export location and save-target enums from the Parts namespace. Both are
        /// converted with FromDto when loading and ToDto when saving.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.CSVExportLocationType> LocationTypeProperty
            = RegisterProperty<FenviDor.Hmi.Components.Parts.CSVExportLocationType>(c => c.LocationType);

        public FenviDor.Hmi.Components.Parts.CSVExportLocationType LocationType
        {
            get { return (this.GetProperty(LocationTypeProperty)); }
            set { this.SetProperty(LocationTypeProperty, value); }
        }

        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.CSVSaveTargetType> SaveTargetTypeProperty
            = RegisterProperty<FenviDor.Hmi.Components.Parts.CSVSaveTargetType>(c => c.SaveTargetType);

        public FenviDor.Hmi.Components.Parts.CSVSaveTargetType SaveTargetType
        {
            get { return (this.GetProperty(SaveTargetTypeProperty)); }
            set { this.SetProperty(SaveTargetTypeProperty, value); }
        }

        public static readonly PropertyInfo<FenviDor.Hmi.Models.Address.AddressModel> PositionAddressProperty
            = RegisterProperty<FenviDor.Hmi.Models.Address.AddressModel>(c => c.PositionAddress,
                                                                              RelationshipTypes.Child);

        public FenviDor.Hmi.Models.Address.AddressModel PositionAddress
        {
            get
            {
                return (this.GetProperty(PositionAddressProperty));
            }
            set
            {
                this.SetProperty(PositionAddressProperty, value);
            }
        }

        /// <summary>
        /// UseRegSubDir, SubDir and SubDirAddress are stored independently. Nothing here makes one
        /// depend on another, so any choice between the literal SubDir and the address belongs to
        /// code outside this class.
        /// </summary>
        public static readonly PropertyInfo<Boolean> UseRegSubDirProperty
            = RegisterProperty<Boolean>(c => c.UseRegSubDir);

        public Boolean UseRegSubDir
        {
            get { return (this.GetProperty(UseRegSubDirProperty)); }
            set { this.SetProperty(UseRegSubDirProperty, value); }
        }

        public static readonly PropertyInfo<String> SubDirProperty
            = RegisterProperty<String>(c => c.SubDir);

        public String SubDir
        {
            get { return (this.GetProperty(SubDirProperty)); }
            set { this.SetProperty(SubDirProperty, value); }
        }

        public static readonly PropertyInfo<FenviDor.Hmi.Models.Address.AddressModel> SubDirAddressProperty
            = RegisterProperty<FenviDor.Hmi.Models.Address.AddressModel>(c => c.SubDirAddress,
                                                                              RelationshipTypes.Child);

        public FenviDor.Hmi.Models.Address.AddressModel SubDirAddress
        {
            get
            {
                return (this.GetProperty(SubDirAddressProperty));
            }
            set
            {
                this.SetProperty(SubDirAddressProperty, value);
            }
        }

        /// <summary>
        /// UseProgress and ProgressAddress are likewise independent. The address is always kept and
        /// saved, whatever the flag says.
        /// </summary>
        public static readonly PropertyInfo<Boolean> UseProgressProperty
            = RegisterProperty<Boolean>(c => c.UseProgress);

        public Boolean UseProgress
        {
            get { return (this.GetProperty(UseProgressProperty)); }
            set { this.SetProperty(UseProgressProperty, value); }
        }

        public static readonly PropertyInfo<FenviDor.Hmi.Models.Address.AddressModel> ProgressAddressProperty
            = RegisterProperty<FenviDor.Hmi.Models.Address.AddressModel>(c => c.ProgressAddress,
                                                                              RelationshipTypes.Child);

        public FenviDor.Hmi.Models.Address.AddressModel ProgressAddress
        {
            get
            {
                return (this.GetProperty(ProgressAddressProperty));
            }
            set
            {
                this.SetProperty(ProgressAddressProperty, value);
            }
        }

        /// <summary>
        /// Typed with the history-data save-method enum and converted with FromDto and ToDto like
        /// the other enum values.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.HistoryDataSaveMethod> SaveMethodProperty
            = RegisterProperty<FenviDor.Hmi.Components.Parts.HistoryDataSaveMethod>(c => c.SaveMethod);

        public FenviDor.Hmi.Components.Parts.HistoryDataSaveMethod SaveMethod
        {
            get { return (this.GetProperty(SaveMethodProperty)); }
            set { this.SetProperty(SaveMethodProperty, value); }
        }

        /// <summary>
        /// UseCustomFileName does not gate CustomFileNameAddress here; both are loaded and saved
        /// whatever their values are.
        /// </summary>
        public static readonly PropertyInfo<Boolean> UseCustomFileNameProperty
            = RegisterProperty<Boolean>(c => c.UseCustomFileName);

        public Boolean UseCustomFileName
        {
            get { return (this.GetProperty(UseCustomFileNameProperty)); }
            set { this.SetProperty(UseCustomFileNameProperty, value); }
        }

        public static readonly PropertyInfo<FenviDor.Hmi.Models.Address.AddressModel> CustomFileNameAddressProperty
            = RegisterProperty<FenviDor.Hmi.Models.Address.AddressModel>(c => c.CustomFileNameAddress,
                                                                              RelationshipTypes.Child);

        public FenviDor.Hmi.Models.Address.AddressModel CustomFileNameAddress
        {
            get
            {
                return (this.GetProperty(CustomFileNameAddressProperty));
            }
            set
            {
                this.SetProperty(CustomFileNameAddressProperty, value);
            }
        }

        public static readonly PropertyInfo<Boolean> UsePasswordProperty
            = RegisterProperty<Boolean>(c => c.UsePassword);

        public Boolean UsePassword
        {
            get { return (this.GetProperty(UsePasswordProperty)); }
            set { this.SetProperty(UsePasswordProperty, value); }
        }

        /// <summary>
        /// Copied to and from the DTO as the same string in both directions. Nothing in this class
        /// checks it against UsePassword.
        /// </summary>
        public static readonly PropertyInfo<String> PasswordProperty
            = RegisterProperty<String>(c => c.Password);

        public String Password
        {
            get { return (this.GetProperty(PasswordProperty)); }
            set { this.SetProperty(PasswordProperty, value); }
        }

        public static readonly PropertyInfo<String> DisplayExportNameProperty
            = RegisterProperty<String>(c => c.DisplayExportName);

        public String DisplayExportName
        {
            get { return (this.GetProperty(DisplayExportNameProperty)); }
            set { this.SetProperty(DisplayExportNameProperty, value); }
        }

        /// <summary>
        /// An Int32 copied unchanged. No range or sign check is applied here.
        /// </summary>
        public static readonly PropertyInfo<Int32> RefreshRegValueProperty
            = RegisterProperty<Int32>(c => c.RefreshRegValue);

        public Int32 RefreshRegValue
        {
            get { return (this.GetProperty(RefreshRegValueProperty)); }
            set { this.SetProperty(RefreshRegValueProperty, value); }
        }

        #endregion

        /// <summary>
        /// The DTO must not be null, since the first member access would throw a
        /// NullReferenceException. Scalar values are assigned directly, enums are converted with
        /// FromDto, and each address is either loaded or replaced by an empty AddressModel. Once
        /// the constructor finishes, none of the seven address properties is null until a setter
        /// assigns null later.
        /// </summary>
        public ExtendedPropertiesModel(FenviDor.Components.Parts.GCodeEditorPart.ExtendedPropertiesInfoDto extendedPropertiesInfo)
        {
            // CSLA's BypassPropertyChecks makes SetProperty skip the authorization and
            // business-rule checks it would otherwise run. The initial copy from the DTO is
            // therefore not blocked or rejected by rules meant for later edits. The using block
            // ends the bypass even if a conversion throws.
            using (this.BypassPropertyChecks)
            {
                this.BackgroundColor = extendedPropertiesInfo.BackgroundColor;
                this.RowBackgroundColor = extendedPropertiesInfo.RowBackgroundColor;
                this.UseLineNumber = extendedPropertiesInfo.UseLineNumber;
                this.UseOuterFrame = extendedPropertiesInfo.UseOuterFrame;
                // FromDto maps the DTO's dash-style value to the designer enum. If it throws, the
                // constructor fails and no partly built object is returned.
                this.OutlineBorderDashStyle = extendedPropertiesInfo.OutlineBorderDashStyle.FromDto();
                this.OutlineBorderSize = extendedPropertiesInfo.OutlineBorderSize;
                this.OutlineBorderColor = extendedPropertiesInfo.OutlineBorderColor;
                this.UseOpenFile = extendedPropertiesInfo.UseOpenFile;
                // A null address in the DTO becomes an empty AddressModel, not a null child. For
                // example, a DTO with TriggerAddress null gives a model with a new AddressModel.
                // SaveTo then writes that model into a new AddressInfoDto, so after one round trip
                // the DTO's TriggerAddress is no longer null.
                if (extendedPropertiesInfo.TriggerAddress == null)
                {
                    this.TriggerAddress = new FenviDor.Hmi.Models.Address.AddressModel();
                }
                else
                {
                    // Load builds an AddressModel from the address DTO. It is called only in this
                    // non-null branch, so it never receives null from this constructor.
                    this.TriggerAddress = global::FenviDor.Hmi.Models.Address.AddressModel.Load(extendedPropertiesInfo.TriggerAddress);
                }
                if (extendedPropertiesInfo.PathAddress == null)
                {
                    this.PathAddress = new FenviDor.Hmi.Models.Address.AddressModel();
                }
                else
                {
                    this.PathAddress = global::FenviDor.Hmi.Models.Address.AddressModel.Load(extendedPropertiesInfo.PathAddress);
                }
                // The order of these assignments does not matter to this class. Each property is
                // set independently, and no rules run inside the bypass block.
                this.UseFileSaveAs = extendedPropertiesInfo.UseFileSaveAs;
                if (extendedPropertiesInfo.TriggerSaveAsAddress == null)
                {
                    this.TriggerSaveAsAddress = new FenviDor.Hmi.Models.Address.AddressModel();
                }
                else
                {
                    this.TriggerSaveAsAddress = global::FenviDor.Hmi.Models.Address.AddressModel.Load(extendedPropertiesInfo.TriggerSaveAsAddress);
                }
                // Both values use the CSV export enums' FromDto conversions, which are defined
                // outside this class.
                this.LocationType = extendedPropertiesInfo.LocationType.FromDto();
                this.SaveTargetType = extendedPropertiesInfo.SaveTargetType.FromDto();
                if (extendedPropertiesInfo.PositionAddress == null)
                {
                    this.PositionAddress = new FenviDor.Hmi.Models.Address.AddressModel();
                }
                else
                {
                    this.PositionAddress = global::FenviDor.Hmi.Models.Address.AddressModel.Load(extendedPropertiesInfo.PositionAddress);
                }
                this.UseRegSubDir = extendedPropertiesInfo.UseRegSubDir;
                // Copied as given, so SubDir may be null or empty. Only the address properties get
                // a non-null fallback.
                this.SubDir = extendedPropertiesInfo.SubDir;
                if (extendedPropertiesInfo.SubDirAddress == null)
                {
                    this.SubDirAddress = new FenviDor.Hmi.Models.Address.AddressModel();
                }
                else
                {
                    this.SubDirAddress = global::FenviDor.Hmi.Models.Address.AddressModel.Load(extendedPropertiesInfo.SubDirAddress);
                }
                // UseProgress is copied here, before ProgressAddress is resolved, but neither
                // value depends on the other.
                this.UseProgress = extendedPropertiesInfo.UseProgress;
                if (extendedPropertiesInfo.ProgressAddress == null)
                {
                    this.ProgressAddress = new FenviDor.Hmi.Models.Address.AddressModel();
                }
                else
                {
                    this.ProgressAddress = global::FenviDor.Hmi.Models.Address.AddressModel.Load(extendedPropertiesInfo.ProgressAddress);
                }
                // SaveMethod is converted from the DTO with FromDto, as the other enum values are.
                this.SaveMethod = extendedPropertiesInfo.SaveMethod.FromDto();
                this.UseCustomFileName = extendedPropertiesInfo.UseCustomFileName;
                if (extendedPropertiesInfo.CustomFileNameAddress == null)
                {
                    this.CustomFileNameAddress = new FenviDor.Hmi.Models.Address.AddressModel();
                }
                else
                {
                    this.CustomFileNameAddress = global::FenviDor.Hmi.Models.Address.AddressModel.Load(extendedPropertiesInfo.CustomFileNameAddress);
                }
                this.UsePassword = extendedPropertiesInfo.UsePassword;
                // Password and DisplayExportName are plain string copies, and null passes through
                // unchanged.
                this.Password = extendedPropertiesInfo.Password;
                this.DisplayExportName = extendedPropertiesInfo.DisplayExportName;
                // The last assignment inside the bypass block. Any setting added to the class
                // needs a matching line here and in SaveTo.
                this.RefreshRegValue = extendedPropertiesInfo.RefreshRegValue;
            }
        }

        /// <summary>
        /// Returns a new DTO on each call and does not update any earlier one. Scalars are copied,
        /// enums go through ToDto, and each non-null address is written into an AddressInfoDto.
        /// Calling it twice gives two separate DTO objects with equal values.
        /// </summary>
        public FenviDor.Components.Parts.GCodeEditorPart.ExtendedPropertiesInfoDto SaveTo()
        {
            // The DTO starts from its own constructor defaults. Any field this method does not
            // assign keeps that default.
            var dto = new FenviDor.Components.Parts.GCodeEditorPart.ExtendedPropertiesInfoDto();
            dto.BackgroundColor = this.BackgroundColor;
            dto.RowBackgroundColor = this.RowBackgroundColor;
            dto.UseLineNumber = this.UseLineNumber;
            dto.UseOuterFrame = this.UseOuterFrame;
            // ToDto is the inverse of the FromDto used in the constructor. A value that does not
            // round-trip through that pair would change between load and save.
            dto.OutlineBorderDashStyle = this.OutlineBorderDashStyle.ToDto();
            dto.OutlineBorderSize = this.OutlineBorderSize;
            dto.OutlineBorderColor = this.OutlineBorderColor;
            dto.UseOpenFile = this.UseOpenFile;
            // This check is needed because a setter can assign null after construction. When the
            // address is null, dto.TriggerAddress stays as the new DTO initialised it.
            if (this.TriggerAddress != null)
            {
                // The DTO was just created, so this only skips creating the object if the DTO
                // constructor already provides an AddressInfoDto. In either case Save then
                // receives a non-null target.
                if (dto.TriggerAddress == null)
                {
                    dto.TriggerAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                // Save fills the passed AddressInfoDto in place and returns nothing that is used
                // here. That is why the target object has to exist before the call.
                this.TriggerAddress.Save(dto.TriggerAddress);
            }
            if (this.PathAddress != null)
            {
                if (dto.PathAddress == null)
                {
                    dto.PathAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                this.PathAddress.Save(dto.PathAddress);
            }
            // UseFileSaveAs is written whether or not TriggerSaveAsAddress is present, matching
            // the independent handling in the constructor.
            dto.UseFileSaveAs = this.UseFileSaveAs;
            if (this.TriggerSaveAsAddress != null)
            {
                if (dto.TriggerSaveAsAddress == null)
                {
                    dto.TriggerSaveAsAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                this.TriggerSaveAsAddress.Save(dto.TriggerSaveAsAddress);
            }
            // LocationType and SaveTargetType are converted back with the CSV enums' ToDto, the
            // inverse of the FromDto calls in the constructor.
            dto.LocationType = this.LocationType.ToDto();
            dto.SaveTargetType = this.SaveTargetType.ToDto();
            if (this.PositionAddress != null)
            {
                if (dto.PositionAddress == null)
                {
                    dto.PositionAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                this.PositionAddress.Save(dto.PositionAddress);
            }
            // SubDir is copied as the same string, so a null SubDir stays null in the DTO.
            dto.UseRegSubDir = this.UseRegSubDir;
            dto.SubDir = this.SubDir;
            if (this.SubDirAddress != null)
            {
                if (dto.SubDirAddress == null)
                {
                    dto.SubDirAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                this.SubDirAddress.Save(dto.SubDirAddress);
            }
            dto.UseProgress = this.UseProgress;
            // Same pattern as the other addresses: check the model for null, create the target DTO
            // if it is missing, then let Save fill it.
            if (this.ProgressAddress != null)
            {
                if (dto.ProgressAddress == null)
                {
                    dto.ProgressAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                this.ProgressAddress.Save(dto.ProgressAddress);
            }
            // SaveMethod is converted back with ToDto, the inverse of the constructor's FromDto.
            dto.SaveMethod = this.SaveMethod.ToDto();
            dto.UseCustomFileName = this.UseCustomFileName;
            if (this.CustomFileNameAddress != null)
            {
                if (dto.CustomFileNameAddress == null)
                {
                    dto.CustomFileNameAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                this.CustomFileNameAddress.Save(dto.CustomFileNameAddress);
            }
            // UsePassword, Password, DisplayExportName and RefreshRegValue are copied unchanged,
            // mirroring the last four assignments in the constructor.
            dto.UsePassword = this.UsePassword;
            dto.Password = this.Password;
            dto.DisplayExportName = this.DisplayExportName;
            dto.RefreshRegValue = this.RefreshRegValue;
            // The caller receives the new DTO. This model keeps no reference to it, so later
            // property changes do not affect it.
            return dto;
        }
    }
}
