/*
 * Flips the selected designer graphics top to bottom. ExecuteOperation passes
 * MirrorSelectedGraphics to RolyuM0Voe, and that method walks the array returned by WtlyUWHFS7 and
 * picks a change for each graphic by its concrete type. Point-based shapes have their point
 * strings reflected about their own box centre, and rectangles and ellipses have their rotation
 * negated. Arcs, sectors and sector rings have their start and end angles reflected and swapped,
 * and pictures loaded from a path are flipped into a new image file. Groups are walked child by
 * child, and every child is also moved to its mirrored Y inside the group box, so all edits land
 * on the existing graphic objects.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using ImageMagick;
using System.Drawing;
using PictureOriginType = FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using ICSharpCode.WpfDesign;

namespace GraphicsFlip
{
    /// <summary>
    /// A designer operation that mirrors graphics vertically; the base class
    /// xRBjot9BvJEkIrU25md.DesignItemOperation receives the design items, and ExecuteOperation
    /// below is the entry point that applies the change.
    /// </summary>
    internal class VerticalMirrorOperation : xRBjot9BvJEkIrU25md.DesignItemOperation
    {
        /// <summary>
        /// Builds the operation over several design items; the collection is handed unchanged to
        /// the base class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VerticalMirrorOperation(ICollection<DesignItem> designItems)
            : base(designItems)
        {
        }

        /// <summary>
        /// Builds the operation over a single design item, handed unchanged to the base class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VerticalMirrorOperation(DesignItem designItem)
            : base(designItem)
        {
        }


        /// <summary>
        /// Supplies the fixed operation title, a constant string that is the same for every
        /// instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string GetTitle()
        {
            return "上下镜像";
        }

        /// <summary>
        /// Static entry point: builds an operation over the items returned by PK1y5H7LOP and runs
        /// it at once through ExecuteOperation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunVerticalMirror()
        {
            new VerticalMirrorOperation(AlignmentContext.ClipboardCommandBase.PK1y5H7LOP()).ExecuteOperation();
        }



        /// <summary>
        /// Applies the vertical mirror to each top-level graphic, testing types in a fixed order
        /// and using the first match. Any exception stops the loop at the graphic that threw;
        /// graphics already changed keep their changes and nothing reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MirrorSelectedGraphics()
        {
            try
            {
                Tuple<string, double> result;

                // The returned object must be an IGraphic array; any other type makes the cast
                // throw, and the catch below then ends the method with nothing changed.
                IGraphic[] graphics = (IGraphic[])AlignmentContext.ClipboardCommandBase.WtlyUWHFS7();

                // Only the top level is walked here; children of groups are reached through
                // MirrorGroup.
                for (int index = 0; index < graphics.Length; index++)
                {
                    IGraphic graphic = graphics[index];
                    LineInfo polygonInfo;
                    PolyLineInfo polylineInfo;
                    RectangleInfo rectangle;
                    PolygonInfo polyGonInfo;
                    EllipseInfo ellipse;
                    ArcInfo arcInfo;
                    SectorInfo sector;
                    SectorRingInfo sectorRing;
                    StaticPictureInfo porto;
                    GroupGraphicInfo group;
                    double startAngle;
                    double endAngle;

                    // Lines keep their points under NormalInfo.PointCollect and also pass their
                    // RotatePosition, while polylines and polygons below read PointCollect
                    // directly.
                    if ((polygonInfo = graphic as LineInfo) != null)
                    {
                        // Points are reflected about the centre of the line's own Position box, so
                        // the line stays in place. Example: Y 10 and Height 20 give centre Y 20,
                        // so a point at Y 12 moves to 28.
                        result = MirrorPointCollection(polygonInfo.NormalInfo.PointCollect, polygonInfo.NormalInfo.Rotate.Angle, polygonInfo.Position.X, polygonInfo.Position.Y, polygonInfo.Position.Width, polygonInfo.Position.Height, polygonInfo.NormalInfo.Rotate.RotatePosition);
                        polygonInfo.NormalInfo.PointCollect = result.Item1;
                        polygonInfo.NormalInfo.Rotate.Angle = result.Item2;
                    }
                    else if ((polylineInfo = graphic as PolyLineInfo) != null)
                    {
                        result = MirrorPointCollection(polylineInfo.PointCollect, polylineInfo.NormalInfo.Rotate.Angle, polylineInfo.Position.X, polylineInfo.Position.Y, polylineInfo.Position.Width, polylineInfo.Position.Height);

                        polylineInfo.PointCollect = result.Item1;
                        polylineInfo.NormalInfo.Rotate.Angle = result.Item2;
                    }
                    else if ((rectangle = graphic as RectangleInfo) != null)
                    {
                        // A rectangle looks the same after a vertical flip, so only its rotation
                        // is negated: 30 becomes 330. There is no 0/360 guard here, so an angle of
                        // 0 becomes 360.
                        rectangle.NormalInfo.Rotate.Angle = 360 - rectangle.NormalInfo.Rotate.Angle;
                    }
                    else if ((polyGonInfo = graphic as PolygonInfo) != null)
                    {
                        result = MirrorPointCollection(polyGonInfo.PointCollect, polyGonInfo.NormalInfo.Rotate.Angle, polyGonInfo.Position.X, polyGonInfo.Position.Y, polyGonInfo.Position.Width, polyGonInfo.Position.Height);
                        polyGonInfo.PointCollect = result.Item1;
                        polyGonInfo.NormalInfo.Rotate.Angle = result.Item2;
                    }
                    else if ((ellipse = graphic as EllipseInfo) != null)
                    {
                        // Same rule as the rectangle: only the rotation is negated, and 0 becomes
                        // 360.
                        ellipse.NormalInfo.Rotate.Angle = 360 - ellipse.NormalInfo.Rotate.Angle;
                    }
                    else if ((arcInfo = graphic as ArcInfo) != null)
                    {
                        // The old start and end are saved first because both properties are
                        // overwritten below.
                        startAngle = arcInfo.NormalInfo.Angle.StartAngle;
                        endAngle = arcInfo.NormalInfo.Angle.EndAngle;
                        // Each angle is reflected across the horizontal axis and the two are
                        // swapped, so the sweep keeps its direction. Example: start 30, end 90
                        // becomes start 270 (360 − 90), end 330 (360 − 30).
                        arcInfo.NormalInfo.Angle.StartAngle = ReverseAngle(endAngle);
                        arcInfo.NormalInfo.Angle.EndAngle = ReverseAngle(startAngle);

                        // Angles of 0 and 360 are left as they are, so an unrotated arc does not
                        // change from 0 to 360.
                        if (arcInfo.NormalInfo.Rotate.Angle != 0 && arcInfo.NormalInfo.Rotate.Angle != 360)
                        {
                            arcInfo.NormalInfo.Rotate.Angle = 360 - arcInfo.NormalInfo.Rotate.Angle;
                        }
                    }
                    else if ((sector = graphic as SectorInfo) != null)
                    {
                        // Handled exactly like the arc above: reflect both angles, swap them, then
                        // negate a non-zero rotation.
                        startAngle = sector.NormalInfo.Angle.StartAngle;
                        endAngle = sector.NormalInfo.Angle.EndAngle;
                        sector.NormalInfo.Angle.StartAngle = ReverseAngle(endAngle);
                        sector.NormalInfo.Angle.EndAngle = ReverseAngle(startAngle);

                        if (sector.NormalInfo.Rotate.Angle != 0 && sector.NormalInfo.Rotate.Angle != 360)
                        {
                            sector.NormalInfo.Rotate.Angle = 360 - sector.NormalInfo.Rotate.Angle;
                        }
                    }
                    else if ((sectorRing = graphic as SectorRingInfo) != null)
                    {
                        // Handled exactly like the arc and sector above.
                        startAngle = sectorRing.NormalInfo.Angle.StartAngle;
                        endAngle = sectorRing.NormalInfo.Angle.EndAngle;
                        sectorRing.NormalInfo.Angle.StartAngle = ReverseAngle(endAngle);
                        sectorRing.NormalInfo.Angle.EndAngle = ReverseAngle(startAngle);

                        if (sectorRing.NormalInfo.Rotate.Angle != 0 && sectorRing.NormalInfo.Rotate.Angle != 360)
                        {
                            sectorRing.NormalInfo.Rotate.Angle = 360 - sectorRing.NormalInfo.Rotate.Angle;
                        }
                    }
                    else if ((porto = graphic as StaticPictureInfo) != null)
                    {
                        // Only pictures whose origin is Path are changed; any other origin leaves
                        // the picture, including its rotation, untouched.
                        if (porto.NormalInfo.PictureOrigin == PictureOriginType.Path)
                        {
                            // The flipped image goes to a new file beside the old one, and the
                            // import path is pointed at that file; the original file stays on
                            // disk.
                            porto.NormalInfo.ImageImportPath = FlipImageFile(porto.NormalInfo.ImageImportPath);

                            // The stored bytes are reloaded from the new file so ImageData matches
                            // the flipped image at ImageImportPath.
                            porto.NormalInfo.ImageData = File.ReadAllBytes(porto.NormalInfo.ImageImportPath);

                            if (porto.NormalInfo.Rotate.Angle != 0 && porto.NormalInfo.Rotate.Angle != 360)
                            {
                                porto.NormalInfo.Rotate.Angle = 360 - porto.NormalInfo.Rotate.Angle;
                            }
                        }
                    }
                    else if ((group = graphic as GroupGraphicInfo) != null)
                    {
                        // The group centre comes from its Position box; its X and Y are passed as
                        // left and top so MirrorGroup can place children inside that box.
                        double centerX = group.Position.X + group.Position.Width / 2;
                        double centerY = group.Position.Y + group.Position.Height / 2;
                        MirrorGroup(group, new PointPrint(centerX, centerY), group.Position.X, group.Position.Y);
                    }
                }
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// 对组合元素中的每一个元素进行镜像处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MirrorGroup(GroupGraphicInfo group, PointPrint center, double left, double top)
        {
            // Each child is reflected in its own shape and then moved within the group box, with
            // nested groups handled by recursion before they are moved.
            Tuple<string, double> result;

            // The children are copied to an array first, and the loop then edits the child objects
            // themselves.
            IGraphic[] graphics = group.Graphicses.ToArray();

            for (int index = 0; index < graphics.Length; index++)
            {
                IGraphic graphic = graphics[index];

                LineInfo polygonInfo;
                PolyLineInfo polylineInfo;
                RectangleInfo rectangle;
                PolygonInfo polyGonInfo;
                EllipseInfo ellipse;
                ArcInfo arcInfo;
                SectorInfo sector;
                SectorRingInfo sectorRing;
                StaticPictureInfo porto;
                GroupGraphicInfo childGroup;
                double startAngle;
                double endAngle;

                // Same type order as MirrorSelectedGraphics, with a final branch for any type not
                // listed.
                if ((polygonInfo = graphic as LineInfo) != null)
                {
                    // The points are reflected about the child's own box centre, computed from the
                    // child's Position inside MirrorGroupPointCollection.
                    result = MirrorGroupPointCollection(polygonInfo.NormalInfo.PointCollect, polygonInfo.NormalInfo.Rotate.Angle, polygonInfo.Position.X, polygonInfo.Position.Y, polygonInfo.Position.Width, polygonInfo.Position.Height, center, polygonInfo.NormalInfo.Rotate.RotatePosition);
                    polygonInfo.NormalInfo.PointCollect = result.Item1;
                    // With center.Y = top + groupHeight/2 this reduces to groupHeight − Y −
                    // Height, a reflection within a box from 0 to the group height, treating the
                    // child's Y as an offset from the group's top. Example: group Y 100, Height
                    // 50, child Y 10, Height 20 gives 250 − 10 − 200 − 20 = 20.
                    polygonInfo.Position.Y = center.Y * 2 - polygonInfo.Position.Y - top * 2 - polygonInfo.Position.Height;
                    polygonInfo.NormalInfo.Rotate.Angle = result.Item2;
                }
                else if ((polylineInfo = graphic as PolyLineInfo) != null)
                {
                    result = MirrorGroupPointCollection(polylineInfo.PointCollect, polylineInfo.NormalInfo.Rotate.Angle, polylineInfo.Position.X, polylineInfo.Position.Y, polylineInfo.Position.Width, polylineInfo.Position.Height, center);
                    polylineInfo.PointCollect = result.Item1;
                    polylineInfo.Position.Y = center.Y * 2 - polylineInfo.Position.Y - top * 2 - polylineInfo.Position.Height;
                    polylineInfo.NormalInfo.Rotate.Angle = result.Item2;
                }
                else if ((rectangle = graphic as RectangleInfo) != null)
                {
                    // Rectangles are moved with the same group formula and then have their
                    // rotation negated, with no 0/360 guard.
                    rectangle.Position.Y = center.Y * 2 - rectangle.Position.Y - top * 2 - rectangle.Position.Height;
                    rectangle.NormalInfo.Rotate.Angle = 360 - rectangle.NormalInfo.Rotate.Angle;
                }
                else if ((polyGonInfo = graphic as PolygonInfo) != null)
                {
                    result = MirrorGroupPointCollection(polyGonInfo.PointCollect, polyGonInfo.NormalInfo.Rotate.Angle, polyGonInfo.Position.X, polyGonInfo.Position.Y, polyGonInfo.Position.Width, polyGonInfo.Position.Height, center);
                    polyGonInfo.PointCollect = result.Item1;
                    polyGonInfo.Position.Y = center.Y * 2 - polyGonInfo.Position.Y - top * 2 - polyGonInfo.Position.Height;
                    polyGonInfo.NormalInfo.Rotate.Angle = result.Item2;
                }
                else if ((ellipse = graphic as EllipseInfo) != null)
                {
                    // Rotation is negated first and then the ellipse is moved; the two steps touch
                    // different fields, so their order does not matter.
                    ellipse.NormalInfo.Rotate.Angle = 360 - ellipse.NormalInfo.Rotate.Angle;

                    ellipse.Position.Y = center.Y * 2 - ellipse.Position.Y - top * 2 - ellipse.Position.Height;
                }
                else if ((arcInfo = graphic as ArcInfo) != null)
                {
                    // Moved within the group first, then the angles are reflected and swapped as
                    // for a top-level arc.
                    arcInfo.Position.Y = center.Y * 2 - arcInfo.Position.Y - top * 2 - arcInfo.Position.Height;

                    startAngle = arcInfo.NormalInfo.Angle.StartAngle;
                    endAngle = arcInfo.NormalInfo.Angle.EndAngle;
                    arcInfo.NormalInfo.Angle.StartAngle = ReverseAngle(endAngle);
                    arcInfo.NormalInfo.Angle.EndAngle = ReverseAngle(startAngle);

                    if (arcInfo.NormalInfo.Rotate.Angle != 0 && arcInfo.NormalInfo.Rotate.Angle != 360)
                    {
                        arcInfo.NormalInfo.Rotate.Angle = 360 - arcInfo.NormalInfo.Rotate.Angle;
                    }
                }
                else if ((sector = graphic as SectorInfo) != null)
                {
                    // Same steps as the arc branch above.
                    sector.Position.Y = center.Y * 2 - sector.Position.Y - top * 2 - sector.Position.Height;

                    startAngle = sector.NormalInfo.Angle.StartAngle;
                    endAngle = sector.NormalInfo.Angle.EndAngle;
                    sector.NormalInfo.Angle.StartAngle = ReverseAngle(endAngle);
                    sector.NormalInfo.Angle.EndAngle = ReverseAngle(startAngle);

                    if (sector.NormalInfo.Rotate.Angle != 0 && sector.NormalInfo.Rotate.Angle != 360)
                    {
                        sector.NormalInfo.Rotate.Angle = 360 - sector.NormalInfo.Rotate.Angle;
                    }
                }
                else if ((sectorRing = graphic as SectorRingInfo) != null)
                {
                    // Same steps as the arc branch above.
                    sectorRing.Position.Y = center.Y * 2 - sectorRing.Position.Y - top * 2 - sectorRing.Position.Height;

                    startAngle = sectorRing.NormalInfo.Angle.StartAngle;
                    endAngle = sectorRing.NormalInfo.Angle.EndAngle;
                    sectorRing.NormalInfo.Angle.StartAngle = ReverseAngle(endAngle);
                    sectorRing.NormalInfo.Angle.EndAngle = ReverseAngle(startAngle);

                    if (sectorRing.NormalInfo.Rotate.Angle != 0 && sectorRing.NormalInfo.Rotate.Angle != 360)
                    {
                        sectorRing.NormalInfo.Rotate.Angle = 360 - sectorRing.NormalInfo.Rotate.Angle;
                    }
                }
                else if ((porto = graphic as StaticPictureInfo) != null)
                {
                    // As at top level, only pictures with a Path origin get a new flipped file and
                    // a negated rotation.
                    if (porto.NormalInfo.PictureOrigin == PictureOriginType.Path)
                    {
                        porto.NormalInfo.ImageImportPath = FlipImageFile(porto.NormalInfo.ImageImportPath);

                        porto.NormalInfo.ImageData = File.ReadAllBytes(porto.NormalInfo.ImageImportPath);

                        if (porto.NormalInfo.Rotate.Angle != 0 && porto.NormalInfo.Rotate.Angle != 360)
                        {
                            porto.NormalInfo.Rotate.Angle = 360 - porto.NormalInfo.Rotate.Angle;
                        }
                    }

                    // The picture is moved whatever its origin, because this line sits outside the
                    // Path check.
                    porto.Position.Y = center.Y * 2 - porto.Position.Y - top * 2 - porto.Position.Height;
                }
                else if ((childGroup = graphic as GroupGraphicInfo) != null)
                {
                    // A nested group is mirrored about its own centre first, using its own X and Y
                    // as the box origin.
                    double centerX = childGroup.Position.X + childGroup.Position.Width / 2;
                    double centerY = childGroup.Position.Y + childGroup.Position.Height / 2;
                    MirrorGroup(childGroup, new PointPrint(centerX, centerY), childGroup.Position.X, childGroup.Position.Y);

                    // After its children are mirrored, the nested group itself is moved within the
                    // parent group box.
                    childGroup.Position.Y = center.Y * 2 - childGroup.Position.Y - top * 2 - childGroup.Position.Height;
                }
                else
                {
                    // Types not listed above are only moved to their mirrored Y; their content is
                    // not changed.
                    graphic.Position.Y = center.Y * 2 - graphic.Position.Y - top * 2 - graphic.Position.Height;
                }
            }
        }



        /// <summary>
        /// Flips every frame of an image file with Magick.NET and writes the result to a new file
        /// in the same folder, named with a new GUID and keeping the old extension; the new path is
        /// returned. The argument must be a string, or the casts throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FlipImageFile(object fileName)
        {
            string extension;
            string result;

            // The extension is kept so the written file has the same kind of name as the source.
            extension = Path.GetExtension((string)fileName);

            // 获取原始图片文件的目录路径
            var originalDirectory = Path.GetDirectoryName((string)fileName);
            //创建唯一标识符
            Guid uniqueId = Guid.NewGuid();
            // 构建新的图片文件路径
            result = Path.Combine(originalDirectory, uniqueId.ToString() + extension);

            // 加载图片文件
            using (var images = new MagickImageCollection((string)fileName))
            {
                // 遍历图片的所有帧
                for (int index = 0; index < images.Count; index++)
                {
                    // 取出第index帧
                    IMagickImage<ushort> image = images[index];
                    // 垂直翻转当前帧
                    image.Flip();
                    // 写回翻转后的帧
                    images[index] = image;
                }

                // 保存翻转后的图片
                images.Write(result);
            }

            // The original file is left as it was; callers switch to the returned path.
            return result;
        }



        /// <summary>
        /// Flips a bitmap file top to bottom by swapping pixel rows in memory, then saves it
        /// through a WPF encoder to a new GUID-named file beside the source, and returns that path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FlipBitmapFile(object fileName)
        {
            string extension;
            string directory;
            Bitmap bitmap;
            System.Drawing.Rectangle rectangle;
            BitmapData bitmapData;
            IntPtr scan0;
            int length;
            byte[] bytes;
            byte first;
            byte second;
            byte third;
            byte fourth;
            BitmapSource source;
            string result;

            // The file is loaded and copied into a second Bitmap, and all later edits go to that
            // copy.
            bitmap = new Bitmap(new Bitmap((string)fileName));
            rectangle = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);

            // 锁定位图
            bitmapData = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);

            // 获取位图数据的首地址
            scan0 = bitmapData.Scan0;
            // A byte length is set only for 32-bit ARGB pixels, at 4 bytes each; for other formats
            // it stays 0 and the copy below moves nothing.
            length = 0;
            if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb)
            {
                // At 4 bytes per pixel a row is exactly Width × 4 bytes with no padding, so row v
                // starts at byte v × Width × 4, the offset used throughout the loop below.
                length = bitmap.Width * bitmap.Height * 4;
            }
            bytes = new byte[length];

            // 将位图内容复制到字节数组
            Marshal.Copy(scan0, bytes, 0, length);

            // 垂直翻转（修改字节数组）
            for (int x = 0; x < bitmap.Width; x++)
            {
                // Rows v and Height − 1 − v are swapped, and stopping at Height / 2 swaps each
                // pair only once. Example: Height 5 gives v = 0 and 1, swapping rows 0↔4 and 1↔3,
                // while the middle row 2 stays.
                for (int v = 0; v < bitmap.Height / 2; v++)
                {
                    // 暂存上半部分的像素
                    first = bytes[v * bitmap.Width * 4 + x * 4];
                    // The remaining three bytes of the same pixel are saved too, so all four
                    // channels move together.
                    second = bytes[1 + v * bitmap.Width * 4 + x * 4];
                    third = bytes[2 + v * bitmap.Width * 4 + x * 4];
                    fourth = bytes[3 + v * bitmap.Width * 4 + x * 4];

                    // 将下半部分的像素复制到上半部分
                    bytes[v * bitmap.Width * 4 + x * 4] = bytes[(bitmap.Height - 1 - v) * bitmap.Width * 4 + x * 4];
                    // The other three bytes of the lower pixel are copied up in the same channel
                    // order.
                    bytes[1 + v * bitmap.Width * 4 + x * 4] = bytes[1 + (bitmap.Height - 1 - v) * bitmap.Width * 4 + x * 4];
                    bytes[2 + v * bitmap.Width * 4 + x * 4] = bytes[2 + (bitmap.Height - 1 - v) * bitmap.Width * 4 + x * 4];
                    bytes[3 + v * bitmap.Width * 4 + x * 4] = bytes[3 + (bitmap.Height - 1 - v) * bitmap.Width * 4 + x * 4];

                    // 将暂存的像素复制到下半部分
                    bytes[(bitmap.Height - 1 - v) * bitmap.Width * 4 + x * 4] = first;
                    // The saved channels complete the swap for this pixel.
                    bytes[1 + (bitmap.Height - 1 - v) * bitmap.Width * 4 + x * 4] = second;
                    bytes[2 + (bitmap.Height - 1 - v) * bitmap.Width * 4 + x * 4] = third;
                    bytes[3 + (bitmap.Height - 1 - v) * bitmap.Width * 4 + x * 4] = fourth;
                }
            }

            // The changed bytes are written back before UnlockBits, so the bitmap holds the
            // flipped rows when it is converted below.
            Marshal.Copy(bytes, 0, scan0, length);
            // 解锁位图
            bitmap.UnlockBits(bitmapData);
            // 将位图转换为 BitmapSource
            source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            // The output name uses a new GUID in the source folder, so each call writes a new
            // file.
            directory = Path.GetDirectoryName((string)fileName);
            extension = Path.GetExtension((string)fileName);

            result = Path.Combine(directory, Guid.NewGuid().ToString() + extension);
            // The source is copied to the new path first, so a file exists there even if encoding
            // below fails; overwrite is allowed.
            File.Copy((string)fileName, result, true);

            // 创建 BitmapEncoder
            try
            {
                // The encoder is chosen from the new path's extension, which is the same as the
                // source's.
                var encoder = GetBitmapEncoder(result);

                // 帧操作
                encoder.Frames.Add(BitmapFrame.Create(source));

                // FileMode.Create truncates the copied file, so the encoded image fully replaces
                // it. If encoding or saving throws, the catch discards the error and the path is
                // still returned.
                using (FileStream stream = new FileStream(result, FileMode.Create, FileAccess.ReadWrite))
                {
                    // 保存图片到指定位置
                    encoder.Save(stream);
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Chooses PNG only for a ".png" extension in any letter case, for example ".PNG"; every
        /// other extension, including ".bmp", gets a JPEG encoder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BitmapEncoder GetBitmapEncoder(object fileName)
        {
            if (Path.GetExtension((string)fileName).ToLower().Equals(".png"))
            {
                return new PngBitmapEncoder();
            }

            return new JpegBitmapEncoder();
        }

        /// <summary>
        /// Parses a space-separated list of "x,y" pairs, reflects each Y about the centre of the
        /// given box, and returns the rebuilt string with the new rotation. Example: x 0, y 10,
        /// width 40, height 20 gives centre (20, 20), so "5,12 30,25" becomes "5,28 30,15 ". X
        /// values are never changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tuple<string, double> MirrorPointCollection(object pointCollect, double rotate, double x, double y, double width, double height, RotatePositionType rotatePosition = RotatePositionType.旋转自身)
        {
            double centerX;
            double centerY;
            PointPrint center = new PointPrint(0, 0);
            string text = "";
            AlignmentContext.ClipboardCommandBase.WtlyUWHFS7();
            PointPrint[] points = new PointPrint[0];

            centerX = x + width / 2;
            centerY = y + height / 2;

            center = new PointPrint(centerX, centerY);

            // Trailing spaces are trimmed first so the split yields no empty last entry; each
            // remaining entry becomes one array slot.
            string[] parts = ((string)pointCollect).TrimEnd(' ').Split(' ');
            points = new PointPrint[parts.Count()];

            for (int index = 0; index < parts.Count(); index++)
            {
                string[] values = parts[index].Split(',');
                if (values.Length >= 2)
                {
                    PointPrint point = new PointPrint(Convert.ToDouble(values[0]), Convert.ToDouble(values[1]));
                    points[index] = point;
                }
            }

            // The array is changed in place about the box centre.
            MirrorPointsVertically(ref points, center);

            foreach (var mirrored in points)
            {
                // Each pair is written as "X,Y " with a space after it, so the returned string
                // always ends in a space when there are points.
                text += $"{mirrored.X},{mirrored.Y} ";
            }

            // A rotation of 0 or 360 is kept; any other value is negated, for example 45 becomes
            // 315.
            if (rotate != 0 && rotate != 360)
            {
                rotate = 360 - rotate;
            }
            
            return Tuple.Create(text, rotate);
        }
        
        /// <summary>
        /// Works exactly like MirrorPointCollection: the centre used for the reflection is built
        /// from the child's own x, y, width and height.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tuple<string, double> MirrorGroupPointCollection(object pointCollect, double rotate, double x, double y, double width, double height, PointPrint groupCenter, RotatePositionType rotatePosition = RotatePositionType.旋转自身)
        {
            double centerX;
            double centerY;
            PointPrint center = new PointPrint(0, 0);
            string text = "";
            AlignmentContext.ClipboardCommandBase.WtlyUWHFS7();
            PointPrint[] points = new PointPrint[0];

            centerX = x + width / 2;
            centerY = y + height / 2;

            center = new PointPrint(centerX, centerY);

            // Parsing follows the same rules as MirrorPointCollection: trailing spaces are
            // trimmed, and entries without two comma parts are skipped.
            string[] parts = ((string)pointCollect).TrimEnd(' ').Split(' ');
            points = new PointPrint[parts.Count()];

            for (int index = 0; index < parts.Count(); index++)
            {
                string[] values = parts[index].Split(',');
                if (values.Length >= 2)
                {
                    PointPrint point = new PointPrint(Convert.ToDouble(values[0]), Convert.ToDouble(values[1]));
                    points[index] = point;
                }
            }

            // The reflection is about the child's box centre; the caller then moves the child's
            // Position within the group.
            MirrorPointsVertically(ref points, center);

            foreach (var mirrored in points)
            {
                text += $"{mirrored.X},{mirrored.Y} ";
            }

            // The rotation rule is the same: 0 and 360 are kept, and other values become 360 minus
            // the angle.
            if (rotate != 0 && rotate != 360)
            {
                rotate = 360 - rotate;
            }

            return Tuple.Create(text, rotate);
        }




        /// <summary>
        /// Reflects an angle across the horizontal axis as 360 − angle, with no normalisation: 30
        /// gives 330, 0 gives 360, and 400 gives −40.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static double ReverseAngle(double angle)
        {
            return 360 - angle;
        }

        /// <summary>
        /// Sets each point's Y to 2 × centre.Y − Y; points already on the centre line keep their Y.
        /// Example: centre Y 20, a point at Y 12 moves to 28, and one at 25 moves to 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MirrorPointsVertically(ref PointPrint[] points, PointPrint center)
        {
            double above;
            double below;

            PointPrint point;

            for (int index = 0; index < points.Length; index++)
            {
                point = points[index];

                // Both branches compute the same reflection from the distance to the centre; equal
                // Y needs no change.
                if (point.Y < center.Y)
                {
                    above = center.Y - point.Y;
                    point.Y = center.Y + above;
                }
                else if (point.Y > center.Y)
                {
                    below = point.Y - center.Y;
                    point.Y = center.Y - below;
                }

                // The point is written back so the array holds the new Y whether or not reading
                // points[index] produced a copy.
                points[index] = point;
            }
        }


        /// <summary>
        /// Does nothing when KSIVbPNqBD returns null; otherwise the mirroring runs inside the
        /// delegate passed to RolyuM0Voe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ExecuteOperation()
        {
            if (this.KSIVbPNqBD() == null) 
            return;
            

            // MirrorSelectedGraphics runs only when RolyuM0Voe invokes this delegate.
            this.RolyuM0Voe(() =>
                {
                    this.MirrorSelectedGraphics();
                });
        }
    }
}
