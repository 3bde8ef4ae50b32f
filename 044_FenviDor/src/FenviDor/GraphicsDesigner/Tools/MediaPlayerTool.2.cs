/*
 * Provides one shared tool instance whose model factory reserves a MediaPlayer component id and
 * builds a child MediaPlayerInfo model from it.
 */
using FenviDor.Components.Parts.MediaPlayerPart;

using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
   /// <summary>
   /// 媒体播放器Shape工具。
   /// </summary>
   public class MediaPlayerTool : SettingFirstCreateComponentTool<MediaPlayer>
   {
      private static MediaPlayerTool _instance;

      public static MediaPlayerTool Instance
      {
         get
         {
            if (_instance == null)
            {
               _instance = new MediaPlayerTool();
            }
            return _instance;
         }
      }

      protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
      {
         // The id comes from the active graphics view, so this throws when no graphics view is
         // active.
         var id = GenerateComponentId(typeof(MediaPlayer));
         return MediaPlayerInfo.CreateAsChild(id);
      }
   }
}
