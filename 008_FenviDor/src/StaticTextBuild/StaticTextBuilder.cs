/*
 * Turns a static text model into a sequence of numbered build structures, each paired with a uint
 * tag. The constructor stores the model. The enumeration then lazily yields an optional rectangle
 * entry and an optional picture or gallery entry, depending on the appearance settings. It always
 * finishes with the text entry. Each entry is built by ComponentBuilder from the same model, build
 * context and offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Models.Constraints.Generic;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Build.Common.AttributeValue;
using Torvoto.Obdetor.Commons.Hmi.ESC;
using FenviDor.Build.Common;
using FenviDor.Build.Common.AttributeValue.Graphicses.StaticPicture;
using FenviDor.Build.Common.AttributeValue.TextStaticImage;
using FenviDor.Build.Common.AttributeValue.Graphicses.Base;
using FenviDor.Build.Common.AttributeValue.Graphicses.StaticText;
using FenviDor.Build.Common.AttributeValue.Graphicses.StaticText.StaticTextAppearance;
using FenviDor.Build.Common.BuildContext;
using FenviDor.Build.Common.Mem.RAM.Limitation;
using Csla;
using FenviDor.Hmi.Models.Components.Graphicses.Base;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText.StaticTextAppearance;
using FenviDor.Build.Common.TextStaticImage;
using Graphics.Components.Build;
using ESC = Torvoto.Obdetor.Commons.Hmi.ESC;

namespace StaticTextBuild
{
    class StaticTextBuilder : Components2.BuilderBase
    {
        private readonly StaticTextModel _model;
        /// <summary>
        /// The null check runs when the builder is constructed, so every later enumeration can use
        /// _model without checking it again.
        /// </summary>
        public StaticTextBuilder([Torvoto.Annotations.NotNull] StaticTextModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Works as an iterator, so nothing is built until a caller enumerates the result. For
        /// example, appearance enabled with a File origin yields tags 258, 270, 269, while
        /// appearance disabled yields only 269.
        /// </summary>
        public IEnumerable<Tuple<uint, StructBase>> EnumerateStructs(Vector offset, BuildContexts.BuildContext buildContext)
        {
            #region 静态文本外观和切换

            var temp = _model;

            // Missing appearance info is treated the same as disabled appearance, so both the
            // rectangle and the image entries are skipped.
            if (temp.StaticTextAppearanceInfo != null && temp.StaticTextAppearanceInfo.IsEnableAppearance)
            {
                yield return new Tuple<uint, StructBase>(
                    258,
                    (StructBase)ComponentBuilder.BuildRectComponent(_model, buildContext, offset, null));

                var isEnableTextImage = temp.StaticTextAppearanceInfo.IsEnableTextImage;
                #region 启用文本图片外观
                if (isEnableTextImage)
                {
                    var appearanceType = temp.StaticTextAppearanceInfo.PictureOrigin;

                    // Any origin other than File or Array matches no case and adds no image entry,
                    // though the rectangle entry has already been yielded.
                    switch (appearanceType)
                    {
                        case PictureOriginType.File:
                            yield return new Tuple<uint, StructBase>(
                                270,
                                (StructBase)ComponentBuilder.BuildPicture(
                                   _model,
                                   buildContext,
                                   RectHelpers.LayoutExtensions.GetConstrainedSize(temp.NormalInfo.Position),
                                   offset));

                            break;

                        case PictureOriginType.Array:
                            yield return new Tuple<uint, StructBase>(
                                271,
                                (StructBase)ComponentBuilder.BuildGallery(_model, buildContext, offset));

                            break;
                    }
                }
                #endregion
            }

            #endregion

            // The text entry is yielded last and unconditionally, so any rectangle or image
            // entries always come before it.
            yield return new Tuple<uint, StructBase>(
                269,
                (StructBase)ComponentBuilder.BuildTextComponent(_model, buildContext, offset));
        }

    }
}
