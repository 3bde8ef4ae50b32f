/*
 * Holds the scale settings of a calendar-and-time dial as a CSLA child object that owns one
 * ScalePropertyInfo child. New instances get fixed scale defaults in Child_Create. FetchAsChild
 * rebuilds the child from a CalendarAndTimeDialScaleInfoDto, and Save writes it back into a DTO,
 * creating the nested DTO when it is missing. In both directions the field copying is handed to
 * ScalePropertyInfo's own FetchAsChild and Save.
 */
using System;
using System.Reflection;
using Csla;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Model;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [Serializable]
    public class CalendarAndTimeDialScaleInfo : XmlModelBase<CalendarAndTimeDialScaleInfo>
    {
        #region 属性定义

        public static readonly PropertyInfo<ScalePropertyInfo> ScalePropertyInfoProperty = RegisterProperty<ScalePropertyInfo>(c => c.ScalePropertyInfo);

        public ScalePropertyInfo ScalePropertyInfo
        {
            get { return GetProperty(ScalePropertyInfoProperty); }
            set { SetProperty(ScalePropertyInfoProperty, value); }
        }
        #endregion


        #region 构造函数

        /// <summary>
        /// Private, so instances are made only through the DataPortal factories below.
        /// </summary>
        private CalendarAndTimeDialScaleInfo()
        { }
        #endregion

        #region 创建对象

        public static CalendarAndTimeDialScaleInfo CreateAsChild()
        {
            return DataPortal.CreateChild<CalendarAndTimeDialScaleInfo>();
        }

        /// <summary>
        /// BypassPropertyChecks lets the defaults be assigned without running rules or
        /// authorization on each property, and the base Child_Create runs only after all values are
        /// set.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                ScalePropertyInfo = ScalePropertyInfo.CreateAsChild();

                // The defaults are 12 main divisions of length 10, each split into 5 sub divisions
                // of length 5, with the scale drawn outside and an axis length of 12.
                ScalePropertyInfo.MainScaleParts = 12;
                ScalePropertyInfo.MainScaleLength = 10;
                ScalePropertyInfo.SubScaleParts = 5;
                ScalePropertyInfo.SubScaleLength = 5;
                ScalePropertyInfo.Interge = 2;
                ScalePropertyInfo.ScalePositionType = ScalePositionType.Outside;
                ScalePropertyInfo.AxisLength = 12;
            }
            base.Child_Create();
        }
        #endregion

        #region 查询操作

        public static CalendarAndTimeDialScaleInfo FetchAsChild(CalendarAndTimeDialScaleInfoDto calendarAndTimeDialScaleInfoDto)
        {
            return DataPortal.FetchChild<CalendarAndTimeDialScaleInfo>(calendarAndTimeDialScaleInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(CalendarAndTimeDialScaleInfoDto calendarAndTimeDialScaleInfoDto)
        {
            if (calendarAndTimeDialScaleInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeDialScaleInfoDto");
            }
            using (BypassPropertyChecks)
            {
                // When the DTO carries no scale data, the property stays unassigned, and Save then
                // skips it because it is null.
                if (calendarAndTimeDialScaleInfoDto.ScalePropertyInfo != null)
                {
                    ScalePropertyInfo = ScalePropertyInfo.FetchAsChild(calendarAndTimeDialScaleInfoDto.ScalePropertyInfo);
                }
            }
        }
        #endregion

        #region 保存操作

        public void Save(CalendarAndTimeDialScaleInfoDto calendarAndTimeDialScaleInfoDto)
        {
            if (calendarAndTimeDialScaleInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeDialScaleInfoDto");
            }
            if (ScalePropertyInfo != null)
            {
                // The nested DTO is created on demand so that ScalePropertyInfo.Save always has an
                // object to fill.
                if (calendarAndTimeDialScaleInfoDto.ScalePropertyInfo == null)
                {
                    calendarAndTimeDialScaleInfoDto.ScalePropertyInfo = new ScalePropertyInfoDto();
                }
                ScalePropertyInfo.Save(calendarAndTimeDialScaleInfoDto.ScalePropertyInfo);
            }
        }
        #endregion
    }
}
