/*
 * Provides one shared tool for placing operate-log components in the graphics designer. The
 * constructor sets the tool's group name from a parsed resource string. CreateModel builds a new
 * child OperateLogInfo with a freshly generated id.
 */
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class OperateLogTool : CreateComponentToolBase<OperateLog>
    {
        public OperateLogTool()
        {
            GroupName = StringParser.Parse("${res:绘制操作记录}");
        }

        /// <summary>
        /// Created on the first read of Instance and returned on every later read.
        /// </summary>
        static OperateLogTool instance;

        public static OperateLogTool Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new OperateLogTool();
                }
                return instance;
            }
        }

        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            // The id is generated for the OperateLogInfo type, which is the same type that
            // CreateAsChild then builds.
            var id = GenerateComponentId(typeof(FenviDor.Components.Parts.OperateLogPart.OperateLogInfo));

            return FenviDor.Components.Parts.OperateLogPart.OperateLogInfo.CreateAsChild(id);
        }
    }
}
