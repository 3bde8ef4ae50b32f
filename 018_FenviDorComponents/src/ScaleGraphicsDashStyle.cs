/*
 * Holds the line settings of a scale graphic as a CSLA child object: whether a line is drawn, its
 * color, its dash style and its width. A new object starts as a solid black line of width 1.
 * Loading from and saving to a ScaleGraphicsDashStyleDto is passed to the base class after a null
 * check. One validation rule ties the width to the dash style, and dependency rules re-run it when
 * the used flag or the dash style changes.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.GraphicsDesigner.Presentation.Media;
using ICSharpCode.Core;
using System;
using System.Reflection;
using FenviDor.Components.Graphicses;


namespace FenviDor.Components
{
    [System.Serializable]
	public class ScaleGraphicsDashStyle : GraphicsDashStyleBase<ScaleGraphicsDashStyle>
    {
        #region 创建

        /// <summary>
        /// Private, so instances are made only through the DataPortal factory methods below.
        /// </summary>
        private ScaleGraphicsDashStyle()
        { }

        public static ScaleGraphicsDashStyle CreateAsChild()
        {
            return DataPortal.CreateChild<ScaleGraphicsDashStyle>();
        }

        protected override void Child_Create()
        {
            // Defaults are assigned inside BypassPropertyChecks so that setting them does not run
            // property rules on a half-built object.
            using (BypassPropertyChecks)
            {
                IsLineUsed = true;
                LineColor = "Black";
                LineDashStyle = DashStyleType.Solid; //初始化为实线
                LineWidth = 1;
            }

            base.Child_Create();
        }
        #endregion

        #region 业务规则
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // A change to IsLineUsed re-checks the rules on LineDashStyle and LineWidth. Example:
            // a dashed line of width 3 that is switched off loses its width error at once.
            BusinessRules.AddRule(new Dependency(IsLineUsedProperty, LineDashStyleProperty, LineWidthProperty));
            // A change of dash style re-checks the width rule, so setting Solid clears a width
            // error and setting a dashed style can raise one.
            BusinessRules.AddRule(new Dependency(LineDashStyleProperty, LineWidthProperty));
            AddRule();
        }
        //添加规则
        //规则格式为：如果非实线样式时则线宽不能大于2
        private void AddRule()
        {
            // The rule is attached to LineWidthProperty, so its error appears on the width field.
            Lambda rule = new Lambda(LineWidthProperty, t =>
            {
                ScaleGraphicsDashStyle target = t.Target as ScaleGraphicsDashStyle;
                // Throws if the rule runs on an object that is not a ScaleGraphicsDashStyle.
                if (target == null) { throw new ArgumentNullException("h"); }
                // Example: used, Dash, width 3 gives an error. Used, Solid, width 5 is fine. Used,
                // Dash, width 2 is fine. Not used with any width is fine.
                if (target.IsLineUsed && target.LineDashStyle != DashStyleType.Solid && target.LineWidth > 2)
                {
                    // The message text is looked up through StringParser from a resource key, so
                    // it follows the configured resources.
                    t.AddErrorResult(
                           StringParser.Parse("${res:FenviDor.Components.ScaleGraphicsDashStyle.Rule}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        #endregion

        #region 数据访问
        public static ScaleGraphicsDashStyle FetchAsChild(ScaleGraphicsDashStyleDto scaleGraphicsDashStyleDto)
        {
            // Hands the DTO to DataPortal, which calls the matching Child_Fetch below.
            return DataPortal.FetchChild<ScaleGraphicsDashStyle>(scaleGraphicsDashStyleDto);
        }
        [Obfuscation]
        private void Child_Fetch(ScaleGraphicsDashStyleDto scaleGraphicsDashStyleDto)
        {
            if (scaleGraphicsDashStyleDto == null) { throw new ArgumentNullException("scaleGraphicsDashStyleDto"); }

            using (BypassPropertyChecks)
            {
            }

            base.Child_Fetch(scaleGraphicsDashStyleDto);
        }

        public void Save(ScaleGraphicsDashStyleDto scaleGraphicsDashStyleDto)
        {
            // Rejects a null DTO before the base class writes the values into it.
            if (scaleGraphicsDashStyleDto == null) { throw new ArgumentNullException("scaleGraphicsDashStyleDto"); }

            base.Save(scaleGraphicsDashStyleDto);
        }
        #endregion
    }
}
