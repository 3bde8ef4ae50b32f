/*
 * Provides one shared tool for placing pipe components. A pipe style can be set on the tool.
 * CreateModel builds a child PipeInfo with a new id and copies that style into the model's
 * NormalInfo.
 */
using System.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class PipeTool : CreateComponentToolBase<Pipe>
    {
        public PipeTool()
        {
            GroupName = StringParser.Parse("${res:绘制管道}");
        }

        /// <summary>
        /// Created lazily by Instance the first time it is read, then reused.
        /// </summary>
        static PipeTool instance;

        public static PipeTool Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PipeTool();
                }
                return instance;
            }
        }

        /// <summary>
        /// Holds the style given to each pipe this tool creates. It keeps its type's default value
        /// until the property is set.
        /// </summary>
        private FenviDor.Hmi.Components.Graphicses.PipeStyleType pipeStyleType;

        public FenviDor.Hmi.Components.Graphicses.PipeStyleType PipeStyleType
        {
            get { return pipeStyleType; }
            set { pipeStyleType = value; }
        }

        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            var id = GenerateComponentId(typeof(PipeInfo));
            var model = PipeInfo.CreateAsChild(id);
            // The copy is made once per created model, so each pipe takes the style the tool held
            // at the moment it was created.
            model.NormalInfo.PipeStyleType = PipeStyleType;//保存工具上设置的管道类型到模型中
            return model;
        }
    }
}
