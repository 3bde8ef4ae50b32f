/*
 * Supplies the ellipse drawing tool, with one shared instance that the base tool class uses to
 * build each ellipse. CreateGraphic gives the Ellipse view and CreateModel gives its EllipseInfo
 * model, keyed by a freshly generated component id. When the designer options mark a graph
 * designer, the graph-library model variant is used; otherwise the ordinary child variant is used.
 * GroupName reads its label from the string resources.
 */
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 椭圆组件
    /// </summary>
    public class EllipseTool : SingleStepGraphicToolBase<Ellipse>
    {
        private static EllipseTool _instance;

        public static EllipseTool Instance
        {
            // The instance is created on the first read of Instance, and every later read returns
            // it.
            get { return _instance ?? (_instance = new EllipseTool()); }
        }


        /// <summary>
        /// 创建椭圆数据模型（采用组件config文件中的Info类）
        /// </summary>
        /// <returns></returns>
        protected override IGraphic CreateModel()
        {
            var id = GenerateComponentId(typeof(EllipseInfo));
            // Only this option picks the model variant; the id is generated beforehand either way.
            if (DesignPanel.Context.Services.GetDesignerOptions().IsGraphDesigner)
            {
                return EllipseInfo.CreateAsChildForGraphLib(id);
            }
            return EllipseInfo.CreateAsChild(id);
        }



        /// <summary>
        /// 创建椭圆的图元
        /// </summary>
        /// <returns>椭圆</returns>
        protected override Ellipse CreateGraphic()
        {
            return new Ellipse();
        }

        /// <summary>
        /// 组名
        /// </summary>
        protected override string GroupName
        {
            get { return StringParser.Parse("${res:绘制椭圆}"); }
        }
    }
}
