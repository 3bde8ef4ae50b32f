/*
 * Validates the text-image part of a static text appearance model and reports at most one error to
 * the rule context, placed at the TextAppearance entry under the caller's parent location. The
 * check runs only when both appearance and text image are enabled and the model is the concrete
 * StaticTextAppearanceModel, since the picture fields are read from that class; any other
 * implementation of the interface adds no results. A file origin needs a non-empty path to an
 * existing file, and a graphics library origin needs a non-empty graph id. Any other origin is
 * reported as having no picture source.
 */
using System;
using System.IO;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    /// <summary>
    /// <see cref="IStaticTextAppearanceModel"/>的规则检查器。
    /// </summary>
    public class StaticTextAppearanceChecker : IChecker
    {
        /// <summary>
        /// Never null once construction finishes, because the constructor rejects null.
        /// </summary>
        private readonly IStaticTextAppearanceModel _model;

        /// <summary>
        /// 初始化<see cref="StaticTextAppearanceChecker"/>类的新实例。
        /// </summary>
        /// <param name="model">静态文本外观模型。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/> 是 null。</exception>
        public StaticTextAppearanceChecker([Torvoto.Annotations.NotNull] IStaticTextAppearanceModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// 检查模型。
        /// </summary>
        /// <param name="ruleContext">规则上下文。</param>
        /// <param name="parentLocation">模型的父位置。</param>
        /// <exception cref="ArgumentNullException"><paramref name="ruleContext"/> 是 null。</exception>
        /// <exception cref="ArgumentNullException"><paramref name="parentLocation"/> 是 null。</exception>
        public void Check([Torvoto.Annotations.NotNull] IRuleContext ruleContext, [Torvoto.Annotations.NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            
            // If appearance or the text image is disabled, nothing is checked and no result is
            // added.
            if ((_model != null) && _model.IsEnableAppearance && _model.IsEnableTextImage)
            {
                var m = _model as StaticTextAppearanceModel;
                if (m != null)
                {
                    if (m.PictureOrigin == PictureOriginType.File)
                    {
                        // File.Exists also returns false for a directory or a path the process
                        // cannot reach, so those cases get the same error as a missing file; the
                        // file system is read at the moment Check runs.
                        if (string.IsNullOrEmpty(m.ImageImportPath) || (!File.Exists(m.ImageImportPath)))
                        {
                            ruleContext.AddErrorResult(
                                StringParser.Parse("${res:引用的图形不存在}"), 
                                parentLocation.AppendNew(StaticTextLocationTable.TextAppearance));
                            return;
                        }
                    }
                    else if (m.PictureOrigin == PictureOriginType.GraphicsLibrary)
                    {
                        // Guid.Empty means no graphic was chosen. A non-empty id is accepted
                        // without checking that the library still holds that graphic.
                        if (m.GraphId == Guid.Empty)
                        {
                            ruleContext.AddErrorResult(
                                StringParser.Parse("${res:引用的图形不存在}"),
                                parentLocation.AppendNew(StaticTextLocationTable.TextAppearance));
                            return;
                        }
                    }
                    else
                    {
                        // Any origin other than File or GraphicsLibrary is an error, because the picture
                        // then has no source.
                        ruleContext.AddErrorResult(
                            StringParser.Parse("${res:请从文件或者图库导入图片。}"),
                            parentLocation.AppendNew(StaticTextLocationTable.TextAppearance));
                    }
                }
            }
        }
    }
}
