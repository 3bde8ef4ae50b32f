/*
 * Child business object holding a sector gauge's graduation settings: a scale ratio and start and
 * end angles. CreateAsChild builds a new instance with defaults through Child_Create. FetchAsChild
 * loads an instance from a DTO through Child_Fetch, and Save writes the current values back into a
 * DTO. A validation rule keeps Scale between 1 and 99.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.BarPart
{
    /// <summary>
    /// 扇形仪表分度参数
    /// </summary>
    [Serializable]
    public class BarSecterAngle : XmlModelBase<BarSecterAngle>
    {
        /// <summary>
        /// 比例
        /// </summary>
        public static readonly PropertyInfo<double> ScaleProperty = RegisterProperty<double>(c => c.Scale);
        public double Scale
        {
            get { return GetProperty(ScaleProperty); }
            set { SetProperty(ScaleProperty, value); }
        }

        /// <summary>
        /// 起始角度
        /// </summary>
        public static readonly PropertyInfo<double> StartAngleProperty = RegisterProperty<double>(c => c.StartAngle);
        public double StartAngle
        {
            get { return GetProperty(StartAngleProperty); }
            set { SetProperty(StartAngleProperty, value); }
        }

        /// <summary>
        /// 终点角度
        /// </summary>
        public static readonly PropertyInfo<double> EndAngleProperty = RegisterProperty<double>(c => c.EndAngle);
        public double EndAngle
        {
            get { return GetProperty(EndAngleProperty); }
            set { SetProperty(EndAngleProperty, value); }
        }

        /// <summary>
        /// Private, so instances come only from the DataPortal factory methods below.
        /// </summary>
        private BarSecterAngle()
        { }

        public static BarSecterAngle CreateAsChild()
        {
            return DataPortal.CreateChild<BarSecterAngle>();
        }

        /// <summary>
        /// New objects start at Scale 20, StartAngle 0 (the double default) and EndAngle 360.
        /// BypassPropertyChecks sets these values without running rules or raising change
        /// notifications.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Scale = 20;
                EndAngle = 360;
            }
            base.Child_Create();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The rule accepts 1 to 99 inclusive. For example, 20 or 99 passes, while 0.5 or 100
            // adds a localized error to the Scale property.
            BusinessRules.AddRule(new Lambda(ScaleProperty, t =>
            {
                var self = t.Target as BarSecterAngle;
                if (self.Scale < 1 || self.Scale > 99)
                {
                    t.AddErrorResult(StringParser.Parse("${res:内环与外环的比例为1至99}"));
                }
            }));
        }

        public static BarSecterAngle FetchAsChild(BarSecterAngleDto barSecterAngleDto)
        {
            return DataPortal.FetchChild<BarSecterAngle>(barSecterAngleDto);
        }

        [Obfuscation]
        private void Child_Fetch(BarSecterAngleDto barSecterAngleDto)
        {
            // A missing DTO is rejected before any property is touched.
            if (barSecterAngleDto == null)
            {
                throw new ArgumentNullException("barSecterAngleDto");
            }

            // All three values are copied together with checks bypassed, so loading does not
            // trigger the Scale rule.
            using (BypassPropertyChecks)
            {
                Scale = barSecterAngleDto.Scale;
                StartAngle = barSecterAngleDto.StartAngle;
                EndAngle = barSecterAngleDto.EndAngle;
            }
        }

        /// <summary>
        /// This mirrors Child_Fetch by copying the three values into the caller's DTO.
        /// </summary>
        public void Save(BarSecterAngleDto barSecterAngleDto)
        {
            if (barSecterAngleDto == null)
            {
                throw new ArgumentNullException("barSecterAngleDto");
            }

            barSecterAngleDto.Scale = Scale;
            barSecterAngleDto.StartAngle = StartAngle;
            barSecterAngleDto.EndAngle = EndAngle;
        }
    }
}
