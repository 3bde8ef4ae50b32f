/*
 * Turns a static text model into an ordered sequence of tagged build structs, each built by the
 * graphics build dispatcher with the same context and origin offset. When the appearance is
 * enabled, a rectangle comes first. If text images are also on, a picture or gallery item follows,
 * chosen by the picture origin. A text item always ends the sequence.
 */
using Torvoto.Annotations;
using FenviDor.Build.Common;
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using System.Windows;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using LayoutBuild;
using BuildContexts;
using GraphicsLayout;
using GraphicsBuildDispatch;

namespace StaticTextRendering
{
    /// <summary>
    /// 表现为静态文本组件的HMI组件。
    /// 特别地，如果开启“带图片功能文字”的模式，HMI呈现的可以是文本或者文本+图像。
    /// </summary>
    internal class StaticTextRenderer : ILayoutBuildItems
    {
        /// <summary>
        /// 外观矩形的结构体标识。
        /// </summary>
        private const uint RectTag = 258u;

        /// <summary>
        /// 文本的结构体标识。
        /// </summary>
        private const uint TextTag = 269u;

        /// <summary>
        /// 图片的结构体标识。
        /// </summary>
        private const uint PictureTag = 270u;

        /// <summary>
        /// 图库的结构体标识。
        /// </summary>
        private const uint GalleryTag = 271u;

        /// <summary>
        /// 数据模型实例。
        /// </summary>
        private readonly StaticTextModel _model;

        /// <summary>
        /// 初始化 <see cref="StaticTextRenderer"/> 类型的新实例。
        /// </summary>
        /// <param name="model">数据模型实例。</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="model"/> 参数为空。</exception>
        public StaticTextRenderer([NotNull] StaticTextModel model)
        {
            // The model is checked once here, so the build method can read it without a null test
            // of its own.
            if (model == null) { throw new ArgumentNullException(nameof(model)); }

            _model = model;
        }

        /// <summary>
        /// 执行构建。
        /// </summary>
        /// <param name="offset">原点的偏移值。</param>
        /// <param name="buildContext">构建时的上下文。不能为null。</param>
        /// <returns>构建得到的结构体实例。</returns>
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // A null appearance info is handled like a disabled appearance: no rectangle or image
            // is emitted, only the text item.
            if (_model.StaticTextAppearanceInfo != null && _model.StaticTextAppearanceInfo.IsEnableAppearance)
            {
                yield return new Tuple<uint, StructBase>(RectTag,
                    GraphicsBuildDispatch.BuildGraphicsDispatcher.BuildRect(_model, buildContext, offset, null));

                // Image items are only considered inside an enabled appearance, so they always
                // come after the rectangle.
                if (_model.StaticTextAppearanceInfo.IsEnableTextImage)
                {
                    // A file picture gets a size taken from the model's position through
                    // PositionExtensions, while the gallery build gets none. Any other origin
                    // value emits no image item at all.
                    if (_model.StaticTextAppearanceInfo.PictureOrigin == PictureOriginType.File)
                    {
                        yield return new Tuple<uint, StructBase>(PictureTag,
                            GraphicsBuildDispatch.BuildGraphicsDispatcher.BuildPicture(_model, buildContext,
                                PositionExtensions.GetConstrainedSize(_model.NormalInfo.Position), offset));
                    }
                    else if (_model.StaticTextAppearanceInfo.PictureOrigin == PictureOriginType.GraphicsLibrary)
                    {
                        yield return new Tuple<uint, StructBase>(GalleryTag,
                            GraphicsBuildDispatch.BuildGraphicsDispatcher.BuildGallery(_model, buildContext, offset));
                    }
                }
            }

            // Emitted unconditionally and last, so a model with no appearance still yields exactly
            // one item, tagged TextTag.
            yield return new Tuple<uint, StructBase>(TextTag,
                GraphicsBuildDispatch.BuildGraphicsDispatcher.BuildTextComponent(_model, buildContext, offset));
        }
    }
}
