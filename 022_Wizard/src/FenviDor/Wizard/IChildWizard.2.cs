using System.ComponentModel;
using System.IO;

namespace FenviDor.Wizard {
    /// <summary>
    /// 子项目创建向导接口
    /// </summary>
    public interface IChildWizard {
        /// <summary>
        /// 向导名称
        /// </summary>
        string Name {
            // Shown to the user when choosing which wizard to run.
            get;
        }

        /// <summary>
        /// 描述
        /// </summary>
        string Description {
            get;
        }

        /// <summary>
        /// 图标
        /// </summary>
        Stream Icon {
            // The caller receives a stream and must decide who disposes it.
            get;
        }

        /// <summary>
        /// 检查是否满足创建项目
        /// </summary>
        bool Check(string name, string location);

        /// <summary>
        /// 显示创建项目界面
        /// </summary>
        /// <param name="name">项目名称</param>
        /// <param name="location">位置(项目将建在其子目录下)</param>
        IChildWizardResult Show(string name, string location);
    }
}
