/*
 * Screen for a component's video settings. The constructor fetches the storage-full and camera
 * video source lists for binding and holds the VideoInfo model. SelectLocation lets the user pick
 * a folder in a Windows Forms dialog and writes it to the model's StorageDirectory.
 */
using ICSharpCode.Core;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.View;
using System.Windows;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    public class VideoViewModel:ScreenBase<VideoInfo>
    {
        public VideoStorageFullCollection StorageFullCollection
        {
            get; set;
        }
        
        public CameraVideoSourceCollection VedioSourceCollection
        {
            get; set;
        }

        public VideoViewModel(VideoInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.Video.Name}");
            StorageFullCollection = VideoStorageFullCollection.Fetch();
            VedioSourceCollection = CameraVideoSourceCollection.Fetch();
            Model = info;
        }


        protected override object CreateView()
        {
            return new VideoView();
        }

        /// <summary>
        /// 选择存放位置
        /// </summary>
        public void SelectLocation()
        {
            System.Windows.Forms.FolderBrowserDialog p = new System.Windows.Forms.FolderBrowserDialog();
            // Any result other than OK leaves StorageDirectory unchanged.
            if (p.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Model.StorageDirectory = p.SelectedPath;
            }
        }


    }



}
