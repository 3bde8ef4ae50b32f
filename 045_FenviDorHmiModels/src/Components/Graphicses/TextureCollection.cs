/*
 * Lists the built-in tiling textures as pack URIs and turns one of them into a tiled, recoloured
 * ImageBrush. Every instance is filled from the same static list in the same order, so a position
 * in any collection matches the index that GetTextureIndex returns and GetTextureByIndex accepts.
 * GetTextureBrush decodes a listed texture and recolours it through ReplaceBitmapColor, which
 * rewrites the raw pixel bytes read by GetArrayOfPixels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections;
using System.Windows.Media.Imaging;

namespace FenviDor.Hmi.Models.Components.Graphicses
{
    public class TextureCollection : ObservableCollection<String>
    {
        private static readonly String TextureFolderPath = "pack://application:,,,/FenviDor;component/Images/Textures/";

        /// <summary>
        /// Holds twenty-six URIs. An entry's index is what callers pass back, so inserting or
        /// reordering entries shifts every later index.
        /// </summary>
        private static readonly IList<String> Textures = new List<String>()
        {
            TextureFolderPath + "texture00200.png",
            TextureFolderPath + "texture00300.png",
            TextureFolderPath + "texture00400.png",
            TextureFolderPath + "texture00500.png",
            TextureFolderPath + "texture00600.png",
            TextureFolderPath + "texture00700.png",
            TextureFolderPath + "texture00800.png",
            TextureFolderPath + "texture00900.png",
            TextureFolderPath + "texture01000.png",
            TextureFolderPath + "texture01100.png",
            TextureFolderPath + "texture01200.png",
            TextureFolderPath + "texture01300.png",
            TextureFolderPath + "texture01400.png",
            TextureFolderPath + "texture01500.png",
            TextureFolderPath + "texture01600.png",
            TextureFolderPath + "texture01700.png",
            TextureFolderPath + "texture01800.png",
            TextureFolderPath + "texture01900.png",
            TextureFolderPath + "texture02000.png",
            TextureFolderPath + "texture02100.png",
            TextureFolderPath + "texture02200.png",
            TextureFolderPath + "texture02300.png",
            TextureFolderPath + "texture02400.png",
            TextureFolderPath + "texture02500.png",
            TextureFolderPath + "texture02600.png",
            TextureFolderPath + "texture02700.png"
        };

        public TextureCollection()
        {
            foreach (String t in Textures)
            {               
                this.Add(t);
            }
        }

        /// <summary>
        /// Builds a fresh collection on each call and returns -1 when the string is not an exact
        /// entry.
        /// </summary>
        public static Int32 GetTextureIndex(String textureUriString)
        {
            TextureCollection textureCollection = new TextureCollection();
            return textureCollection.IndexOf(textureUriString);
        }

        public static String GetTextureByIndex(Int32 index)
        {
            // An index of Count or more throws here, and a negative index throws
            // ArgumentOutOfRangeException from the list indexer. Example: 0 gives
            // texture00200.png, 25 gives texture02700.png, and 26 throws.
            if (Textures.Count <= index)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return Textures[index];
        }

         /// <summary>
        /// 位图数组化
        /// </summary>
        /// <param name="bitmapSource"></param>
        /// <returns></returns>
        public static byte[] GetArrayOfPixels(BitmapSource bitmapSource)
        {
            // Gives the bytes per row from width and bits per pixel. Example: an 8-pixel-wide
            // Bgra32 image has 8 × 32 / 8 = 32 bytes per row, so 8 rows make a 256-byte array.
            var stride = bitmapSource.PixelWidth * bitmapSource.Format.BitsPerPixel / 8;
            byte[] arrayOfPixels = new byte[stride * bitmapSource.PixelHeight];
            bitmapSource.CopyPixels(arrayOfPixels, stride, 0);
            return arrayOfPixels;
        }

        /// <summary>
        /// 替换图片的特定颜色，其颜色值存储在字节数组中
        /// </summary>
        /// <param name="bitmapSource">原始图片</param>
        /// <param name="sourceColor">原始颜色码</param>
        /// <param name="destColor">目标颜色</param>
        /// <returns>替换后的图片</returns>
        public static BitmapSource ReplaceBitmapColor(BitmapSource bitmapSource, Color sourceColor, Color destColor)
        {            
            BitmapSource newBitmapSource = null;

            byte[] arrayOfPixels = null;
            // Bgra32 stores each pixel as the bytes B, G, R, A, so the loop steps four bytes and
            // needs all four to match exactly. Example: Colors.Black is A 255, R 0, G 0, B 0, so
            // it matches the bytes 0, 0, 0, 255.
            if (bitmapSource.Format == PixelFormats.Bgra32)
            {
                arrayOfPixels = GetArrayOfPixels(bitmapSource);
                for (int i = 0; i < arrayOfPixels.Length; i += 4)
                {
                    if ((arrayOfPixels[i + 0] == sourceColor.B)
                        && (arrayOfPixels[i + 1] == sourceColor.G)
                        && (arrayOfPixels[i + 2] == sourceColor.R)
                        && (arrayOfPixels[i + 3] == sourceColor.A)
                        )
                    {
                        arrayOfPixels[i + 0] = destColor.B;
                        arrayOfPixels[i + 1] = destColor.G;
                        arrayOfPixels[i + 2] = destColor.R;
                        arrayOfPixels[i + 3] = destColor.A;
                    }
                }
            }
            else if (bitmapSource.Format == PixelFormats.Bgr32)
            {
                arrayOfPixels = GetArrayOfPixels(bitmapSource);
                // Bgr32 also uses four bytes per pixel but the fourth carries no alpha. Only B, G
                // and R are compared and written, and the alpha of both colours is ignored.
                for (int i = 0; i < arrayOfPixels.Length; i += 4)
                {
                    if ((arrayOfPixels[i + 0] == sourceColor.B)
                        && (arrayOfPixels[i + 1] == sourceColor.G)
                        && (arrayOfPixels[i + 2] == sourceColor.R)
                        )
                    {
                        arrayOfPixels[i + 0] = destColor.B;
                        arrayOfPixels[i + 1] = destColor.G;
                        arrayOfPixels[i + 2] = destColor.R;
                    }
                }
            }
            else
            {
                // Any other format, such as an indexed or 24-bit one, throws instead of returning
                // the image unchanged.
                throw new Exception(String.Format("Unsupported PixelFormat: {0}.", bitmapSource.Format.ToString()));
            }

            if (arrayOfPixels != null)
            {
                // The new bitmap keeps the source size, DPI, format and palette, and it uses the
                // same stride formula as GetArrayOfPixels, so the edited bytes line up row for
                // row.
                newBitmapSource = BitmapSource.Create(bitmapSource.PixelWidth, bitmapSource.PixelHeight, bitmapSource.DpiX, bitmapSource.DpiY, bitmapSource.Format, bitmapSource.Palette, arrayOfPixels, bitmapSource.PixelWidth * bitmapSource.Format.BitsPerPixel / 8);
            }             

            return newBitmapSource;

        }

        public ImageBrush GetTextureBrush(String textureUriString, Color foregroundColor, Color backgroundColor)
        {
            ImageBrush imageBrush = null;

            // Only URIs in this collection are loaded, and any other string throws. The decoded
            // image must be Bgra32 or Bgr32, or ReplaceBitmapColor throws.
            if(this.Contains(textureUriString))
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(textureUriString);
                bitmapImage.EndInit();

                // Order matters: black pixels become the foreground first, and then transparent
                // pixels become the background. Colors.Transparent is A 0 with white RGB. If
                // foregroundColor is itself Colors.Transparent, the former black pixels are caught
                // by the second pass and also end up as background.
                imageBrush = new ImageBrush(ReplaceBitmapColor(ReplaceBitmapColor(bitmapImage, Colors.Black, foregroundColor), Colors.Transparent, backgroundColor));
                imageBrush.Stretch = Stretch.None;
                imageBrush.TileMode = TileMode.Tile;

                // With Stretch None and absolute units, the texture repeats as 8 by 8 tiles in the
                // painted element's coordinates.
                imageBrush.Viewport = new System.Windows.Rect(0,0,8,8);

                imageBrush.ViewportUnits = BrushMappingMode.Absolute;
            }
            else
            {
                throw new Exception(String.Format("Unknown Uri: {0}.", textureUriString));
            }

            return imageBrush;
        }
    }
}
