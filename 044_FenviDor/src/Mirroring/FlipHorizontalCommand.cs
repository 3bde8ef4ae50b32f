/*
 * Mirrors the design's graphics left to right, changing them in place. Execute4 needs a context
 * and runs VerticalFlip through RunInGroup. VerticalFlip walks the sorted graphics and, by type,
 * mirrors point strings about each shape's own center, reflects rotation and arc angles, swaps
 * file-based pictures for a mirrored copy on disk, and hands groups to FlipGroupGraphics.
 * FlipGroupGraphics does the same for children, also moves each child's X within the group, and
 * recurses into nested groups. Point strings pass through BuildPointData or BuildRotatedPointData
 * to FlipPointData and SortPointsByX, while arc angles pass through RotateAngle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using ICSharpCode.WpfDesign;
using ImageMagick;
using App.Placement;
using Designer.Core;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using PictureOriginType = FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType;

namespace Mirroring
{
    /// <summary>
    /// A design operation whose work happens in Execute4. The graphics it changes come from
    /// NudgeOperation.GetSortedGraphics, not from the selection or subject given to a constructor.
    /// </summary>
    internal class FlipHorizontalCommand : DesignOperationBase
    {
        /// <summary>
        /// Passes the chosen design items to the base operation unchanged.
        /// </summary>
        public FlipHorizontalCommand(ICollection<DesignItem> selection)
            : base(selection)
        {
        }

        /// <summary>
        /// Passes a single design item to the base operation unchanged.
        /// </summary>
        public FlipHorizontalCommand(DesignItem subject)
            : base(subject)
        {
        }

        /// <summary>
        /// Static entry point that builds the command over every item returned by
        /// NudgeOperation.GetAllItems and runs it at once.
        /// </summary>
        public static void RunFlipCommand()
        {
            new FlipHorizontalCommand(NudgeOperation.GetAllItems()).Execute4();
        }

        /// <summary>
        /// Despite its name, this method performs the left-to-right mirror. Top-level graphics keep
        /// their Position; only their points, angles or image change, so each shape is mirrored
        /// about its own center.
        /// </summary>
        private void VerticalFlip()
        {
            // Any exception is swallowed and the loop stops there. Graphics handled before the
            // failure stay mirrored, and those after it are left as they were.
            try
            {
                // The graphics are visited in the order GetSortedGraphics returns them. Each one
                // is handled by exactly one branch, checked in the order written.
                IGraphic[] graphics = NudgeOperation.GetSortedGraphics();
                for (int countGraphic = 0; countGraphic < graphics.Length; countGraphic++)
                {
                    IGraphic graphic = graphics[countGraphic];

                    // A type not matched by any branch is left untouched at top level. Inside
                    // groups, such a graphic still has its X moved.
                    if (graphic is LineInfo)
                    {
                        var line = (LineInfo)graphic;
                        // The point string is mirrored about the line's own center (X + Width/2, Y
                        // + Height/2). For example, with X=0 and Width=40, x=10 becomes 30.
                        var result = BuildPointData(line.NormalInfo.PointCollect, line.NormalInfo.Rotate.Angle,
                            line.Position.X, line.Position.Y, line.Position.Width, line.Position.Height,
                            line.NormalInfo.Rotate.RotatePosition);
                        // Both the mirrored points and the reflected angle are written back from
                        // the tuple. Item1 is the point string and Item2 is the angle.
                        line.NormalInfo.PointCollect = result.Item1;
                        line.NormalInfo.Rotate.Angle = result.Item2;
                    }
                    else if (graphic is PolyLineInfo)
                    {
                        var polyLine = (PolyLineInfo)graphic;
                        var result = BuildPointData(polyLine.PointCollect, polyLine.NormalInfo.Rotate.Angle,
                            polyLine.Position.X, polyLine.Position.Y, polyLine.Position.Width, polyLine.Position.Height);
                        polyLine.PointCollect = result.Item1;
                        polyLine.NormalInfo.Rotate.Angle = result.Item2;
                    }
                    else if (graphic is RectangleInfo)
                    {
                        var rectangle = (RectangleInfo)graphic;
                        // A rectangle is symmetric, so only its rotation needs reflecting: 30°
                        // becomes 330°. Angles of 0 or 360 stay as they are, so they are not
                        // turned into 360 or 0.
                        if (rectangle.NormalInfo.Rotate.Angle != 0 && rectangle.NormalInfo.Rotate.Angle != 360)
                        {
                            rectangle.NormalInfo.Rotate.Angle = 360 - rectangle.NormalInfo.Rotate.Angle;
                        }
                    }
                    else if (graphic is PolygonInfo)
                    {
                        var polygon = (PolygonInfo)graphic;
                        var result = BuildPointData(polygon.PointCollect, polygon.NormalInfo.Rotate.Angle,
                            polygon.Position.X, polygon.Position.Y, polygon.Position.Width, polygon.Position.Height);
                        polygon.PointCollect = result.Item1;
                        polygon.NormalInfo.Rotate.Angle = result.Item2;
                    }
                    else if (graphic is EllipseInfo)
                    {
                        var ellipse = (EllipseInfo)graphic;
                        if (ellipse.NormalInfo.Rotate.Angle != 0 && ellipse.NormalInfo.Rotate.Angle != 360)
                        {
                            ellipse.NormalInfo.Rotate.Angle = 360 - ellipse.NormalInfo.Rotate.Angle;
                        }
                    }
                    else if (graphic is ArcInfo)
                    {
                        var arc = (ArcInfo)graphic;
                        // Both angles are read before either is written. The swap below would
                        // otherwise use an angle that has already been overwritten.
                        var startAngle = arc.NormalInfo.Angle.StartAngle;
                        var endAngle = arc.NormalInfo.Angle.EndAngle;
                        // Mirroring reverses the sweep direction, so the old end becomes the new
                        // start. For example, an arc from 0° to 90° becomes one from 90°
                        // (RotateAngle(90)) to 180° (RotateAngle(0)).
                        arc.NormalInfo.Angle.StartAngle = RotateAngle(endAngle);
                        arc.NormalInfo.Angle.EndAngle = RotateAngle(startAngle);
                        if (arc.NormalInfo.Rotate.Angle != 0 && arc.NormalInfo.Rotate.Angle != 360)
                        {
                            arc.NormalInfo.Rotate.Angle = 360 - arc.NormalInfo.Rotate.Angle;
                        }
                    }
                    else if (graphic is SectorInfo)
                    {
                        var sector = (SectorInfo)graphic;
                        var startAngle = sector.NormalInfo.Angle.StartAngle;
                        var endAngle = sector.NormalInfo.Angle.EndAngle;
                        sector.NormalInfo.Angle.StartAngle = RotateAngle(endAngle);
                        sector.NormalInfo.Angle.EndAngle = RotateAngle(startAngle);
                        if (sector.NormalInfo.Rotate.Angle != 0 && sector.NormalInfo.Rotate.Angle != 360)
                        {
                            sector.NormalInfo.Rotate.Angle = 360 - sector.NormalInfo.Rotate.Angle;
                        }
                    }
                    else if (graphic is SectorRingInfo)
                    {
                        var sectorRing = (SectorRingInfo)graphic;
                        var startAngle = sectorRing.NormalInfo.Angle.StartAngle;
                        var endAngle = sectorRing.NormalInfo.Angle.EndAngle;
                        sectorRing.NormalInfo.Angle.StartAngle = RotateAngle(endAngle);
                        sectorRing.NormalInfo.Angle.EndAngle = RotateAngle(startAngle);
                        if (sectorRing.NormalInfo.Rotate.Angle != 0 && sectorRing.NormalInfo.Rotate.Angle != 360)
                        {
                            sectorRing.NormalInfo.Rotate.Angle = 360 - sectorRing.NormalInfo.Rotate.Angle;
                        }
                    }
                    else if (graphic is StaticPictureInfo)
                    {
                        var staticPicture = (StaticPictureInfo)graphic;
                        // Only pictures whose origin is a file are mirrored. For any other origin,
                        // both the image and the rotation stay unchanged.
                        if (staticPicture.NormalInfo.PictureOrigin == PictureOriginType.File)
                        {
                            // ExportImageFile writes a mirrored copy under a new file name. The
                            // original file on disk is not changed; the graphic is simply pointed
                            // at the copy.
                            string filePath = ExportImageFile(staticPicture.NormalInfo.ImageImportPath);
                            staticPicture.NormalInfo.ImageImportPath = filePath;
                            // The embedded image bytes are reloaded from the new file, so
                            // ImageData matches ImageImportPath.
                            staticPicture.NormalInfo.ImageData = File.ReadAllBytes(staticPicture.NormalInfo.ImageImportPath);
                            // The rotation is reflected only inside the file branch, so pictures
                            // of any other origin keep their angle.
                            if (staticPicture.NormalInfo.Rotate.Angle != 0 && staticPicture.NormalInfo.Rotate.Angle != 360)
                            {
                                staticPicture.NormalInfo.Rotate.Angle = 360 - staticPicture.NormalInfo.Rotate.Angle;
                            }
                        }
                    }
                    else if (graphic is GroupGraphicInfo)
                    {
                        var group = (GroupGraphicInfo)graphic;
                        // The group's center is taken in the same coordinates as its Position. It
                        // is passed on together with the group's X and Y, so the children can be
                        // placed relative to the group.
                        var centerX = group.Position.X + group.Position.Width / 2;
                        var centerY = group.Position.Y + group.Position.Height / 2;
                        PointPrint center = new PointPrint(centerX, centerY); //组合图形的中心点
                        // The group's own Position is not changed here. Only its children are
                        // mirrored within its bounds.
                        FlipGroupGraphics(group, center, group.Position.X, group.Position.Y);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 组合图形内的图形水平翻转
        /// </summary>
        /// <param name="group">组合图形</param>
        /// <param name="center">翻转的中心点</param>
        /// <param name="groupX">组合图形的X坐标</param>
        /// <param name="groupY">组合图形的Y坐标</param>
        private void FlipGroupGraphics(GroupGraphicInfo group, PointPrint center, double groupX, double groupY)
        {
            // The loop works on a snapshot array of the children. Changes are made to the child
            // objects themselves, not to the collection.
            var graphics = group.Graphicses.ToArray();
            for (int countGraphic = 0; countGraphic < graphics.Length; countGraphic++)
            {
                IGraphic graphic = graphics[countGraphic];

                if (graphic is LineInfo)
                {
                    var line = (LineInfo)graphic;
                    // Points are mirrored about the group center passed in, not about the line's
                    // own center. The line's X is then moved separately below.
                    var result = BuildRotatedPointData(line.NormalInfo.PointCollect, line.NormalInfo.Rotate.Angle,
                        line.Position.X, line.Position.Y, line.Position.Width, line.Position.Height, center,
                        line.NormalInfo.Rotate.RotatePosition);
                    line.NormalInfo.PointCollect = result.Item1;
                    // Since center.X = groupX + groupWidth/2, this reduces to X' = groupWidth − X
                    // − Width, a mirror inside the group's width. For example, with a group width
                    // of 100, a child at X=10 and Width=20 moves to X=70.
                    line.Position.X = center.X * 2 - line.Position.X - groupX * 2 - line.Position.Width;
                    line.NormalInfo.Rotate.Angle = result.Item2;
                }
                else if (graphic is PolyLineInfo)
                {
                    var polyLine = (PolyLineInfo)graphic;
                    var result = BuildRotatedPointData(polyLine.PointCollect, polyLine.NormalInfo.Rotate.Angle,
                        polyLine.Position.X, polyLine.Position.Y, polyLine.Position.Width, polyLine.Position.Height, center);
                    polyLine.PointCollect = result.Item1;
                    polyLine.Position.X = center.X * 2 - polyLine.Position.X - groupX * 2 - polyLine.Position.Width;
                    polyLine.NormalInfo.Rotate.Angle = result.Item2;
                }
                else if (graphic is RectangleInfo)
                {
                    var rectangle = (RectangleInfo)graphic;
                    if (rectangle.NormalInfo.Rotate.Angle != 0 && rectangle.NormalInfo.Rotate.Angle != 360)
                    {
                        rectangle.NormalInfo.Rotate.Angle = 360 - rectangle.NormalInfo.Rotate.Angle;
                    }
                    // Rectangles, ellipses, arcs, sectors and pictures keep their shape data. They
                    // only have their angle reflected and their X moved with the same formula as
                    // the line.
                    rectangle.Position.X = center.X * 2 - rectangle.Position.X - groupX * 2 - rectangle.Position.Width;
                }
                else if (graphic is PolygonInfo)
                {
                    var polygon = (PolygonInfo)graphic;
                    var result = BuildRotatedPointData(polygon.PointCollect, polygon.NormalInfo.Rotate.Angle,
                        polygon.Position.X, polygon.Position.Y, polygon.Position.Width, polygon.Position.Height, center);
                    polygon.PointCollect = result.Item1;
                    polygon.Position.X = center.X * 2 - polygon.Position.X - groupX * 2 - polygon.Position.Width;
                    polygon.NormalInfo.Rotate.Angle = result.Item2;
                }
                else if (graphic is EllipseInfo)
                {
                    var ellipse = (EllipseInfo)graphic;
                    if (ellipse.NormalInfo.Rotate.Angle != 0 && ellipse.NormalInfo.Rotate.Angle != 360)
                    {
                        ellipse.NormalInfo.Rotate.Angle = 360 - ellipse.NormalInfo.Rotate.Angle;
                    }
                    ellipse.Position.X = center.X * 2 - ellipse.Position.X - groupX * 2 - ellipse.Position.Width;
                }
                else if (graphic is ArcInfo)
                {
                    var arc = (ArcInfo)graphic;
                    var startAngle = arc.NormalInfo.Angle.StartAngle;
                    var endAngle = arc.NormalInfo.Angle.EndAngle;
                    arc.NormalInfo.Angle.StartAngle = RotateAngle(endAngle);
                    arc.NormalInfo.Angle.EndAngle = RotateAngle(startAngle);
                    if (arc.NormalInfo.Rotate.Angle != 0 && arc.NormalInfo.Rotate.Angle != 360)
                    {
                        arc.NormalInfo.Rotate.Angle = 360 - arc.NormalInfo.Rotate.Angle;
                    }
                    arc.Position.X = center.X * 2 - arc.Position.X - groupX * 2 - arc.Position.Width;
                }
                else if (graphic is SectorInfo)
                {
                    var sector = (SectorInfo)graphic;
                    var startAngle = sector.NormalInfo.Angle.StartAngle;
                    var endAngle = sector.NormalInfo.Angle.EndAngle;
                    sector.NormalInfo.Angle.StartAngle = RotateAngle(endAngle);
                    sector.NormalInfo.Angle.EndAngle = RotateAngle(startAngle);
                    if (sector.NormalInfo.Rotate.Angle != 0 && sector.NormalInfo.Rotate.Angle != 360)
                    {
                        sector.NormalInfo.Rotate.Angle = 360 - sector.NormalInfo.Rotate.Angle;
                    }
                    sector.Position.X = center.X * 2 - sector.Position.X - groupX * 2 - sector.Position.Width;
                }
                else if (graphic is SectorRingInfo)
                {
                    var sectorRing = (SectorRingInfo)graphic;
                    var startAngle = sectorRing.NormalInfo.Angle.StartAngle;
                    var endAngle = sectorRing.NormalInfo.Angle.EndAngle;
                    sectorRing.NormalInfo.Angle.StartAngle = RotateAngle(endAngle);
                    sectorRing.NormalInfo.Angle.EndAngle = RotateAngle(startAngle);
                    if (sectorRing.NormalInfo.Rotate.Angle != 0 && sectorRing.NormalInfo.Rotate.Angle != 360)
                    {
                        sectorRing.NormalInfo.Rotate.Angle = 360 - sectorRing.NormalInfo.Rotate.Angle;
                    }
                    sectorRing.Position.X = center.X * 2 - sectorRing.Position.X - groupX * 2 - sectorRing.Position.Width;
                }
                else if (graphic is StaticPictureInfo)
                {
                    var staticPicture = (StaticPictureInfo)graphic;
                    if (staticPicture.NormalInfo.PictureOrigin == PictureOriginType.File)
                    {
                        string filePath = ExportImageFile(staticPicture.NormalInfo.ImageImportPath);
                        staticPicture.NormalInfo.ImageImportPath = filePath;
                        staticPicture.NormalInfo.ImageData = File.ReadAllBytes(staticPicture.NormalInfo.ImageImportPath);
                        if (staticPicture.NormalInfo.Rotate.Angle != 0 && staticPicture.NormalInfo.Rotate.Angle != 360)
                        {
                            staticPicture.NormalInfo.Rotate.Angle = 360 - staticPicture.NormalInfo.Rotate.Angle;
                        }
                    }
                    // The picture's X is moved even when it does not come from a file. In that
                    // case the image and the angle are left as they were.
                    staticPicture.Position.X = center.X * 2 - staticPicture.Position.X - groupX * 2 - staticPicture.Position.Width;
                }
                else if (graphic is GroupGraphicInfo)
                {
                    var subGroup = (GroupGraphicInfo)graphic;
                    // The nested group's center is worked out from its own Position before that
                    // Position is moved. This means the recursion uses the same coordinates as the
                    // sub-group's children.
                    var centerX = subGroup.Position.X + subGroup.Position.Width / 2;
                    var centerY = subGroup.Position.Y + subGroup.Position.Height / 2;
                    PointPrint subCenter = new PointPrint(centerX, centerY);
                    // The recursion mirrors the sub-group's children inside its own width.
                    // center.X*2 − groupX*2 equals the sub-group's width, so only that width
                    // affects where they land.
                    FlipGroupGraphics(subGroup, subCenter, subGroup.Position.X, subGroup.Position.Y);
                    // After its contents are flipped, the sub-group itself is moved within the
                    // parent group, using the same formula as every other child.
                    subGroup.Position.X = center.X * 2 - subGroup.Position.X - groupX * 2 - subGroup.Position.Width;
                }
                else
                {
                    // Any other graphic type gets no shape change. Only its X is moved within the
                    // group.
                    graphic.Position.X = center.X * 2 - graphic.Position.X - groupX * 2 - graphic.Position.Width;
                }
            }
        }

        /// <summary>
        /// 重绘图片工作,将图片水平翻转
        /// </summary>
        /// <returns></returns>
        public static string ExportImageFile(object path)
        {
            // The path arrives as an object and is cast to string. Any other type throws here,
            // before any file work starts.
            var filePath = (string) path;
            var fileDirect = Path.GetDirectoryName(filePath);
            // The new name is a fresh GUID plus the original extension. The copy therefore lands
            // next to the source and never overwrites it, and ImageMagick picks the output format
            // from that extension.
            var filePathNewName = Guid.NewGuid().ToString() + Path.GetExtension(filePath);
            var filePathNew = Path.Combine(fileDirect, filePathNewName);

            // All frames are loaded, so a multi-frame image such as an animated GIF has every
            // frame mirrored, not just the first one.
            using (MagickImageCollection image = new MagickImageCollection((string)path))
            {
                for (int i = 0; i < image.Count; i++)
                {
                    MagickImage frame = (MagickImage)image[i];
                    // In ImageMagick, Flop mirrors left to right; Flip would mirror top to bottom.
                    // Each frame is changed in place and then stored back into its slot.
                    frame.Flop();
                    image[i] = frame;
                }

                // The collection is written once, after every frame is flopped. It is disposed
                // when the using block ends.
                image.Write(filePathNew);
            }

            return filePathNew;
        }

        /// <summary>
        /// 点坐标以中心点水平镜像
        /// </summary>
        /// <param name="points">需要转换的点坐标集合</param>
        /// <param name="point">镜像的中心点</param>
        public static void SortPointsByX(ref PointPrint[] points, PointPrint point)
        {
            // These hold the distance of the current point from the center on either side. They
            // are overwritten for each point and carry nothing from one point to the next.
            double left = 0;//点x坐标与中心点的距离宽度
            double right = 0;
            for (int count = 0; count < points.Length; count++)
            {
                var startPointPrint = points[count];
                // Each point's X becomes 2·center.X − X. For example, with center 50, X=30 becomes
                // 70 and X=80 becomes 20. A point exactly on the center matches neither branch and
                // keeps its X.
                if (startPointPrint.X < point.X) // 小于
                {
                    left = point.X - startPointPrint.X;
                    startPointPrint.X = point.X + left;
                }
                else if (startPointPrint.X > point.X) //大于
                {
                    right = startPointPrint.X - point.X;
                    startPointPrint.X = point.X - right;
                }
                // Y is never touched, and the points keep their order in the array. The mirrored
                // value is written back into the same slot.
                points[count] = startPointPrint;
            }
        }

        /// <summary>
        /// 以图形中心点水平翻转点坐标集合
        /// </summary>
        /// <param name="pointCollect">点坐标集合字符串</param>
        /// <param name="angle">旋转角度</param>
        /// <param name="x">图形X坐标</param>
        /// <param name="y">图形Y坐标</param>
        /// <param name="width">图形宽度</param>
        /// <param name="height">图形高度</param>
        /// <param name="rotatePosition">旋转位置</param>
        /// <returns>翻转后的点坐标集合与旋转角度</returns>
        public static Tuple<string, double> BuildPointData(object pointCollect, double angle, double x, double y, double width, double height, RotatePositionType rotatePosition = default(RotatePositionType))
        {
            // The center of the shape's bounding box is the mirror axis. The rotatePosition
            // argument plays no part in the result.
            PointPrint point = new PointPrint(x + width / 2, y + height / 2); //当前图形的中心点
            return FlipPointData(pointCollect, angle, point);
        }

        /// <summary>
        /// 以指定的中心点水平翻转点坐标集合
        /// </summary>
        /// <param name="pointCollect">点坐标集合字符串</param>
        /// <param name="angle">旋转角度</param>
        /// <param name="x">图形X坐标</param>
        /// <param name="y">图形Y坐标</param>
        /// <param name="width">图形宽度</param>
        /// <param name="height">图形高度</param>
        /// <param name="center">翻转的中心点</param>
        /// <param name="rotatePosition">旋转位置</param>
        /// <returns>翻转后的点坐标集合与旋转角度</returns>
        public static Tuple<string, double> BuildRotatedPointData(object pointCollect, double angle, double x, double y, double width, double height, PointPrint center, RotatePositionType rotatePosition = default(RotatePositionType))
        {
            // Only pointCollect, angle and center affect the result. The x, y, width, height and
            // rotatePosition arguments are passed in but do not change the output.
            return FlipPointData(pointCollect, angle, center);
        }

        private static Tuple<string, double> FlipPointData(object pointCollect, double angle, PointPrint point)
        {
            // The input must be a string of "x,y" pairs separated by single spaces. Trailing
            // spaces are trimmed first so the last entry is not an empty token.
            var scalePoints = ((string)pointCollect).TrimEnd(' ').Split(' ');

            var points = new PointPrint[scalePoints.Count()];
            for (int i = 0; i < scalePoints.Count(); i++)
            {
                // Each token is split on a comma. Parts after the first two are ignored.
                var scalePoint = scalePoints[i].Split(',');
                if (scalePoint.Length >= 2)
                {
                    PointPrint pointPrint = new PointPrint(Convert.ToDouble(scalePoint[0]),
                        Convert.ToDouble(scalePoint[1]));
                    points[i] = pointPrint;
                }
            }
            // Mirrors every parsed X about point.X, in place.
            SortPointsByX(ref points, point);

            string p = "";
            foreach (PointPrint pointPrint in points)
            {
                // Each pair is written as "x,y " with a trailing space, matching the input form.
                // For example, "10,0 30,20" about center 20 becomes "30,0 10,20 ".
                p += string.Format("{0},{1} ", pointPrint.X, pointPrint.Y);
            }

            // The rotation is reflected as 360 − angle, so 45 becomes 315. Angles of 0 and 360 are
            // kept as they are.
            if (angle != 0 && angle != 360)
            {
                angle = 360 - angle;
            }

            return Tuple.Create(p, angle);
        }

        /// <summary>
        /// 逐像素重绘图片,将图片水平翻转
        /// </summary>
        /// <returns></returns>
        public static string FlipImageFile(object path)
        {
            // Wrapping one Bitmap in another produces a 32bpp ARGB copy in memory, which is why
            // only the 32-bit branch below swaps pixels.
            Bitmap bmp = new Bitmap(new Bitmap((string)path));
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);
            // The pixel buffer is locked for read and write. ptr (Scan0) is valid only until
            // UnlockBits is called.
            BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadWrite, bmp.PixelFormat);
            IntPtr ptr = bmpData.Scan0;
            // The buffer size covers every row including its stride padding. For formats other
            // than the three listed, bytes stays 0 and nothing is copied or swapped.
            int bytes = 0;
            if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed
                || bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb
                || bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb)
            {
                // Stride can be larger than Width × bytes-per-pixel because of row padding. The
                // index math below therefore steps rows by Stride and not by Width.
                bytes = bmpData.Stride * bmp.Height;
            }
            byte[] rgbvalues = new byte[bytes];
            Marshal.Copy(ptr, rgbvalues, 0, bytes);

            // Only 32-bit ARGB pixels are swapped; Bitmap(Image) always gives that format. For 8-
            // and 24-bit images the bytes are copied out and back unchanged. With an odd width,
            // the middle column stays where it is.
            int half = bmp.Width / 2;
            if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    for (int x = 0; x < half; x++)
                    {
                        int leftIndex = y * bmpData.Stride + x * 4;
                        int rightIndex = y * bmpData.Stride + (bmp.Width - 1 - x) * 4;
                        for (int channel = 0; channel < 4; channel++)
                        {
                            byte temp = rgbvalues[leftIndex + channel];
                            rgbvalues[leftIndex + channel] = rgbvalues[rightIndex + channel];
                            rgbvalues[rightIndex + channel] = temp;
                        }
                    }
                }
            }

            // The swapped bytes must be copied back before UnlockBits is called, because ptr is no
            // longer valid after the unlock.
            Marshal.Copy(rgbvalues, 0, ptr, bytes);
            bmp.UnlockBits(bmpData);

            //Convert Bitmap to BitmapSource.
            BitmapSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bmp.GetHbitmap(), IntPtr.Zero,
                System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            // The output path follows the same GUID-plus-extension rule as ExportImageFile, so the
            // source file is never overwritten.
            var fileDirect = Path.GetDirectoryName((string) path);
            var filePathNewName = Guid.NewGuid().ToString() + Path.GetExtension((string) path);
            var filePathNew = Path.Combine(fileDirect, filePathNewName);
            // The original is copied first, so a file exists at the new path even if encoding
            // below fails.
            File.Copy((string) path, filePathNew, true);

            // An encoding or write failure is swallowed. The caller still gets filePathNew, which
            // then holds the unmirrored copy made above.
            try
            {
                //Create encoder to write into filestream.
                var encoder = GetBitmapEncoder(filePathNew);
                // A single frame is written, so only one frame of the source image is kept.
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                // FileMode.Create truncates the copied file before the encoded image is written
                // over it.
                using (FileStream stream = new FileStream(filePathNew, FileMode.Create, FileAccess.ReadWrite))
                {
                    encoder.Save(stream);
                }
            }
            catch (Exception)
            {
            }

            return filePathNew;
        }

        /// <summary>
        /// Gets the bitmap encoder.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>BitmapEncoder.</returns>
        private static BitmapEncoder GetBitmapEncoder(object path)
        {
            //Get the extension of the file.
            if (Path.GetExtension((string) path).ToLower().Equals(".png")) //If extension is .png, use PngBitmapEncoder.
            {
                // Only a ".png" extension, in any letter case, selects PNG.
                return new PngBitmapEncoder();
            }

            // Every other extension is encoded as JPEG, whatever format the source file actually
            // used.
            return new JpegBitmapEncoder(); //else use JpegBitmapEncoder.
        }

        /// <summary>
        /// 水平反转 角度转换
        /// </summary>
        /// <param name="angle">旋转角度</param>
        /// <returns></returns>
        private static double RotateAngle(double angle)
        {
            // Reflects an arc angle across the vertical axis, mapping θ to (180 − θ) mod 360.
            double result = 0;
            // Up to 180° the result is 180 − θ, so 30 becomes 150, 0 becomes 180 and 180 becomes
            // 0.
            if (angle <= 180)
            {
                result = 180 - angle;
            }
            else
            {
                // Above 180° the result is 540 − θ, which keeps it within 180–360. For example,
                // 200 becomes 340, 270 stays 270 and 360 becomes 180.
                result = 360 - (angle - 180);
            }

            return result;
        }

        /// <summary>
        /// Supplies the resource key that names this operation, taken from the main menu's
        /// left-and-right entry.
        /// </summary>
        protected override string GetTitleKey()
        {
            return "${res:XML.MainMenu.Edit.LeftAndRight}";
        }

        /// <summary>
        /// Entry point run on the command instance, from RunFlipCommand or from a caller of the
        /// base operation.
        /// </summary>
        public override void Execute4()
        {
            // Without a design context there is nothing to work on, so the method returns without
            // changing any graphic.
            if (this.Context() == null) return;
            // VerticalFlip runs through the base class's RunInGroup instead of being called
            // directly, so its whole pass is handled as one grouped operation.
            RunInGroup(new Action(VerticalFlip));
        }
    }
}
