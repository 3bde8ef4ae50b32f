/*
 * View model for a pipeline's flow-block tab. It offers the flow directions a flow block may take,
 * the constant-or-variable choices for speed, and creates FlowBlockNormalView. The allowed
 * directions depend on the parent pipeline's direction. The constructor builds them from
 * PipelineSettings.PipeDirection, then subscribes to PipelineSettings.PropertyChanged so they are
 * rebuilt whenever that direction changes. Each rebuild also forces the model's FlowBlockDirection
 * into the new set, so the block keeps no direction the pipe cannot carry.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using Csla.Core;
using FenviDor.Asynchronous;
using FenviDor.View;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using FenviDor.Locating;
namespace FenviDor.Components.Parts.PipelinePart
{
    /// <summary>
    /// 流动块属性的视图模型
    /// </summary>
    public class FlowBlockNormalViewModel : ScreenBase<FlowBlockNormalInfo>
    {
        #region Fields

        /// <summary>
        /// Direction choices with display text; SetFlowBlockDirectionCollection replaces the whole
        /// dictionary rather than editing it in place.
        /// </summary>
        private Dictionary<FlowBlockDirectionType, string> _flowDirectionCollection;
        private Dictionary<ValuesType, string> _speedTypes;

        #endregion

        #region Properties

        /// <summary>
        /// 点动显示方向集合项
        /// </summary>
        [NotNull]
        public Dictionary<FlowBlockDirectionType, string> FlowDirectionCollection
        {
            get { return _flowDirectionCollection; }
            private set
            {
                // This is a reference comparison. Each rebuild creates a new dictionary, so every
                // rebuild raises a change notice even when the entries are the same.
                if (_flowDirectionCollection == value) return;

                _flowDirectionCollection = value;
                NotifyOfPropertyChange(() => FlowDirectionCollection);
            }
        }

        /// <summary>
        /// 距离的类型是常量还是变量
        /// </summary>
        public Dictionary<ValuesType, string> SpeedTypes
        {
            get { return _speedTypes; }
            set
            {
                if (_speedTypes == value) return;
                _speedTypes = value;
                NotifyOfPropertyChange(() => SpeedTypes);
            }
        }

        #endregion

        #region Implement of AbstractTabService.

        /// <summary>
        /// 创建View
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            return new FlowBlockNormalView();
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parent">父级</param>
        /// <param name="info">管道的信息</param>
        public FlowBlockNormalViewModel([NotNull] PipelineInfo parent, [NotNull] FlowBlockNormalInfo info)
        {
            if(parent == null){ throw new ArgumentNullException("parent"); }
            if(info == null){ throw new ArgumentNullException("info"); }

            DisplayName = "${res:FlowBlockProperty}".Parse();
            Model = info;

            // Must run after Model is assigned, since it reads and may overwrite
            // Model.FlowBlockDirection.
            SetFlowBlockDirectionCollection(parent.PipelineSettings.PipeDirection);

            // Keeps the direction choices in step with later pipe-direction edits; the handler
            // casts the sender to PipelineNormalInfo.
            parent.PipelineSettings.PropertyChanged += PipelineSettings_PropertyChanged;

            // Speed may be given as a constant or as a variable; the labels reuse the scale
            // setting view's resource keys.
            SpeedTypes = new Dictionary<ValuesType, string>
                         {
                             {
                                 ValuesType.Constant,
                                 "${res:FenviDor.Components.Graphicses.ScaleSettingView.Constant}".Parse()
                             },
                             {
                                 ValuesType.Variables,
                                 "${res:FenviDor.Components.Graphicses.ScaleSettingView.Variables}".Parse()
                             }
                         };
        }

        #region private methods

        private void PipelineSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name is the usual INotifyPropertyChanged signal that all
            // properties changed, so it also triggers a rebuild.
            if (e.PropertyName == "PipeDirection" || e.PropertyName == string.Empty)
            {
                // The direction is read from the sender, not from a stored reference, so the
                // sender must be a PipelineNormalInfo or this cast throws.
                SetFlowBlockDirectionCollection(((PipelineNormalInfo)sender).PipeDirection);
            }
        }

        private void SetFlowBlockDirectionCollection(PipelineDirectionType pipelineDirectionType)
        {
            switch (pipelineDirectionType)
            {
                // Horizontal and the four corner directions all get horizontal flow choices,
                // left-to-right or right-to-left.
                case PipelineDirectionType.Horizontal:
                case PipelineDirectionType.UpperLeft:
                case PipelineDirectionType.UpperRight:
                case PipelineDirectionType.BottomLeft:
                case PipelineDirectionType.BottomRight:
                    FlowDirectionCollection =
                        new Dictionary<FlowBlockDirectionType, string>
                        {
                            {FlowBlockDirectionType.Right, "${res:FlowBlockFromLeftToRight}".Parse()},
                            {FlowBlockDirectionType.Left, "${res:FlowBlockFromRightToLeft}".Parse()}
                        };

                    // Example: a block set to Up, on a pipe switched from Vertical to Horizontal,
                    // is reset to Right; a block set to Left or Right is kept.
                    if (!(this.Model.FlowBlockDirection == FlowBlockDirectionType.Left ||
                          this.Model.FlowBlockDirection == FlowBlockDirectionType.Right))
                        this.Model.FlowBlockDirection = FlowBlockDirectionType.Right;
                    break;
                case PipelineDirectionType.Vertical:
                    // Only Vertical is treated as vertical, and it allows only up and down flow.
                    FlowDirectionCollection =
                        new Dictionary<FlowBlockDirectionType, string>
                        {
                            {FlowBlockDirectionType.Up, "${res:FlowBlockFromDownToUp}".Parse()},
                            {FlowBlockDirectionType.Down, "${res:FlowBlockFromUpToDown}".Parse()}
                        };

                    // Example: switching a pipe from Horizontal to Vertical turns a Left or Right
                    // block into Down; Up or Down is kept.
                    if (!(this.Model.FlowBlockDirection == FlowBlockDirectionType.Up ||
                          this.Model.FlowBlockDirection == FlowBlockDirectionType.Down))
                        this.Model.FlowBlockDirection = FlowBlockDirectionType.Down;
                    break;
                default:
                    // Any other value throws, whether it arrives during construction or later
                    // through the change handler.
                    throw new InvalidEnumArgumentException("Pipe direction type invalid");
            }
        }

        #endregion
    }
}
