using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 仪表创建工具
    /// </summary>
    public class MeterTool : SettingFirstCreateComponentTool<Meter>
    {
        /// <summary>
        /// Created lazily by Instance on first read; the getter has no locking, so it relies on
        /// being read from one thread.
        /// </summary>
        private static MeterTool _instance;

        /// <summary>
        /// 创建仪表
        /// </summary>
        /// <returns>IGraphic</returns>
        protected override IGraphic CreateModel()
        {
            // The id generator counts the screen's components of the type it is given: the MeterInfo.
            return MeterInfo.CreateAsChild(GenerateComponentId(typeof(MeterInfo)));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MeterTool()
        {
            Initialize();
        }

        #region 单例模式创建类

        /// <summary>
        ///     单例
        /// </summary>
        public static MeterTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MeterTool();
                }
                return _instance;
            }
        }

        #endregion
    }
}
