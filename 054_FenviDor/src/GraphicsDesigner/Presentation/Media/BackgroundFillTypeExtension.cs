using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 背景样式枚举 扩展方法类
    /// </summary>
    public static class BackgroundFillTypeExtension
    {
        /// <summary>
        /// Converts a fill type to its stored form. Only SolidColor, Texture, Image, Gradient and None
        /// are mapped. Any other value throws InvalidCastException, so new members need a case here
        /// and in FromDto.
        /// </summary>
        public static BackgroundFillTypeDto ToDto(this BackgroundFillType backgroundFillType)
        {
            switch (backgroundFillType)
            {
                case BackgroundFillType.SolidColor:return BackgroundFillTypeDto.SolidColor;
                case BackgroundFillType.Texture:return BackgroundFillTypeDto.Texture;
                case BackgroundFillType.Image:return BackgroundFillTypeDto.Image;
                case BackgroundFillType.Gradient:return BackgroundFillTypeDto.Gradient;
                case BackgroundFillType.None:return BackgroundFillTypeDto.None;
                default :
                    throw new System.InvalidCastException("unknown type:" + backgroundFillType.GetType() + "." + backgroundFillType);
            }// switch
        }

        /// <summary>
        /// Inverse of ToDto. Round-tripping any of the five mapped values returns the same value,
        /// and an unlisted value throws.
        /// </summary>
        public static BackgroundFillType FromDto(this BackgroundFillTypeDto backgroundFillTypeDto)
        {
            switch (backgroundFillTypeDto)
            {
                case BackgroundFillTypeDto.SolidColor:
                    return BackgroundFillType.SolidColor;
                case BackgroundFillTypeDto.Texture:
                    return BackgroundFillType.Texture;
                case BackgroundFillTypeDto.Image:
                    return BackgroundFillType.Image;
                case BackgroundFillTypeDto.Gradient:
                    return BackgroundFillType.Gradient;
                case BackgroundFillTypeDto.None:
                    return BackgroundFillType.None;
                default:
                    throw new System.InvalidCastException("unknown type:" + backgroundFillTypeDto.GetType() + "." + backgroundFillTypeDto);
            }// switch
        }
    }
}
