/*
 * A serializable model of a BarGeneric part that holds display settings plus a read address and
 * minimum, maximum and origin numbers as nested models. Load builds it from a BarGenericInfoDto
 * and upgrades records older than version 2 that lack an origin variable. Save writes the model
 * back and stamps the dto as version 2. The nested models are also exposed through
 * IBarGenericModel as interface types for the location manager and checker.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Number;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric
{
    /// <summary>
    /// 变量棒图模型
    /// </summary>
    [Serializable]
    public class BarGenericModel : ModelBaseModel, Hmi.Components.Parts.BarPart.BarGeneric.IBarGenericModel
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
        /// 起点,线性时为0,但扇形时为角度0~360,弃置原来BarProjInfo中的origin
        /// </summary>
        public double Origin { get; set; }

        /// <summary>
        /// 扇形角度
        /// </summary>
        public BarSecterAngleModel Angle { get; set; }

        /// <summary>
        /// 读取地址
        /// </summary>
        public AddressModel ReadAddress { get; set; }

        /// <summary>
        /// 棒图最小值，读取地址的最小值
        /// </summary>
        public NumberModel Minimun { get; set; }

        /// <summary>
        /// 棒图最大值，读取地址的最大值
        /// </summary>
        public NumberModel Maximun { get; set; }

        /// <summary>
        /// 原点变量
        /// </summary>
        public NumberModel OriginVariable { get; set; }

        /// <summary>
        /// 标识块
        /// </summary>
        public bool MarkingBlock { get; set; }

        #region IBarGenericModel Members

        /// <summary>
        /// Each explicit member returns the class property's object typed as the interface.
        /// Assigning still goes through the class properties.
        /// </summary>
        INumberModel IBarGenericModel.Minimun
        {
            get { return Minimun;}

        }

        INumberModel IBarGenericModel.Maximun
        {
            get { return Maximun;}

        }

        IWritableAddress IBarGenericModel.ReadAddress
        {
            get { return ReadAddress;}

        }

        INumberModel IBarGenericModel.OriginVariable
        {
            get{ return OriginVariable; }

        }
        #endregion

        /// <summary>
        /// 从Dto中创建实例
        /// </summary>
        /// <param name="barGenericInfoDto">需要加载的barGenericInfo</param>
        /// <returns>新的实例</returns>
        [NotNull]
        public static BarGenericModel Load(BarGenericInfoDto barGenericInfoDto)
        {
            if (barGenericInfoDto == null)
            {
                throw new ArgumentNullException("barGenericInfoDto");
            }

            var obj = new BarGenericModel();

            // Load hands a fresh object to LoadCore, so fields the dto lacks keep their defaults:
            // false, 0 and null.
            obj.LoadCore(barGenericInfoDto);

            return obj;
        }

        private void LoadCore(BarGenericInfoDto barGenericInfoDto)
        {
            if (barGenericInfoDto == null)
            {
                throw new ArgumentNullException("barGenericInfoDto");
            }

            // Records older than version 2 may lack OriginVariable, so one is created from
            // NumberInfoDto.Default. For a sector bar, its constant is taken from Origin. Example:
            // a version 1 sector record with Origin 90 loads with OriginVariable.Constant 90,
            // while a version 1 linear record keeps the default constant. The upgrade writes into
            // the caller's dto, so that dto changes too.
            if(barGenericInfoDto.Version < 2 && barGenericInfoDto.OriginVariable == null)
            {
                barGenericInfoDto.OriginVariable = FenviDor.Models.HMI.NumberInfoDto.Default();

                // The sector test reads the dto's BarType, because the model's BarType is set only
                // below.
                if(barGenericInfoDto.BarType == BarTypeDto.Sector)
                {
                    barGenericInfoDto.OriginVariable.Constant = barGenericInfoDto.Origin;
                }
            }

            BarShape = barGenericInfoDto.BarShape.FromDto();
            BarType = barGenericInfoDto.BarType.FromDto();
            ClavateDirection = barGenericInfoDto.ClavateDirection.FromDto();
            SectorDirection = barGenericInfoDto.SectorDirection.FromDto();
            // Origin is still copied for every bar type, alongside OriginVariable.
            Origin = barGenericInfoDto.Origin;

            if (barGenericInfoDto.Angle != null)
            {
                Angle = BarSecterAngleModel.Load(barGenericInfoDto.Angle);
            }

            // Nested models are loaded only when present in the dto. Otherwise the property stays
            // null, and the interface members return null as well.
            if (barGenericInfoDto.ReadAddress != null)
            {
                ReadAddress = AddressModel.Load(barGenericInfoDto.ReadAddress);
            }

            if (barGenericInfoDto.Minimun != null)
            {
                Minimun = NumberModel.Load(barGenericInfoDto.Minimun);
            }

            if (barGenericInfoDto.Maximun != null)
            {
                Maximun = NumberModel.Load(barGenericInfoDto.Maximun);
            }

            if(barGenericInfoDto.OriginVariable != null)
            {
                OriginVariable = NumberModel.Load(barGenericInfoDto.OriginVariable);
            }

            MarkingBlock = barGenericInfoDto.MarkingBlock;
        }

        /// <summary>
        /// 保存信息至传输对象
        /// </summary>
        /// <param name="barGenericInfoDto">保存到的传输对象</param>
        public void Save(BarGenericInfoDto barGenericInfoDto)
        {
            if (barGenericInfoDto == null)
            {
                throw new ArgumentNullException("barGenericInfoDto");
            }

            barGenericInfoDto.BarShape = BarShape.ToDto();
            barGenericInfoDto.BarType = BarType.ToDto();
            barGenericInfoDto.ClavateDirection = ClavateDirection.ToDto();
            barGenericInfoDto.SectorDirection = SectorDirection.ToDto();
            barGenericInfoDto.Origin = Origin;

            // Each nested part reuses the dto's sub-object when there is one and creates it only
            // when missing. A null model leaves the dto's sub-object unchanged rather than
            // clearing it.
            if (Angle != null)
            {
                if (barGenericInfoDto.Angle == null)
                {
                    barGenericInfoDto.Angle = new BarSecterAngleDto();
                }

                Angle.Save(barGenericInfoDto.Angle);
            }

            // ReadAddress is written into an AddressInfoDto through AddressModel.Save; the three
            // numbers use NumberInfoDto.
            if (ReadAddress != null)
            {
                if (barGenericInfoDto.ReadAddress == null)
                {
                    barGenericInfoDto.ReadAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                ReadAddress.Save(barGenericInfoDto.ReadAddress);
            }

            if (Minimun != null)
            {
                if (barGenericInfoDto.Minimun == null)
                {
                    barGenericInfoDto.Minimun = new FenviDor.Models.HMI.NumberInfoDto();
                }

                Minimun.Save(barGenericInfoDto.Minimun);
            }

            if (Maximun != null)
            {
                if (barGenericInfoDto.Maximun == null)
                {
                    barGenericInfoDto.Maximun = new FenviDor.Models.HMI.NumberInfoDto();
                }

                Maximun.Save(barGenericInfoDto.Maximun);
            }

            if(OriginVariable != null)
            {
                if(barGenericInfoDto.OriginVariable == null)
                {
                    barGenericInfoDto.OriginVariable = new FenviDor.Models.HMI.NumberInfoDto();
                }

                OriginVariable.Save(barGenericInfoDto.OriginVariable);
            }

            // Every save stamps version 2, so a dto saved here skips the upgrade on its next load,
            // even if OriginVariable is null then. Example: a model with OriginVariable null saves
            // as version 2 and loads back with OriginVariable still null.
            barGenericInfoDto.Version = 2;
            barGenericInfoDto.MarkingBlock = MarkingBlock;
        }
    }
}
