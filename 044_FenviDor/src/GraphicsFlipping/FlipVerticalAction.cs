/*
 * Mirrors designer graphics top to bottom as a design operation. ExecuteCommand builds the
 * operation over all items, and Execute4 hands PointUpdate to RunInGroup once a context exists.
 * PointUpdate walks the sorted graphics and picks a branch by concrete type. Point-based shapes
 * have their point strings mirrored about their own box center, and angle-based shapes have their
 * rotation and start/end angles reflected around 360. File pictures are rewritten as flipped image
 * files, and groups recurse through FlipGroupGraphics, which also mirrors each child's Y inside
 * the group's box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;
using App.Placement;
using Designer.Core;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using ICSharpCode.WpfDesign;
using ImageMagick;
using PictureOriginType = FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType;

namespace GraphicsFlipping
{
    /// <summary>
    /// PointUpdate reads its graphics from NudgeOperation.GetSortedGraphics rather than from the
    /// items given to the constructors, and it changes those graphics in place.
    /// </summary>
    internal class FlipVerticalAction : DesignOperationBase
    {
        public FlipVerticalAction(ICollection<DesignItem> items):base(items)
        {
        }

        public FlipVerticalAction(DesignItem item):base(item)
        {

        }

        protected override string GetTitleKey()
        {
            return "上下镜像";
        }

        public static void ExecuteCommand()
        {
            // Targets every item NudgeOperation.GetAllItems returns; Execute4 then does nothing if
            // Context() is null.
            new FlipVerticalAction(NudgeOperation.GetAllItems()).Execute4();
        }

        /// <summary>
        /// 更新点集
        /// </summary>
        private void PointUpdate()
        {
            // Any exception ends the whole pass silently: graphics handled before it keep their
            // changes and the rest stay unflipped, so one unreadable image file can leave the set
            // partly mirrored.
            try
            {
                var graphics = NudgeOperation.GetSortedGraphics();
                for (int index = 0; index < graphics.Length; index++)
                {
                    IGraphic graphic = graphics[index];
                    Tuple<string, double> result;

                    var line = graphic as LineInfo;
                    if (line != null)
                    {
                        var position = line.Position;
                        // Lines are mirrored about their own bounding-box center, so the shape
                        // flips in place and Position is not moved; e.g. Y=100, Height=40 gives
                        // center 120, and a point at Y=110 becomes 130.
                        result = FlipPolylinePoints(line.NormalInfo.PointCollect, line.NormalInfo.Rotate.Angle, position.X, position.Y, position.Width, position.Height, line.NormalInfo.Rotate.RotatePosition);
                        line.NormalInfo.PointCollect = result.Item1;
                        // The returned angle is 360 minus the old one, except that 0 and 360 are
                        // kept as they are.
                        line.NormalInfo.Rotate.Angle = result.Item2;
                        continue;
                    }

                    var polyLine = graphic as PolyLineInfo;
                    if (polyLine != null)
                    {
                        var position = polyLine.Position;
                        result = FlipPolylinePoints(polyLine.PointCollect, polyLine.NormalInfo.Rotate.Angle, position.X, position.Y, position.Width, position.Height);
                        polyLine.PointCollect = result.Item1;
                        polyLine.NormalInfo.Rotate.Angle = result.Item2;
                        continue;
                    }

                    var rectangle = graphic as RectangleInfo;
                    if (rectangle != null)
                    {
                        // Rectangles and ellipses keep points and position and only reflect the
                        // rotation; with no guard here, unlike MirrorRotate, 0 becomes 360 and 360
                        // becomes 0.
                        rectangle.NormalInfo.Rotate.Angle = 360d - rectangle.NormalInfo.Rotate.Angle;
                        continue;
                    }

                    var polygon = graphic as PolygonInfo;
                    if (polygon != null)
                    {
                        var position = polygon.Position;
                        result = FlipPolylinePoints(polygon.PointCollect, polygon.NormalInfo.Rotate.Angle, position.X, position.Y, position.Width, position.Height);
                        polygon.PointCollect = result.Item1;
                        polygon.NormalInfo.Rotate.Angle = result.Item2;
                        continue;
                    }

                    var ellipse = graphic as EllipseInfo;
                    if (ellipse != null)
                    {
                        ellipse.NormalInfo.Rotate.Angle = 360d - ellipse.NormalInfo.Rotate.Angle;
                        continue;
                    }

                    var arc = graphic as ArcInfo;
                    if (arc != null)
                    {
                        // Arc-like shapes reflect and swap their start/end angles, then reflect
                        // their rotation with 0 and 360 kept.
                        MirrorAngleRange(arc.NormalInfo.Angle);
                        MirrorRotate(arc.NormalInfo.Rotate);
                        continue;
                    }

                    var sector = graphic as SectorInfo;
                    if (sector != null)
                    {
                        MirrorAngleRange(sector.NormalInfo.Angle);
                        MirrorRotate(sector.NormalInfo.Rotate);
                        continue;
                    }

                    var sectorRing = graphic as SectorRingInfo;
                    if (sectorRing != null)
                    {
                        MirrorAngleRange(sectorRing.NormalInfo.Angle);
                        MirrorRotate(sectorRing.NormalInfo.Rotate);
                        continue;
                    }

                    var picture = graphic as StaticPictureInfo;
                    if (picture != null)
                    {
                        // Only pictures loaded from a file change; other pictures, rotation
                        // included, stay as they are at top level.
                        if (picture.NormalInfo.PictureOrigin != PictureOriginType.File)
                        {
                            continue;
                        }
                        // The path now names a new flipped copy and ImageData is reloaded from it,
                        // so the stored bytes match that file; the source file stays on disk.
                        picture.NormalInfo.ImageImportPath = FlipImageFile(picture.NormalInfo.ImageImportPath);
                        picture.NormalInfo.ImageData = File.ReadAllBytes(picture.NormalInfo.ImageImportPath);
                        MirrorRotate(picture.NormalInfo.Rotate);
                        continue;
                    }

                    var group = graphic as GroupGraphicInfo;
                    if (group != null)
                    {
                        var position = group.Position;
                        // The group's own Position is not moved; its center and origin are passed
                        // down so the children are mirrored inside the group's box.
                        var center = new PointPrint(position.X + position.Width / 2d, position.Y + position.Height / 2d);
                        FlipGroupGraphics(group, center, position.X, position.Y);
                    }
                }
            }
            catch (Exception)
            {         // do nothing
            }
        }

        /// <summary>
        /// 上下镜像组合内的图形
        /// </summary>
        private void FlipGroupGraphics(GroupGraphicInfo group, PointPrint center, double groupX, double groupY)
        {
            // Children are copied to an array first, so the loop walks a fixed snapshot of
            // group.Graphicses.
            IGraphic[] children = group.Graphicses.ToArray();
            for (int index = 0; index < children.Length; index++)
            {
                IGraphic child = children[index];
                Tuple<string, double> result;

                var line = child as LineInfo;
                if (line != null)
                {
                    var position = line.Position;
                    // Each child's points are mirrored about the child's own box center, then
                    // MirrorPositionY moves the child's box to its mirrored place within the
                    // group.
                    result = FlipPolygonPoints(line.NormalInfo.PointCollect, line.NormalInfo.Rotate.Angle, position.X, position.Y, position.Width, position.Height, center, line.NormalInfo.Rotate.RotatePosition);
                    line.NormalInfo.PointCollect = result.Item1;
                    MirrorPositionY(line.Position, center, groupY);
                    line.NormalInfo.Rotate.Angle = result.Item2;
                    continue;
                }

                var polyLine = child as PolyLineInfo;
                if (polyLine != null)
                {
                    var position = polyLine.Position;
                    result = FlipPolygonPoints(polyLine.PointCollect, polyLine.NormalInfo.Rotate.Angle, position.X, position.Y, position.Width, position.Height, center);
                    polyLine.PointCollect = result.Item1;
                    MirrorPositionY(polyLine.Position, center, groupY);
                    polyLine.NormalInfo.Rotate.Angle = result.Item2;
                    continue;
                }

                var rectangle = child as RectangleInfo;
                if (rectangle != null)
                {
                    MirrorPositionY(rectangle.Position, center, groupY);
                    rectangle.NormalInfo.Rotate.Angle = 360d - rectangle.NormalInfo.Rotate.Angle;
                    continue;
                }

                var polygon = child as PolygonInfo;
                if (polygon != null)
                {
                    var position = polygon.Position;
                    result = FlipPolygonPoints(polygon.PointCollect, polygon.NormalInfo.Rotate.Angle, position.X, position.Y, position.Width, position.Height, center);
                    polygon.PointCollect = result.Item1;
                    MirrorPositionY(polygon.Position, center, groupY);
                    polygon.NormalInfo.Rotate.Angle = result.Item2;
                    continue;
                }

                var ellipse = child as EllipseInfo;
                if (ellipse != null)
                {
                    ellipse.NormalInfo.Rotate.Angle = 360d - ellipse.NormalInfo.Rotate.Angle;
                    MirrorPositionY(ellipse.Position, center, groupY);
                    continue;
                }

                var arc = child as ArcInfo;
                if (arc != null)
                {
                    MirrorPositionY(arc.Position, center, groupY);
                    MirrorAngleRange(arc.NormalInfo.Angle);
                    MirrorRotate(arc.NormalInfo.Rotate);
                    continue;
                }

                var sector = child as SectorInfo;
                if (sector != null)
                {
                    MirrorPositionY(sector.Position, center, groupY);
                    MirrorAngleRange(sector.NormalInfo.Angle);
                    MirrorRotate(sector.NormalInfo.Rotate);
                    continue;
                }

                var sectorRing = child as SectorRingInfo;
                if (sectorRing != null)
                {
                    MirrorPositionY(sectorRing.Position, center, groupY);
                    MirrorAngleRange(sectorRing.NormalInfo.Angle);
                    MirrorRotate(sectorRing.NormalInfo.Rotate);
                    continue;
                }

                var picture = child as StaticPictureInfo;
                if (picture != null)
                {
                    // Non-file pictures skip the image rewrite and rotation but, unlike at top
                    // level, still get their position mirrored in the group.
                    if (picture.NormalInfo.PictureOrigin == PictureOriginType.File)
                    {
                        picture.NormalInfo.ImageImportPath = FlipImageFile(picture.NormalInfo.ImageImportPath);
                        picture.NormalInfo.ImageData = File.ReadAllBytes(picture.NormalInfo.ImageImportPath);
                        MirrorRotate(picture.NormalInfo.Rotate);
                    }
                    MirrorPositionY(picture.Position, center, groupY);
                    continue;
                }

                var childGroup = child as GroupGraphicInfo;
                if (childGroup != null)
                {
                    var position = childGroup.Position;
                    var childCenter = new PointPrint(position.X + position.Width / 2d, position.Y + position.Height / 2d);
                    // A nested group first mirrors its own children about its own center and
                    // origin, then its box is mirrored within the outer group; this recurses to
                    // any depth.
                    FlipGroupGraphics(childGroup, childCenter, position.X, position.Y);
                    MirrorPositionY(childGroup.Position, center, groupY);
                    continue;
                }

                // Any other child type has only its position mirrored; its content is left
                // untouched.
                MirrorPositionY(child.Position, center, groupY);
            }
        }

        /// <summary>
        /// 以组合中心上下镜像图形的纵坐标
        /// </summary>
        private static void MirrorPositionY(object position, PointPrint center, double groupY)
        {
            // The cast throws InvalidCastException if the object does not implement
            // IEditableGraphicsPosition, and PointUpdate's catch then stops the whole pass.
            var editable = (IEditableGraphicsPosition)position;
            // Since center.Y is groupY plus half the group height, this reduces to group height
            // minus (Y + Height); e.g. group Y=100, Height=200, child Y=20, Height=30 gives
            // 400-20-200-30 = 150, so a child spanning 20–50 ends up spanning 150–180.
            editable.Y = center.Y * 2d - editable.Y - groupY * 2d - editable.Height;
        }

        /// <summary>
        /// 镜像旋转角度（0 与 360 度不变）
        /// </summary>
        private static void MirrorRotate(GraphicsRotate rotate)
        {
            // Example: 90 becomes 270 and 300 becomes 60, while 0 and 360 are returned unchanged.
            if (rotate.Angle == 0d || rotate.Angle == 360d)
            {
                return;
            }
            rotate.Angle = 360d - rotate.Angle;
        }

        /// <summary>
        /// 镜像起止角度
        /// </summary>
        private static void MirrorAngleRange(GraphicsAngle angle)
        {
            // Both ends are reflected and swapped so the sweep still runs from start to end; e.g.
            // start 30, end 120 becomes start 240, end 330, still a 90-degree sweep.
            double startAngle = angle.StartAngle;
            double endAngle = angle.EndAngle;
            angle.StartAngle = ArcFunc(endAngle);
            angle.EndAngle = ArcFunc(startAngle);
        }

        /// <summary>
        /// 上下翻转图片的每一帧并另存为新文件
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns>新文件路径</returns>
        public static string FlipImageFile(object imagePath)
        {
            // The path argument must be a string; any other type throws InvalidCastException at
            // these casts.
            string extension = Path.GetExtension((string)imagePath);
            string directory = Path.GetDirectoryName((string)imagePath);
            // A new GUID file name with the same extension in the same directory, so every flip
            // writes another file and the source is never overwritten.
            string newPath = Path.Combine(directory, Guid.NewGuid().ToString() + extension);
            using (var collection = new MagickImageCollection((string)imagePath))
            {
                // Every frame is flipped, so multi-frame images keep all their frames;
                // Magick.NET's Flip reflects the image top to bottom.
                for (int i = 0; i < collection.Count; i++)
                {
                    var image = (MagickImage)collection[i];
                    image.Flip();
                    collection[i] = image;
                }
                collection.Write(newPath);
            }
            return newPath;
        }

        /// <summary>
        /// 逐像素上下翻转图片并另存为新文件
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns>新文件路径</returns>
        public static string ImportCacheImageSource(object imagePath)
        {
            // The outer Bitmap copies the loaded image into a new Bitmap, and that copy is the one
            // locked and edited below.
            var bitmap = new System.Drawing.Bitmap(new System.Drawing.Bitmap((string)imagePath));
            var rectangle = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rectangle, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
            IntPtr scan0 = bitmapData.Scan0;
            int length = 0;
            // A byte length is set only for Format32bppArgb, at 4 bytes per pixel; the offsets
            // below also assume 4 bytes per pixel and rows exactly Width*4 bytes long.
            if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb)
            {
                length = bitmap.Width * bitmap.Height * 4;
            }
            byte[] pixels = new byte[length];
            Marshal.Copy(scan0, pixels, 0, length);
            for (int x = 0; x < bitmap.Width; x++)
            {
                // Rows y and Height-1-y are swapped column by column; Height/2 rounds down, so for
                // Height 5 rows 0↔4 and 1↔3 swap and row 2 stays.
                for (int y = 0; y < bitmap.Height / 2; y++)
                {
                    int top = y * bitmap.Width * 4 + x * 4;
                    int bottom = (bitmap.Height - 1 - y) * bitmap.Width * 4 + x * 4;
                    for (int channel = 0; channel < 4; channel++)
                    {
                        byte temp = pixels[top + channel];
                        pixels[top + channel] = pixels[bottom + channel];
                        pixels[bottom + channel] = temp;
                    }
                }
            }
            Marshal.Copy(pixels, 0, scan0, length);
            bitmap.UnlockBits(bitmapData);
            // The flipped pixels become a WPF BitmapSource through a GDI HBITMAP so a WPF encoder
            // can write them.
            BitmapSource source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            string directory = Path.GetDirectoryName((string)imagePath);
            string extension = Path.GetExtension((string)imagePath);
            string newPath = Path.Combine(directory, Guid.NewGuid().ToString() + extension);
            // The source is first copied to the new path; if encoding below throws, the error is
            // swallowed and the returned file is that unflipped copy.
            File.Copy((string)imagePath, newPath, true);
            try
            {
                BitmapEncoder bitmapEncoder = GetEncoder(newPath);
                bitmapEncoder.Frames.Add(BitmapFrame.Create(source));
                // FileMode.Create truncates the copied file before the encoded frame is written
                // over it.
                using (var fileStream = new FileStream(newPath, FileMode.Create, FileAccess.ReadWrite))
                {
                    bitmapEncoder.Save(fileStream);
                }
            }
            catch (Exception)
            {
                // do nothing
            }
            return newPath;
        }

        /// <summary>
        /// 获取已知格式编码器
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        private static BitmapEncoder GetEncoder(object imagePath)
        {
            // Only a .png extension, in any letter case, gets a PNG encoder; every other
            // extension, .bmp or .gif included, is written as JPEG data.
            if (Path.GetExtension((string)imagePath).ToLower().Equals(".png"))
            {
                return new PngBitmapEncoder();
            }
            return new JpegBitmapEncoder();
        }

        /// <summary>
        /// 求上下镜像后的坐标点
        /// </summary>
        /// <returns>新的点集与旋转角度</returns>
        public static Tuple<string, double> FlipPolylinePoints(object pointCollect, double rotate, double x, double y, double width, double height, RotatePositionType rotatePositionType = default(RotatePositionType))
        {
            double v1 = 0, v2 = 0;
            var c0 = new PointPrint(0, 0);
            string str = "";
            var cg = new PointPrint[0];
            // The mirror center is the middle of the box given by x, y, width and height.
            v1 = x + width / 2;
            v2 = y + height / 2;
            c0 = new PointPrint(v1, v2);
            // Points are read as space-separated "x,y" pairs; trailing spaces are trimmed first,
            // so the trailing space this method writes does not yield an empty last token.
            var segments = ((string)pointCollect).TrimEnd(' ').Split(' ');
            cg = new PointPrint[segments.Count()];
            for (int i = 0; i < segments.Count(); i++)
            {
                var pool = segments[i].Split(',');
                // Tokens without both coordinates are skipped, leaving that array slot unset.
                if (pool.Length < 2)
                {
                    continue;
                }
                var curPol = new PointPrint(Convert.ToDouble(pool[0]), Convert.ToDouble(pool[1]));
                cg[i] = curPol;
            }
            MirrorPointsVertically(ref cg, c0);
            foreach (var el in cg)
            {
                // Output keeps the "x,y " form with a space after each pair, including the last
                // one.
                str += $"{el.X},{el.Y} ";
            }

            // Same rule as MirrorRotate: 0 and 360 are kept, any other angle a becomes 360 - a.
            if (rotate != 0 && rotate != 360)
            {
                rotate = 360 - rotate;
            }

            return Tuple.Create(str, rotate);
        }

        /// <summary>
        /// 求组合内上下镜像后的坐标点
        /// </summary>
        /// <returns>新的点集与旋转角度</returns>
        public static Tuple<string, double> FlipPolygonPoints(object pointCollect, double rotate, double x, double y, double width, double height, PointPrint coordinate1, RotatePositionType rotatePositionType = default(RotatePositionType))
        {
            double v1 = 0, v2 = 0;
            var c0 = new PointPrint(0, 0);
            string str = "";
            var cg = new PointPrint[0];
            // The parsing, mirroring and angle rule are the same as in FlipPolylinePoints; the
            // mirror center again comes only from x, y, width and height.
            v1 = x + width / 2;
            v2 = y + height / 2;
            c0 = new PointPrint(v1, v2);
            var segments = ((string)pointCollect).TrimEnd(' ').Split(' ');
            cg = new PointPrint[segments.Count()];

            for (int i = 0; i < segments.Count(); i++)
            {
                var pool = segments[i].Split(',');
                if (pool.Length < 2)
                {
                    continue;
                }
                var curPol = new PointPrint(Convert.ToDouble(pool[0]), Convert.ToDouble(pool[1]));
                cg[i] = curPol;
            }
            MirrorPointsVertically(ref cg, c0);

            foreach (var el in cg)
            {
                str += $"{el.X},{el.Y} ";
            }

            if (rotate != 0 && rotate != 360)
            {
                rotate = 360 - rotate;
            }

            return Tuple.Create(str, rotate);
        }

        /// <summary>
        /// 求所及的弧度
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private static double ArcFunc(double m)
        {
            // Reflects an angle across the 0-degree line; e.g. 30 gives 330, 0 gives 360 and 360
            // gives 0.
            return 360.0 - m;
        }

        /// <summary>
        /// 以中心点上下镜像点集
        /// </summary>
        /// <param name="pStr"></param>
        /// <param name="c0"></param>
        public static void MirrorPointsVertically(ref PointPrint[] pStr, PointPrint c0)
        {
            for (int i = 0; i < pStr.Length; ++i)
            {
                PointPrint vcurPoint = pStr[i];
                // Both branches compute 2*c0.Y - Y; e.g. with c0.Y=50 a point at 20 moves to 80
                // and one at 80 moves to 20.
                if (vcurPoint.Y < c0.Y)
                {
                    var offset = c0.Y - vcurPoint.Y;
                    vcurPoint.Y = c0.Y + offset;
                    pStr[i] = vcurPoint;
                    continue;
                }

                // Points exactly on the center line are left as they are; X is never changed.
                if (!(vcurPoint.Y > c0.Y))
                {
                    continue;
                }

                var yOffset = vcurPoint.Y - c0.Y;
                vcurPoint.Y = c0.Y - yOffset;
                pStr[i] = vcurPoint;
            }
        }

        /// <summary>
        /// 创建相关命令
        /// </summary>
        public override void Execute4()
        {
            // Without a context nothing runs, and PointUpdate is never reached.
            if (Context() == null)
            {
                return;
            }
            // PointUpdate is passed as a delegate to RunInGroup instead of being called directly.
            RunInGroup(new Action(PointUpdate));
        }
    }
}
