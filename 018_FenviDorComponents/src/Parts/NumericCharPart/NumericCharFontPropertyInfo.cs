/*
 * Holds the font and the horizontal and vertical text placement of a numeric/character part as
 * three child models. It also enforces that a Unicode part uses a monospaced font.
 * AddBusinessRules attaches a rule to NumericCharFont that reads IsUnicode from the parent
 * NumericCharInfo's CommonProperty. OnChildChanged re-runs that rule whenever the font's
 * IsMonospaced changes, and CheckIsMonospacedRule lets other code re-run it. Child_Create builds
 * defaults, Child_Fetch loads from a DTO, and Save writes the three children back.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Font;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值文本字符设定属性
    /// </summary>
    [Serializable]
    public class NumericCharFontPropertyInfo : XmlModelBase<NumericCharFontPropertyInfo>, INumericCharFontPropertyModel
    {
        #region 属性

        /// <summary>
        /// 数值文本的字符设定
        /// </summary>
        public static readonly PropertyInfo<NumericCharFontInfo> NumericCharFontProperty = RegisterProperty<NumericCharFontInfo>(c => c.NumericCharFont, RelationshipTypes.Child);

        /// <summary>
        /// 数值文本的字符设定
        /// </summary>
        [NotNull]
        public NumericCharFontInfo NumericCharFont
        {
            get { return GetProperty(NumericCharFontProperty); }
            // The setter is private, so the font child is replaced only in Child_Create or
            // Child_Fetch; its members are edited in place.
            private set { SetProperty(NumericCharFontProperty, value); }
        }

        /// <summary>
        /// 水平方向的显示位置设置
        /// </summary>
        public static readonly PropertyInfo<NumericCharHorizontalPositionInfo> NumericCharHorizontalPositionProperty = RegisterProperty<NumericCharHorizontalPositionInfo>(c => c.NumericCharHorizontalPosition, RelationshipTypes.Child);

        /// <summary>
        /// 水平方向的显示位置设置
        /// </summary>
        public NumericCharHorizontalPositionInfo NumericCharHorizontalPosition
        {
            get { return GetProperty(NumericCharHorizontalPositionProperty); }
            private set { SetProperty(NumericCharHorizontalPositionProperty, value); }
        }

        /// <summary>
        /// 垂直方向的显示位置设置
        /// </summary>
        public static readonly PropertyInfo<NumericCharVerticalPositionInfo> NumericCharVerticalPositionProperty = RegisterProperty<NumericCharVerticalPositionInfo>(c => c.NumericCharVerticalPosition, RelationshipTypes.Child);

        /// <summary>
        /// 垂直方向的显示位置设置
        /// </summary>
        public NumericCharVerticalPositionInfo NumericCharVerticalPosition
        {
            get { return GetProperty(NumericCharVerticalPositionProperty); }
            private set { SetProperty(NumericCharVerticalPositionProperty, value); }
        }

        /// <summary>
        /// 是否是等宽字体。
        /// Unicode必须是等宽字体，单字节字符集可以不指定。
        /// </summary>
        public bool IsMonospaced { get; }

        #endregion

        #region 方法

        /// <summary>
        /// The base rules are registered first, then the Unicode-monospace rule.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddIsMonospacedRule();
        }

        /// <summary>
        /// Unicode必须是等宽字体
        /// </summary>
        private void AddIsMonospacedRule()
        {
            // The rule is attached to NumericCharFontProperty, so its error is reported on that
            // property. Example: if the parent's IsUnicode is true and the font's IsMonospaced is
            // false, an error is added. If IsUnicode is false, no error is added whatever the
            // font.
            BusinessRules.AddRule(new Lambda(NumericCharFontProperty, t =>
            {
                var numericCharFontPropertyInfo = (NumericCharFontPropertyInfo)t.Target;
                var numericCharInfo = (NumericCharInfo)numericCharFontPropertyInfo.Parent;
                // Without a parent there is no Unicode flag to check, so the rule adds nothing
                // until this model belongs to a NumericCharInfo.
                if (numericCharInfo != null)
                {
                    if (numericCharInfo.CommonProperty.IsUnicode && !numericCharFontPropertyInfo.NumericCharFont.IsMonospaced)
                    {
                        // The error text is resolved from a resource key through
                        // StringParser.Parse.
                        t.AddErrorResult(StringParser.Parse("${res:HMI_NumericCharFontMonospacedRule}"));
                    }
                }
            }));
        }

        /// <summary>
        /// 检验FontInfo的规则
        /// </summary>
        public void CheckIsMonospacedRule()
        {
            // The rules for NumericCharFont are re-evaluated first. PropertyHasChanged then
            // reports the property as changed, so listeners see the new rule result.
            BusinessRules.CheckRules(NumericCharFontProperty);
            PropertyHasChanged(NumericCharFontProperty);
        }

        /// <summary>
        /// Only an IsMonospaced change raised by the current NumericCharFont child re-checks the
        /// rule. Every child change is still passed on to the base handler afterwards.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.ChildObject != null)
            {
                if (e.ChildObject == NumericCharFont)
                {
                    if (e.PropertyChangedArgs.PropertyName == "IsMonospaced")
                    {
                        CheckIsMonospacedRule();
                    }
                }
            }
            base.OnChildChanged(e);
        }

        /// <summary>
        /// The constructor is private, so instances come from CreateAsChild or FetchAsChild through
        /// the data portal.
        /// </summary>
        private NumericCharFontPropertyInfo()
        {
        }

        /// <summary>
        /// 以子级模型创建
        /// </summary>
        public static NumericCharFontPropertyInfo CreateAsChild()
        {
            // DataPortal.CreateChild runs Child_Create, so the result has all three children with
            // defaults.
            return DataPortal.CreateChild<NumericCharFontPropertyInfo>();
        }

        /// <summary>  
        /// 指定子模型属性初始化值。  
        /// </summary>  
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // The font starts monospaced, which already satisfies the Unicode rule, and
                // left-aligned. Both position children start with their own defaults.
                NumericCharFont = NumericCharFontInfo.CreateAsChild();
                NumericCharFont.IsMonospaced = true;
                NumericCharFont.Alignment = FenviDor.Hmi.Font.FontAlignment.Left;
                NumericCharHorizontalPosition = NumericCharHorizontalPositionInfo.CreateAsChild();
                NumericCharVerticalPosition = NumericCharVerticalPositionInfo.CreateAsChild();
            }
            // The base Child_Create runs after the children exist.
            base.Child_Create();
        }

        #endregion

        #region Child Data Access

        /// <summary>
        /// 填充子数据
        /// </summary>
        public static NumericCharFontPropertyInfo FetchAsChild(NumericCharFontPropertyInfoDto numericCharFontPropertyInfoDto)
        {
            return DataPortal.FetchChild<NumericCharFontPropertyInfo>(numericCharFontPropertyInfoDto);
        }

        /// <summary>
        /// This method loads from a DTO without running Child_Create, so a child the DTO lacks
        /// stays null. Loading runs inside BypassPropertyChecks.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(NumericCharFontPropertyInfoDto numericCharFontPropertyInfoDto)
        {
            if (numericCharFontPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharFontPropertyInfoDto");

            // 加载付随数据
            using (BypassPropertyChecks)
            {
                if (numericCharFontPropertyInfoDto.NumericCharFont != null)
                {
                    NumericCharFont = NumericCharFontInfo.FetchAsChild(numericCharFontPropertyInfoDto.NumericCharFont);
                }
                if (numericCharFontPropertyInfoDto.NumericCharHorizontalPosition != null)
                {
                    NumericCharHorizontalPosition = NumericCharHorizontalPositionInfo.FetchAsChild(numericCharFontPropertyInfoDto.NumericCharHorizontalPosition);
                }
                if (numericCharFontPropertyInfoDto.NumericCharVerticalPosition != null)
                {
                    NumericCharVerticalPosition = NumericCharVerticalPositionInfo.FetchAsChild(numericCharFontPropertyInfoDto.NumericCharVerticalPosition);
                }
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="numericCharFontPropertyInfoDto"></param>
        public void Save(NumericCharFontPropertyInfoDto numericCharFontPropertyInfoDto)
        {
            // A null DTO is rejected before any child is written.
            if (numericCharFontPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharFontPropertyInfoDto");

            // 保存付随数据
            if (NumericCharFont != null)
            {
                if (numericCharFontPropertyInfoDto.NumericCharFont == null)
                {
                    numericCharFontPropertyInfoDto.NumericCharFont = new Models.HMI.FontInfoDto();
                }
                NumericCharFont.Save(numericCharFontPropertyInfoDto.NumericCharFont);
            }
            if (NumericCharHorizontalPosition != null)
            {
                if (numericCharFontPropertyInfoDto.NumericCharHorizontalPosition == null)
                {
                    numericCharFontPropertyInfoDto.NumericCharHorizontalPosition = new NumericCharHorizontalPositionInfoDto();
                }
                NumericCharHorizontalPosition.Save(numericCharFontPropertyInfoDto.NumericCharHorizontalPosition);
            }
            if (NumericCharVerticalPosition != null)
            {
                if (numericCharFontPropertyInfoDto.NumericCharVerticalPosition == null)
                {
                    numericCharFontPropertyInfoDto.NumericCharVerticalPosition = new NumericCharVerticalPositionInfoDto();
                }
                NumericCharVerticalPosition.Save(numericCharFontPropertyInfoDto.NumericCharVerticalPosition);
            }
        }

        #endregion

        /// <summary>
        /// This exposes the font child to INumericCharFontPropertyModel as IFontModel, returning
        /// the same object.
        /// </summary>
        IFontModel INumericCharFontPropertyModel.NumericCharFont
        {
            get
            {
                return NumericCharFont;
            }
        }
    }
}
