/*
 * Code-behind for the slider's general-properties view. It enables or disables the delete, move-up
 * and move-down buttons to match the selected image's Index and the number of images in the list.
 * The button states are refreshed on load, on a selection change, on a source update and around
 * each move. The use-imported-images check box turns all image buttons off, or turns import back
 * on and refreshes the rest.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using Csla;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// SliderSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class SliderSettingNormalView : UserControl
    {
        public SliderSettingNormalView()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(SliderSettingNormalView_Loaded);
            this.Unloaded += new RoutedEventHandler(SliderSettingNormalView_Unloaded);
        }

        void SliderSettingNormalView_Unloaded(object sender, RoutedEventArgs e)
        {
            // New delegate instances still remove the handlers, because delegates compare by
            // target and method; after the first unload, a later Loaded no longer calls update.
            this.Loaded -= new RoutedEventHandler(SliderSettingNormalView_Loaded);
            this.Unloaded -= new RoutedEventHandler(SliderSettingNormalView_Unloaded);
        }

        void SliderSettingNormalView_Loaded(object sender, RoutedEventArgs e)
        {
            update();
        }

        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            update();
        }

        private void IntegerUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied up-down field is put back to 1 when it loses focus, so the bound value is
            // never left null.
            if (IntegerUpDown.Value == null)
            {
                IntegerUpDown.Value = 1;
            }
        }

        private void listBox1_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sets the buttons from the selected image's Index: with 3 images, Index 0 enables only
        /// down, Index 2 enables only up, and Index 1 enables both; a single image enables neither,
        /// and with no selection all three buttons are off.
        /// </summary>
        void update()
        {
            var info = listBox1.SelectedItem as SliderImageInfo;
            if (info != null)
            {
                this.btnDeleteImp.IsEnabled = true;
                if (info.Index == 0)
                {
                    this.btnUpImp.IsEnabled = false;
                    this.btnDownImp.IsEnabled = true;
                    if (listBox1.Items.Count == 1)
                    {
                        this.btnDownImp.IsEnabled = false;
                    }
                }
                else if (info.Index == this.listBox1.Items.Count - 1)
                {
                    this.btnDownImp.IsEnabled = false;
                    this.btnUpImp.IsEnabled = true;
                }
                else if (listBox1.Items.Count == 1)
                {
                    if (info.Index == 0)
                    {
                        this.btnDownImp.IsEnabled = false;
                    }
                    this.btnUpImp.IsEnabled = false;
                }
                else
                {
                    this.btnUpImp.IsEnabled = this.btnDownImp.IsEnabled = true;
                }
                // Whenever there are at least two images, the first one can always move down.
                if (listBox1.Items.Count > 1 && info.Index == 0)
                {
                    this.btnDownImp.IsEnabled = true;
                }
            }
            else
            {
                btnDeleteImp.IsEnabled = false;
                btnDownImp.IsEnabled = false;
                btnUpImp.IsEnabled = false;
            }
        }

        private void btnDownImp_Click(object sender, RoutedEventArgs e)
        {
            // The Index is moved one place down, update runs so the buttons match that position,
            // and then the Index is put back to its earlier value.
            var info = listBox1.SelectedItem as SliderImageInfo;
            var index = info.Index;
            info.Index = index + 1;
            update();
            info.Index--;
        }

        private void btnUpImp_Click(object sender, RoutedEventArgs e)
        {
            // Same as the move-down handler but in the other direction: the buttons are set for
            // the position one higher, then Index is restored.
            var info = listBox1.SelectedItem as SliderImageInfo;
            var index = info.Index;
            info.Index = index - 1;
            update();
            info.Index++;
        }

        private void listBox1_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            update();
        }

        private void selectSliderImageOriginType_UseImportedImages_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void selectSliderImageOriginType_UseImportedImages_Click(object sender, RoutedEventArgs e)
        {
            // When unchecked, all four image buttons are disabled. When checked, update sets up
            // delete and the move buttons, and import is enabled again.
            if (!selectSliderImageOriginType_UseImportedImages.IsChecked.Value)
            {
                btnUpImp.IsEnabled = btnDownImp.IsEnabled = btnDeleteImp.IsEnabled = btnImp.IsEnabled = false;
            }
            else
            {
                update();
                btnImp.IsEnabled = true;
            }
        }
    }
}
