/*
 * Builds the list of drawable items for an HMI window. CreateGraphics first adds the graphics
 * produced from the window's own graphic items, then appends one background item when the
 * background fill mode is Image. That background item is produced only for stream-sourced images,
 * and only when image bytes are present; it takes the window's width and height and the image type
 * from the picture metadata. The small static accessors cast their object arguments back to the
 * window, background and metadata models, so any other argument type throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using BuildContexts;
using Whwd3GeK2dZ3wTyxZ00;
using Ye70WJelwYBXsuJNdH8;
using omXZnIN6jKIevvGBvo;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Hmi.Window;
using
    FenviDor.
        GraphicsDesigner.Presentation.Media;
using
    System.Collections
        .Generic
        ;

namespace WindowGraphics
{
    internal class WindowGraphicsProvider : GraphicsProviderBase
    {
        public override IEnumerable<GraphicItem> CreateGraphics(IGraphicModel windowModel, ServiceContainer localizationManager, double scaleX = 1, double scaleY = 1)
        {
            var info = ComponentHelper.As<HmiWindowModel>(windowModel);

            var list = new List<GraphicItem>();
            // Item graphics are added before the background, so the background item, when present,
            // comes last in the returned list.
            list.AddRange(CreateGraphicsForItems(info.Graphics, localizationManager, scaleX, scaleY));

            // Если фон - изображение, то добавляем его в список на отрисовку
            if (info.WindowBackground.BackgroundFillMode == BackgroundFillType.Image)
            {
                list.AddRange(EnumerateBackground(info));
            }

            return list;
        }

        private static IEnumerable<GraphicItem> EnumerateBackground(HmiWindowModel arr)
        {
            // Any other image source type yields nothing, leaving the window without a background
            // item.
            switch (arr.WindowBackground.ImageSourceType)
            {
                case ImageSourceType.Stream:
                {
                    var backgroundDrawble = (GraphicItem)CreateBackgroundGraphic(arr);
                    if (backgroundDrawble == null)
                    {
                        yield break;
                    }

                    yield return backgroundDrawble;
                    break;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GraphicItem CreateBackgroundGraphic(object arr)
        {
            FenviDor.Hmi.Models.Window.Background.HMIWindowBackgroundModel background = (FenviDor.Hmi.Models.Window.Background.HMIWindowBackgroundModel)GetWindowBackground(arr);
            // A null image means there is nothing to draw; the iterator in EnumerateBackground
            // then ends without yielding.
            if (GetBackgroundImage(background) == null)
            {
                return null;
            }

            // The item's size comes from the window's width and height rather than from the
            // picture metadata, which supplies only the image type.
            var ret = new GraphicItem((byte[])GetBackgroundImage(background),
                null,
                GetWindowWidth(arr),
                GetWindowHeight(arr),
                GetImageType(GetBackgroundMetadata(background)),
                false,
                arr);
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowBackground(object arr) => ((HmiWindowModel)arr).WindowBackground;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBackgroundImage(object background) => ((HMIWindowBackgroundModel)background).Image;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWindowWidth(object arr) => ((HmiWindowModel)arr).Width;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWindowHeight(object arr) => ((HmiWindowModel)arr).Height;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBackgroundMetadata(object background) => ((HMIWindowBackgroundModel)background).GetPictureMetadata();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ImageType GetImageType(object background) => ((PictureMetadata)background).ImageType;
    }
}
