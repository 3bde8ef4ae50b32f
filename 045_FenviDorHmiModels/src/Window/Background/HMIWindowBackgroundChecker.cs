/*
 * Checks a window's background image settings and records errors at the background ImageId
 * location under the given parent. Nothing is checked unless the fill mode is Image. A File source
 * needs non-empty image bytes. A GraphLib source needs a set image id that the graph library
 * service knows. Other source types pass without error.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
#pragma warning disable 0618
using FenviDor.HMI.Window;
#pragma warning restore 0618
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Hmi.Models.Window.Background
{
    /// <summary>
    /// 表示HMI窗口背景检查器。
    /// </summary>
    public class HMIWindowBackgroundChecker
    {
        #region Fields

        private readonly IHMIWindowBackgroundModel _model;

        #endregion


        #region Constructors

        /// <summary>
        /// 构造实例。
        /// </summary>
        /// <param name="model">HMI窗口背景模型。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/>为空。</exception>
        public HMIWindowBackgroundChecker([NotNull] IHMIWindowBackgroundModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 检查属性设置是否存在错误。
        /// </summary>
        /// <param name="ruleContext">检查场景。</param>
        /// <param name="parentLocation">检查背景模型的定位父节点。</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // Colour, gradient and texture fills have no image to check, so the method returns
            // with no result added.
            if (_model.BackgroundFillMode != BackgroundFillType.Image)
            {
                return;
            }
            if (_model.ImageSourceType == ImageSourceType.File)
            {
                // Null bytes and zero-length bytes are treated alike, as "no picture chosen".
                if (_model.Image == null || _model.Image.Length == 0)
                {
                    ruleContext.AddErrorResult(ChoosePicError(), parentLocation.AppendNew(WindowLocationTable.ProperitesTable.BackgroundLocation.ImageId));
                }
            }
            // A File source also ends here, so each source type is checked by one branch only.
            if (_model.ImageSourceType != ImageSourceType.GraphLib)
            {
                return;
            }
            // Guid.Empty means no graph was picked and produces the choose-picture message. Only a
            // set id is looked up, so the two messages never appear for the same model.
            if (_model.ImageId == Guid.Empty)
            {
                ruleContext.AddErrorResult(ChoosePicError(), parentLocation.AppendNew(WindowLocationTable.ProperitesTable.BackgroundLocation.ImageId));
            }
            else if (!ruleContext.Services.GraphLibraryService.Exists(_model.ImageId))
            {
                ruleContext.AddErrorResult(GetPicError(), parentLocation.AppendNew(WindowLocationTable.ProperitesTable.BackgroundLocation.ImageId));
            }
        }

        /// <summary>
        /// 准备查找图形错误。
        /// </summary>
        public static string GetPicError()
        {
            // The message for a graph id that the library does not contain. StringParser resolves
            // it on each call.
            return StringParser.Parse("${res:引用的图形不存在}");
        }

        /// <summary>
        /// 选择图片。
        /// </summary>
        public static string ChoosePicError()
        {
            return StringParser.Parse("${res:请选择背景图片}");
        }
        #endregion
    }
}
