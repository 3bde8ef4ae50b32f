/*
 * Eyedropper window that samples colors from the image file named by the owning picker's MyUrl. On
 * construction it remembers the picker's current color, loads the image for display and sets a
 * custom cursor. Each mouse move reads the pixel under the cursor, shows its RGB values in a
 * contrasting text color and pushes the color to the picker as a live preview. A left click
 * commits the pixel's color, while a right click or Escape restores the remembered color. All
 * three close the window, delete the image file and re-enable the picker's _border.
 */
using System;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using Color = System.Windows.Media.Color;

namespace Torvoto.Controls
{
    /// <summary>
    /// GetColorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class GetColorWindow : Window, INotifyPropertyChanged
    {
        #region//定义
        private double _X;
        private double _Y;
        public ColorPicker _picker;
        public ImageSource im;
        public ImageSource images;
        private BinaryReader binreader;
        private BitmapImage bitmap;
        private System.Windows.Media.Color _Color;
        private System.Windows.Point point;
        /// <summary>
        /// Picker color at the moment the window opened, restored on right click or Escape.
        /// </summary>
        private Color _Colors;//临时颜色
        #endregion
        public GetColorWindow(ColorPicker picker)
        {
            this._picker = picker;
            InitializeComponent();
            // load runs after InitializeComponent because it assigns baimage, which
            // InitializeComponent creates.
            load();
            point = new System.Windows.Point(50, 50);
            ColorAGB.Foreground = new SolidColorBrush();
            this.DataContext = this;
        }

        public double X
        {
            get { return this._X; }
            set { _X = value; OnPropertyChanged("X"); }
        }
        public double Y
        {
            get { return this._Y; }
            set { _Y = value; OnPropertyChanged("Y"); }
        }
        /// <summary>
        /// 添加事件
        /// </summary>
        /// <param name="name"></param>
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void load()
        {
            _Colors = _picker.SelectedColor;
            var uri = new Uri("/FenviDor;component/mspaint_9269.cur", UriKind.RelativeOrAbsolute);
            StreamResourceInfo uric = Application.GetResourceStream(uri);
            this.Cursor = new System.Windows.Input.Cursor(uric.Stream);
            images = readImage();
            baimage.Source = readImage();
        }

        private System.Windows.Media.Imaging.BitmapImage readImage()
        {
            binreader = new BinaryReader(File.Open(_picker.MyUrl == null ? "" : _picker.MyUrl, FileMode.Open));
            FileInfo fi = new FileInfo(_picker.MyUrl);
            // All the bytes are read and the reader is closed before decoding. The BitmapImage
            // therefore decodes from memory and leaves the file free for the File.Delete calls
            // made on close.
            Byte[] bytes = binreader.ReadBytes((int)(fi.Length));
            binreader.Close();

            bitmap = new System.Windows.Media.Imaging.BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = new MemoryStream(bytes);
            bitmap.EndInit();
            return bitmap;
        }
        /// <summary>
        /// 颜色选择属性
        /// </summary>
        public System.Windows.Media.Color color
        {
            get { return _Color; }
            set { _Color = value; }
        }
        /// <summary>
        /// catch key event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.KeyStates == Keyboard.GetKeyStates(System.Windows.Input.Key.Escape))
            {
                this.Background = null;
                images = null;
                // The handler is attached before Close, so it runs during closing, restores the
                // remembered color and re-enables the picker's border.
                Closing += (s, a) =>
                {
                    _picker._border.IsEnabled = true;
                    _picker.SelectedColor = _Colors;
                };
                this.Close();
                System.IO.File.Delete(_picker.MyUrl);
            }
        }

        /// <summary>
        /// Inverts each color channel in linear scRGB space and keeps alpha; for example, ScR 0.25
        /// becomes 0.75.
        /// </summary>
        private Color InvertColor(Color originalColor)
        {
            return new Color()
            {
                ScR = (float)(1.0 - originalColor.ScR),
                ScG = (float)(1.0 - originalColor.ScG),
                ScB = (float)(1.0 - originalColor.ScB),
                ScA = originalColor.ScA
            };
        }

