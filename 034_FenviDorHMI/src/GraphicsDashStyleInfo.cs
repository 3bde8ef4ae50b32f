/*
 * Holds the settings of one line style as a CSLA child business object: whether the line is used,
 * its color, width and dash style, and whether it may be changed. Instances come from
 * CreateAsChild, which applies defaults, or from FetchAsChild, which copies values from a
 * GraphicsDashStyleBaseDto. Save copies the values back onto a DTO the caller supplies, and the
 * dash style is converted with FromDto on load and ToDto on save. The business rules tie
 * IsLineUsed and LineDashStyle to LineWidth, so that a used, non-solid line wider than 2 gets an
 * error.
 */
using System;
using Csla;
using Csla.Rules.CommonRules;
using FenviDor.Components;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Components.Graphicses;
using FenviDor.Services.Fs;

namespace FenviDor.HMI
{
    /// <summary>
    /// 闪烁线条样式
    /// </summary>
    [Serializable]
    public class GraphicsDashStyleInfo : XmlModelBase<GraphicsDashStyleInfo>, ILocationDescriptor
    {
        /// <summary>
        /// 信息所属位置
        /// </summary>
        public string Location
        {
            // The value is not stored; each read passes a resource-key string through Parse, so
            // the text follows the current resources.
            get { return "${res:焦点线条}".Parse(); }
        }

        /// <summary>
        /// 获取或设置一个值,表示是否使用线条。
        /// </summary>
        public bool IsLineUsed
        {
            get { return GetProperty<bool>(IsLineUsedProperty); }
            set { SetProperty<bool>(IsLineUsedProperty, value); }
        }

        /// <summary>
        /// 获取或设置一个值,表示线条颜色。
        /// </summary>
        public string LineColor
        {
            get { return GetProperty<string>(LineColorProperty); }
            set { SetProperty<string>(LineColorProperty, value); }
        }

        /// <summary>
        /// 获取或设置一个值,表示线条宽度。
        /// </summary>
        public double LineWidth
        {
            get { return GetProperty<double>(LineWidthProperty); }
            set { SetProperty<double>(LineWidthProperty, value); }
        }

        /// <summary>
        /// 获取或设置一个值,表示线条模式。
        /// </summary>
        public DashStyleType LineDashStyle
        {
            get { return GetProperty<DashStyleType>(LineDashStyleProperty); }
            set { SetProperty<DashStyleType>(LineDashStyleProperty, value); }
        }

        /// <summary>
        /// 闪烁线条是否允许修改
        /// </summary>
        public bool LineCanChanged
        {
            get { return GetProperty<bool>(LineCanChangedProperty); }
            set { SetProperty<bool>(LineCanChangedProperty, value); }
        }

        /// <summary>
        /// 验证规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // When IsLineUsed changes, the rules for LineDashStyle and LineWidth run again, and
            // the next line does the same for LineWidth when LineDashStyle changes; without these,
            // the width error would only refresh when the width itself is edited.
            this.BusinessRules.AddRule(new Dependency(IsLineUsedProperty, LineDashStyleProperty, LineWidthProperty));
            this.BusinessRules.AddRule(new Dependency(LineDashStyleProperty, LineWidthProperty));
           
            AddRule();
        }

        /// <summary>
        /// 自定义验证规则
        /// </summary>
        private void AddRule()
        {
            // Example: IsLineUsed true, a non-Solid style and width 3 give the error; width 2
            // passes because the test is strictly greater than 2; a Solid line of width 5 passes,
            // and any width passes while IsLineUsed is false.
            var rLineWidth = new Lambda(LineWidthProperty,
                context =>
                {
                    var obj = context.Target as GraphicsDashStyleInfo;
                    if (obj == null)
                    {
                        // A rule target of any other type throws instead of passing without a
                        // check.
                        throw new ArgumentNullException("GraphicsDashStyleInfo");
                    }
                    if (obj.IsLineUsed && obj.LineDashStyle != DashStyleType.Solid && obj.LineWidth > 2)
                    {
                        context.AddErrorResult("${res:FenviDor.Components.ScaleGraphicsDashStyle.Rule}".Parse());
                    }
                });
            BusinessRules.AddRule(rLineWidth);
        }
        

        #region Create and Fetch

        /// <summary>
        /// 创建子业务对象
        /// </summary>
        /// <returns></returns>
        public static GraphicsDashStyleInfo CreateAsChild()
        {
            return DataPortal.CreateChild<GraphicsDashStyleInfo>();
        }

