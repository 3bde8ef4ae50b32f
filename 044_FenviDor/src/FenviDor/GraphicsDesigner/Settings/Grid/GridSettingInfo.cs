/*
 * Holds the graphics designer's grid settings (visibility, auto-align, color type, color name and
 * horizontal and vertical offsets) as a CSLA child object stored in an XML file in the
 * configuration directory. The shared Instance is obtained from TryLoadAsChild on first access and
 * then cached. Fetching reads a DTO through DataContractSerializerHelper and copies it into the
 * properties, while Save builds a DTO from the current values and writes it to the file.
 * Child_Create supplies defaults for a new object, and two lambda rules keep each offset between 2
 * and 200.
 */
using System;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Extensions.Grid;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;
using System.IO;

namespace FenviDor.GraphicsDesigner.Settings.Grid
{
    [Serializable]
    public class GridSettingInfo : XmlFileModelBase<GridSettingInfo>, IGridSettings
    {
        #region Static Fields and Constants

        /// <summary>
        /// Cached shared object, null until Instance is first read.
        /// </summary>
        private static GridSettingInfo _instance;

       
        /// <summary>
        /// Registered CSLA property descriptors that the getters, setters and offset rules use to
        /// reach the stored values.
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowProperty = RegisterProperty<bool>(c => c.IsShow);
        public static readonly PropertyInfo<bool> AutoAlignProperty = RegisterProperty<bool>(c => c.AutoAlign);
        public static readonly PropertyInfo<GridColorType> GridColorTypeProperty = RegisterProperty<GridColorType>(c =>
            c.GridColorType);

        public static readonly PropertyInfo<string> GridColorProperty = RegisterProperty<string>(c => c.GridColor);
        public static readonly PropertyInfo<double> HorizontalOffSetProperty = RegisterProperty<double>(c => c.HorizontalOffset);
        public static readonly PropertyInfo<double> VerticalOffSetProperty = RegisterProperty<double>(c => c.VerticalOffset);

        /// <summary>
        /// The full settings path is computed once, when the type is initialized, from
        /// PropertyService.ConfigDirectory.
        /// </summary>
        private static readonly string SettingFileName = Path.Combine(PropertyService.ConfigDirectory, "GridSettings.xml");
        #endregion

        #region Properties

        public bool IsShow
        {
            get { return GetProperty(IsShowProperty); }
            set { SetProperty(IsShowProperty, value); }
        }

        public bool AutoAlign
        {
            get { return GetProperty(AutoAlignProperty); }
            set { SetProperty(AutoAlignProperty, value); }
        }

        public GridColorType GridColorType
        {
            get { return GetProperty(GridColorTypeProperty); }
            set { SetProperty(GridColorTypeProperty, value); }
        }

        public string GridColor
        {
            get { return GetProperty(GridColorProperty); }
            set { SetProperty(GridColorProperty, value); }
        }

