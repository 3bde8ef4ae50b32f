/*
 * Resolves the picture box frame of a static picture graphic's normal settings into a yes-or-no
 * answer; this is the frame the checker attaches its errors to. It reads one identity frame from
 * the locating context and throws NotRecognizedLocationFrameException for any other frame.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal
{
    public class StaticPictureNormalLocationManager : Hmi.Models.Locating.LocationManager
    {
        private readonly Hmi.Components.Graphicses.StaticPicture.StaticPictureNormal.IStaticPictureNormalModel _model;

        public StaticPictureNormalLocationManager([NotNull]Hmi.Components.Graphicses.StaticPicture.StaticPictureNormal.IStaticPictureNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            var idLocFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (idLocFrame == StaticPictureLocationTable.StaticPictureNormalLocationTable.StaticPictureBox)
            {
                // Each named case compares the origin with the value it just matched, so None,
                // File and GraphicsLibrary all yield true. Only a value outside these three
                // reaches default, where the test against None is false. No value is ever passed
                // to getData.
                switch (_model.PictureOrigin)
                {
                    case Hmi.Components.Graphicses.StaticPicture.PictureOriginType.None:
                        {

                            return _model.PictureOrigin == Hmi.Components.Graphicses.StaticPicture.PictureOriginType.None;
                        }
                    case Hmi.Components.Graphicses.StaticPicture.PictureOriginType.File:
                        {

                            return _model.PictureOrigin == Hmi.Components.Graphicses.StaticPicture.PictureOriginType.File;
                        }
                    case Hmi.Components.Graphicses.StaticPicture.PictureOriginType.GraphicsLibrary:
                        {

                            return _model.PictureOrigin == Hmi.Components.Graphicses.StaticPicture.PictureOriginType.GraphicsLibrary;

                        }

                    default:
                        return _model.PictureOrigin == Hmi.Components.Graphicses.StaticPicture.PictureOriginType.None;
                }

            }
            throw new NotRecognizedLocationFrameException(idLocFrame);
        }
    }
}
