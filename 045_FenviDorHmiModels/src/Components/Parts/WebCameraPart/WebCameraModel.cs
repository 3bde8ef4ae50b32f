/*
 * Holds a web camera component's normal settings and display position, and converts them to and
 * from the transfer object. Load builds a new model and fills it from the object. Save writes the
 * current state into a supplied object and returns that object. Both also go through the component
 * base, so shared fields travel with the object. The display settings double as the position
 * reported to the base class.
 */
using System;
using FenviDor.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.WebCameraPart;

namespace FenviDor.Hmi.Models.Components.Parts.WebCameraPart
{
    [Serializable]
    public class WebCameraModel : ComponentBaseModel, IWebCameraModel,IHasComment
    {
        public WebCameraNormalModel WebCameraNormalModel
        {
            get;
            set;
        }
        /// <summary>
        ///     显示设置（位置、大小等）
        /// </summary>
        public GraphicsPositionModel DisplaySettings
        {
            get;
            set;
        }

        public override GraphicType GraphicType => GraphicTypes.WebCamera;


        public override IGraphicPosition Position => DisplaySettings;


        IWebCameraNormalModel IWebCameraModel.WebCameraNormalModel => WebCameraNormalModel;

        public IGraphicPosition GraphicPosition => throw new NotImplementedException();

        public static WebCameraModel Load(WebCameraInfoDto webCameraInfoDto)
        {
            var webCameraModel = new WebCameraModel();
            webCameraModel.LoadCore(webCameraInfoDto);
            return webCameraModel;
        }
        private void LoadCore(WebCameraInfoDto webCameraInfoDto)
        {
            // A part missing from the object leaves the matching property null.
            if (webCameraInfoDto.WebCameraNormal!=null)
                WebCameraNormalModel = new WebCameraNormalModel(webCameraInfoDto.WebCameraNormal);
            if (webCameraInfoDto.DisplaySettings != null)
                DisplaySettings = GraphicsPositionModel.Load(webCameraInfoDto.DisplaySettings);
            base.LoadCore(webCameraInfoDto);
        }

        public WebCameraInfoDto Save(WebCameraInfoDto webCameraInfoDto)
        {
            // Both parts must be set before saving, since each is used here without a check.
            webCameraInfoDto.WebCameraNormal = WebCameraNormalModel.SaveTo();
            #region GraphicsPositionDto
            // An existing display settings object is filled in place; a new one is created only
            // when none is present.
            if (webCameraInfoDto.DisplaySettings == null)
                webCameraInfoDto.DisplaySettings = new FenviDor.GraphicsDesign.GraphicsPositionDto();
            DisplaySettings.Save(webCameraInfoDto.DisplaySettings);
            #endregion

            base.Save(webCameraInfoDto);
            return webCameraInfoDto;


        }

      
    }
}
