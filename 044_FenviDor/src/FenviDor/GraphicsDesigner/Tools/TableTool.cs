/*
 * Creates table components in the designer through one shared instance. CreateModel builds a
 * TableInfo from a generated id and the EquleTable flag, and CreateGraphic supplies a new Table
 * shape for the base tool.
 */
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    ///     表格  工具  创建页面时 所调用的 操作
    /// </summary>
    public class TableTool : ComplatedShowSettingToolBase<Table>
    {
        private static TableTool _tableTool;

        public static TableTool Instance
        {
            get { return _tableTool ?? (_tableTool = new TableTool()); }
        }

        public bool EquleTable { get; set; }


        protected override IGraphic CreateModel()
        {
            return TableInfo.CreateAsChild(GenerateComponentId(typeof(TableInfo)), EquleTable);
        }

        protected override Table CreateGraphic()
        {
            return new Table();
        }
    }
}
