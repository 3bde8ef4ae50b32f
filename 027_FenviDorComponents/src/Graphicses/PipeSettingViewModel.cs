/*
 * Conductor view model for the pipe component's property dialog, built on a PipeInfo model. Unlike
 * the line and shape editors, it always shows exactly two tabs: general settings, then display
 * settings, whatever the component kind. It does not override LocateItem, so frame lookup is left
 * to the base class. It also exposes a fixed list of arrow styles for a combo box.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using FenviDor.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Locating;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 管道组件属性编辑框
    /// </summary>
    public class PipeSettingViewModel : ComponentConductorBase<PipeInfo>
    {
        
        #region 成员变量
        /// <summary>
        /// 箭头绘制样式列表
        /// </summary>
        private readonly List<ArrowStyleClass> _ArrowStyleList = new List<ArrowStyleClass>
        {
            new ArrowStyleClass{ArrowStyleContent = "》》》》",ArrowStyleType = PipeFlowArrowStyleType.Arrow}
        };
        #endregion

        #region 属性
        /// <summary>
        /// Returns the same list instance on every read. The list is built once per view model with
        /// a single entry for PipeFlowArrowStyleType.Arrow, so changes made through this property
        /// persist for later reads.
        /// </summary>
        public List<ArrowStyleClass> ArrowStyleList
        {
            get
            {
                return _ArrowStyleList;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// 管道组件属性编辑框构造函数。
        /// </summary>
        public PipeSettingViewModel(PipeInfo item)
            : base(item)
        {
            
            // Tab order here is fixed at general then display. This model's display part is
            // DisplaySetting rather than the DisplayInfo used by other shapes.
            this.Items.Add(new PipeSettingNormalViewModel(this.Model.NormalInfo, this));
            this.Items.Add(new DisplaySettingViewModel(Model.DisplaySetting));
        }
        #endregion
        /// <summary>
        /// 得到标题栏名称。
        /// </summary>
        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Graphicses.PipeTitle}");
        }

        #region 组合框结构
        /// <summary>
        /// 箭头类型结构
        /// </summary>
        public class ArrowStyleClass
        {
            /// <summary>
            /// 箭头内容
            /// </summary>
            public string ArrowStyleContent { get; set; }

            /// <summary>
            /// 箭头样式
            /// </summary>
            public PipeFlowArrowStyleType ArrowStyleType { get; set; }
        }
        #endregion

    }
}
