/*
 * Needle appearance settings for the meter, covering color, style, axis color, length, axis radius
 * and width, plus a scale-settings child. Values live in CSLA registered properties. Child_Create
 * fills defaults, Child_Fetch copies them from a MeterScaleAndMarkInfoDto, and Save copies them
 * back into one. MeterInfo rescales NeedleLength when the component width changes and watches
 * edits to it through its child-changed handling.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Model;

namespace FenviDor.Components.Parts.MeterPart
{
    [Serializable]
    public class MeterScaleAndMarkInfo : XmlModelBase<MeterScaleAndMarkInfo>
    {
        public static readonly PropertyInfo<string> NeedleColorProperty = RegisterProperty<string>(c => c.NeedleColor);

        /// <summary>
        /// 指针颜色
        /// </summary>
        public string NeedleColor
        {
            get { return GetProperty(NeedleColorProperty); }
            set { SetProperty(NeedleColorProperty, value); }
        }

        public static readonly PropertyInfo<int> NeedleStyleProperty = RegisterProperty<int>(c => c.NeedleStyle);

        /// <summary>
        /// 指针样式
        /// </summary>
        public int NeedleStyle
        {
            get { return GetProperty(NeedleStyleProperty); }
            set { SetProperty(NeedleStyleProperty, value); }
        }

        public static readonly PropertyInfo<string> NeedleAxisColorProperty = RegisterProperty<string>(c => c.NeedleAxisColor);

        /// <summary>
        /// 指针轴颜色
        /// </summary>
        public string NeedleAxisColor
        {
            get { return GetProperty(NeedleAxisColorProperty); }
            set { SetProperty(NeedleAxisColorProperty, value); }
        }

        /// <summary>
        /// NeedleLength is the value MeterInfo keeps proportional to the component width, and its
        /// property name is what MeterInfo matches on in its child-changed handling.
        /// </summary>
        public static readonly PropertyInfo<double> NeedleLengthProperty = RegisterProperty<double>(c => c.NeedleLength);

        /// <summary>
        /// 指针长度
        /// </summary>
        public double NeedleLength
        {
            get { return GetProperty(NeedleLengthProperty); }
            set { SetProperty(NeedleLengthProperty, value); }
        }

        public static readonly PropertyInfo<double> NeedleAxisRadiusProperty = RegisterProperty<double>(c => c.NeedleAxisRadius);

        /// <summary>
        /// 指针轴半径
        /// </summary>
        public double NeedleAxisRadius
        {
            get { return GetProperty(NeedleAxisRadiusProperty); }
            set { SetProperty(NeedleAxisRadiusProperty, value); }
        }

        public static readonly PropertyInfo<double> NeedleWidthProperty = RegisterProperty<double>(c => c.NeedleWidth);

        /// <summary>
        /// 指针宽度
        /// </summary>
        public double NeedleWidth
        {
            get { return GetProperty(NeedleWidthProperty); }
            set { SetProperty(NeedleWidthProperty, value); }
        }

        /// <summary>
        /// Registered without a relationship type, unlike the children of MeterInfo.
        /// </summary>
        public static readonly PropertyInfo<ScalePropertyInfo> ScalePropertyInfoProperty = RegisterProperty<ScalePropertyInfo>(c => c.ScalePropertyInfo);

        /// <summary>
        /// 刻度属性信息
        /// </summary>
        public ScalePropertyInfo ScalePropertyInfo
        {
            set { SetProperty(ScalePropertyInfoProperty, value); }
            get { return GetProperty(ScalePropertyInfoProperty); }
        }


        #region business method

        /// <summary>
        /// The private constructor forces creation through the data-portal factory methods below.
        /// </summary>
        private MeterScaleAndMarkInfo()
        {
        }


        /// <summary>
        /// 以子对象形式创建并返回对象
        /// </summary>
        /// <returns></returns>
        public static MeterScaleAndMarkInfo CreateAsChild()
        {
            return DataPortal.CreateChild<MeterScaleAndMarkInfo>();
        }

        /// <summary>
        /// Sets the defaults. NeedleStyle is not assigned and keeps the int default of 0.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                NeedleColor = "Black";
                NeedleAxisColor = "Red";
                // A length of 40 matches MeterInfo's initial outer radius of 40 at width 100, so
                // the first needle fraction captured there is 0.4.
                NeedleLength = 40d;
                NeedleAxisRadius = 8d;
                NeedleWidth = 4d;
                // ScalePropertyInfo on the right names the type, not this property; the new child
                // shows its scale outside by default.
                ScalePropertyInfo = ScalePropertyInfo.CreateAsChild();
                ScalePropertyInfo.DisplayScale = true;
                ScalePropertyInfo.ScalePositionType = ScalePositionType.Outside;
            }
            base.Child_Create();
        }

        /// <summary>
        /// 以子对象形式取回已序列化对象
        /// </summary>
        /// <param name="meterScaleAndMarkInfoDto"></param>
        /// <returns></returns>
        public static MeterScaleAndMarkInfo FetchAsChild(MeterScaleAndMarkInfoDto meterScaleAndMarkInfoDto)
        {
            return DataPortal.FetchChild<MeterScaleAndMarkInfo>(meterScaleAndMarkInfoDto);
        }

        /// <summary>
        /// 读取已序列化的对象状态
        /// </summary>
        /// <param name="meterScaleAndMarkInfoDto"></param>
        [Obfuscation]
        private void Child_Fetch([NotNull] MeterScaleAndMarkInfoDto meterScaleAndMarkInfoDto)
        {
            if (meterScaleAndMarkInfoDto == null)
            {
                throw new ArgumentNullException("meterScaleAndMarkInfoDto");
            }

            using (BypassPropertyChecks)
            {
                NeedleColor = meterScaleAndMarkInfoDto.NeedleColor;
                NeedleStyle = meterScaleAndMarkInfoDto.NeedleStyle;
                NeedleAxisColor = meterScaleAndMarkInfoDto.NeedleAxisColor;
                NeedleLength = meterScaleAndMarkInfoDto.NeedleLength;
                NeedleAxisRadius = meterScaleAndMarkInfoDto.NeedleAxisRadius;
                NeedleWidth = meterScaleAndMarkInfoDto.NeedleWidth;
                // The scale child is replaced only when the DTO carries one; otherwise this
                // freshly fetched object leaves it unset.
                if (meterScaleAndMarkInfoDto.ScalePropertyInfo != null)
                {
                    ScalePropertyInfo = ScalePropertyInfo.FetchAsChild(meterScaleAndMarkInfoDto.ScalePropertyInfo);
                }
            }
        }

        /// <summary>
        /// 配置数据源对象
        /// </summary>
        /// <param name="meterScaleAndMarkInfoDto"></param>
        public void Save([NotNull] MeterScaleAndMarkInfoDto meterScaleAndMarkInfoDto)
        {
            // Writes every scalar into the DTO. It reuses the DTO's scale sub-object or creates
            // one, and leaves it alone when this object has no scale child.
            if (meterScaleAndMarkInfoDto == null)
            {
                throw new ArgumentNullException("meterScaleAndMarkInfoDto");
            }

            meterScaleAndMarkInfoDto.NeedleColor = NeedleColor;
            meterScaleAndMarkInfoDto.NeedleStyle = NeedleStyle;
            meterScaleAndMarkInfoDto.NeedleAxisColor = NeedleAxisColor;
            meterScaleAndMarkInfoDto.NeedleLength = NeedleLength;
            meterScaleAndMarkInfoDto.NeedleAxisRadius = NeedleAxisRadius;
            meterScaleAndMarkInfoDto.NeedleWidth = NeedleWidth;

            if (ScalePropertyInfo != null)
            {
                if (meterScaleAndMarkInfoDto.ScalePropertyInfo == null)
                {
                    meterScaleAndMarkInfoDto.ScalePropertyInfo = new ScalePropertyInfoDto();
                }
                ScalePropertyInfo.Save(meterScaleAndMarkInfoDto.ScalePropertyInfo);
            }
        }
        #endregion
    }
}
