/*
 * Holds the pie chart's graph settings as a Csla business object: language scope, an anchor point,
 * text mode, font and text library for channels and for the title, title display flags, static
 * title text and the slice items. The constructor copies a PieChartGraphPropertyDto into these
 * properties, turning fonts into FontModel objects, text modes through FromDto and each channel
 * item dto into a child PieChartChannelItemModel. SaveTo reverses this into a new dto, writing
 * fonts only when they are set and keeping only slice items that are PieChartChannelItemModel
 * instances. Each property's value is stored by the base class under the PropertyInfo field
 * registered for it at the end of the class.
 */
using System;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    /// <summary>
    /// Every public property reads and writes through the Csla GetProperty and SetProperty calls,
    /// keyed by its registered PropertyInfo field rather than a backing field.
    /// </summary>
    public class PieChartGraphPropertyModel :
        ReversableBusinessBase<PieChartGraphPropertyModel>,
        IPieChartGraphPropertyModel
    {
        #region 适用语言

        /// <summary>
        /// 独立于语言
        /// </summary>
        public bool IsLanguageIndependent
        {
            get { return GetProperty<bool>(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        /// <summary>
        /// 适用语言
        /// </summary>
        public Int32 Language
        {
            get { return GetProperty<Int32>(LanguageProperty); }
            set { SetProperty(LanguageProperty, value); }
        }

        #endregion
        #region 定位点

        /// <summary>
        /// 定位点x轴
        /// </summary>
        public Int32 PointX
        {
            get { return GetProperty<Int32>(PointXProperty); }
            set { SetProperty(PointXProperty, value); }
        }

        /// <summary>
        /// 定位点y轴
        /// </summary>
        public Int32 PointY
        {
            get { return GetProperty<Int32>(PointYProperty); }
            set { SetProperty(PointYProperty, value); }
        }

        #endregion
        #region 通道显示设置

        /// <summary>
        /// 模式
        /// </summary>
        public TextUsingType ChannelTextUsingType
        {
            get { return GetProperty<TextUsingType>(ChannelTextUsingTypeProperty); }
            set { SetProperty(ChannelTextUsingTypeProperty, value); }
        }

        /// <summary>
        /// 字体信息
        /// </summary>
        public FontModel ChannelFontInfo
        {
            get { return GetProperty<FontModel>(ChannelFontInfoProperty); }
            set { SetProperty(ChannelFontInfoProperty, value); }
        }

        /// <summary>
        /// 文本库ID
        /// </summary>
        public Guid ChannelTextLibId
        {
            get { return GetProperty<Guid>(ChannelTextLibIdProperty); }
            set { SetProperty(ChannelTextLibIdProperty, value); }
        }
        #endregion
        #region 标题显示设置

        /// <summary>
        /// 模式
        /// </summary>
        public TextUsingType TitleTextUsingType
        {
            get { return GetProperty<TextUsingType>(TitleTextUsingTypeProperty); }
            set { SetProperty(TitleTextUsingTypeProperty, value); }
        }

        /// <summary>
        /// 字体信息
        /// </summary>
        public FontModel TitleFontInfo
        {
            get { return GetProperty<FontModel>(TitleFontInfoProperty); }
            set { SetProperty(TitleFontInfoProperty, value); }
        }

        /// <summary>
        /// 是否显示标题
        /// </summary>
        public bool IsUseDisplayTitle
        {
            get { return GetProperty<bool>(IsUseDisplayTitleProperty); }
            set { SetProperty(IsUseDisplayTitleProperty, value); }
        }


        /// <summary>
        /// 是否同通道统一
        /// </summary>
        public bool IsSameWithChannel
        {
            get { return GetProperty<bool>(IsSameWithChannelProperty); }
            set { SetProperty(IsSameWithChannelProperty, value); }
        }

        /// <summary>
        /// 文本库ID
        /// </summary>
        public Guid TitleTextLibId
        {
            get { return GetProperty<Guid>(TitleTextLibIdProperty); }
            set { SetProperty(TitleTextLibIdProperty, value); }
        }

        /// <summary>
        /// 静态文本标题
        /// </summary>
        public System.Collections.Generic.Dictionary<Int32, String> TitleText
        {
            // The constructor assigns dto.TitleText as is and SaveTo writes the same reference
            // back, so neither step copies the dictionary, and an edit to it shows through every
            // holder of that instance.
            get { return GetProperty<System.Collections.Generic.Dictionary<Int32, String>>(TitleTextProperty); }
            set { SetProperty(TitleTextProperty, value); }
        }

        #endregion
        #region 切片元素集合

        /// <summary>
        /// 切片元素集合
        /// </summary>
        public System.Collections.Generic.IEnumerable<IPieChartChannelItem> ChannelCollection
        {
            // Returns the stored sequence itself; after construction this is the list of child
            // models built from the dto.
            get { return GetProperty(ChannelCollectionProperty); }
            set { SetProperty(ChannelCollectionProperty, value); }
        }

        #endregion

        /// <summary>
        /// The interface exposes fonts as IFontModel, so callers through
        /// IPieChartGraphPropertyModel get the same FontModel instance the class property holds.
        /// </summary>
        IFontModel IPieChartGraphPropertyModel.ChannelFontInfo
        {
            get { return ChannelFontInfo; }
        }

        IFontModel IPieChartGraphPropertyModel.TitleFontInfo
        {
            get { return TitleFontInfo; }
        }

        /// <summary>
        /// A null dto throws ArgumentNullException before any property is touched.
        /// </summary>
        public PieChartGraphPropertyModel(
            [NotNull] PieChartGraphPropertyDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // Values are set inside BypassPropertyChecks so the initial load skips the Csla
            // authorization and business-rule checks that SetProperty otherwise runs.
            using (this.BypassPropertyChecks)
            {
                IsLanguageIndependent = dto.IsLanguageIndependent;
                Language = dto.Language;
                PointX = dto.PointX;
                PointY = dto.PointY;
                // The dto carries its own text mode type, and FromDto converts it to the model's
                // TextUsingType; SaveTo applies ToDto for the way back.
                ChannelTextUsingType = dto.ChannelTextUsingType.FromDto();
                // Font settings become FontModel objects here, and SaveTo writes them back through
                // FontModel.Save.
                ChannelFontInfo = FontModel.Load(dto.ChannelFontInfo);
                ChannelTextLibId = dto.ChannelTextLibId;
                TitleTextUsingType = dto.TitleTextUsingType.FromDto();
                TitleFontInfo = FontModel.Load(dto.TitleFontInfo);
                IsUseDisplayTitle = dto.IsUseDisplayTitle;
                IsSameWithChannel = dto.IsSameWithChannel;
                TitleTextLibId = dto.TitleTextLibId;
                TitleText = dto.TitleText;

                // The sequence is materialized once here, so every enumeration returns the same child
                // models and edits made to them are seen by later enumerations and by SaveTo.
                ChannelCollection = dto.ChannelCollection.Select(itemDto => PieChartChannelItemModel.FetchAsChild(itemDto)).ToList();
            }
        }
        /// <summary>
        /// Builds a new dto on every call and does not change the model.
        /// </summary>
        [NotNull]
        public PieChartGraphPropertyDto SaveTo()
        {
            // Slice items are filtered by type before conversion, so an item of any other
            // IPieChartChannelItem implementation is left out; for example three items, one of
            // another type, give a dto list of two.
            var dto = new PieChartGraphPropertyDto
            {
                IsLanguageIndependent = IsLanguageIndependent,
                Language = Language,
                PointX = PointX,
                PointY = PointY,
                ChannelTextUsingType = ChannelTextUsingType.ToDto(),
                ChannelTextLibId = ChannelTextLibId,
                TitleTextUsingType = TitleTextUsingType.ToDto(),
                IsUseDisplayTitle = IsUseDisplayTitle,
                IsSameWithChannel = IsSameWithChannel,
                TitleTextLibId = TitleTextLibId,
                TitleText = TitleText,
                ChannelCollection = ChannelCollection.Where(item => item is PieChartChannelItemModel)
                .Select(item => ConvertPieChartChannelItem(item)).ToList()
            };

            // Fonts are written after the initializer because FontModel.Save fills an existing
            // FontInfoDto instead of returning one; a missing dto font is created first, and a
            // null model font leaves the dto font as it is.
            if (ChannelFontInfo != null)
            {
                if (dto.ChannelFontInfo == null)
                {
                    dto.ChannelFontInfo = new FontInfoDto();
                }
                ChannelFontInfo.Save(dto.ChannelFontInfo);
            }
            // Same pattern as the channel font: create the target FontInfoDto when absent, then
            // let the title font fill it.
            if (TitleFontInfo != null)
            {
                if (dto.TitleFontInfo == null)
                {
                    dto.TitleFontInfo = new FontInfoDto();
                }
                TitleFontInfo.Save(dto.TitleFontInfo);
            }
            return dto;
        }

        /// <summary>
        /// Returns null for any item that is not a PieChartChannelItemModel; SaveTo filters on that
        /// type first, so its list never receives null from here.
        /// </summary>
        private PieChartChannelItemDto ConvertPieChartChannelItem(IPieChartChannelItem item)
        {
            PieChartChannelItemDto obj = null;
            PieChartChannelItemModel pieChartChannelItemModel = null;

            // The cast and null test are done in one step; only a PieChartChannelItemModel gets a
            // new dto filled by its own Save.
            if ((pieChartChannelItemModel = item as PieChartChannelItemModel) != null)
            {
                obj = new PieChartChannelItemDto();
                pieChartChannelItemModel.Save(obj);
            }

            return obj;
        }

        #region 适用语言

        /// <summary>
        /// Registration runs once per type; the lambda names the property whose value this field
        /// keys.
        /// </summary>
        private static readonly PropertyInfo<bool> IsLanguageIndependentProperty = RegisterProperty<bool>(c => c.IsLanguageIndependent);
        private static readonly PropertyInfo<int> LanguageProperty = RegisterProperty<Int32>(c => c.Language);
        #endregion

        #region 定位点

        private static readonly PropertyInfo<int> PointXProperty = RegisterProperty<Int32>(c => c.PointX);
        private static readonly PropertyInfo<int> PointYProperty = RegisterProperty<Int32>(c => c.PointY);

        #endregion

        #region 通道显示设置

        private static readonly PropertyInfo<TextUsingType> ChannelTextUsingTypeProperty = RegisterProperty<TextUsingType>(c => c.ChannelTextUsingType);
        private static readonly PropertyInfo<FontModel> ChannelFontInfoProperty = RegisterProperty<FontModel>(c => c.ChannelFontInfo);
        private static readonly PropertyInfo<Guid> ChannelTextLibIdProperty = RegisterProperty<Guid>(c => c.ChannelTextLibId);

        #endregion

        #region 标题显示设置

        private static readonly PropertyInfo<TextUsingType> TitleTextUsingTypeProperty = RegisterProperty<TextUsingType>(c => c.TitleTextUsingType);

        private static readonly PropertyInfo<FontModel> TitleFontInfoProperty = RegisterProperty<FontModel>(c => c.TitleFontInfo);
        private static readonly PropertyInfo<bool> IsUseDisplayTitleProperty = RegisterProperty<bool>(c => c.IsUseDisplayTitle);
        private static readonly PropertyInfo<bool> IsSameWithChannelProperty = RegisterProperty<bool>(c => c.IsSameWithChannel);
        /// <summary>
        /// This is the only registration declared public, so code outside the class can use it to
        /// refer to the title text library property.
        /// </summary>
        public static readonly PropertyInfo<Guid> TitleTextLibIdProperty = RegisterProperty<Guid>(c => c.TitleTextLibId);
        private static readonly PropertyInfo<System.Collections.Generic.Dictionary<Int32, String>> TitleTextProperty = RegisterProperty<System.Collections.Generic.Dictionary<Int32, String>>(c => c.TitleText);

        #endregion

        #region 切片元素集合
        /// <summary>
        /// The registered type is the sequence interface, not a list, so the property can hold
        /// any sequence, such as the list the constructor assigns.
        /// </summary>
        private static readonly PropertyInfo<System.Collections.Generic.IEnumerable<IPieChartChannelItem>> ChannelCollectionProperty = RegisterProperty<System.Collections.Generic.IEnumerable<IPieChartChannelItem>>(c => c.ChannelCollection);
        #endregion
    }
}
