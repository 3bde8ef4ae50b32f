/*
 * Generates the project's picture resource files and the matching picture list for the local HMI
 * device. Build gathers every required PictureInfo into a dictionary from three sources: a shared
 * cache, the graphics inside used library graphs scaled to their used size, and the error icons.
 * It then creates one list entry and file for each previously saved info and for each newly found
 * one. File names come from a CRC32 of each info's key fields, so identical infos share one file
 * and existing files are reused unless a rebuild is requested. GIFs are reused even then. The
 * merged info list is saved as metadata, and any file in the images folder not named in this run
 * is deleted; the private methods depend on the context, path and rebuild flag that Build sets
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ImageMagick;
using App.GraphLibrary.Contracts;
using App.GraphLibrary.UsedGraphs;
using BuildContexts;
using ErrorIconPictures;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Cache;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Services;
using GraphicImages;
using GraphicStrategies;
using PathUtilities;
using PictureBuild;
using PictureTagging;
using WindowMetadata;
using ILoggingService = Torvoto.Services.ILoggingService;
using ImageType = FenviDor.Hmi.Models.Components.ImageType;
using LoggingService = ICSharpCode.Core.LoggingService;
using Size = System.Windows.Size;

namespace App.PictureLibrary
{
    internal class PictureLibraryBuilder
    {
        #region 字段

        private readonly ILoggingService _log;

        private IBuildContext _context;

        /// <summary>
        /// Copied from Build's argument before generation starts; CreatePic hands it to
        /// BuildPictureToPic so that existing non-GIF files are regenerated when it is true.
        /// </summary>
        private bool _isNeedRebuild;

        /// <summary>
        ///     图片类型及参数与对应的数据
        /// </summary>
        private readonly Dictionary<PictureInfo, IList<object>> _picTypeDataPairs;

        /// <summary>
        /// Images folder under the project directory, set and created by Build; every generated
        /// file is written here and the deletion sweep scans only this folder.
        /// </summary>
        private string _picturePath;

        #endregion

        #region 构造方法

        public PictureLibraryBuilder([NotNull] ILoggingService loggingService)
        {
            // Keys are the distinct picture infos to generate and values collect every tag that
            // asked for that info; AddInfo fills it and only its keys are read when files are
            // created.
            _picTypeDataPairs = new Dictionary<PictureInfo, IList<object>>();

            _log = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
        }

        #endregion

        #region 方法

        #region 公共方法

        /// <summary>
        ///     生成图片资源
        /// </summary>
        /// <param name="buildContext">构建上下文</param>
        /// <param name="graphLibUniqueKeys">图库图元唯一标识集合</param>
        /// <param name="progressMonitor">进度监控</param>
        /// <param name="isNeedRebuild">是否需要重新生成</param>
        /// <returns>图片列表</returns>
        [NotNull]
        public PicPrmLibFrm Build([NotNull] IBuildContext buildContext, [NotNull] IEnumerable<UsedGraphKey> graphLibUniqueKeys,
            [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            if (graphLibUniqueKeys == null)
            {
                throw new ArgumentNullException(nameof(graphLibUniqueKeys));
            }

            if (progressMonitor == null)
            {
                throw new ArgumentNullException(nameof(progressMonitor));
            }

            // The context must be stored before BuildPicTypeDataPairResSources runs, because that
            // method and ErrorIconProvider take their services from it.
            _context = buildContext ?? throw new ArgumentNullException(nameof(buildContext));
            _picturePath = (string)PathProvider.ImagesDirectory((string)buildContext.ProjectDirectory);

            // CreateDirectory does nothing when the folder already exists, so repeated builds pass
            // here and the later writes and EnumerateFiles always find the folder.
            System.IO.Directory.CreateDirectory(_picturePath);

            BuildPicTypeDataPairResSources(graphLibUniqueKeys);

            // Set after collection but before generation, because CreatePic reads this field for
            // every picture it creates.
            _isNeedRebuild = isNeedRebuild;

            return BuildPicturePics(progressMonitor);
        }

        /// <summary>
        ///     生成HMI设计的图片列表。
        /// </summary>
        /// <param name="progressMonitor">进度监控器。</param>
        /// <returns>HMI图片结果集</returns>
        private PicPrmLibFrm BuildPicturePics(IProgressMonitor progressMonitor)
        {
            var pics = new PicPrmLibFrm();

            // Progress counts only dictionary entries, not the saved infos recreated first; with
            // an empty dictionary the loop never runs and no progress is reported.
            var totalWorkload = (double)_picTypeDataPairs.Count;
            var workload = 0.0;

            var localDevice = _context.Services.HmiProjectService().GetLocalDevice();

            // Picture infos saved by earlier builds are read from this service and merged with the
            // ones found now.
            var pictureInfoService = _context.Services.LogService();

            // Holds the file names produced in this run; anything in the images folder not in this
            // set is deleted at the end.
            var usedFiles = new HashSet<string>();

            //获取已保存的图片信息集合
            List<PictureInfo> pictureInfos = pictureInfoService.GetPictureInfos();

            if (pictureInfos == null)
            {
                pictureInfos = new List<PictureInfo>();
            }
            else
            {
                // Saved infos are recreated first, so they take ids from 1 upward in their saved
                // order; for example three saved infos get ids 1 to 3 and the first new info gets
                // 4.
                pictureInfos.ForEach(item => CreatePic(pics.Items, item, usedFiles, localDevice));
            }

            foreach (var pair in _picTypeDataPairs)
            {
                // Contains uses PictureInfo equality, so an info that is already saved is not
                // generated twice; a new one is appended and therefore kept in the saved metadata.
                if (!pictureInfos.Contains(pair.Key))
                {
                    pictureInfos.Add(pair.Key);

                    //根据图片类型及数据，生成图片
                    CreatePic(pics.Items, pair.Key, usedFiles, localDevice);
                }

                workload++;

                progressMonitor.Progress = workload / totalWorkload;
            }

            // Saves the merged list so the next build recreates these pictures even when they are
            // no longer found in the project.
            WindowMetadataManager.GetInstance().SaveLibPicMetadata(pictureInfos);

            var files = System.IO.Directory.EnumerateFiles(_picturePath);

            foreach (var file in files)
            {
                // The comparison uses the bare file name, because usedFiles stores names while
                // EnumerateFiles returns full paths.
                if (usedFiles.Contains(System.IO.Path.GetFileName(file)))
                {
                    continue;
                }

                // 删除不需要的图片资源
                _log.Debug("The image:" +
                               file +
                               " not used,delete it.");
                System.IO.File.Delete(file);
            }

            return pics;
        }

        #endregion

        #region 私有方法

        /// <summary>
        ///     抽取工程中所有使用到的图片
        /// </summary>
        /// <param name="graphLibUniqueKeys">图库唯一键集合</param>
        private void BuildPicTypeDataPairResSources([NotNull] IEnumerable<UsedGraphKey> graphLibUniqueKeys)
        {
            // The as cast gives null when the cache entry is missing or holds another type, and
            // then the cached pictures are skipped.
            CacheObject<List<TaggedPicture>> pictureCache =
            // ReSharper disable once AssignNullToNotNullAttribute
                CacheManager.Instance.GetCache("UniquePictureResult") as
                    CacheObject<List<TaggedPicture>>;
            // If pictureCache is not null and cacheObj is not null, the pictures which have been extracted are added to _picTypeDataPairs.
            if (pictureCache != null)
            {
                List<TaggedPicture> cacheObj = pictureCache.GetCacheObject();
                if (cacheObj != null)
                {
                    // ReSharper disable once PossibleNullReferenceException
                    foreach (TaggedPicture c in cacheObj)
                    {
                        AddInfo(c.GetPictureInfo(), c.GetTag());
                    }
                }
            }

            // Gets ThickMessage contained in graph
            IEnumerable<Tuple<Guid, Size>> graphIdSizes = GetThickMessages(graphLibUniqueKeys);

            IUsedGraphService dps = _context.Services.MacroManager();

            // Extracts graphic pictures from ThickMessage
            foreach (Tuple<Guid, Size> pair in graphIdSizes)
            {
                GraphModel graphModel = dps.GetGraph(pair.Item1);

                foreach (GraphStatusModel graphStatus in graphModel.GraphStatuses)
                {
                    // Scale from the graph's design size to the size it is used at; for example a
                    // 100x50 graph used at 200x100 gives 2.0 and 2.0, and the strategy applies
                    // these to each graphic.
                    double widthRatio = pair.Item2.Width / graphModel.Width;
                    double heightRatio = pair.Item2.Height / graphModel.Height;

                    foreach (GraphicBaseModel graph in graphStatus.Graphics)
                    {
                        GraphicStrategy strategy = GraphicStrategy.GetStrategy(graph);
                        // Graphics with no matching strategy contribute no pictures.
                        if (strategy != null)
                        {
                            foreach (var img in strategy.GetGraphicElements(graph, widthRatio, heightRatio))
                            {
                                AddInfo(img.GetPictureInfo(), img.GetTag());
                            }
                        }
                    }
                }
            }

            // ReSharper disable once PossibleMultipleEnumeration
            foreach (var img in ErrorIconProvider.GetErrorIcons(_context)) // Extracts error icon pictures
            {
                // Error icons depend only on the context and not on the used graphs, so they are
                // gathered once per build after the graph pictures.
                AddInfo(img.GetPictureInfo(), img.GetTag());
            }
        }

        /// <summary>
        ///     通过图库唯一键集合获取画面上包含有效大绘图元模型的ID和画面尺寸的元组集合
        /// </summary>
        /// <param name="graphLibUniqueKeys">图库唯一键集合</param>
        /// <returns>元组集合，元组:EntityId, Width, Height</returns>
        [NotNull]
        private IEnumerable<Tuple<Guid, Size>> GetThickMessages(
            [NotNull] IEnumerable<UsedGraphKey> graphLibUniqueKeys)
        {
            // The list keeps first-seen order and is what the graph loop in
            // BuildPicTypeDataPairResSources walks through.
            var result = new List<Tuple<Guid, Size>>();

            IUsedGraphService dps = _context.Services.MacroManager();

            // ReSharper disable once PossibleMultipleEnumeration
            var idSizeEnumerator = graphLibUniqueKeys.GroupBy(t => t.LibraryId());

            // Keys are grouped by library id and each (id, size) pair is kept once; Tuple equality
            // compares both items, so one graph used twice at 100x50 yields one entry, but used at
            // two sizes it yields two.
            foreach (var singleStatusGraphs in idSizeEnumerator)
            {
                foreach (var uniqueKey in singleStatusGraphs)
                {
                    var tuple = new Tuple<Guid, Size>(singleStatusGraphs.Key, uniqueKey.Size());

                    if (!result.Contains(tuple))
                    {
                        result.Add(tuple);
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///     添加到字典
        /// </summary>
        /// <param name="key">画面图片类型和参数</param>
        /// <param name="value">数据</param>
        private void AddInfo(PictureInfo key, object value)
        {
            // PictureInfo equality decides which infos share an entry; a repeated info only
            // appends its tag to the existing list.
            if (!_picTypeDataPairs.ContainsKey(key))
            {
                _picTypeDataPairs.Add(key, new List<object> {value});
                return;
            }

            IList<object> objs = _picTypeDataPairs[key];
            if (objs == null)
            {
                _picTypeDataPairs.Add(key, new List<object> {value});
                return;
            }

            objs.Add(value);
        }

        /// <summary>
        ///     图片扩展名
        /// </summary>
        /// <param name="type">图片类型</param>
        /// <returns>图片类型的扩展名</returns>
        [NotNull]
        private static string GetExtensionName(ImageType type)
        {
            switch (type)
            {
                case ImageType.Jpeg:
                case ImageType.Bmp:
                case ImageType.Png:
                    // Jpeg and Bmp sources are re-encoded as PNG by BuildPictureToPic, so they
                    // share the .png extension. Any other type throws and aborts the build.
                    return ".png";
                // GIFs keep their own extension because BuildGifToPic writes them back as GIF.
                case ImageType.Gif:
                    return ".gif";
                default:
                    throw new InvalidOperationException("目前只支持：Jpeg、Bmp、Gif、Png格式的图片。");
            }
        }

        /// <summary>
        ///     根据图片类型和参数生成图片名称
        /// </summary>
        /// <param name="type">图片类型和参数</param>
        /// <returns>图片的CRC32校验码</returns>
        [NotNull]
        private string GetPictureHash([NotNull] PictureInfo type)
        {
            // The key string covers checksum, size, colour, image type and enabled state, so a
            // change to any of these gives a different file name while identical infos map to one
            // file.
            string data = GetKeyValue(type);

            // Each hash byte becomes two lowercase hex digits, for example 0x0A becomes "0a", and
            // the digits are joined in byte order.
            return
                new Crc32().ComputeHash(Encoding.UTF8.GetBytes(data))
                    .Aggregate(string.Empty, (current, b) => current + b.ToString("x2").ToLower());
        }

        /// <summary>
        ///     根据图片类型和参数生成图片信息
        /// </summary>
        /// <param name="type">图片类型及参数</param>
        /// <returns>图片信息</returns>
        [NotNull]
        private static string GetKeyValue([NotNull] object type)
        {
            var sb = new StringBuilder();

            sb.Append(((PictureInfo) type).GetChecksum());
            sb.Append("-");

            var widthRatio = ((PictureInfo) type).Width;
            // The invariant culture keeps the decimal point stable across locales, so 12.5 is
            // written as "12.5" on every machine and the hash does not change with regional
            // settings.
            sb.Append(widthRatio.ToString(CultureInfo.InvariantCulture));
            sb.Append("-");

            var heightRatio = ((PictureInfo) type).Height;
            sb.Append(heightRatio.ToString(CultureInfo.InvariantCulture));
            sb.Append("-");

            // A missing colour is written as "null", giving a key such as
            // <checksum>-12.5-20-null-Png-<enabled>.
            sb.Append(((PictureInfo) type).GetColor()?.ToString() ?? "null");
            sb.Append("-");

            sb.Append((((PictureInfo) type).GetImageType()));
            sb.Append("-");

            sb.Append(((PictureInfo) type).GetIsEnabled());

            return sb.ToString();
        }

        /// <summary>
        ///     生成gif图片
        /// </summary>
        /// <param name="type">图片参数</param>
        /// <param name="name">图片名称</param>
        private void BuildGifToPic([NotNull] PictureInfo type, [NotNull] string name)
        {
            // Fractional sizes are rounded to whole pixels before the frames are resized.
            var width = NumberConvertExtensions.SafeRoundToInt32(type.Width);
            var heigth = NumberConvertExtensions.SafeRoundToInt32(type.Height);

            var path = Path.Combine(_picturePath, name);

            // GIF files are not regenerated when they exist, even on rebuild; because the name is
            // derived from the key fields, an existing file came from an info with the same key.
            if (File.Exists(path))
            {
                return;
            }

            try
            {
                using (var collection = new MagickImageCollection(type.GetData(), MagickFormat.Gif))
                {
                    // Coalesce turns each frame into a full image, so resizing the frames one by
                    // one does not misplace partial frames.
                    collection.Coalesce();

                    foreach (var frame in collection)
                    {
                        // Every frame gets the same target size, so the animation keeps one
                        // consistent size.
                        frame.Resize((uint)width, (uint)heigth);
                    }

                    collection.Write(path);
                }
            }
            catch (Exception)
            {
                // Failures are only logged and no file is written. The next build finds the file
                // missing and tries again, and CreatePic still adds the list item.
                LoggingService.Error("Generate gif failed." + "The file path is " + path);
            }
        }

        /// <summary>
        ///     将图片资源写入文件
        /// </summary>
        /// <param name="imageData">图片资源</param>
        /// <param name="name">图片名称</param>
        private void WritePicture(byte[] imageData, [NotNull] string name)
        {
            if (imageData == null)
            {
                throw new ArgumentNullException(nameof(imageData));
            }

            var filepath = Path.Combine(_picturePath, name);

            // An existing file with this name is kept unchanged; a failure to decode or save is
            // logged and not rethrown.
            if (!File.Exists(filepath))
            {
                try
                {
                    using (var bitmap = new Bitmap(new MemoryStream(imageData)))
                    {
                        bitmap.Save(filepath);
                    }
                }
                catch (Exception)
                {
                    LoggingService.Error("Generate gif failed." + "The file path is " + filepath);
                }
            }
        }

        /// <summary>
        ///     生成调整大小的图片
        /// </summary>
        /// <param name="type">图片类型及参数</param>
        /// <param name="name">图片名称</param>
        /// <param name="isNeedRebuild">true表示需要重新生成，false表示不需要重新生成</param>
        private void BuildPictureToPic([NotNull] PictureInfo type, [NotNull] string name, bool isNeedRebuild)
        {
            var width = NumberConvertExtensions.SafeRoundToInt32(type.Width);
            var height = NumberConvertExtensions.SafeRoundToInt32(type.Height);

            var path = Path.Combine(_picturePath, name);

            // Non-GIF files are regenerated when they are missing or when a rebuild was requested.
            if (!File.Exists(path) || isNeedRebuild)
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream(type.GetData());
                try
                {
                    // The generator receives the enabled state, colour and byte-order flag; the
                    // same colour and flag also go into the list parameter built by CreatePic.
                    using (var generator = new BitmapGenerator(ms, type.GetIsEnabled(),
                        MediaHelper.ConvertTo(type.GetColor()),
                        false, BuildService.Instance.UseBgrForCurrentModel()))
                    {
                        // The output is written as PNG whatever the source type, which matches the
                        // .png extension and the Png type that CreatePic reports.
                        using (var image = (Bitmap) generator.GetResizedImage(width, height))
                            using (var fileStream = File.Create(path))
                                image.Save(fileStream, ImageFormat.Png);
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and not rethrown, so the build continues and the picture
                    // still gets a list entry.
                    FenviDor.Fs.LoggingService.Error("Resize image failed.", ex);
                }
                finally{
                    // The source stream is disposed on both success and failure.
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        ///     根据图片类型及数据创建图片
        /// </summary>
        /// <param name="pics">图片集合</param>
        /// <param name="type">图片类型及参数</param>
        /// <param name="usedFiles">图片文件名集合</param>
        /// <param name="localDevice">本地设备</param>
        private void CreatePic([NotNull] IList<LibFrmItem<PicPrm>> pics, [NotNull] PictureInfo type,
            [NotNull] HashSet<string> usedFiles, ILocalDevice localDevice)
        {
            // The id is the item's position counted from 1, so the fifth item added gets 5.
            var id = Convert.ToUInt32(pics.Count + 1);
            var extName = GetExtensionName(type.GetImageType());
            var picName = GetPictureHash(type) + extName;

            // Registering the name protects the file from the deletion sweep at the end of
            // BuildPicturePics; two infos with the same key share one name.
            if (!usedFiles.Contains(picName))
            {
                usedFiles.Add(picName);
            }

            if (type.GetImageType() == ImageType.Gif)
            {
                BuildGifToPic(type, picName);
            }
            else
            {
                BuildPictureToPic(type, picName, _isNeedRebuild);
            }

            // The reported type follows the file actually written: GIF stays GIF, and every other
            // accepted type was encoded as PNG.
            ImageType imageType = type.GetImageType() == ImageType.Gif ? ImageType.Gif : ImageType.Png;

            // The device's colour depth and the byte-order flag go into the parameter together
            // with the file name and colour.
            var item = PictureBuildHelpers.CreatePicPrm(picName, imageType, type.GetColor(), localDevice.ColorBits,
                BuildService.Instance.UseBgrForCurrentModel());

            // The item is added even if writing the file failed, because generation errors are
            // only logged.
            pics.Add(new LibFrmItem<PicPrm>(id, item));
        }

        #endregion

        #endregion
    }
}
