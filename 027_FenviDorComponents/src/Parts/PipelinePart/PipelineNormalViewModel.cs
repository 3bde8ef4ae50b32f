using System;
using FenviDor.Asynchronous;
using FenviDor.View;
using FenviDor.Hmi.Locating;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.PipelinePart
{
    /// <summary> 通过模拟管道画面显示 </summary>
    /// <seealso cref="FenviDor.View.ScreenBase{PipelineNormalInfo}" />
    public class PipelineNormalViewModel : ScreenBase<PipelineNormalInfo>
    {
        #region Implement of AbstractTabService.

        /// <summary>
        /// 创建View
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            return new PipelineNormalView();
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PipelineNormalViewModel" /> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public PipelineNormalViewModel([NotNull] PipelineNormalInfo info)
        {
            if (info == null) throw new ArgumentNullException("info");

            DisplayName = "${res:PipeProperty}".Parse();
            Model = info;
            // The current direction is recorded as the last known one when the tab opens.
            Model.InitLastPipelineDirection(Model.PipeDirection);
        }
    }
}
