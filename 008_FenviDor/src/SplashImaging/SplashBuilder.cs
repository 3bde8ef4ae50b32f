/*
 * Writes the splash-screen logo file "fshmi.logo" for an HMI project from a splash screen
 * configuration and a device. The public Build resolves the background color, fits and repositions
 * the target rectangle for the display orientation, picks a canvas size, and passes everything to
 * the private Build. For the runtime models "c200s", "a53" and "h500s" it draws the image onto a
 * filled canvas, rotates it and saves a BMP. For other models it writes a binary ImageHeader
 * followed by raw pixel rows. The static device and sub-runtime fields are set by the public Build
 * and read by the helpers, so that call must come first.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BuildErrors;
using Converters4;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.HMI.SplashScreen.Exceptions;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Window;
using FenviDor.HMIWizard;
using FenviDor.Project;
using System.Runtime.InteropServices;
using Image = System.Drawing.Image;

namespace SplashImaging
{
	internal class SplashBuilder
	{
		/// <summary>
		/// Set at the start of each public Build and read later by the private Build to choose the
		/// rotation and the header's width and height order.
		/// </summary>
		private static ILocalDevice _localDevice;
		/// <summary>
		/// Runtime name used by getCurrentHMIModel when the project is not in build mode 2 with a
		/// compatible model; it is cast to string there.
		/// </summary>
		private static object _subRuntime;

		#region Public Methods

		/// <summary>
		/// Any failure here, including a bad color string or a missing image, surfaces as a
		/// LocatedBuildException pointing at the splash screen location.
		/// </summary>
		public static void Build([NotNull] DirectoryName projectDirectory,
			[NotNull] SplashScreenConfigModel splashScreen,
			[NotNull] ILocalDevice localDevice, object subRuntime)
		{
			try
			{
				_localDevice = localDevice;
				_subRuntime = subRuntime;

				IHmiConfiguration config = localDevice.GetConfiguration();

				// The output path uses the resolved project directory, while the image path passed
				// below combines the unresolved one.
				string fileName = Path.Combine((string)PathResolver.Resolve((string)projectDirectory), "fshmi.logo");

				#region Write Splash Screen Data

				var backgroundColor = System.Drawing.Color.Black;
				if (!String.IsNullOrWhiteSpace(splashScreen.BackgroundColor))
				{
					// ColorConverter accepts color names or hex strings; an unrecognized string
					// throws and is rewrapped by the catch below.
					backgroundColor = (System.Drawing.Color)new System.Drawing.ColorConverter().ConvertFromString(splashScreen.BackgroundColor);
				}

				var devWidth = config.PixelWidth;
				var devHeight = config.PixelHeight;
				var targetWidth = splashScreen.Width;
				var targetHeight = splashScreen.Height;

				var imageFile = splashScreen.ImagePath;
				var targetX = splashScreen.X;
				var targetY = splashScreen.Y;

				string currentHmiModel = getCurrentHMIModel();

				// Models other than these three have the target size clamped to the device pixel
				// size and the origin mapped into the rotated device frame. For example,
				// StandAlone on an 800-wide device with splash Y 10 and Height 100 gives targetX
				// 800 - 10 - 100 = 690 and targetY equal to splash X.
				if (!currentHmiModel.Equals("c200s") && !currentHmiModel.Equals("a53") && !currentHmiModel.Equals("h500s"))
				{
					if (targetHeight > devHeight)
						targetHeight = devHeight;

					if (targetWidth > devWidth)
						targetWidth = devWidth;

					switch (localDevice.DisplayType)
					{
						case DisplayType.Opi:
							targetX = splashScreen.X;
							targetY = splashScreen.Y;
							break;
						case DisplayType.StandAlone:
							targetX = devWidth - splashScreen.Y - splashScreen.Height;
							targetY = splashScreen.X;
							break;
						case DisplayType.RemoteApp:
							targetX = splashScreen.Y;
							targetY = devHeight - splashScreen.X - splashScreen.Width;
							break;
						case DisplayType.RemoteWindow:
							targetX = devWidth - splashScreen.X - splashScreen.Width;
							targetY = devHeight - splashScreen.Y - splashScreen.Height;
							break;
					}
				}

				if (!currentHmiModel.Equals("a8"))
				{
					// A canvas size set on the splash screen wins; otherwise the project display
					// size, or its LogoDefault when present, is used with X and Y swapped for the
					// two rotated display types.
					if (splashScreen.CanvasWidth != 0 && splashScreen.CanvasHeight != 0)
					{
						devWidth = splashScreen.CanvasWidth;
						devHeight = splashScreen.CanvasHeight;
					}
					else
					{
						var projectInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);
						bool isRotated = localDevice.DisplayType == DisplayType.StandAlone || localDevice.DisplayType == DisplayType.RemoteApp;

						devWidth = isRotated ? projectInfo.DisplaySize.Y : projectInfo.DisplaySize.X;
						devHeight = isRotated ? projectInfo.DisplaySize.X : projectInfo.DisplaySize.Y;

						if (projectInfo.HMIConfig.LogoDefault != null)
						{
							devWidth = isRotated ? projectInfo.HMIConfig.LogoDefault.Y : projectInfo.HMIConfig.LogoDefault.X;
							devHeight = isRotated ? projectInfo.HMIConfig.LogoDefault.X : projectInfo.HMIConfig.LogoDefault.Y;
						}
					}

					// Dimensions are made even, so a width of 799 becomes 800.
					if (devWidth % 2 == 1)
						devWidth += 1;

					if (currentHmiModel.Equals("h500s"))
					{
						// For h500s the width is aligned to 16 pixels: 810 leaves 10, so it grows
						// to 816 if below the device pixel width, or shrinks to 800 otherwise.
						int adjustment = devWidth % 16;
						if (adjustment != 0)
						{
							if (devWidth < config.PixelWidth)
								devWidth += 16 - adjustment;
							else
								devWidth -= adjustment;
						}
					}

					if (devHeight % 2 == 1)
						devHeight += 1;
				}

				Build(devWidth, devHeight, (byte)localDevice.ColorBits,
					Path.Combine((string)projectDirectory, imageFile), (short)targetX, (short)targetY,
					(short)targetWidth, (short)targetHeight, backgroundColor, splashScreen.IsEnabled, fileName, BuildService.Instance.UseBgrForCurrentModel());

				#endregion
			}
			catch (Exception)
			{
				// The original exception is dropped; only the splash screen location is reported.
				var exp = new LocatedBuildException();
				exp.SetLocation(RootLocationTable.SplashScreen);
				throw exp;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Marshals the header into its unmanaged sequential layout, four Int16 then three UInt32,
		/// which is 20 bytes, in field order.
		/// </summary>
		private static byte[] Build(ImageHeader header)
		{
			int size = Marshal.SizeOf(header);
			byte[] bytes = new byte[size];
			IntPtr pointer = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(header, pointer, true);
			Marshal.Copy(pointer, bytes, 0, size);
			Marshal.FreeHGlobal(pointer);
			return bytes;
		}

		/// <summary>
		/// Returns a new bitmap in the given format holding a copy of left with image drawn at
		/// (hited, ved) over a white rectangle of the image's size; the caller owns and must
		/// dispose it.
		/// </summary>
		private static Bitmap Combine( System.Drawing.Image left, Image image, int hited, int ved, PixelFormat pixelFormat )
		{
			var bitmap = new Bitmap( left.Width, left.Height, pixelFormat );
			using ( var graphics = Graphics.FromImage( bitmap ) )
			{
				graphics.Clear( Color.White );
				graphics.DrawImage( left, 0, 0, left.Width, left.Height );

				graphics.FillRectangle( Brushes.White, hited, ved, image.Width, image.Height );
				graphics.DrawImage( image, hited, ved, image.Width, image.Height );
			}

			return bitmap;
		}

		/// <summary>
		/// Stretches the whole image to exactly width by height with bicubic filtering, without
		/// keeping the aspect ratio.
		/// </summary>
		private static Bitmap ResizeImage( Image image, int width, int height )
		{
			var destImage = new Bitmap( width, height );

			using ( var graphic = Graphics.FromImage( destImage ) )
			{
				graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				graphic.DrawImage( image, new Rectangle( 0,0, width, height ), new Rectangle( 0, 0, image.Width, image.Height ), GraphicsUnit.Pixel );
			}

			return destImage;
		}

		private static void Build(int devWidth, int devHeight, byte deviceColorBitDepth,
			string imageFile, short targetX, short targetY, short targetWidth, short targetHeight,
			Color backgroundColor, bool isEnabled, string outputFilePath, bool reverseColor)
		{
			string currentHmiModel = getCurrentHMIModel();

			// This path writes a plain BMP and never writes an ImageHeader; Image.FromFile throws
			// if the image file is missing.
			if (currentHmiModel == "c200s" || currentHmiModel == "a53" || currentHmiModel == "h500s")
			{
				#region c200s,a53,h500s

				using (Bitmap canvas = new Bitmap(devWidth, devHeight))
				{
					using (Graphics canvasGraphics = Graphics.FromImage(canvas))
						canvasGraphics.Clear(backgroundColor);

					using (Image image = Image.FromFile(imageFile))
					using (Bitmap resized = ResizeImage(image, targetWidth, targetHeight))
					{
						PixelFormat pixelFormat = ToOutputPixelFormat(deviceColorBitDepth, image.PixelFormat);

						using (Bitmap combined = Combine(canvas, resized, targetX, targetY, pixelFormat))
						{
							RotateImage(combined, _localDevice.DisplayType);
							// The file name is fixed here, so the output lands in the same place
							// as outputFilePath built by the public Build.
							combined.Save(Path.Combine(Path.GetDirectoryName(outputFilePath), "fshmi.logo"), ImageFormat.Bmp);
						}
					}
				}

				#endregion
				return;
			}

			#region default

			#region Create File stream using FileStream

			using (FileStream outFile = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write, FileShare.Read))
			{
				UInt32 bgColor = 0;
				// The background color is encoded only when the image does not cover the whole
				// device or is offset; an 800 by 480 image at (0, 0) on an 800 by 480 device
				// leaves it 0.
				if (devWidth > targetWidth + targetX || devHeight > targetHeight + targetY || targetX > 0 || targetY > 0)
				{
					var backColorA = System.Windows.Media.Color.FromArgb(backgroundColor.A,
						backgroundColor.R, backgroundColor.G, backgroundColor.B);
					bgColor = backColorA.ToColor(deviceColorBitDepth, reverseColor);
				}

				// With no usable image the file holds only a header with zero width and height.
				if (String.IsNullOrWhiteSpace(imageFile) || !File.Exists(imageFile))
				{
					ImageHeader header = new ImageHeader
					{
						TargetX = targetX,
						TargetY = targetY,
						ImageWidth = 0,
						ImageHeight = 0,
						BitDepth = deviceColorBitDepth,
						Options = bgColor
					};
					// The checksum is the plain sum of the other header fields, truncated to 32
					// bits.
					header.Checksum = (UInt32)(header.TargetX + header.TargetY + header.ImageWidth + header.ImageHeight + header.BitDepth + header.Options);

					byte[] headerBytes = Build(header);

					outFile.Write(headerBytes, 0, headerBytes.Length);

					outFile.Close();
				}
				else
				{
					using (Bitmap source = new Bitmap(imageFile))
					{
						// Rotation happens before the size check, so the 2048 limit applies to the
						// rotated dimensions.
						RotateImage(source, _localDevice.DisplayType);

						if (source.Width > 2048 || source.Height > 2048)
						{
							throw new ImportImageException();
						}

						// For the two rotated display types the target width and height are
						// swapped to match the rotated source.
						short width = (_localDevice.DisplayType == DisplayType.RemoteApp
						|| _localDevice.DisplayType == DisplayType.StandAlone) ? targetHeight : targetWidth;
						short height = (_localDevice.DisplayType == DisplayType.RemoteApp
							|| _localDevice.DisplayType == DisplayType.StandAlone) ? targetWidth : targetHeight;

						var outputformat = ToOutputPixelFormat(deviceColorBitDepth, source.PixelFormat);

						ImageHeader header = new ImageHeader
						{
							TargetX = targetX,
							TargetY = targetY,
							ImageWidth = width,
							ImageHeight = height,
							BitDepth = (uint)(outputformat == PixelFormat.Format16bppRgb565 ? 16 : 24),
							Options = bgColor
						};
						header.Checksum = (UInt32)(header.TargetX + header.TargetY + header.ImageWidth + header.ImageHeight + header.BitDepth + header.Options);

						byte[] headerBytes = Build(header);
						outFile.Write(headerBytes, 0, headerBytes.Length);

						using (Bitmap destination = new Bitmap(width, height, outputformat))
						{
							using (Graphics g = Graphics.FromImage(destination))
							{
								Rectangle rect = new Rectangle(0, 0, destination.Width, destination.Height);
								g.DrawImage(source, rect, 0, 0, source.Width, source.Height, GraphicsUnit.Pixel);

								// Color order is reversed when BuildService reports BGR for the
								// current model, before the pixels are read out.
								if (reverseColor)
								{
									destination.ReverseColor();
								}

								var futureData = destination.LockBits(rect, ImageLockMode.ReadOnly, outputformat);

								WriteBitmapData(futureData, outFile, (byte)(outputformat == PixelFormat.Format16bppRgb565 ? 2 : 4));

								destination.UnlockBits(futureData);
							}
						}
					}

					outFile.Close();
				}
			}

			#endregion
			#endregion
		}

		private static void RotateImage(Image source, DisplayType displayType)
		{
			switch ( displayType )
			{
				case DisplayType.StandAlone:
					source.RotateFlip( RotateFlipType.Rotate90FlipNone );
					break;
				case DisplayType.RemoteApp:
					source.RotateFlip( RotateFlipType.Rotate270FlipNone );
					break;
				case DisplayType.RemoteWindow:
					source.RotateFlip( RotateFlipType.Rotate180FlipNone );
					break;
			}
		}

		/// <summary>
		/// Copies each row without its stride padding into one buffer, then writes it. With 4-byte
		/// pixels every fourth byte is zeroed; for row 0 of a 3-pixel-wide image that is indices 3,
		/// 7 and 11.
		/// </summary>
		private static void WriteBitmapData( BitmapData data, Stream stream, byte outputByes )
		{
			if ( stream == null )
			{
				throw new ArgumentNullException( "stream" );
			}

			byte[] buffer = new byte[ data.Width * outputByes * data.Height ];

			for ( int i = 0; i < data.Height; i++ )
			{
				System.Runtime.InteropServices.Marshal.Copy(
					data.Scan0 + ( i * data.Stride ), buffer, data.Width * outputByes * i, data.Width * outputByes );
			}

			if ( outputByes == 4 )
			{
				for ( int i = 0; i < data.Height; i++ )
				{
					for ( int j = 3 + ( data.Width * outputByes * i ); j < data.Width * outputByes * ( i + 1 ); j += 4 )
					{
						buffer[ j ] = 0x00;
					}
				}
			}

			stream.Write( buffer, 0, buffer.Length );
		}

		/// <summary>
		/// Indexed and 16-bit sources always become RGB565 whatever the device depth; true-color
		/// sources become RGB565 only for a 16-bit device and 32bppRgb otherwise. Any other format
		/// throws a LocatedBuildException.
		/// </summary>
		private static PixelFormat ToOutputPixelFormat( byte bitDepth, PixelFormat pixelFormat )
		{
			switch ( pixelFormat )
			{
				case PixelFormat.Format1bppIndexed:
				case PixelFormat.Format4bppIndexed:
				case PixelFormat.Format8bppIndexed:
				case PixelFormat.Format16bppRgb555:
				case PixelFormat.Format16bppRgb565:
				case PixelFormat.Format16bppArgb1555:
				case PixelFormat.Format16bppGrayScale:
				case PixelFormat.Canonical:
					return PixelFormat.Format16bppRgb565;

				case PixelFormat.Format24bppRgb:
				case PixelFormat.Format32bppRgb:
				case PixelFormat.Format32bppArgb:
				case PixelFormat.Format32bppPArgb:
				case PixelFormat.Format48bppRgb:
				case PixelFormat.Format64bppArgb:
				case PixelFormat.Format64bppPArgb:
					return bitDepth == 16 ? PixelFormat.Format16bppRgb565 : PixelFormat.Format32bppRgb;
			}

			var exp = new LocatedBuildException();
			exp.SetLocation(RootLocationTable.SplashScreen);
			throw exp;
		}

		/// <summary>
		/// In build mode 2 with a compatible model, the first sub-CPU's runtime is preferred and
		/// the project runtime is the fallback; otherwise _subRuntime is used when non-empty.
		/// </summary>
		public static String getCurrentHMIModel()
		{
			if (FenviDor.Project.FsProjectService.ProjectBuildModeId == 2
				&& FenviDor.Project.FsProjectService.IsProjectCompatibleModel)
			{
				String result = String.Empty;
				var hmiConfig = FsProjectService.GetCurrentHMIInfo()?.HMIConfig;

				if (hmiConfig != null && hmiConfig.SubCPUs != null && hmiConfig.SubCPUs.Count > 0)
				{
					result = hmiConfig.SubCPUs[0].Runtime;
				}

				return string.IsNullOrEmpty(result) ? FsProjectService.GetCurrentHMIInfo().HMIConfig.Runtime : result;
			}

			if (string.IsNullOrEmpty((String)_subRuntime))
			{
				return FsProjectService.GetCurrentHMIInfo().HMIConfig.Runtime;
			}

			return (String)_subRuntime;
		}

		#endregion

		/// <summary>
		/// Field order and types define the on-disk header bytes produced by the struct-to-bytes
		/// Build, so reordering or retyping fields changes the file format.
		/// </summary>
		private struct ImageHeader
		{
			public Int16 TargetX;
			public Int16 TargetY;
			public Int16 ImageWidth;
			public Int16 ImageHeight;
			public UInt32 BitDepth;
			public UInt32 Options;
			public UInt32 Checksum;
		}
	}
}
