/*
 * Holds the editable settings of a normal pie chart part as a CSLA business object and converts
 * them to and from PieChartNormalDto. The constructor fills every property from a DTO with
 * property checks bypassed, turning the font and address DTOs into FontModel and AddressModel
 * objects. SaveTo goes the other way and stamps the result as Version 1. Both directions force
 * BorderColor to black when IsBorder is false. The command-operation address is read only from
 * DTOs of version 1 or later and written only while percentage writing is on. The two visibility
 * strings are recomputed on save from the data type and the write flag rather than copied from the
 * model.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    /// <summary>
    /// CSLA clones and snapshots business objects by serialization, so the class and everything it
    /// holds must be serializable.
    /// </summary>
    [Serializable]
    public class PieChartNormalModel : ReversableBusinessBase<PieChartNormalModel>, IPieChartNormalModel
    {
        #region Properties

        /// <summary>
        /// Each PropertyInfo registers a managed field with CSLA, so GetProperty and SetProperty
        /// can apply authorization, rules and change notification; the lambda names the public
        /// property it backs.
        /// </summary>
        private static readonly PropertyInfo<int> ChannelNumProperty = RegisterProperty<int>(c => c.ChannelNum);
        public int ChannelNum
        {
            get { return GetProperty(ChannelNumProperty); }
            set { SetProperty(ChannelNumProperty, value); }
        }


        private static readonly PropertyInfo<PieChartDataType> PieChartDataTypeProperty = RegisterProperty<PieChartDataType>(c => c.PieChartDataType);
        public PieChartDataType PieChartDataType
        {
            get { return GetProperty(PieChartDataTypeProperty); }
            set { SetProperty(PieChartDataTypeProperty, value); }
        }


        /// <summary>
        /// Filled by FontModel.Load in the constructor; SaveTo writes a font DTO only when this is
        /// non-null.
        /// </summary>
        private static readonly PropertyInfo<FontModel> DataFontInfoProperty = RegisterProperty<FontModel>(c => c.DataFontInfo);
        public FontModel DataFontInfo
        {
            get { return GetProperty(DataFontInfoProperty); }
            set { SetProperty(DataFontInfoProperty, value); }
        }


        private static readonly PropertyInfo<BarSectorDirection> SectorDirectionProperty = RegisterProperty<BarSectorDirection>(c => c.SectorDirection);
        public BarSectorDirection SectorDirection
        {
            get { return GetProperty(SectorDirectionProperty); }
            set { SetProperty(SectorDirectionProperty, value); }
        }


        private static readonly PropertyInfo<bool> IsFullAngleProperty = RegisterProperty<bool>(c => c.IsFullAngle);
        public bool IsFullAngle
        {
            get { return GetProperty(IsFullAngleProperty); }
            set { SetProperty(IsFullAngleProperty, value); }
        }


        private static readonly PropertyInfo<int> StartAngleProperty = RegisterProperty<int>(c => c.StartAngle);
        public int StartAngle
        {
            get { return GetProperty(StartAngleProperty); }
            set { SetProperty(StartAngleProperty, value); }
        }


        private static readonly PropertyInfo<int> EndAngleProperty = RegisterProperty<int>(c => c.EndAngle);
        public int EndAngle
        {
            get { return GetProperty(EndAngleProperty); }
            set { SetProperty(EndAngleProperty, value); }
        }


        private static readonly PropertyInfo<int> SecterWidthProperty = RegisterProperty<int>(c => c.SecterWidth);
        public int SecterWidth
        {
            get { return GetProperty(SecterWidthProperty); }
            set { SetProperty(SecterWidthProperty, value); }
        }


        private static readonly PropertyInfo<bool> IsBorderProperty = RegisterProperty<bool>(c => c.IsBorder);
        public bool IsBorder
        {
            get { return GetProperty(IsBorderProperty); }
            set { SetProperty(IsBorderProperty, value); }
        }


        /// <summary>
        /// This value matters only while IsBorder is true. The constructor and SaveTo both replace
        /// it with "#000000" otherwise, so a colour set while the border is off is not saved.
        /// </summary>
        private static readonly PropertyInfo<string> BorderColorProperty = RegisterProperty<string>(c => c.BorderColor);
        public string BorderColor
        {
            get { return GetProperty(BorderColorProperty); }
            set { SetProperty(BorderColorProperty, value); }
        }

        /// <summary>
        /// Passed between DTO and model as is; nothing here ties its length to ChannelNum.
        /// </summary>
        private static readonly PropertyInfo<List<string>> ChannelColorListProperty = RegisterProperty<List<string>>(c => c.ChannelColorList);
        public List<string> ChannelColorList
        {
            get { return GetProperty(ChannelColorListProperty); }
            set { SetProperty(ChannelColorListProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship so CSLA treats the address object as part of this
        /// object's state. The setter is private, so only the constructor assigns it.
        /// </summary>
        public static readonly PropertyInfo<AddressModel> ReadAddressProperty = RegisterProperty<AddressModel>(c => c.ReadAddress, RelationshipTypes.Child);
        public AddressModel ReadAddress
        {
            get { return GetProperty(ReadAddressProperty); }
            private set { SetProperty(ReadAddressProperty, value); }
        }

        /// <summary>
        /// Explicit interface members expose the concrete models through the interface types
        /// IPieChartNormalModel declares, leaving the public typed properties unchanged.
        /// </summary>
        IFontModel IPieChartNormalModel.DataFontInfo { get { return DataFontInfo; } }

        IWritableAddress IPieChartNormalModel.ReadAddress { get { return ReadAddress; } }

        /// <summary>
        /// When true, SaveTo also writes CommandOperationAddress and saves RegisterDesVisibility as
        /// Visible.
        /// </summary>
        public static readonly PropertyInfo<bool> PieChartDataPresentationPercentageWrite = RegisterProperty<bool>(c => c.IsPresentationPercentageWrite);
        public bool IsPresentationPercentageWrite
        {
            get { return GetProperty(PieChartDataPresentationPercentageWrite); }
            set { SetProperty(PieChartDataPresentationPercentageWrite, value); }
        }

        /// <summary>
        /// Unlike ReadAddress this has a public setter. The constructor sets it on every path,
        /// using a new empty AddressModel for old or missing data.
        /// </summary>
        public static readonly PropertyInfo<AddressModel> CommandOperationAddressProperty = RegisterProperty<AddressModel>(c => c.CommandOperationAddress, RelationshipTypes.Child);
        public AddressModel CommandOperationAddress
        {
            get { return GetProperty(CommandOperationAddressProperty); }
            set { SetProperty(CommandOperationAddressProperty, value); }
        }

        IWritableAddress IPieChartNormalModel.CommandOperationAddress { get { return CommandOperationAddress; } }

        public static readonly PropertyInfo<bool> IsPieChartPresentationDisplaysDataProperty = RegisterProperty<bool>(c => c.IsPieChartPresentationDisplaysData);
        public bool IsPieChartPresentationDisplaysData
        {
            get { return GetProperty(IsPieChartPresentationDisplaysDataProperty); }
            set { SetProperty(IsPieChartPresentationDisplaysDataProperty, value); }
        }

        /// <summary>
        /// 百分比显示权限
        /// </summary>
        public static readonly PropertyInfo<string> PercentageVisibilityProperty = RegisterProperty<string>(c => c.PercentageVisibility);
        /// <summary>
        /// Stored as the name of a WPF Visibility value. The constructor sets it to Collapsed, and
        /// SaveTo derives the saved value instead of keeping this one.
        /// </summary>
        public string PercentageVisibility
        {
            get { return GetProperty(PercentageVisibilityProperty); }
            set { SetProperty(PercentageVisibilityProperty, value); }
        }

        /// <summary>
        /// 百分比往的目标寄存器显示权限
        /// </summary>
        public static readonly PropertyInfo<string> RegisterDesVisibilityProperty = RegisterProperty<string>(c => c.RegisterDesVisibility);
        public string RegisterDesVisibility
        {
            get { return GetProperty(RegisterDesVisibilityProperty); }
            set { SetProperty(RegisterDesVisibilityProperty, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Throws ArgumentNullException for a null dto. The assignments run inside
        /// BypassPropertyChecks so CSLA skips authorization and rule checks while loading.
        /// </summary>
        public PieChartNormalModel([NotNull] PieChartNormalDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            using (BypassPropertyChecks)
            {
                ChannelNum = dto.ChannelNum;
                SectorDirection = dto.SectorDirection;
                PieChartDataType = dto.PieChartDataType;
                DataFontInfo = FontModel.Load(dto.DataFontInfo);
                IsFullAngle = dto.IsFullAngle;
                StartAngle = dto.StartAngle;
                EndAngle = dto.EndAngle;
                SecterWidth = dto.SecterWidth;
                IsBorder = dto.IsBorder;
                // For example, a DTO with IsBorder false and BorderColor "#FF0000" loads as
                // "#000000".
                BorderColor = dto.IsBorder ? dto.BorderColor : "#000000";
                ChannelColorList = dto.ChannelColorList;
                ReadAddress = AddressModel.Load(dto.ReadAddress);
                IsPresentationPercentageWrite = dto.PresentationPercentageWrite;
                // A DTO before version 1 has its command address ignored. A newer DTO with a null
                // address, as SaveTo produces while percentage writing is off, also gets an empty
                // AddressModel.
                if (dto.Version < 1 || dto.CommandOperationAddress == null)
                {
                    CommandOperationAddress = new AddressModel();
                }
                else
                {
                    CommandOperationAddress = AddressModel.Load(dto.CommandOperationAddress);
                }
                IsPieChartPresentationDisplaysData = dto.IsPieChartPresentationDisplaysData;

                //初始化可见性
                PercentageVisibility = System.Windows.Visibility.Collapsed.ToString();
                // Both visibility strings start Collapsed whatever the DTO stored; they are not
                // restored from it.
                RegisterDesVisibility = System.Windows.Visibility.Collapsed.ToString();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new DTO from the current values without changing the model.
        /// </summary>
        [NotNull]
        public PieChartNormalDto SaveTo()
        {
            // Version 1 tells the constructor that CommandOperationAddress may be present. The
            // visibility values copied here are overwritten just below. For example,
            // OnlyReadPercentageData with writing off saves PercentageVisibility as Visible and
            // RegisterDesVisibility as Collapsed.
            var dto = new PieChartNormalDto
            {
                ChannelNum = ChannelNum,
                SectorDirection = SectorDirection,
                PieChartDataType = PieChartDataType,
                IsFullAngle = IsFullAngle,
                StartAngle = StartAngle,
                EndAngle = EndAngle,
                SecterWidth = SecterWidth,
                IsBorder = IsBorder,
                BorderColor = IsBorder ? BorderColor : "#000000",
                ChannelColorList = ChannelColorList,

                PresentationPercentageWrite = IsPresentationPercentageWrite,
                IsPieChartPresentationDisplaysData = IsPieChartPresentationDisplaysData,

                //可见性
                PercentageVisibility = PercentageVisibility,
                RegisterDesVisibility = RegisterDesVisibility,

                Version = 1,

            };

            //百分比开关
            dto.PercentageVisibility = (dto.PieChartDataType == PieChartDataType.OnlyReadPercentageData) ? System.Windows.Visibility.Visible.ToString() : System.Windows.Visibility.Collapsed.ToString();
            //百分比往寄存器开关
            dto.RegisterDesVisibility = dto.PresentationPercentageWrite ? System.Windows.Visibility.Visible.ToString() : System.Windows.Visibility.Collapsed.ToString();

            if (DataFontInfo != null)
            {
                dto.DataFontInfo = new FontInfoDto();
                DataFontInfo.Save(dto.DataFontInfo);
            }
            // Each nested DTO is created fresh and filled by the child's own Save; a null child
            // leaves that DTO field unset.
            if (ReadAddress != null)
            {
                dto.ReadAddress = new AddressInfoDto();
                ReadAddress.Save(dto.ReadAddress);
            }

            // The command address is saved only while percentage writing is on. Turning the flag
            // off drops it from the DTO, and the next load then gets an empty AddressModel.
            if (dto.PresentationPercentageWrite && CommandOperationAddress != null)
            {
                dto.CommandOperationAddress = new AddressInfoDto();
                CommandOperationAddress.Save(dto.CommandOperationAddress);
            }

            return dto;
        }

        #endregion
    }
}