        /// <summary>
        /// 判断当前点选取的图像的颜色亮度
        /// </summary>
        /// <param name="pickedColor">选择的颜色</param>
        /// <returns>亮度小于0.4选择白色，否则选择黑色</returns>
        private Color GetTextColor(System.Windows.Media.Color pickedColor)
        {

            // Weighted luminance over the linear channels: pure blue gives 0.0722, below 0.4, so
            // the text is white; pure green gives 0.7152, so the text is black.
            if (0.2126 * pickedColor.ScR + 0.7152 * pickedColor.ScG + 0.0722 * pickedColor.ScB < 0.4)
            {
                return Colors.White;
            }
            else
            {
                return Colors.Black;
            }

        }

        /// <summary>
        /// 移动图像、TextBlock和改变图像的选择颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Point p = e.GetPosition(this);
            point = new System.Windows.Point(p.X, p.Y);
            X = p.X;
            Y = p.Y;

            #region//获取图像中的颜色
            // The file is opened anew on each move and disposed at the end, because a Bitmap built
            // from a file name keeps that file locked until it is disposed.
            System.Drawing.Bitmap mpicturecent = new Bitmap(_picker.MyUrl);

            // The window position in device-independent units is used directly as pixel
            // coordinates and clamped into the image. On a 1920-pixel-wide image, X = -3 reads
            // column 0 and X = 2000 reads column 1919. Convert.ToInt32 rounds halves to even, so
            // 10.5 becomes 10.
            System.Drawing.Color cur = mpicturecent.GetPixel(Math.Max(0, Math.Min(mpicturecent.Width - 1, Convert.ToInt32(e.GetPosition(this).X))), Math.Max(0, Math.Min(mpicturecent.Height - 1, Convert.ToInt32(e.GetPosition(this).Y))));

            System.Windows.Media.Color rgb = System.Windows.Media.Color.FromArgb(cur.A, cur.R, cur.G, cur.B);

            ColorAGB.Text = "RGB:" + rgb.R.ToString() + "," + rgb.G.ToString() + "," + rgb.B.ToString();

            ((SolidColorBrush)ColorAGB.Foreground).Color = GetTextColor(rgb);
            // Writing to the picker on every move gives a live preview, which is why the cancel
            // paths restore _Colors.
            _picker.RefColor = new SolidColorBrush(rgb);
            _picker.SelectedColor = rgb;

            borders.Background = new SolidColorBrush(rgb);
            mpicturecent.Dispose();
            mpicturecent = null;
            #endregion
        }
        /// <summary>
        /// 鼠标左键按下，获取图像中的颜色值后，选择颜色并且关闭此窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Detaching MouseMove first stops a later move event from overwriting the committed
            // color before the window closes.
            this.MouseMove -= new MouseEventHandler(Window_MouseMove);
            System.Drawing.Bitmap mp = new Bitmap(_picker.MyUrl);
            System.Drawing.Color curr = mp.GetPixel(Math.Max(0, Math.Min(mp.Width - 1, Convert.ToInt32(e.GetPosition(this).X))), Math.Max(0, Math.Min(mp.Height - 1, Convert.ToInt32(e.GetPosition(this).Y))));
            System.Windows.Media.Color rgbs = System.Windows.Media.Color.FromArgb(curr.A, curr.R, curr.G, curr.B);
            _picker.RefColor = new SolidColorBrush(rgbs);
            _picker.SelectedColor = rgbs;
            // Disposing the Bitmap before File.Delete releases its lock on the file.
            mp.Dispose();
            this.Background = null;
            images = null;
            this.Close();
            System.IO.File.Delete(_picker.MyUrl);
            _picker._border.IsEnabled = true;
        }
        /// <summary>
        /// 鼠标右键按下，还原至之前的颜色之并且关闭此窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Background = null;
            images = null;
            this.Close();
            System.IO.File.Delete(_picker.MyUrl);
            // Restores the color saved in load, undoing the preview set by mouse moves.
            _picker.SelectedColor = _Colors;
            _picker._border.IsEnabled = true;
        }
    }

}
