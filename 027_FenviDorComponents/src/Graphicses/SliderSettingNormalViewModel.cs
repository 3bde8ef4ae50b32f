/*
 * View model for the slider's general-properties page, which manages an ordered list of imported
 * images. Each SliderImageInfo carries an Index, and the list is shown through a collection view
 * sorted by that Index. Importing appends images with rising indices. Deleting closes the gap in
 * the numbering, and moving up or down swaps the Index with the neighbouring image. After each
 * change SelectedImage is set again so the bound view shows the new state. The transition-effect
 * choices and file-source choices are fetched once when the object is built.
 */
using System;
using System.Linq;
using ICSharpCode.Core;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using Csla;
using FenviDor.Components.DataSource;
using Torvoto.Presentation.Services;
using System.IO;
using FenviDor.View;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// SliderSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public class SliderSettingNormalViewModel : ScreenBase<SliderNormalInfo>
    {
        public SliderSettingViewModel MainVM { get; private set; }

        public SliderFileSourceCollection SliderFileSourceCollection { get; private set; }

        /// <summary>
        /// Next Index to assign during an import; btnImp resets it to the current image count.
        /// </summary>
        private int index = 1;

        public SliderSettingNormalViewModel(SliderNormalInfo info, SliderSettingViewModel mainViewModel)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.SliderNormalInfoTitle}");
            Model = info;
            MainVM = mainViewModel;
            TransitionEffectsTypeCollection = TransitionEffectsTypeCollection.Fetch();
            SliderFileSourceCollection = SliderFileSourceCollection.Fetch();
            // A blank file source defaults to the first available key, or to null if the fetched
            // collection is empty.
            if (string.IsNullOrWhiteSpace(Model.SliderFileSource))
            {
                Model.SliderFileSource = SliderFileSourceCollection.Select(x => x.Key).FirstOrDefault();
            }
        }

        protected override object CreateView()
        {
            return new SliderSettingNormalView();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // The ChildChanged handler is attached only between activation and deactivation.
            Model.ChildChanged += new EventHandler<Csla.Core.ChildChangedEventArgs>(Model_ChildChanged);
        }



        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            Model.ChildChanged -= new EventHandler<Csla.Core.ChildChangedEventArgs>(Model_ChildChanged);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (Model.ImportedImages.Count > 0)
            {
                // Setting null first means bound controls see a real change of value even when the
                // same first image is selected again.
                SelectedImage = null;
                SelectedImage = Model.ImportedImages[0];

            }
            else
            {
                SelectedImage = null;
            }
        }

        /// <summary>
        /// 当有Image被添加到集合中时，默认选中最后一个Image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {

            // Only a "Count" change, such as an add or a remove, triggers reselection. The current
            // image is reassigned through null, and the selection is cleared when no images are
            // left.
            if (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == "Count")
            {
                if (Model.ImportedImages.Count > 0)
                {
                    var currentInfo = SelectedImage;
                    SelectedImage = null;
                    SelectedImage = currentInfo;
                }
                else
                {
                    SelectedImage = null;
                }

            }
        }

        /// <summary>
        /// 每个界图元CollectionView，用于排序
        /// </summary>
        public ICollectionView SliderImageCollectionView
        {
            get
            {
                // The default view is shared for the same collection, and sorting it by Index
                // makes the display order follow Index rather than list position.
                ICollectionView view = CollectionViewSource.GetDefaultView(Model.ImportedImages);
                //根据属性“属性”进行排序
                SortDescription sd = new SortDescription("Index", ListSortDirection.Ascending);
                view.SortDescriptions.Add(sd);
                return view;
            }
        }

        private SliderImageInfo _selectedImage;
        /// <summary>
        /// 当前选中的图片
        /// </summary>
        public SliderImageInfo SelectedImage
        {
            get { return _selectedImage; }
            set
            {
                _selectedImage = value;
                NotifyOfPropertyChange(() => SelectedImage);
            }
        }

        /// <summary>
        /// 导入，弹出一窗口，得到图片，检验图片合法性，存储图片，并刷新视图
        /// </summary>
        public void btnImp()
        {
            // Numbering continues from the current count: with 2 images present, importing 3 files
            // gives Index 2, 3 and 4.
            index = Model.ImportedImages.Count;
            var openFileDialog = new Microsoft.Win32.OpenFileDialog()
            {
                Title = StringParser.Parse("${res:FenviDor.Components.Graphicses.SliderSettingView.OpenOpenFileDialogTitle}"),
                Filter = StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_ImportImageDialogFilter}"),
                Multiselect = true
            };
            if (openFileDialog.ShowDialog() == true)
            {
                foreach (var path in openFileDialog.FileNames)
                {
                    try
                    {
                        var file = Path.GetFileName(path);
                        // A file name already in the list needs confirmation, and answering No
                        // skips only that file.
                        if (Model.ImportedImages.Where(i => i.FileName == file).Count() > 0)
                        {
                            if (Torvoto.Presentation.Services.MessageService.Show(string.Format(StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.ImpAlertInfo}"), file), StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.ImpAlertTitle}"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.No)
                            {
                                continue;
                            }
                        }
                        // The image is decoded only to read its width and height; the stored
                        // Source is the raw file bytes.
                        var im = System.Drawing.Image.FromFile(path);
                        var imageInfo = SliderImageInfo.CreateAsChild();
                        imageInfo.FileName = Path.GetFileName(path);
                        imageInfo.Index = index;
                        imageInfo.Width = im.Width;
                        imageInfo.Height = im.Height;
                        imageInfo.Source = File.ReadAllBytes(path);
                        Model.ImportedImages.Add(imageInfo);
                        index++;
                    }
                    catch (Exception)
                    {

                        // A file that fails to load or read shows a warning and the loop goes on
                        // with the next file, so its Index is not used.
                        Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_ImportImageException}"), StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_MessageBoxCaption}"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            // This runs even when the dialog is cancelled: it selects the last image in list
            // order, or clears the selection if the list is empty.
            if (Model.ImportedImages.Count > 0)
            {
                SelectedImage = null;
                SelectedImage = Model.ImportedImages[Model.ImportedImages.Count - 1];
            }
            else
            {
                SelectedImage = null;
            }
        }

        /// <summary>
        /// Loads the file into memory so the BitmapImage does not keep the file open, and freezes
        /// it so other threads can use it.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapImage GetBitmapImage(string path)
        {
            System.Windows.Media.Imaging.BitmapImage bi = new System.Windows.Media.Imaging.BitmapImage();
            bi.BeginInit();
            byte[] bytes = System.IO.File.ReadAllBytes(path);
            bi.StreamSource = new System.IO.MemoryStream(bytes);
            bi.EndInit();
            bi.Freeze();
            return bi;
        }



        /// <summary>
        /// 删除选中图片，首先弹出警示窗口确认，若确认，删除该图片，并刷新视图
        /// </summary>
        public void btnDeleteImp()
        {
            if (Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.HMIConfiguration.DataSampleViewModel_DeleteWarning}"), StringParser.Parse("${res:FenviDor.Components.Parts.LocusCommonPropertyInfo.Delete}"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                if (SelectedImage != null)
                {
                    var count = Model.ImportedImages.Count;
                    int current = SelectedImage.Index;
                    // Every image after the deleted one moves up one place: with indices 0 to 3,
                    // deleting 1 turns 2 and 3 into 1 and 2.
                    foreach (SliderImageInfo info in Model.ImportedImages.Where(delegate(SliderImageInfo image) { return image.Index > current; }))
                    {
                        info.Index--;
                    }
                    Model.ImportedImages.Remove(SelectedImage);
                    if (Model.ImportedImages.Count > 0)
                    {
                        // The new selection is taken by list position, not by Index. The image now
                        // at the deleted image's old position is chosen, or the last one if that
                        // position is past the end.
                        if (current <= Model.ImportedImages.Count - 1)
                        {
                            SelectedImage = Model.ImportedImages[current];
                        }
                        else
                        {
                            SelectedImage = Model.ImportedImages[Model.ImportedImages.Count - 1];
                        }
                    }
                    else
                    {
                        SelectedImage = null;
                    }
                }

            }
        }

        /// <summary>
        /// 向上移动选中图片，首先判断该图片是否在第一个，若不是，将之前项图片序号加1，然后该图片序号减1
        /// </summary>
        public void btnUpImp()
        {
            if (SelectedImage != null)
            {
                ChangeIndex(SelectedImage, -1);
            }
        }

        /// <summary>
        /// 向下移动选中图片，首先判断该图片是否在最后一个，若不是，将之后项图片序号减1，然后该图片序号加1
        /// </summary>
        public void btnDownImp()
        {
            if (SelectedImage != null)
            {
                ChangeIndex(SelectedImage, 1);
            }
        }

        /// <summary>
        /// 交换两个图片序号，d=1则标记图片向下移动，d=-1则向上移动
        /// </summary>
        /// <param name="info"></param>
        /// <param name="d"></param>
        private void ChangeIndex(SliderImageInfo info, int d)
        {
            // The Index must lie between 0 and the image count. The neighbour at Index + d is then
            // found; if there is none, as at either end, nothing changes.
            int count = Model.ImportedImages.Count;
            int MINIMUM = 1;
            int currentPos = info.Index;
            if (currentPos >= MINIMUM - 1 && currentPos <= count)
            {
                //根据要被交换图片的序号找到该图片
                var target = Model.ImportedImages.FirstOrDefault(i => i.Index == currentPos + d);
                if (target != null)
                {
                    //交换
                    target.Index -= d;
                    info.Index += d;
                    SliderImageCollectionView.Refresh();
                }
            }
        }

        public TransitionEffectsTypeCollection TransitionEffectsTypeCollection { get; set; }

        /// <summary>
        /// 设置类型的HelpContextKey
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                return "Slide";
            }
        }
    }
}
