/*
 * Exports every image used by HMI windows and graphs into one build image directory and reports a
 * build id for each distinct image. Build stores the context, derives and creates the directory,
 * and then calls CollectImages and ExportImages in that order. CollectImages fills the shared
 * images dictionary from window entries, from each graph's statuses scaled to the requested sizes,
 * and from a further image source. ExportImages writes each key to a file, numbers the keys from
 * 1, updates progress, and deletes directory files that this run did not name. Build must run
 * first, because it sets buildContext and imageDirectory, which the other methods read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BuildContexts;
using Torvoto.Annotations;
using Torvoto.Presentation;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesigner.Presentation.ImageProcessor;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Services;
using ImageProcessor;
using clw2KqLhxYwYqgi1ZAL;
using DO9OEgLvGROc2Xxtsdb;
using GyTWNlupbOtgAoEn7ll;
using jg6Ce32AReMjx2oEXgM;
using lqMA8mGvxumSe1H5jrL;
using mhPlFGLFnP6SgtREIdD;
using MPuBTVSYnUcB23sWbjE;
using nyWqAp9yuwZ0H3HdnD;
using PHlSwkL45txM7tTQYUe;
using RoL40US07xl70de0Md9;
using ruhYC0Leivjq3FrQoS7;
using Tbaxx4GF93T09YISi1m;
using Size = System.Windows.Size;

namespace GraphImageExport
{
	internal class GraphImageExporter
	{
		public GraphImageExporter([NotNull] ILoggingService loggingService)
		{
			if (loggingService == null)
			{
				throw new ArgumentNullException("loggingService");
			}
			this.loggingService = loggingService;
		}

		[NotNull]
		public ExportResult Build([NotNull] IBuildContext buildContext, [NotNull] IEnumerable<GraphBuildKey> graphLibUniqueKeys, [NotNull] IProgressMonitor progressMonitor)
		{
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			if (graphLibUniqueKeys == null)
			{
				throw new ArgumentNullException("graphLibUniqueKeys");
			}
			if (progressMonitor == null)
			{
				throw new ArgumentNullException("progressMonitor");
			}
			this.buildContext = buildContext;
			this.imageDirectory = (string)je1rdVq57XsPwxHDU0.a1qtyxmmGa((string)buildContext.Fbi8NjLmFs);
			// Created before any save so both save methods can write into it; CreateDirectory does
			// nothing when the directory already exists.
			Directory.CreateDirectory(this.imageDirectory);
			this.CollectImages(graphLibUniqueKeys);
			return this.ExportImages(progressMonitor);
		}

		private ExportResult ExportImages(IProgressMonitor progressMonitor)
		{
			ExportResult buildResult = new ExportResult();
			// Ids are given in dictionary enumeration order, one per distinct GraphElement key,
			// starting at 1.
			uint buildId = 1u;
			// With no images the loop never runs, so the progress division is never reached with a
			// zero total.
			double total = this.images.Count;
			double finishCount = 0.0;
			ILocalDevice localDevice = (ILocalDevice)this.buildContext.Services.CKuLUGMXpg.GetLocalDevice();
			BuildReporter buildReporter = (BuildReporter)this.buildContext.Services.Ot5jCJQPpr;
			HashSet<string> hashSet = new HashSet<string>();
			Dictionary<GraphElement, IList<object>>.Enumerator enumerator = this.images.GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<GraphElement, IList<object>> keyValuePair = enumerator.Current;
				GraphElement key = keyValuePair.Key;
				string fileExtension = GraphImageExporter.GetExtension(key.FFC217th89());
				string text = this.GetImageFileName(key) + fileExtension;
				// Records every file name produced in this run; the cleanup loop below deletes
				// whatever is not in this set.
				if (!hashSet.Contains(text))
				{
					hashSet.Add(text);
				}
				// GIFs are written from their raw bytes without resizing; all other types are
				// resized and written as PNG.
				if (key.FFC217th89() != ImageType.Gif)
				{
					this.SaveResizedImage(key, text);
				}
				else
				{
					this.SaveGifImage(key.aAQ2quZFHI(), text);
				}
				// Matches GetExtension: only GIF keeps its own type, and Jpeg, Bmp and Png are all
				// reported as Png.
				ImageType imageType = ImageType.Png;
				if (key.FFC217th89() == ImageType.Gif)
				{
					imageType = ImageType.Gif;
				}
				BuildId imageId = ImageEntryFactory.CsKlUmUZXC(text, imageType, key.xov2bbtugP(), localDevice.ColorBits, localDevice.ReverseColor);
				buildReporter.ReportBuildId(key, buildId);
				buildResult.yHMdvqPy5b().Add(new AddressEntry<BuildId>(buildId, imageId));
				buildId += 1u;
				finishCount += 1.0;
				progressMonitor.Progress = finishCount / total;
			}
			// Only top-level files are checked, so images left from earlier builds with different
			// names are removed here.
			foreach (string text2 in Directory.EnumerateFiles(this.imageDirectory))
			{
				if (!hashSet.Contains(Path.GetFileName(text2)))
				{
					this.loggingService.Debug(string.Format("The image:{0} not used,delete it.", text2));
					File.Delete(text2);
				}
			}
			return buildResult;
		}

		private void CollectImages(IEnumerable<GraphBuildKey> graphLibUniqueKeys)
		{
			// Window images are taken at scale 1.0 in both directions.
			foreach (ImageEntry w in this.buildContext.Services.MvlLVTC8tr.Windows.SelectMany((HmiWindowModel a) => GraphImageProvider.I5aaGcB6E6(a).e2l4RUFRb9(a, this.buildContext, 1.0, 1.0)))
			{
				this.AddImage(w.dpUap3XMEl(), w.Bspaa1oWbM());
			}
			IEnumerable<Tuple<Guid, Size>> enumerable = this.GetGraphSizes(graphLibUniqueKeys);
			GraphService graphService = this.buildContext.Services.jNnjlr4eFr;
			foreach (Tuple<Guid, Size> tuple in enumerable)
			{
				GraphModel graph = graphService.GetGraph(tuple.Item1);
				foreach (GraphStatusModel graphStatus in graph.GraphStatuses)
				{
					// Ratios scale graphics to the requested size; for example, a graph 100 wide
					// requested at 200 gives widthRatio 2.0.
					double widthRatio = tuple.Item2.Width / graph.Width;
					double heightRatio = tuple.Item2.Height / graph.Height;
					foreach (GraphicBaseModel graphicBase in graphStatus.Graphics)
					{
						GraphImageProvider graphImageProvider = GraphImageProvider.Cshai8gLm2(graphicBase);
						// Graphics without a provider contribute no images and are skipped.
						if (graphImageProvider != null)
						{
							foreach (ImageEntry imageEntry in graphImageProvider.e2l4RUFRb9(graphicBase, this.buildContext, widthRatio, heightRatio))
							{
								this.AddImage(imageEntry.dpUap3XMEl(), imageEntry.Bspaa1oWbM());
							}
						}
					}
				}
			}
			foreach (ImageEntry imageEntry2 in GraphImageSource.whA2JLODQ1(this.buildContext))
			{
				this.AddImage(imageEntry2.dpUap3XMEl(), imageEntry2.Bspaa1oWbM());
			}
		}

		private IEnumerable<Tuple<Guid, Size>> GetGraphSizes(IEnumerable<GraphBuildKey> resourceKeys)
		{
			List<Tuple<Guid, Size>> list = new List<Tuple<Guid, Size>>();
			GraphService graphService = this.buildContext.Services.jNnjlr4eFr;
			// Keys are grouped by the Guid each key returns, so each graph is handled once per
			// group.
			foreach (IGrouping<Guid, GraphBuildKey> grouping in from a in resourceKeys
			group a by a.GhuZYnJ6U9())
			{
				if (graphService.NeedZip)
				{
					// Width and height are maximised independently: requested sizes 100x50 and
					// 80x60 give 100x60.
					Size item = new Size(grouping.Max((GraphBuildKey t) => t.KdeZa2mboO().Width), grouping.Max((GraphBuildKey t) => t.KdeZa2mboO().Height));
					list.Add(new Tuple<Guid, Size>(grouping.Key, item));
				}
				else
				{
					foreach (GraphBuildKey graphBuildKey in grouping)
					{
						Tuple<Guid, Size> item2 = new Tuple<Guid, Size>(grouping.Key, graphBuildKey.KdeZa2mboO());
						// Tuple equality compares its items, so a repeated size for the same graph
						// is added only once.
						if (!list.Contains(item2))
						{
							list.Add(item2);
						}
					}
				}
			}
			return list;
		}

		private void AddImage(GraphElement key, [CanBeNull] object value)
		{
			// Values for equal keys gather in one list, so the key's equality decides how many
			// files are exported; a null value is still added.
			if (this.images.ContainsKey(key))
			{
				IList<object> list = this.images[key];
				if (list != null)
				{
					list.Add(value);
				}
				else
				{
					this.images.Add(key, new List<object>
					{
						value
					});
				}
			}
			else
			{
				this.images.Add(key, new List<object>
				{
					value
				});
			}
		}

		private static string GetExtension(ImageType imageType)
		{
			// Jpeg and Bmp are converted to PNG files as well; any other type throws and stops the
			// build.
			switch (imageType)
			{
			case ImageType.Jpeg:
			case ImageType.Bmp:
			case ImageType.Png:
				return ".png";
			case ImageType.Gif:
				return ".gif";
			default:
				throw new InvalidOperationException("目前只支持：Jpeg、Bmp、Gif、Png格式的图片。");
			}
		}

		private string GetImageFileName(GraphElement image)
		{
			string s = GraphImageExporter.GetImageKey(image);
			// The file name is the CRC32 of the UTF-8 key, with each byte written as two lowercase
			// hex digits (byte 0x0A becomes "0a"), so equal keys share one file.
			return new Torvoto.Crc32().ComputeHash(Encoding.UTF8.GetBytes(s)).Aggregate(string.Empty, (string current, byte b) => current + b.ToString("x2").ToLower());
		}

		private static string GetImageKey(GraphElement current)
		{
			if (current.FFC217th89() == ImageType.Gif)
			{
				// GIF names ignore size and colour, so GIFs that differ only in those share one
				// file.
				return current.h3R2f4cwYo() + "-" + current.FFC217th89();
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(current.h3R2f4cwYo());
			stringBuilder.Append("-");
			// Invariant culture keeps the decimal separator independent of the machine's locale,
			// so names stay stable across builds.
			stringBuilder.Append(current.JdL2VNE6rb().ToString(CultureInfo.InvariantCulture));
			stringBuilder.Append("-");
			stringBuilder.Append(current.Height.ToString(CultureInfo.InvariantCulture));
			stringBuilder.Append("-");
			StringBuilder stringBuilder2 = stringBuilder;
			System.Windows.Media.Color? color = current.xov2bbtugP();
			// A missing colour is written as the text "null" so keys with and without a colour
			// stay distinct.
			stringBuilder2.Append((color != null) ? color.Value.ToString() : "null");
			stringBuilder.Append("-");
			stringBuilder.Append(current.FFC217th89());
			stringBuilder.Append("-");
			stringBuilder.Append(current.dMo2v5tYIo());
			return stringBuilder.ToString();
		}

		private void SaveGifImage([NotNull] byte[] imageData, [NotNull] string fileName)
		{
			if (imageData == null)
			{
				throw new ArgumentNullException("imageData");
			}
			string path = Path.Combine(this.imageDirectory, fileName);
			// An existing file is reused as is; because its name is still recorded in
			// ExportImages, the cleanup keeps it.
			if (File.Exists(path))
			{
				return;
			}
			try
			{
				// With reversed colour the image passes through ToBgr before saving; otherwise the
				// bitmap is saved unchanged.
				if (((ILocalDevice)this.buildContext.Services.CKuLUGMXpg.GetLocalDevice()).ReverseColor)
				{
					using (ImageFactory imageFactory = new ImageFactory(true, false))
					{
						using (MemoryStream memoryStream = new MemoryStream(imageData))
						{
							imageFactory.Load(memoryStream).ToBgr().Save(path);
						}
					}
				}
				else
				{
					using (Bitmap bitmap = new Bitmap(new MemoryStream(imageData)))
					{
						bitmap.Save(path);
					}
				}
			}
			catch (Exception)
			{
				// Failures are logged, not rethrown, so export continues and the id for this image
				// is still reported.
				ICSharpCode.Core.LoggingService.Error("Generate gif failed.The file path is " + path);
			}
		}

		private void SaveResizedImage(GraphElement image, string fileName)
		{
			string text = Path.Combine(this.imageDirectory, fileName);
			if (File.Exists(text))
			{
				return;
			}
			MemoryStream memoryStream = new MemoryStream(image.aAQ2quZFHI());
			try
			{
				using (BitmapGenerator bitmapGenerator = new BitmapGenerator(memoryStream, image.dMo2v5tYIo(), MediaHelper.ConvertTo(image.xov2bbtugP()), false, ((ILocalDevice)this.buildContext.Services.CKuLUGMXpg.GetLocalDevice()).ReverseColor))
				{
					// Target width and height are rounded to whole pixels before resizing.
					using (System.Drawing.Image image2 = bitmapGenerator.GetResizedImage(image.JdL2VNE6rb().SafeRoundToInt32(), image.Height.SafeRoundToInt32()))
					{
						using (FileStream fileStream = File.Create(text))
						{
							image2.Save(fileStream, ImageFormat.Png);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Fs.LoggingService.Error("Resize image failed.", ex);
				return;
			}
			finally
			{
				// Disposed in finally so the stream is released whether resizing succeeds or
				// fails.
				memoryStream.Dispose();
			}
		}

		private readonly ILoggingService loggingService;

		private IBuildContext buildContext;

		/// <summary>
		/// Maps each distinct image key to the values collected for it; only the keys are read
		/// during export.
		/// </summary>
		private readonly Dictionary<GraphElement, IList<object>> images = new Dictionary<GraphElement, IList<object>>();

		private string imageDirectory;
	}
}