        public double HorizontalOffset
        {
            get { return GetProperty(HorizontalOffSetProperty); }
            set { SetProperty(HorizontalOffSetProperty, value); }
        }
        public double VerticalOffset
        {
            get { return GetProperty(VerticalOffSetProperty); }
            set { SetProperty(VerticalOffSetProperty, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so other code cannot create the class with new. Instances come from the static
        /// members instead.
        /// </summary>
        private GridSettingInfo()
        {
        }

        #endregion

        #region Public Properties

        [NotNull]
        public static GridSettingInfo Instance
        {
            get
            {
                // The first read loads from SettingFileName and stores the result. Later reads
                // return the same object, so later edits to the file are not picked up.
                return _instance ?? (_instance = TryLoadAsChild(SettingFileName));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when a new object is being created.
        /// </summary>
        protected override void Child_Create()
        {
            // Defaults are assigned inside BypassPropertyChecks so the setters skip rule checking
            // and change notification. GridColorType is not set here, so it keeps the default
            // value of its enum.
            using (BypassPropertyChecks)
            {
                #region Initialize Property
                IsShow = true;  
			    HorizontalOffset = 10d;
			    AutoAlign = true;
			    GridColor = "black";
			    VerticalOffset = 10d;
                #endregion
            }

            base.Child_Create();
        }

        /// <summary>
        /// Sets the properties from the DTO.
        /// </summary>
        /// <param name="gridSettingInfoDto">The DTO.</param>
        private void SetProperties(GridSettingInfoDto gridSettingInfoDto)
        {
            if (gridSettingInfoDto == null)
            {
                // A missing DTO is rejected instead of leaving the properties partly copied.
                throw new ArgumentNullException("gridSettingInfoDto");
            }
            #region Copy Instance
            using (BypassPropertyChecks)
            {
                IsShow = gridSettingInfoDto.IsShow;
			    HorizontalOffset = gridSettingInfoDto.HorizontalOffset;
			    // The DTO enum is mapped back with FromDto, the reverse of the ToDto mapping used
			    // when saving.
			    GridColorType = gridSettingInfoDto.GridColorType.FromDto();
			    AutoAlign = gridSettingInfoDto.AutoAlign;
			    GridColor = gridSettingInfoDto.GridColor;
			    VerticalOffset = gridSettingInfoDto.VerticalOffset;
            }
            #endregion
        }

        /// <summary>
        /// Loads a <see cref="GridSettingInfo" /> object from the given file.
        /// </summary>
        /// <param name="fileName">The name of the file containing the object's data.</param>
        protected override void Child_Fetch(string fileName)
        {
            // The base fetch runs first, and then the DTO is read from the same file name.
            base.Child_Fetch(fileName);

            var gridSettingInfoDto = DataContractSerializerHelper.LoadDto<GridSettingInfoDto>(fileName);
            SetProperties(gridSettingInfoDto);
        }

        /// <summary>
        /// Saves the object to the specified file.
        /// </summary>
        /// <param name="fileName">The name of the file to which the data should be saved.</param>
        protected override void Save(string fileName)
        {
            var dto = ToDto();
            DataContractSerializerHelper.SaveDto(dto, fileName);
        }

        /// <summary>
        /// Converts to DTO using the values in this object.
        /// </summary>
        private GridSettingInfoDto ToDto()
        {
            // The DTO carries all six properties, so a save followed by a fetch restores every
            // setting.
            return new GridSettingInfoDto
            {
                IsShow = IsShow,
			    AutoAlign = AutoAlign,
			    GridColor = GridColor,
			    GridColorType = GridColorType.ToDto(),
			    HorizontalOffset = HorizontalOffset,
			    VerticalOffset = VerticalOffset,

            };
        }

        /// <summary>
        /// Adds the business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            
            //验证网格偏移
            AddHorizontalOffsetRule();
            // Each offset has its own rule and its own localized message.
            AddVerticalOffsetRule();
        }

        public void AddHorizontalOffsetRule()
        {
			// Reports an error when the horizontal offset is above 200 or below 2. For example,
			// 1.5 and 200.5 fail, while 2 and 200 pass. The message text is resolved from a
			// resource key by StringParser.
			var offsetInfoRule = new Lambda(HorizontalOffSetProperty, t =>
			    {
			        if ((((t.Target as GridSettingInfo).GetProperty<double>(HorizontalOffSetProperty)) > 200d)
			            || (((t.Target as GridSettingInfo).GetProperty<double>(HorizontalOffSetProperty)) < 2d))
			            t.AddErrorResult(StringParser.Parse("${res:FenviDor.GraphicsDesigner.Extensions.Grid.WidthRule}"));
			    });

		    BusinessRules.AddRule(offsetInfoRule);
		}

		public void AddVerticalOffsetRule()
		{
		    var offsetInfoRule = new Lambda(VerticalOffSetProperty, t =>
		    {
		        // The vertical offset uses the same 2 to 200 bounds, checked lower bound first,
		        // with the HeightRule resource message.
		        if ((((t.Target as GridSettingInfo).GetProperty<double>(VerticalOffSetProperty)) < 2d)
		            || (((t.Target as GridSettingInfo).GetProperty<double>(VerticalOffSetProperty)) > 200d))
		            t.AddErrorResult(StringParser.Parse("${res:FenviDor.GraphicsDesigner.Extensions.Grid.HeightRule}"));
		    });

		    // The rule is tied to VerticalOffSetProperty, so it runs again when that property
		    // changes.
		    BusinessRules.AddRule(offsetInfoRule);
		}

        #endregion
    }
}
