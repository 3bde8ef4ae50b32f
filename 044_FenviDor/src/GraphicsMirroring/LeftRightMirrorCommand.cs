/*
 * Mirrors the selected graphics from left to right in place. Execute wraps the selected design
 * items in a command and runs it. Run returns early when there is no design panel and otherwise
 * hands LeftAndRight to OperatorCommand. LeftAndRight walks the graphics from
 * ClipboardCommandBase.GetCopyGraphics and edits each one by type. Point-string shapes have their
 * x values reflected, arcs, sectors and sector rings have start and end angles swapped and
 * reflected, GIF pictures are flopped into a new file, and groups recurse through
 * GroupPropertyOperate, which also reflects each child's X inside the group. Most branches also
 * replace a rotation angle a with 360 - a.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ImageMagick;
using FenviDor.GraphicsDesign;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using AlignmentContext;
using DesignOperations;

namespace GraphicsMirroring
{
    /// <summary>
    ///  左右镜像菜单
    /// </summary>
    internal class LeftRightMirrorCommand : DesignItemOperation
    {
        /// <summary>
        /// Both constructors pass the items straight to DesignItemOperation; Execute uses the
        /// collection form.
        /// </summary>
        public LeftRightMirrorCommand(ICollection<DesignItem> items) : base(items)
        {
        }

        public LeftRightMirrorCommand(DesignItem item) : base(item)
        {
        }

        /// <summary>
        /// 对当前选中的设计项执行左右镜像
        /// </summary>
        public static void Execute()
        {
            // The selected design items go to the base class, but LeftAndRight itself reads its
            // graphics from GetCopyGraphics, not from these items.
            new LeftRightMirrorCommand(ClipboardCommandBase.GetSelectedDesignItems()).Run();
        }

        protected override string MenuHeader
        {
            get { return "${res:XML.MainMenu.Edit.LeftAndRight}"; }
        }
        public override void Run()
        {
            ///得到主视图用于获取选中的属性
            if (GetDesignPanel() == null) return;
            
            // LeftAndRight is passed uncalled as a delegate, so when and how it runs is left to
            // OperatorCommand.
            OperatorCommand(LeftAndRight);
        }

        /// <summary>
        /// 根据左右镜像绘制图形
        /// </summary>
        private void LeftAndRight()
        {
            // Any exception from any branch, such as a failed cast or a missing image file, is
            // caught below and silently ends the loop. Graphics handled before the failure stay
            // mirrored and the rest stay as they were.
            try
            {
                // path and angle are scratch values shared by the point-string branches.
                var path = "";
                var angle = 0.00;

                foreach (var graphic in ClipboardCommandBase.GetCopyGraphics())
                {
                    // Lines, polylines and polygons are mirrored about the center of their own
                    // Position box. Their Position is not changed; only the point string and the
                    // rotation angle are.
                    if (graphic is LineInfo)
                    {
                        var line = (LineInfo)graphic;
                        path = line.NormalInfo.PointCollect;
                        angle = line.NormalInfo.Rotate.Angle;
                        // With X 10 and Width 40 the center x is 30, so a point "10,5" becomes
                        // "50,5" and a rotation of 30 becomes 330.
                        var info = MirrorPointString(path, angle, line.Position.X, line.Position.Y, line.Position.Width, line.Position.Height, line.NormalInfo.Rotate.RotatePosition);
                        line.NormalInfo.PointCollect = info.Item1;
                        line.NormalInfo.Rotate.Angle = info.Item2;
                    }
                    else if (graphic is PolyLineInfo)
                    {
                        var polyline = (PolyLineInfo)graphic;
                        path = polyline.PointCollect;
                        angle = polyline.NormalInfo.Rotate.Angle;
                        var info = MirrorPointString(path, angle, polyline.Position.X, polyline.Position.Y, polyline.Position.Width, polyline.Position.Height, RotatePositionType.Center);
                        polyline.PointCollect = info.Item1;
                        polyline.NormalInfo.Rotate.Angle = info.Item2;
                    }
                    else if (graphic is RectangleInfo)
                    {
                        var rectangle = (RectangleInfo)graphic;
                        var rotate = rectangle.NormalInfo.Rotate;
                        // For a rectangle only the rotation is reflected: 30 becomes 330, while 0
                        // and 360 are left as they are.
                        if (rotate.Angle != 0 && rotate.Angle != 360)
                            rotate.Angle = 360 - rotate.Angle;
                    }
                    else if (graphic is PolygonInfo)
                    {
                        var polygon = (PolygonInfo)graphic;
                        path = polygon.PointCollect;
                        angle = polygon.NormalInfo.Rotate.Angle;
                        var info = MirrorPointString(path, angle, polygon.Position.X, polygon.Position.Y, polygon.Position.Width, polygon.Position.Height, RotatePositionType.Center);
                        polygon.PointCollect = info.Item1;
                        polygon.NormalInfo.Rotate.Angle = info.Item2;
                    }
                    else if (graphic is EllipseInfo)
                    {
                        var ellipse = (EllipseInfo)graphic;
                        var rotate = ellipse.NormalInfo.Rotate;
                        if (rotate.Angle != 0 && rotate.Angle != 360)
                            rotate.Angle = 360 - rotate.Angle;
                    }
                    else if (graphic is ArcInfo)
                    {
                        ArcInfo arcinfo = (ArcInfo)graphic;
                        
                        // Start and end are swapped as they are reflected, because a mirror
                        // reverses the sweep direction. Start 30 and end 90 become start
                        // ArcandSector(90) = 90 and end ArcandSector(30) = 150. Both old values
                        // are read before either is written.
                        var startangle = arcinfo.NormalInfo.Angle.StartAngle;
                        var endangle = arcinfo.NormalInfo.Angle.EndAngle;
                        arcinfo.NormalInfo.Angle.StartAngle = ArcandSector(endangle);
                        arcinfo.NormalInfo.Angle.EndAngle = ArcandSector(startangle);
                        var rotate = arcinfo.NormalInfo.Rotate;
                        if (rotate.Angle != 0 && rotate.Angle != 360)
                            rotate.Angle = 360 - rotate.Angle;
                    }
                    else if (graphic is SectorInfo)
                    {
                        var sectorinfo = (SectorInfo)graphic;                       

                        // This is the same swap-and-reflect as for arcs; each new value comes from
                        // the other old one, so both are captured first.
                        var startangle = sectorinfo.NormalInfo.Angle.StartAngle;
                        var endangle = sectorinfo.NormalInfo.Angle.EndAngle;
                        sectorinfo.NormalInfo.Angle.StartAngle = ArcandSector(endangle);
                        sectorinfo.NormalInfo.Angle.EndAngle = ArcandSector(startangle);
                        var rotate = sectorinfo.NormalInfo.Rotate;
                        if (rotate.Angle != 0 && rotate.Angle != 360)
                            rotate.Angle = 360 - rotate.Angle;
                    }
                    else if (graphic is SectorRingInfo)
                    {
                        SectorRingInfo sectorringinfo = (SectorRingInfo)graphic;

                        // This is the same swap-and-reflect as for arcs and sectors.
                        var startangle = sectorringinfo.NormalInfo.Angle.StartAngle;
                        var endangle = sectorringinfo.NormalInfo.Angle.EndAngle;
                        sectorringinfo.NormalInfo.Angle.StartAngle = ArcandSector(endangle);
                        sectorringinfo.NormalInfo.Angle.EndAngle = ArcandSector(startangle);
                        var rotate = sectorringinfo.NormalInfo.Rotate;
                        if (rotate.Angle != 0 && rotate.Angle != 360)
                            rotate.Angle = 360 - rotate.Angle;
                    }
                    else if (graphic is StaticPictureInfo)
                    {
                        var staticpicture = (StaticPictureInfo)graphic;
                        // Only pictures whose origin is GIF are flipped; at this level any other
                        // picture is left entirely unchanged.
                        if (staticpicture.NormalInfo.PictureOrigin == FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType.Gif)
                            StaticPicturePropertyOperate(staticpicture);
                    }
                    else if (graphic is GroupGraphicInfo)
                    {
                        var group = (GroupGraphicInfo)graphic;
                        // The center is the middle of the group's box, e.g. X 100 and Width 80
                        // give 140. The group box itself stays where it is; only its children are
                        // moved.
                        var center = new PointPrint(group.Position.X + group.Position.Width / 2, group.Position.Y + group.Position.Height / 2);
                        GroupPropertyOperate(group, center, group.Position.X, group.Position.Y);
                    }
                }
            }
            catch (Exception) { ; }
        }

        /// <summary>
        /// 对组的左右镜像操作
        /// </summary>
        /// <param name="group"></param>
        /// <param name="ptMid"></param>
        /// <param name="groupX"></param>
        /// <param name="groupY"></param>
        private void GroupPropertyOperate(GroupGraphicInfo group, PointPrint ptMid, double groupX, double groupY)
        {
            // ToArray makes a separate array to iterate, so the loop does not enumerate
            // group.Graphicses directly while its children are edited.
            Array.ForEach(group.Graphicses.ToArray(), graphic =>
            {
                // Each child is tried against every type with as. The first non-null match, in the
                // order of the branches below, decides how the child is mirrored.
                var staticpicture = graphic as StaticPictureInfo;
                var line = graphic as LineInfo;
                var polyline = graphic as PolyLineInfo;
                var rectangel = graphic as RectangleInfo;
                var polygon = graphic as PolygonInfo;
                var ellipse = graphic as EllipseInfo;
                var arc = graphic as ArcInfo;
                var sector = graphic as SectorInfo;
                var sectorRing = graphic as SectorRingInfo;
                var group1 = graphic as GroupGraphicInfo;
                if (line != null)
                {
                    // Points are reflected about the group center ptMid, not about the child's own
                    // center; the angle is reflected as in MirrorPointString.
                    var lineinfo = MirrorPointStringAbout(line.NormalInfo.PointCollect, line.NormalInfo.Rotate.Angle, line.Position.X, line.Position.Y, line.Position.Width, line.Position.Height, ptMid, line.NormalInfo.Rotate.RotatePosition);

                    line.NormalInfo.PointCollect = lineinfo.Item1;
                    // When ptMid.X is groupX + groupWidth / 2, as every caller here passes it,
                    // this reduces to groupWidth - X - Width, mirroring the child's offset inside
                    // the group. In a group 100 wide, a child at X 10 with Width 20 (spanning
                    // 10..30) moves to X 70 (spanning 70..90).
                    line.Position.X = 2 * ptMid.X - line.Position.X - groupX * 2 - line.Position.Width;
                    line.NormalInfo.Rotate.Angle = lineinfo.Item2;
                }
                else if (polyline != null)
                {
                    var polylineinfo = MirrorPointStringAbout(polyline.PointCollect, polyline.NormalInfo.Rotate.Angle, polyline.Position.X, polyline.Position.Y, polyline.Position.Width, polyline.Position.Height, ptMid, RotatePositionType.Center);

                    polyline.PointCollect = polylineinfo.Item1;
                    polyline.Position.X = 2 * ptMid.X - polyline.Position.X - groupX * 2 - polyline.Position.Width;
                    polyline.NormalInfo.Rotate.Angle = polylineinfo.Item2;
                }
                else if (rectangel != null)
                {
                    var rotate = rectangel.NormalInfo.Rotate;
                    if (rotate.Angle != 0 && rotate.Angle != 360)
                        rotate.Angle = 360 - rotate.Angle;
                    rectangel.Position.X = 2 * ptMid.X - rectangel.Position.X - groupX * 2 - rectangel.Position.Width;
                }
                else if (polygon != null)
                {
                    var polygoninfo = MirrorPointStringAbout(polygon.PointCollect, polygon.NormalInfo.Rotate.Angle, polygon.Position.X, polygon.Position.Y, polygon.Position.Width, polygon.Position.Height, ptMid, RotatePositionType.Center);
                    polygon.PointCollect = polygoninfo.Item1;
                    polygon.Position.X = 2 * ptMid.X - polygon.Position.X - groupX * 2 - polygon.Position.Width;
                    polygon.NormalInfo.Rotate.Angle = polygoninfo.Item2;
                }
                else if (ellipse != null)
                {
                    var rotate = ellipse.NormalInfo.Rotate;
                    if (rotate.Angle != 0 && rotate.Angle != 360)
                        rotate.Angle = 360 - rotate.Angle;
                    ellipse.Position.X = 2 * ptMid.X - ellipse.Position.X - groupX * 2 - ellipse.Position.Width;
                }
                else if (arc != null)
                {
                    var startangle = arc.NormalInfo.Angle.StartAngle;
                    var endangle = arc.NormalInfo.Angle.EndAngle;
                    arc.NormalInfo.Angle.StartAngle = ArcandSector(endangle);
                    arc.NormalInfo.Angle.EndAngle = ArcandSector(startangle);
                    var rotate = arc.NormalInfo.Rotate;
                    if (rotate.Angle != 0 && rotate.Angle != 360)
                        rotate.Angle = 360 - rotate.Angle;
                    arc.Position.X = 2 * ptMid.X - arc.Position.X - groupX * 2 - arc.Position.Width;
                }
                else if (sector != null)
                {
                    var startangle = sector.NormalInfo.Angle.StartAngle;
                    var endangle = sector.NormalInfo.Angle.EndAngle;
                    sector.NormalInfo.Angle.StartAngle = ArcandSector(endangle);
                    sector.NormalInfo.Angle.EndAngle = ArcandSector(startangle);
                    var rotate = sector.NormalInfo.Rotate;
                    if (rotate.Angle != 0 && rotate.Angle != 360)
                        rotate.Angle = 360 - rotate.Angle;
                    sector.Position.X = 2 * ptMid.X - sector.Position.X - groupX * 2 - sector.Position.Width;
                }
                else if (sectorRing != null)
                {
                    var startangle = sectorRing.NormalInfo.Angle.StartAngle;
                    var endangle = sectorRing.NormalInfo.Angle.EndAngle;
                    sectorRing.NormalInfo.Angle.StartAngle = ArcandSector(endangle);
                    sectorRing.NormalInfo.Angle.EndAngle = ArcandSector(startangle);
                    var rotate = sectorRing.NormalInfo.Rotate;
                    if (rotate.Angle != 0 && rotate.Angle != 360)
                        rotate.Angle = 360 - rotate.Angle;
                    sectorRing.Position.X = 2 * ptMid.X - sectorRing.Position.X - groupX * 2 - sectorRing.Position.Width;
                }
                else if (staticpicture != null)
                {
                    if (staticpicture.NormalInfo.PictureOrigin == FenviDor.Hmi.Components.Graphicses.StaticPicture.PictureOriginType.Gif)
                        StaticPicturePropertyOperate(staticpicture);
                    // A GIF picture is flopped and rotation-reflected first. Every picture, GIF or
                    // not, then has its X mirrored within the group.
                    staticpicture.Position.X = 2 * ptMid.X - staticpicture.Position.X - groupX * 2 - staticpicture.Position.Width;
                }
                else if (group1 != null)
                {
                    // A nested group first mirrors its own children about its own center and
                    // origin. Then the outer loop moves the nested group itself with the same X
                    // formula.
                    var center = new PointPrint(group1.Position.X + group1.Position.Width / 2, group1.Position.Y + group1.Position.Height / 2);
                    GroupPropertyOperate(group1, center, group1.Position.X, group1.Position.Y);
                    group1.Position.X = 2 * ptMid.X - group1.Position.X - groupX * 2 - group1.Position.Width;
                }
                else
                {
                    // Any other child only has its X mirrored. The cast throws if its Position is
                    // not an IEditableGraphicsPosition, and that exception ends the whole
                    // LeftAndRight loop.
                    var position = (IEditableGraphicsPosition)graphic.Position;
                    position.X = 2 * ptMid.X - position.X - groupX * 2 - position.Width;
                }
            });
        }

        /// <summary>
        /// 静态图片的镜像
        /// </summary>
        /// <param name="staticPicture"></param>

        private void StaticPicturePropertyOperate(StaticPictureInfo staticPicture)
        {
            // The new path has to be stored before ImageData is read, because the bytes come from
            // the flopped copy. The original file stays on disk.
            var path = staticPicture.NormalInfo.ImageImportPath;
            staticPicture.NormalInfo.ImageImportPath = FlipImageFile(path);
            staticPicture.NormalInfo.ImageData = File.ReadAllBytes(staticPicture.NormalInfo.ImageImportPath);
            var rotate = staticPicture.NormalInfo.Rotate;
            if (rotate.Angle != 0 && rotate.Angle != 360)
                rotate.Angle = 360 - rotate.Angle;
        }

        /// <summary>
        /// 对图片进行左右镜像处理
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string FlipImageFile(object path)
        {
            // Writes the mirrored image to a new file beside the source, named with a fresh GUID
            // and the same extension, and returns that path. The source file is not modified, and
            // each call writes another new file.
            string outputPath;
            string extension = Path.GetExtension((string)path);

            outputPath = Path.Combine(Path.GetDirectoryName((string)path), Guid.NewGuid().ToString() + extension);

            // The collection loads every frame, so an animated GIF is mirrored frame by frame.
            // Flop is ImageMagick's horizontal mirror; Flip would be vertical.
            using (var images = new MagickImageCollection((string)path))
            {
                for (int i = 0; i < images.Count; i++)
                {
                    var image = (MagickImage)images[i];
                    image.Flop();
                    images[i] = image;
                }
                // The output format follows the extension of outputPath, which matches the
                // source's.
                images.Write(outputPath);
            }

            return outputPath;

        }

        /// <summary>
        /// 将点集以中心点左右镜像
        /// </summary>
        /// <param name="points"></param>
        /// <param name="center"></param>
        public static void MirrorPoints(ref PointPrint[] points, PointPrint center)
        {
            // Each x becomes 2 * center.X - x: with center 50, 20 becomes 80 and 90 becomes 10. y
            // is untouched, and a point exactly on the center keeps its x.
            for (int i = 0; i < points.Length; i++)
            {
                var point = points[i];
                if (point.X < center.X)
                {
                    var distance = center.X - point.X;
                    point.X = center.X + distance;
                }
                else if (point.X > center.X)
                {
                    var distance = point.X - center.X;
                    point.X = center.X - distance;
                }
                // The element is read into a local, changed and stored back, so the array holds
                // the mirrored value.
                points[i] = point;
            }
        }

        /// <summary>
        /// 以图形自身中心左右镜像点集字符串
        /// </summary>
        public static Tuple<string, double> MirrorPointString(object pointCollect, double angle, double x, double y, double width, double height, RotatePositionType type = RotatePositionType.Center)
        {
            // The center is the middle of the box, e.g. X 10 and Width 40 give 30.
            var center = new PointPrint(x + width / 2, y + height / 2);
            return MirrorPointStringAbout(pointCollect, angle, x, y, width, height, center, type);
        }

        /// <summary>
        /// 以指定中心点左右镜像点集字符串
        /// </summary>
        public static Tuple<string, double> MirrorPointStringAbout(object pointCollect, double angle, double x, double y, double width, double height, PointPrint center, RotatePositionType type = RotatePositionType.Center)
        {
            var result = "";
            var pointStrings = ((string)pointCollect).TrimEnd(' ').Split(' ');
            var points = new PointPrint[pointStrings.Length];
            for (int i = 0; i < pointStrings.Length; i++)
            {
                var values = pointStrings[i].Split(',');
                if (values.Length >= 2)
                {
                    points[i] = new PointPrint(Convert.ToDouble(values[0]), Convert.ToDouble(values[1]));
                }
            }
            MirrorPoints(ref points, center);
            foreach (var point in points)
            {
                // The output uses the same format, with a space after every pair including the
                // last, so this method can parse it again.
                result += string.Format("{0},{1} ", point.X, point.Y);
            }
            // Angles of 0 and 360 stay unchanged; any other value a becomes 360 - a, e.g. 45
            // becomes 315.
            if (angle != 0 && angle != 360)
            {
                angle = 360 - angle;
            }
            return Tuple.Create(result, angle);
        }

        /// <summary>
        /// 位图图像左右镜像
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string FlipBitmapFile(object path)
        {
            Bitmap bitmap = new Bitmap((Image)new Bitmap((string)path));
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);

            // The bits are locked read-write so the swapped bytes can be copied straight back into
            // the bitmap's pixel memory.
            var data = bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite,
                bitmap.PixelFormat);

            IntPtr ptr = data.Scan0;
            int numBytes = 0;

            // The byte count covers every row including its stride padding. Any other pixel
            // format leaves numBytes at 0, so nothing is copied.
            if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed
                || bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb
                || bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb)
            {
                numBytes = data.Stride * bitmap.Height;
            }

            byte[] rgbValues = new byte[numBytes];

            System.Runtime.InteropServices.Marshal.Copy(ptr, rgbValues, 0, numBytes);

            int half = bitmap.Width / 2;
            // Only 32bpp ARGB pixels are swapped; Bitmap(Image) always gives that format. The bytes
            // of the other formats are copied out and written back unchanged.
            if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    for (int x = 0; x < half; x++)
                    {
                        int left = y * data.Stride + x * 4;
                        // This is the start of pixel (width - 1 - x) in row y. With a width of 5,
                        // half is 2: pixels 0 and 4 swap, pixels 1 and 3 swap, and the middle
                        // pixel stays.
                        int right = y * data.Stride + (bitmap.Width - 1 - x) * 4;
                        for (int channel = 0; channel < 4; channel++)
                        {
                            byte temp = rgbValues[left + channel];
                            rgbValues[left + channel] = rgbValues[right + channel];
                            rgbValues[right + channel] = temp;
                        }
                    }
                }
            }

            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, numBytes);

            // UnlockBits runs after the copy back and before GetHbitmap, so the handle is made
            // from the swapped pixels.
            bitmap.UnlockBits(data);

            // The flipped pixels reach WPF through a GDI bitmap handle, so that a WPF encoder can
            // write them.
            BitmapSource bms = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), IntPtr.Zero,
                Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            var directory = Path.GetDirectoryName((string)path);
            var extension = Path.GetExtension((string)path);
            string path1 = Path.Combine(directory, Guid.NewGuid().ToString() + extension);
            // The source is copied to the new path first. If encoding fails, the exception is
            // swallowed and the new file still holds the unflipped original. On success,
            // FileMode.Create truncates it and the encoder overwrites it.
            File.Copy((string)path, path1, true);
            try
            {
                // The encoder is chosen from the new file's extension, which is the same as the
                // source's.
                var encoder = CreateEncoder(path1);
                encoder.Frames.Add(BitmapFrame.Create(bms));
                using (var stream = new FileStream(path1, FileMode.Create, FileAccess.ReadWrite))
                {
                    encoder.Save(stream);
                }
            }
            catch (Exception)
            {
            }

            return path1;
        }

        /// <summary>
        /// 返回合适的BitmapEncoder
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>

        private static BitmapEncoder CreateEncoder(object path)
        {
            // The extension check ignores case. Only .png gets a PNG encoder; every other
            // extension, .gif and .bmp included, gets JPEG data.
            if (Path.GetExtension((string)path).ToLower().Equals(".png"))
                return new PngBitmapEncoder();

            return new JpegBitmapEncoder();
        }

        /// <summary>
        ///  把弧与扇形的角度左右镜像
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        private static double ArcandSector(double angle)
        {
            // Reflects an angle across the vertical axis. An angle a of at most 180 gives 180 - a
            // (30 → 150, 0 → 180). A larger a gives 540 - a (200 → 340, 270 → 270). Inputs in
            // 0..360 therefore stay within 0..360.
            double newangle = 0;
            if (angle <= 180)
            {
                newangle = 180 - angle;
            }
            else
            {
                newangle = 360 - (angle - 180);
            }

            return newangle;
        }
    }
}
