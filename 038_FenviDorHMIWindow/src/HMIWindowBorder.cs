/*
 * Models a window border with a thickness and a colour as a CSLA child business object. It is
 * created with a gray colour through CreateAsChild, loaded from a DTO through FetchAsChild, and
 * copied back with Save. A single business rule keeps the thickness between 0 and 16.
 */
#region

using System;
using System.Reflection;
using Torvoto.Annotations;
using FenviDor.Model;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;

#endregion 

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// 窗体边框（有标题。无标题的是背景设计器）。
    /// </summary>
    [Serializable]
    public class HMIWindowBorder : XmlModelBase<HMIWindowBorder>
    {
        /// <summary>
        /// 边框宽度。
        /// </summary>
        public static readonly PropertyInfo<int> BorderThicknessProperty =
            RegisterProperty<int>(c => c.BorderThickness);

        /// <summary>
        /// 边框颜色。
        /// </summary>
        public static readonly PropertyInfo<string> BorderColorProperty =
            RegisterProperty<string>(c => c.BorderColor);

        /// <summary>
        /// 边框宽度。
        /// </summary>
        public int BorderThickness
        {
            get
            {
                return GetProperty<int>(BorderThicknessProperty);
            }
            set
            {
                SetProperty(BorderThicknessProperty, value);
            }
        }

        /// <summary>
        /// 边框颜色。
        /// </summary>
        public string BorderColor
        {
            get
            {
                return GetProperty<string>(BorderColorProperty);
            }
            set
            {
                SetProperty(BorderColorProperty, value);
            }
        }

        #region Constructor

        /// <summary>
        /// 私有构造函数
        /// </summary>
        private HMIWindowBorder()
        {
        } //Use factory methods to create object.

        /// <summary>
        /// 创建图窗体边框。
        /// </summary>
        public static HMIWindowBorder CreateAsChild()
        {
            // The data portal routes this to Child_Create.
            return DataPortal.CreateChild<HMIWindowBorder>();
        }

        /// <summary>
        /// 创建对象时的回调函数 
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Only the colour gets a default; BorderThickness keeps the int default of 0,
                // which lies inside the allowed range.
                BorderColor = "Gray";
            }

            base.Child_Create();
        }

        #endregion Constructor

        #region Csla.BusinessBase Members

        /// <summary>
        /// 添加业务规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Range check on BorderThickness, both ends inclusive: 0 and 16 pass, while -1 or 17
            // add the error message to that property.
            var visibleRule = new Lambda(
                BorderThicknessProperty,
                t =>
                {
                    var obj = (HMIWindowBorder)t.Target;
                    if (obj.BorderThickness< 0 || obj.BorderThickness > 16)
                    {
                        t.AddErrorResult("边框宽度只能在[0,16]之间");
                    }

                });
            
            BusinessRules.AddRule(visibleRule);
           
        }

        #endregion Csla.BusinessBase Members

        #region IObjectPortal

        /// <summary>
        /// 从数据访问传输层对象黄沙指定对象的数据。
        /// </summary>
        /// <param name="hMiWindowBorderDto">数据访问对象。</param>
        public static HMIWindowBorder FetchAsChild(HMIWindowBorderDto hMiWindowBorderDto)
        {
            // The data portal routes this to Child_Fetch with the same DTO.
            return DataPortal.FetchChild<HMIWindowBorder>(hMiWindowBorderDto);
        }

        /// <summary>
        /// 从数据访问传输层对象黄沙指定对象的数据。
        /// </summary>
        /// <param name="hMiWindowBorderDto">数据访问对象。</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(HMIWindowBorderDto hMiWindowBorderDto)
        {
            if (hMiWindowBorderDto == null)
            {
                throw new ArgumentNullException(@"hMiWindowBorderDto");
            }

            // Both values are copied with rule checks suppressed, so a stored thickness outside
            // 0–16 loads without raising the range error here.
            using (BypassPropertyChecks)
            {
                BorderThickness = hMiWindowBorderDto.BorderThickness;
                BorderColor = hMiWindowBorderDto.BorderColor;
            }
        }

        /// <summary>
        /// 将对象数据保存在指定数据访问传输层对象中。
        /// </summary>
        /// <param name="hMiWindowBorderDto">数据访问传输层对象。</param>
        public void Save(HMIWindowBorderDto hMiWindowBorderDto)
        {
            if (hMiWindowBorderDto == null)
            {
                throw new ArgumentNullException(@"hMiWindowBorderDto");
            }

            // Copies both values as they are, with no range check at save time.
            hMiWindowBorderDto.BorderThickness = BorderThickness;
            hMiWindowBorderDto.BorderColor = BorderColor;
        }

        #endregion IObjectPortal
    }
}
