/*
 * Designer tool that places a media player part. Creation follows the inherited
 * SettingFirstCreateComponentTool behaviour; this class adds only a shared instance and the model
 * factory.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class MediaPlayerTool : SettingFirstCreateComponentTool<MediaPlayer>
    {
        static MediaPlayerTool instance;

        /// <summary>
        /// Gets the singleton instance of media player tool.
        /// </summary>
        public static MediaPlayerTool Instance
        {
            get
            {
                // Built on first access and reused by every later caller.
                if (instance == null)
                {
                    instance = new MediaPlayerTool();
                }
                return instance;
            }
        }

        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            // Throws through GenerateComponentId when no graphics view is active.
            return FenviDor.Components.Parts.MediaPlayerPart.MediaPlayerInfo.CreateAsChild(this.GenerateComponentId(typeof(FenviDor.Components.Parts.MediaPlayerPart.MediaPlayerInfo)));
        }

        public MediaPlayerTool()
        {
        }
    }
}
