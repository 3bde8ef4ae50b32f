/*
 * Scans the folder of a chosen project file for XML export files and lets the user pick one of
 * them in a dialog. The constructor takes a file path, reduces it to its directory, fills
 * SuperConImportList by walking a fixed folder pattern beneath it, and then pre-selects the first
 * entry. Ok reads the IsSelected flags set through the view, stores the first selected entry in
 * ImportListInfo and closes the dialog with true. SuperConImportViewModel checks for that true
 * result before it reads ImportListInfo.FilePath.
 */
using Caliburn.Micro;
using FenviDor.Hmi.DeviceTag.SuperConImport;
using FenviDor.Hmi.DeviceTag.SuperConImport.TagHelp;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace FenviDor.Hmi.DeviceTag.SuperConImport
{
    public class SuperConImportListViewModel : ScreenBase<object>
    {
        private SuperConImportListView view;

        /// <summary>
        /// Returns a new SuperConImportListView on each call and keeps the latest one in the view
        /// field.
        /// </summary>
        protected override object CreateView()
        {
            view = new SuperConImportListView();
            return view;
        }

        private ObservableCollection<SuperConImportListInfo> _superConImportList;

        public ObservableCollection<SuperConImportListInfo> SuperConImportList
        {
            get { return _superConImportList; }
            set
            {
                _superConImportList = value;
                NotifyOfPropertyChange(() => SuperConImportList);
            }
        }

        private SuperConImportListInfo _importListInfo;

        public SuperConImportListInfo ImportListInfo
        {
            get { return _importListInfo; }
            set
            {
                _importListInfo = value;
                NotifyOfPropertyChange(() => ImportListInfo);
            }
        }


        /// <summary>
        /// fileNma is a file path, not a folder: only its directory is searched, so a project at
        /// D:\Proj\a.cxPrj makes the scan start in D:\Proj.
        /// </summary>
        public SuperConImportListViewModel(string fileNma)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            SuperConImportList = new ObservableCollection<SuperConImportListInfo>();

            string directoryPath = Path.GetDirectoryName(fileNma);
            FindXmlFiles(directoryPath);
            if (SuperConImportList.Count>0)
            {
                // Pre-selects the first file so that Ok succeeds without a click. The backing
                // field is set directly, so no change notification is raised for ImportListInfo
                // here.
                SuperConImportList.FirstOrDefault().IsSelected = true;
                _importListInfo = SuperConImportList.FirstOrDefault();
            }
           

        }
        /// <summary>
        /// Looks exactly three folder levels down, at folderPath\X\Y\Z, where the full path of Y
        /// contains "Compile" and the full path of Z contains "Normal". It lists the .xml files
        /// that sit directly inside each Z. Contains is case-sensitive and tests the whole path, so
        /// a matching word in a parent folder name also counts.
        /// </summary>
        void FindXmlFiles(string folderPath)
        {
            try
            {
                string[] directories = Directory.GetDirectories(folderPath);
                foreach (string directory in directories)
                {
                    string[] subdirectories = Directory.GetDirectories(directory);
                    foreach (string subdirectory in subdirectories)
                    {
                        if (subdirectory.Contains("Compile"))
                        {
                            string[] directorie = Directory.GetDirectories(subdirectory);
                            foreach (string subdirector in directorie)
                            {
                                if (subdirector.Contains("Normal"))
                                {
                                    string[] files = Directory.GetFiles(subdirector);
                                    foreach (string file in files)
                                    {
                                        // The extension test ignores case, so .XML files are
                                        // listed too.
                                        if (Path.GetExtension(file).Equals(".xml", StringComparison.OrdinalIgnoreCase))
                                        {
                                            var ss = Path.GetFileName(file);
                                            // Each entry gets a new Guid. FileName holds only the
                                            // name for display, and FilePath holds the full path
                                            // that is parsed later.
                                            SuperConImportListInfo conImportListInfo = new SuperConImportListInfo()
                                            {
                                                Id = Guid.NewGuid(),
                                                FileName = ss, //文件名
                                                FilePath = file //文件路径
                                            };
                                            SuperConImportList.Add(conImportListInfo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing folder or denied access, ends the whole scan.
                // Entries added before it stay in the list, and the error goes only to the
                // console.
                Console.WriteLine($"Error accessing {folderPath}: {ex.Message}");
            }
        }

        /// <summary>
        /// Needs at least one item with IsSelected true; with none, a message is shown and the
        /// dialog stays open.
        /// </summary>
        public void Ok()
        {
            if (SuperConImportList.FirstOrDefault(x => x.IsSelected == true) == null)
            {
                MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                return;
            }

            // If several items are marked, only the first one in list order is kept.
            ImportListInfo = SuperConImportList.FirstOrDefault(x => x.IsSelected == true);
            TryClose(true);
        }

      
    }
}
