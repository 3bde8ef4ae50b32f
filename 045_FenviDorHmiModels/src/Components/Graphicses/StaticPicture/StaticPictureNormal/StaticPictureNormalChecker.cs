/*
 * Validates the picture of a static picture graphic and reports each problem into the rule context
 * against the picture box frame. A picture with no origin is an error. For file and graphics
 * library origins the check runs only when the model is the concrete StaticPictureNormalModel with
 * a non-blank import path. It then flags a path that does not exist on disk, or an existing file
 * whose image bytes are missing from the model. Both origins apply the same test with the same
 * message.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System.IO;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal
{
    public class StaticPictureNormalChecker 
    {
        private readonly Hmi.Components.Graphicses.StaticPicture.StaticPictureNormal.IStaticPictureNormalModel _model;

        public StaticPictureNormalChecker([NotNull]Hmi.Components.Graphicses.StaticPicture.StaticPictureNormal.IStaticPictureNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            #region Contracts
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            #endregion

            // None means no picture was imported, so this error is added whatever the path or
            // image data hold.
            if (_model.PictureOrigin== Hmi.Components.Graphicses.StaticPicture.PictureOriginType.None)
            {
                ruleContext.AddErrorResult(StringParser.Parse("${res:请从文件或者图库导入图片。}"),
                        parentLocation.AppendNew(StaticPictureLocationTable.StaticPictureNormalLocationTable.StaticPictureBox));

            }
            if (_model.PictureOrigin == Hmi.Components.Graphicses.StaticPicture.PictureOriginType.File)
            {
                // The path and the bytes live only on the concrete model, so another
                // implementation of the interface passes these checks without a result.
                var model = _model as StaticPictureNormalModel;
                if (model != null)
                {
                    // A blank path skips the checks, so a picture held only as embedded bytes
                    // raises no error here.
                    if (!string.IsNullOrWhiteSpace(model.ImageImportPath))
                    {
                        if (!File.Exists(model.ImageImportPath))
                        {
                            ruleContext.AddErrorResult(StringParser.Parse("${res:请从文件或者图库导入图片。}"),
                                parentLocation.AppendNew(StaticPictureLocationTable.StaticPictureNormalLocationTable.StaticPictureBox));
                        }
                        else
                        {
                            // A file on disk is not enough: the model must also hold at least one
                            // byte of image data, otherwise the same error is added.
                            if (model.ImageData == null || model.ImageData.Length < 1)
                            {
                                ruleContext.AddErrorResult(StringParser.Parse("${res:请从文件或者图库导入图片。}"),
                                    parentLocation.AppendNew(StaticPictureLocationTable.StaticPictureNormalLocationTable.StaticPictureBox));
                            }
                        }
                    }

                }
            }
            // Mirrors the file branch exactly, including its use of ImageImportPath.
            if (_model.PictureOrigin == Hmi.Components.Graphicses.StaticPicture.PictureOriginType.GraphicsLibrary)
            {
                var model = _model as StaticPictureNormalModel;
                if (model != null)
                {
                    if (!string.IsNullOrWhiteSpace(model.ImageImportPath))
                    {
                        if (!File.Exists(model.ImageImportPath))
                        {
                            ruleContext.AddErrorResult(StringParser.Parse("${res:请从文件或者图库导入图片。}"),
                                parentLocation.AppendNew(StaticPictureLocationTable.StaticPictureNormalLocationTable.StaticPictureBox));
                        }
                        else
                        {
                            if (model.ImageData == null || model.ImageData.Length < 1)
                            {
                                ruleContext.AddErrorResult(StringParser.Parse("${res:请从文件或者图库导入图片。}"),
                                    parentLocation.AppendNew(StaticPictureLocationTable.StaticPictureNormalLocationTable.StaticPictureBox));
                            }
                        }
                    }

                }
            }
        }
    }
}
