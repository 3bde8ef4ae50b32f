/*
 * A serializable model of a BarExtensional part that holds display settings plus optional nested
 * data: a sector angle, bound and marking-block data models and a background fill. Load builds it
 * from a BarExtensionalInfoDto, and Save writes it back into one. The four DataModel properties
 * are also exposed through IBarExtensionalModel as IDataModel, which is what the address provider,
 * checker and location manager work with. Nested models are created only for parts the dto
 * carries, so any of them can be null.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional
{
    /// <summary>
    /// 变量棒图模型
    /// </summary>
    [Serializable]
    public class BarExtensionalModel : ModelBaseModel, IBarExtensionalModel
    {
        /// <summary>
        /// 棒图形状
        /// </summary>
        public BarShape BarShape { get; set; }

        /// <summary>
        /// 显示类型
        /// </summary>
        public BarType BarType { get; set; }

        /// <summary>
        /// 线性棒图方向
        /// </summary>
        public BarClavateDirection ClavateDirection { get; set; }

        /// <summary>
        /// 扇形棒图方向
        /// </summary>
        public BarSectorDirection SectorDirection { get; set; }

        /// <summary>
        /// 是否使用边框颜色
        /// </summary>
        public bool UseBorderColor { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        public string BorderColor { get; set; }

        /// <summary>
        /// 是否使用背景颜色
        /// </summary>
        public bool UseBackground { get; set; }

        /// <summary>
        /// 背景颜色
        /// </summary>
        public string Background { get; set; }

        /// <summary>
        /// 棒图颜色
        /// </summary>
        public string Forecolor { get; set; }

        /// <summary>
        /// 起点,线性时为0,但扇形时为角度0~360
        /// </summary>
        public double Origin { get; set; }

        /// <summary>
        /// 棒图扇形角度
        /// </summary>
        public BarSecterAngleModel Angle { get; set; }

        /// <summary>
        /// 超限报警
        /// </summary>
        public bool AlarmAtBound { get; set; }

        /// <summary>
        /// 上限值
        /// </summary>
        public DataModel TopBound { get; set; }

        /// <summary>
        /// 下限值
        /// </summary>
        public DataModel BottomBound { get; set; }

        /// <summary>
        /// 上限告警时变量棒图提示框误差值颜色，前景色
        /// </summary>
        public string TopBoundForeColor { get; set; }

        /// <summary>
        /// 上限告警时变量棒图提示框误差值颜色，背景色
        /// </summary>
        public string TopBoundBackColor { get; set; }

        /// <summary>
        /// 下限告警时变量棒图提示框误差值颜色，前景色
        /// </summary>
        public string BottomBoundForeColor { get; set; }

        /// <summary>
        /// 下限告警时变量棒图提示框误差值颜色，背景色
        /// </summary>
        public string BottomBoundBackColor { get; set; }

        /// <summary>
        /// 超限闪烁
        /// </summary>
        public bool BlinkOutTop { get; set; }

        /// <summary>
        /// 低限告警
        /// </summary>
        public bool BlinkOutBottom { get; set; }

        /// <summary>
        /// 标识块
        /// </summary>
        public bool MarkingBlock { get; set; }

        /// <summary>
        /// 标识块标识值
        /// </summary>
        public DataModel BlockValue { get; set; }

        /// <summary>
        /// 标识块误差值
        /// </summary>
        public DataModel BlockErrorValue { get; set; }

        /// <summary>
        /// 标识块颜色
        /// </summary>
        public string BlockColor { get; set; }

        /// <summary>
        /// 背景图形
        /// </summary>
        public GraphicsFillModel GraphicsFill { get; set; }

        #region IBarExtensionalModel Members

        /// <summary>
        /// Each explicit member returns the same DataModel object as the public property, typed as
        /// IDataModel. They have no setter, so assigning goes through the class properties.
        /// </summary>
        IDataModel IBarExtensionalModel.TopBound
        {
            get { return TopBound;}

        }

        IDataModel IBarExtensionalModel.BottomBound
        {
            get { return BottomBound;}

        }

        IDataModel IBarExtensionalModel.BlockValue
        {
            get { return BlockValue;}

        }

        IDataModel IBarExtensionalModel.BlockErrorValue
        {
            get { return BlockErrorValue;}

        }
        #endregion

        /// <summary>
        /// 从Dto中创建实例
        /// </summary>
        /// <param name="barExtensionalInfoDto">需要加载的barExtensionalInfo</param>
        /// <returns>新的实例</returns>
        [NotNull]
        public static BarExtensionalModel Load(BarExtensionalInfoDto barExtensionalInfoDto)
        {
            // A null dto is rejected before any object is made, so Load never returns a partly
            // filled model.
            if (barExtensionalInfoDto == null)
            {
                throw new ArgumentNullException("barExtensionalInfoDto");
            }

            var obj = new BarExtensionalModel();

            // LoadCore works on a fresh object, so fields the dto leaves out keep the type
            // defaults: false, 0 and null.
            obj.LoadCore(barExtensionalInfoDto);

            return obj;
        }

        /// <summary>
        /// Copies plain fields directly and converts the shape, type and direction fields through
        /// FromDto. Nested models are loaded only when the dto holds them. A missing part leaves
        /// the property null rather than a default object, so readers of Angle, the bound and block
        /// data and GraphicsFill must allow for null.
        /// </summary>
        private void LoadCore(BarExtensionalInfoDto barExtensionalInfoDto)
        {
            BarShape = barExtensionalInfoDto.BarShape.FromDto();
            BarType = barExtensionalInfoDto.BarType.FromDto();
            ClavateDirection = barExtensionalInfoDto.ClavateDirection.FromDto();
            SectorDirection = barExtensionalInfoDto.SectorDirection.FromDto();
            UseBorderColor = barExtensionalInfoDto.UseBorderColor;
            BorderColor = barExtensionalInfoDto.BorderColor;
            UseBackground = barExtensionalInfoDto.UseBackground;
            Background = barExtensionalInfoDto.Background;
            Forecolor = barExtensionalInfoDto.Forecolor;
            // Origin is copied unchanged, with no range check, whatever the bar type.
            Origin = barExtensionalInfoDto.Origin;

            // Angle is loaded only when present, and Save writes it only when it is not null, so a
            // missing angle round-trips as missing.
            if (barExtensionalInfoDto.Angle != null)
            {
                Angle = BarSecterAngleModel.Load(barExtensionalInfoDto.Angle);
            }

            // AlarmAtBound is loaded apart from the bound data. A dto with the flag set but no
            // TopBound gives a model with the flag true and TopBound null.
            AlarmAtBound = barExtensionalInfoDto.AlarmAtBound;

            // DataModel.Load is called only with non-null sub-dtos.
            if (barExtensionalInfoDto.TopBound != null)
            {
                TopBound = DataModel.Load(barExtensionalInfoDto.TopBound);
            }

            if (barExtensionalInfoDto.BottomBound != null)
            {
                BottomBound = DataModel.Load(barExtensionalInfoDto.BottomBound);
            }

            TopBoundForeColor = barExtensionalInfoDto.TopBoundForeColor;
            TopBoundBackColor = barExtensionalInfoDto.TopBoundBackColor;
            BottomBoundForeColor = barExtensionalInfoDto.BottomBoundForeColor;
            BottomBoundBackColor = barExtensionalInfoDto.BottomBoundBackColor;
            BlinkOutTop = barExtensionalInfoDto.BlinkOutTop;
            BlinkOutBottom = barExtensionalInfoDto.BlinkOutBottom;
            // MarkingBlock is likewise read apart from its two block data models.
            MarkingBlock = barExtensionalInfoDto.MarkingBlock;

            if (barExtensionalInfoDto.BlockValue != null)
            {
                BlockValue = DataModel.Load(barExtensionalInfoDto.BlockValue);
            }

            if (barExtensionalInfoDto.BlockErrorValue != null)
            {
                BlockErrorValue = DataModel.Load(barExtensionalInfoDto.BlockErrorValue);
            }

            // Colour values are plain strings, copied without parsing or checks.
            BlockColor = barExtensionalInfoDto.BlockColor;

            if (barExtensionalInfoDto.GraphicsFill != null)
            {
                GraphicsFill = GraphicsFillModel.Load(barExtensionalInfoDto.GraphicsFill);
            }
        }

        /// <summary>
        /// 保存信息至传输对象
        /// </summary>
        /// <param name="barExtensionalInfoDto">保存到的传输对象</param>
        public void Save(BarExtensionalInfoDto barExtensionalInfoDto)
        {
            // Save writes into a dto the caller supplies instead of making a new one, so a reused
            // dto keeps anything this method does not touch.
            if (barExtensionalInfoDto == null)
            {
                throw new ArgumentNullException("barExtensionalInfoDto");
            }

            // Plain and converted fields are always overwritten; only the nested parts below are
            // conditional.
            barExtensionalInfoDto.BarShape = BarShape.ToDto();
            barExtensionalInfoDto.BarType = BarType.ToDto();
            barExtensionalInfoDto.ClavateDirection = ClavateDirection.ToDto();
            barExtensionalInfoDto.SectorDirection = SectorDirection.ToDto();
            barExtensionalInfoDto.UseBorderColor = UseBorderColor;
            barExtensionalInfoDto.BorderColor = BorderColor;
            barExtensionalInfoDto.UseBackground = UseBackground;
            barExtensionalInfoDto.Background = Background;
            barExtensionalInfoDto.Forecolor = Forecolor;
            barExtensionalInfoDto.Origin = Origin;

            // Each nested part follows the same rule. A non-null model reuses the dto's sub-object
            // when present and creates one only when it is null. A null model leaves the dto's
            // existing sub-object as it was instead of clearing it. Example: saving a model whose
            // Angle is null into a dto that already has an Angle keeps that old Angle in the
            // output.
            if (Angle != null)
            {
                if (barExtensionalInfoDto.Angle == null)
                {
                    barExtensionalInfoDto.Angle = new BarSecterAngleDto();
                }

                // Angle.Save is handed the dto's sub-object to fill, which is why one is created
                // first when it is missing.
                Angle.Save(barExtensionalInfoDto.Angle);
            }

            barExtensionalInfoDto.AlarmAtBound = AlarmAtBound;

            // TopBound and BottomBound are written whenever they exist, even with AlarmAtBound
            // false, so bound data kept while the alarm is off survives a save and load.
            if (TopBound != null)
            {
                if (barExtensionalInfoDto.TopBound == null)
                {
                    barExtensionalInfoDto.TopBound = new FenviDor.Models.HMI.DataInfoDto();
                }

                TopBound.Save(barExtensionalInfoDto.TopBound);
            }

            if (BottomBound != null)
            {
                if (barExtensionalInfoDto.BottomBound == null)
                {
                    barExtensionalInfoDto.BottomBound = new FenviDor.Models.HMI.DataInfoDto();
                }

                BottomBound.Save(barExtensionalInfoDto.BottomBound);
            }

            barExtensionalInfoDto.TopBoundForeColor = TopBoundForeColor;
            barExtensionalInfoDto.TopBoundBackColor = TopBoundBackColor;
            barExtensionalInfoDto.BottomBoundForeColor = BottomBoundForeColor;
            barExtensionalInfoDto.BottomBoundBackColor = BottomBoundBackColor;
            barExtensionalInfoDto.BlinkOutTop = BlinkOutTop;
            barExtensionalInfoDto.BlinkOutBottom = BlinkOutBottom;
            barExtensionalInfoDto.MarkingBlock = MarkingBlock;

            // Block data is likewise written regardless of MarkingBlock.
            if (BlockValue != null)
            {
                if (barExtensionalInfoDto.BlockValue == null)
                {
                    barExtensionalInfoDto.BlockValue = new FenviDor.Models.HMI.DataInfoDto();
                }

                BlockValue.Save(barExtensionalInfoDto.BlockValue);
            }

            if (BlockErrorValue != null)
            {
                if (barExtensionalInfoDto.BlockErrorValue == null)
                {
                    barExtensionalInfoDto.BlockErrorValue = new FenviDor.Models.HMI.DataInfoDto();
                }

                BlockErrorValue.Save(barExtensionalInfoDto.BlockErrorValue);
            }

            barExtensionalInfoDto.BlockColor = BlockColor;

            // GraphicsFill uses the same reuse-or-create rule, with a GraphicsFillDto.
            if (GraphicsFill != null)
            {
                if (barExtensionalInfoDto.GraphicsFill == null)
                {
                    barExtensionalInfoDto.GraphicsFill = new GraphicsFillDto();
                }

                GraphicsFill.Save(barExtensionalInfoDto.GraphicsFill);
            }
        }
    }
}