        /// <summary>
        /// 数据门户初始化数据回调方法
        /// </summary>
        protected override void Child_Create()
        {
            // The defaults are set with property checks bypassed, so no rule runs for each
            // assignment; together they satisfy the width rule because the line is unused and
            // Solid, and LineCanChanged is not assigned here.
            using (BypassPropertyChecks)
            {
                IsLineUsed = false;
                LineColor = "Black";
                LineDashStyle = DashStyleType.Solid;
                LineWidth = 1;
            }
            // The base CSLA child-create step runs the business rules once, after the defaults are
            // in place.
            base.Child_Create();
        }

        /// <summary>
        /// FetchAsChild
        /// </summary>
        /// <param name="graphicsDashStyleInfoDto"></param>
        /// <returns></returns>
        public static GraphicsDashStyleInfo FetchAsChild(GraphicsDashStyleBaseDto graphicsDashStyleInfoDto)
        {
            return DataPortal.FetchChild<GraphicsDashStyleInfo>(graphicsDashStyleInfoDto);
        }

        /// <summary>
        /// 数据门户获取回调方法
        /// </summary>
        /// <param name="graphicsDashStyleInfoDto"></param>
        [global::System.Reflection.Obfuscation(Exclude = true)]
        protected void Child_Fetch(GraphicsDashStyleBaseDto graphicsDashStyleInfoDto)
        {
            // Loading from a null DTO throws before any property is touched.
            if (graphicsDashStyleInfoDto == null)
            {
                throw new ArgumentNullException("graphicsDashStyleInfoDto");
            }

            //加载数据的时候 临时关闭属性值检查
            using (BypassPropertyChecks)
            {
                // Values are copied with checks bypassed, and this method runs no rule check
                // afterwards, so a stored combination that breaks the width rule loads without an
                // error result until a linked property changes.
                IsLineUsed = graphicsDashStyleInfoDto.IsLineUsed;
                LineColor = graphicsDashStyleInfoDto.LineColor;
                LineWidth = graphicsDashStyleInfoDto.LineWidth;
                // The DTO holds its own form of the dash style, which FromDto maps back to
                // DashStyleType; Save does the reverse with ToDto.
                LineDashStyle = graphicsDashStyleInfoDto.LineDashStyle.FromDto();
                LineCanChanged = graphicsDashStyleInfoDto.LineCanChanged;
            }
        }

        /// <summary>
        /// Save信息
        /// </summary>
        /// <param name="graphicsDashStyleInfoDto"></param>
        public void Save(GraphicsDashStyleBaseDto graphicsDashStyleInfoDto)
        {
            // Save only writes into the DTO it is given: it neither checks IsValid nor changes
            // this object's state, so the caller decides whether invalid values may be written.
            if (graphicsDashStyleInfoDto == null)
            {
                throw new ArgumentNullException("graphicsDashStyleInfoDto");
            }
            graphicsDashStyleInfoDto.IsLineUsed = IsLineUsed;
            graphicsDashStyleInfoDto.LineColor = LineColor;
            graphicsDashStyleInfoDto.LineWidth = LineWidth;
            // All five stored values are copied, including LineCanChanged, so a Fetch followed by
            // a Save round-trips them through the DTO.
            graphicsDashStyleInfoDto.LineDashStyle = LineDashStyle.ToDto();
            graphicsDashStyleInfoDto.LineCanChanged = LineCanChanged;
        }
        #endregion Create and Fetch


        /// <summary>
        /// Define Property IsLineUsedProperty
        /// </summary>
        public static readonly PropertyInfo<bool> IsLineUsedProperty
            = RegisterProperty<bool>(c => c.IsLineUsed);

        /// <summary>
        /// Define Property LineColorProperty
        /// </summary>
        public static readonly PropertyInfo<string> LineColorProperty =
            RegisterProperty<string>(c => c.LineColor);

        /// <summary>
        /// Define Property LineWidthProperty
        /// </summary>
        public static readonly PropertyInfo<double> LineWidthProperty =
            RegisterProperty<double>(c => c.LineWidth);

        /// <summary>
        /// Define Property LineDashStyleProperty
        /// </summary>
        public static readonly PropertyInfo<DashStyleType> LineDashStyleProperty =
            RegisterProperty<DashStyleType>(c => c.LineDashStyle);

        /// <summary>
        /// 闪烁线条是否允许修改
        /// </summary>
        public static readonly PropertyInfo<bool> LineCanChangedProperty =
            RegisterProperty<bool>(c => c.LineCanChanged);
    }
}
