/*
 * Builds the drawing elements for an HMI window: the contained vector graphics come first, then a
 * background image element, but only when the fill mode is Image. The image element comes from a
 * lazy iterator that yields something only for the Database image source and only when the
 * background holds image data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Hmi.Window;

namespace WindowBackgroundRendering
{
    internal class WindowBackgroundProvider : GraphicProviderBase
    {
        /// <summary>
        /// 获取当前当前窗口绘制指令
        /// </summary>
        public override IEnumerable<GraphicElement> BuildGraphics(IGraphicModel model, ServiceHost provider, double horizontalScaling = 1.0, double verticalScaling = 1.0)
        {
            //1 获取窗口的真实类型
            var window = GraphicCast.Cast<HmiWindowModel>(model);
            //2 声明存储绘制指令的列表
            var commandList = new List<GraphicElement>();
            //3 添加矢量图形的绘制指令
            commandList.AddRange(BuildContainerGraphics(((GraphicContainerBaseModel)window).Graphics, provider, horizontalScaling, verticalScaling));
            //4 添加背景图片的绘制指令
            if (window.WindowBackground.BackgroundFillMode == BackgroundFillType.Image)
            {
                commandList.AddRange(AppendSubgraphScalingPicturePartCommandsOfWindowBackground(window));
            }
            // The image element, if any, is appended after the vector graphics, so it is the last
            // element in the list.
            return commandList;
        }
        
        /// <summary>
        /// 创建窗口中表示图片的画图命令
        /// </summary>
        private static IEnumerable<GraphicElement> AppendSubgraphScalingPicturePartCommandsOfWindowBackground(HmiWindowModel info)
        {
                // There is no default branch, so any other image source type yields an empty
                // sequence.
                switch (((HMIWindowBackgroundModel)info.WindowBackground).ImageSourceType)
                {
                    case ImageSourceType.File:
                        {
                        yield break;
                        }
                    case ImageSourceType.Database:
                        {
                            var cmd = CreateBackgroundImage(info);
                            // A missing image becomes an empty sequence rather than a null element
                            // in the result.
                            if (cmd == null)
                                yield break;
                            yield return cmd;
                        }
                        break;
                }
        }
        
        /// <summary>
        /// The parameter is typed object but must be an HmiWindowModel; any other value makes the
        /// cast throw InvalidCastException.
        /// </summary>
        public static GraphicElement CreateBackgroundImage(object a)
        {
            var background = (HMIWindowBackgroundModel)((HmiWindowModel)a).WindowBackground;

            if (background.Image == null)
            {
                return null;
            }
            
            // The window's unscaled Width and Height are passed here, because the scaling factors
            // reach only the container graphics.
            return new GraphicElement(
                (byte[])background.Image,
                default(Color?),
                ((HmiWindowModel)a).Width,
                ((HmiWindowModel)a).Height,
                background.GetPictureMetadata().ImageType,
                false,
                a
            );
        }
    }
}
