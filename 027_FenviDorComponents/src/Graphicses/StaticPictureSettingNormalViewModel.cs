/*
 * Backs the general-settings page of a static picture, with its StaticPictureNormalInfo as Model.
 * It imports an image either from a file or from the project graph library through the parent view
 * model. It keeps the zoom and transparency flags matched to where the picture came from:
 * RefreshStatus recomputes them after each import and whenever the model reports a change to its
 * origin or all-pictures setting. While the view is open, edits to the position's width or height
 * resize the other side to keep the raw image's aspect ratio when that option is on. The handlers
 * are attached in OnViewOpened and removed in OnViewClosed, so no automatic resizing happens
 * before the view opens or after it closes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Torvoto.Presentation.Services;
using FenviDor.Components.Converter;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Graphic;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using Microsoft.Win32;
using MessageService = Torvoto.Presentation.Services.MessageService;
using Presentation = Torvoto.Presentation;

namespace FenviDor.Components.Graphicses
{
	public class StaticPictureSettingNormalViewModel : ScreenBase<StaticPictureNormalInfo>
	{
		/// <summary>
		/// Resolved from resources once and shared by all instances; it is the title of the error
		/// box shown when an import fails.
		/// </summary>
		private static readonly string FindImageErrorCaption = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticPictureSettingNormal.FIND_IMAGE_ERROR_CAPTION}");

		private DesignItem _designItem;
		private bool _canCustomAlphaColor;
		private bool _canUsePngAlpha;
		private bool _canZoom;

		public StaticPictureSettingViewModel MainVM { get; private set; }

		public DesignItem DesignItem
		{
			get { return _designItem; }
			set
			{
				if (value == _designItem) return;
				_designItem = value;
				NotifyOfPropertyChange(() => DesignItem);
			}
		}

		public bool CanCustomAlphaColor
		{
			get { return _canCustomAlphaColor; }
			set
			{
				_canCustomAlphaColor = value;
				NotifyOfPropertyChange(() => CanCustomAlphaColor);
			}
		}

		public bool CanUsePngAlpha
		{
			get { return _canUsePngAlpha; }
			set
			{
				if (value == _canUsePngAlpha) return;
				_canUsePngAlpha = value;
				NotifyOfPropertyChange(() => CanUsePngAlpha);
			}
		}

		public bool CanZoom
		{
			get { return _canZoom; }
			set
			{
				_canZoom = value;
				NotifyOfPropertyChange(() => CanZoom);
			}
		}

		public StaticPictureSettingNormalViewModel(StaticPictureNormalInfo info, StaticPictureSettingViewModel mainViewModel)
		{
			DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticPictureSettingView.GeneralProperty}");
			this.Model = info;
			this.MainVM = mainViewModel;

			// Sets the flags to match the model's existing picture origin before any view is
			// shown.
			this.RefreshStatus();
		}

		protected override object CreateView()
		{
			return new StaticPictureSettingNormalView();
		}

		/// <summary>
		/// Acts only when the fixed aspect ratio option is on. An empty property name, which means
		/// all properties changed, or a width change derives the height. A height change derives
		/// the width.
		/// </summary>
		void PositionPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Model.SizeZoom.IsFixLatitudeScale)
			{
				if (e.PropertyName == String.Empty || e.PropertyName == GraphicsPosition.WidthProperty.Name)
				{
					this.FixLatitudeScale();
				}
				else if (e.PropertyName == GraphicsPosition.HeightProperty.Name)
				{
					this.FixLatitudeScaleByHeight();
				}
			}
		}

		public void ImportFromFile()
		{
            var openFileDialog = new OpenFileDialog
                {
                    Multiselect = false,
                    Filter = "Image Files(*.jpg;*.png;*.bmp;*.gif;*.svg)|*.jpg;*.png;*.bmp;*.gif;*.svg"
                };

		    if (openFileDialog.ShowDialog() == true)
			{
				try
				{
				    // The name is lower-cased first, so ".SVG" also matches. The SVG is converted
				    // with ImageFormat.Png, and the returned path replaces FileName, so
				    // LoadFromFile receives the converted file.
				    if (Path.GetExtension(openFileDialog.FileName.ToLower()) == ".svg")
				    {
                        openFileDialog.FileName = new SvgImageConverter().ToSvgImgConvertFormat(openFileDialog.FileName,
                                                                                                System.Drawing.Imaging.ImageFormat.Png);
				    }
					MainVM.Model.LoadFromFile(openFileDialog.FileName);
					RefreshStatus();
                    //每次导入图片时，清除之前导入SVG图片使用过的临时图片
                    string deletePath = Path.Combine(PropertyService.ConfigDirectory, "SvgImage");
                    // The temporary folder is removed only after LoadFromFile has read from it.
                    // Any exception from conversion, loading or deletion ends up in the error box
                    // below.
                    if (Directory.Exists(deletePath))
                    {
                        Directory.Delete(deletePath, true);
                    }
				}
				catch (Exception ex)
				{
					MessageService.Show(ex.Message, FindImageErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		public void ImportFromGraphLibrary()
		{
            // A null result leaves the model and the flags untouched.
            IStatusVectorGraphic graphic = Model.ProjectContext.Services.ProjectGraphLibraryService.ImportOrSelectStatusVector(null);

			if (graphic != null)
			{
				MainVM.Model.LoadFromGraphLib(graphic.Parent.Id, graphic.Index);
				RefreshStatus();
			}
		}

		/// <summary>
		/// Zoom and a custom transparent colour are allowed only for pictures from a file. PNG
		/// alpha also needs the file's metadata to report PNG, and any exception while reading that
		/// metadata disables it instead of propagating.
		/// </summary>
		private void RefreshStatus()
		{
			CanZoom = Model.PictureOrigin == PictureOriginType.File;
			CanCustomAlphaColor = Model.PictureOrigin == PictureOriginType.File;

			try
			{
				CanUsePngAlpha = Model.PictureOrigin == PictureOriginType.File
				    && Model.PictureMetadata.IsPng;
			}
			catch (Exception)
			{
				CanUsePngAlpha = false;
			}
		}

		/// <summary>
		/// Returns the image size from the file metadata or from the graph library entry. It throws
		/// InvalidOperationException when no picture is imported or the origin is none of the known
		/// kinds; the resizing methods below catch this and do nothing.
		/// </summary>
		public Size GetRawSize()
		{
			if (Model.PictureOrigin == PictureOriginType.None)
			{
				throw new InvalidOperationException("没有导入图片。"); //未导入图片
			}
			if (Model.PictureOrigin == PictureOriginType.File)
			{
				return new Size(Model.PictureMetadata.RawWidth, Model.PictureMetadata.RawHeight);
			}
			if (Model.PictureOrigin == PictureOriginType.GraphicsLibrary)
			{
				var findGraphStatus = GetGraphStatusInfo();
				return new Size(findGraphStatus.GraphInfo.Width, findGraphStatus.GraphInfo.Height);
			}
			
			throw new InvalidOperationException("未知图片来源。");//未知图片来源
		}

		private HMI.GraphStatusInfo GetGraphStatusInfo()
		{
			var findGraphStatus = GetGraphStatusInfo(Model.GraphId, Model.StatusIndex);

			return findGraphStatus;
		}

		/// <summary>
		/// Never returns null: it throws InvalidOperationException without a current project and
		/// ArgumentNullException when the root category has no matching graph status.
		/// </summary>
		private static HMI.GraphStatusInfo GetGraphStatusInfo(Guid id, Int32 statusId)
		{
			if (FsProjectService.CurrentProject == null)
			{
				throw new InvalidOperationException("当前工程为空。");//当前工程为空
			}

			var findGraphStatus = FsProjectService.CurrentProject.GraphLib.RootGraphCategory.FindGraphStatus(id, statusId);

			if (findGraphStatus == null)
			{
				throw new ArgumentNullException("findGraphStatus");
			}

			return findGraphStatus;
		}

		/// <summary>
		/// Copies the raw image size into the position, and silently keeps the current size when
		/// the raw size cannot be determined.
		/// </summary>
		public void UseOriginSize()
		{
			Size rawSize;

			try
			{
				rawSize = GetRawSize();
			}
			catch (Exception)
			{
				return;
			}

			Model.Position.Width = rawSize.Width;
			Model.Position.Height = rawSize.Height;
		}

		/// <summary>
		/// Keeps the width and derives the height. For example, a raw size of 400×200 gives a ratio
		/// of 2, so a width of 300 yields a height of 150. A zero raw side throws rather than
		/// dividing by zero, unlike a missing picture, which just returns.
		/// </summary>
		public void FixLatitudeScale()
		{
			Size rawSize;

			try
			{
				rawSize = GetRawSize();
			}
			catch (Exception)
			{
				return;
			}

            if (Presentation.DoubleUtil.IsZero(rawSize.Width))
			{
				throw new InvalidOperationException("图片宽度不能为0。");
			}
			if (Presentation.DoubleUtil.IsZero(rawSize.Height))
			{
				throw new InvalidOperationException("图片高度不能为0。");
			}

			var aspectRatio = rawSize.Width / rawSize.Height;

			Model.Position.Height = Model.Position.Width / aspectRatio;
		}

		/// <summary>
		/// Keeps the height and derives the width: with a raw size of 400×200 (ratio 2), a height
		/// of 150 yields a width of 300.
		/// </summary>
		public void FixLatitudeScaleByHeight()
		{
			Size rawSize;

			try
			{
				rawSize = GetRawSize();
			}
			catch (Exception)
			{
				return;
			}

            if (Presentation.DoubleUtil.IsZero(rawSize.Width))
			{
				throw new InvalidOperationException("图片宽度不能为0。");
			}
			if (Presentation.DoubleUtil.IsZero(rawSize.Height))
			{
				throw new InvalidOperationException("图片高度不能为0。");
			}

			var aspectRatio = rawSize.Width / rawSize.Height;

			Model.Position.Width = Model.Position.Height * aspectRatio;
		}

		protected override void OnViewOpened()
		{
			base.OnViewOpened();

			// Subscriptions live only while the view is open and are undone in OnViewClosed.
			Model.PropertyChanged += Model_PropertyChanged;
			Model.Position.PropertyChanged += PositionPropertyChanged;
		}

		void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// An empty property name signals that all properties changed, so it also triggers a
			// refresh.
			if (e.PropertyName == StaticPictureNormalInfo.IsAllPicturesProperty.Name
				|| e.PropertyName == StaticPictureNormalInfo.PictureOriginProperty.Name
				|| e.PropertyName == String.Empty)
			{
				RefreshStatus();
			}
		}

		protected override void OnViewClosed()
		{
			base.OnViewClosed();

			Model.PropertyChanged -= Model_PropertyChanged;
			Model.Position.PropertyChanged -= PositionPropertyChanged;
		}

        public string HelpContextKey
        {
            get
            {
                return "StaticPicture";
            }
        }
	}
}
