/*
 * Walks the user through a dictionary of duplicate audio pairs one pair at a time. Each key is an
 * incoming file and each value is the existing library file it clashes with. For every pair the
 * user can preview both files, then overwrite the existing file, copy the incoming file under a
 * new name, discard it, or skip it. UpdateView moves the first pair out of Model into
 * _curKey/_curValue, so Model holds only the pairs still waiting; when Model is empty, UpdateView
 * closes both players and the screen. Each action stops playback, handles the current pair and,
 * when IsChecked is set, applies the same choice to every remaining pair before calling
 * UpdateView. Copied files pass through ConvertFilesThroughFfmpeg, which resamples them to a
 * common rate when their rate is not in a fixed list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using Csla;
using Csla.Core;
using Torvoto;
using Torvoto.Core;
using Torvoto.Presentation.Services;
using FenviDor;
using FenviDor.HMIConfiguration;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using NPOI.SS.Formula.Functions;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI
{
    /// <summary>
    /// Screen whose model maps each incoming audio file (key) to the library entry it duplicates
    /// (value); ReplaceFile copies the key's file over the value's path and swaps the entries in
    /// the library.
    /// </summary>
    class AudioFileSelectionViewModel : ScreenBase<Dictionary<AudioFileInfo, AudioFileInfo>>
    {
        public AudioFileSelectionViewModel(Dictionary<AudioFileInfo,AudioFileInfo> sameAudioFiles)
        {
            // Model shrinks as pairs are shown, because UpdateView removes each pair from it as
            // that pair becomes current.
            Model = sameAudioFiles;
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_ImportAudio}");
        }

        private AudioFileSelectionView _view;
        private MediaPlayerExtend oldAudioMedia;
        private MediaPlayerExtend newAudioMedia;
        private AudioFileInfo _curKey;
        private AudioFileInfo _curValue;

        /// <summary>
        /// Read once at construction from the current project; every add, remove and Save in this
        /// class goes to this instance.
        /// </summary>
        private AudioLibInfo audioLib = FenviDor.Project.FsProjectService.CurrentProject.AudioLib;

        /// <summary>
        /// 正在处理的旧音频源
        /// </summary>
        public MediaPlayerExtend OldAudioMedia
        {
            get
            {
                // Created on first access. Its MediaEnded handler calls StopMedia("old"), so the
                // old-audio play toggle and stop button reset when playback finishes by itself.
                if (oldAudioMedia == null)
                {
                    oldAudioMedia = new MediaPlayerExtend();
                    oldAudioMedia.MediaEnded += delegate(object sender, EventArgs e)
                    {
                        StopMedia("old");
                    };
                }
                return oldAudioMedia;
            }

        }
        /// <summary>
        /// 正在处理的新音频源
        /// </summary>
        public MediaPlayerExtend NewAudioMedia
        {
            get
            {
                if (newAudioMedia == null)
                {
                    // Created on first access, like OldAudioMedia; when playback ends, the
                    // new-audio controls are reset through StopMedia("new").
                    newAudioMedia = new MediaPlayerExtend();
                    newAudioMedia.MediaEnded += delegate (object sender, EventArgs e)
                    {
                        StopMedia("new");
                    };
                }
                return newAudioMedia;
            }
        }
        /// <summary>
        /// 正在处理的新音频
        /// </summary>
        public AudioFileInfo CurNewAudioFile
        {
            get 
            {
                // Returns _curKey as it stands, which is null until UpdateView has loaded the
                // first pair.
                if (_curKey != null)
                {
                    return _curKey;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 正在处理的旧音频
        /// </summary>
        public AudioFileInfo CurOldAudioFile
        {
            get 
            {
                // Returns _curValue, the library entry paired with CurNewAudioFile; null before
                // the first UpdateView.
                if (_curValue != null)
                {
                    return _curValue;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 重复音频个数
        /// </summary>
        public int SameFilesCount
        {
            // Counts only the pairs behind the current one, since UpdateView has already removed
            // the current pair from Model.
            get { return Model.Count; }
        }
        /// <summary>
        /// CheckBox的可见性
        /// </summary>
        public Visibility CheckBoxVisibility
        {
            get 
            {
                // Hidden once no pairs remain behind the current one, because IsChecked only acts
                // on the pairs still in Model.
                if (Model.Count <= 0)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// 用于显示最终进行的文件名
        /// </summary>
        public string FileNextNewName
        {
            // Shows the path RenameCopyFile would give the current incoming file, computed the
            // same way through RenameAudioFile.
            get { return RenameAudioFile(_curKey.FileName); }
        }
        /// <summary>
        /// When true, ReplaceFile, RenameCopyFile and DoNotCopyFile apply their choice to every
        /// pair left in Model, not just the current one.
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// Builds the base name, then the localized copy suffix, then a counter starting at 1, and
        /// raises the counter until no entry in audioLib.FileCollection has that file name plus
        /// extension. For example, "bell.wav" tries bell+suffix+"1.wav", then bell+suffix+"2.wav"
        /// if the first is taken. The result is turned into a full path by AudioPathHelper.
        /// </summary>
        private string RenameAudioFile(string fileName)
        {
            int i = 1;
            bool flag = true;
            string fileNameWP = Path.GetFileNameWithoutExtension(fileName);
            string ext = Path.GetExtension(fileName);
            string copies = StringParser.Parse("${res:FenviDor.HMI.AudioFileSelectionView_Copy}");
            string newFileNmae = (fileNameWP + copies);
            while (flag)
            {
                // Each pass rebuilds the candidate from newFileNmae, so the counter replaces the
                // previous digit instead of being appended to it.
                fileNameWP = newFileNmae + i;
                flag = false;
                foreach (var temp in from temp in audioLib.FileCollection
                                     where Path.GetFileName(temp.FileName) == (fileNameWP + ext)
                                     select temp)
                {
                    flag = true;
                    break;
                }
                // The counter still advances after a free name is found, but the loop then exits
                // and fileNameWP keeps the free name.
                i++;
            }
            return AudioPathHelper.GetAudioFilePath(fileNameWP + ext);
        }

        /// <summary>
        /// UI更新
        /// </summary>
        private void UpdateView()
        {
            // With no pairs left, both players close their files to release them, and the screen
            // closes.
            if (Model.Count <= 0)
            {
                OldAudioMedia.CloseFile();
                NewAudioMedia.CloseFile();
                TryClose();
                return;
            }
            // Takes the first key in dictionary order, caches its paired value, and removes the
            // pair so that Model lists only what is still waiting.
            _curKey = Model.Keys.FirstOrDefault();
            _curValue = Model[_curKey];
            Model.Remove(_curKey);
            NotifyOfPropertyChange(() => CurNewAudioFile);
            NotifyOfPropertyChange(() => CurOldAudioFile);
            NotifyOfPropertyChange(() => SameFilesCount);
            // FileNextNewName is derived from _curKey, so it must be re-raised whenever the
            // current pair changes.
            NotifyOfPropertyChange(() => FileNextNewName);
            NotifyOfPropertyChange(() => CheckBoxVisibility);
        }

        protected override object CreateView()
        {
            _view = new AudioFileSelectionView();
            return _view;
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            // The first pair is loaded here rather than in the constructor because StopMedia and
            // PlayMedia touch _view's controls.
            UpdateView();
            AudioFileSelectionView audioFileSelectionView = view as AudioFileSelectionView;
            (view as AudioFileSelectionView).playBtn.Click += (sender, e) =>
            {
                e.Handled = true;
            };
            (audioFileSelectionView).playBtn1.Click += (sender, e) =>
            {
                e.Handled = true;
            };
            (audioFileSelectionView).playBtn2.Click += (sender, e) =>
            {
                e.Handled = true;
            };
            (audioFileSelectionView).stopBtn.Click += (sender, e) =>
            {
                StopMedia("old");
                e.Handled = true;
            };
            (audioFileSelectionView).stopBtn1.Click += (sender, e) =>
            {
                StopMedia("new");
                e.Handled = true;
            };
            (audioFileSelectionView).stopBtn2.Click += (sender, e) =>
            {
                StopMedia("new");
                e.Handled = true;
            };
            // The view's direct parent is expected to be a Window. Closing that window disposes
            // whichever players were created, and the window gets no minimize or maximize button.
            System.Windows.Window window = (audioFileSelectionView).Parent as System.Windows.Window;
            window.Closing += (sender, e) =>
            {
                // The players are created lazily, so the null-conditional calls skip any player
                // that was never opened.
                oldAudioMedia?.Dispose();
                newAudioMedia?.Dispose();
            };
            WindowCustomizer.SetCanMinimize(window, false);
            WindowCustomizer.SetCanMaximize(window, false);
        }

        /// <summary>
        /// 停止音频的播放
        /// </summary>
        /// <param name="media"></param>
        public void StopMedia(string media)
        {
            // Only "old" and "new" are recognized; any other string does nothing. Each branch
            // stops its player, unchecks its play toggle and disables its stop button.
            if (media == "old")
            {
                OldAudioMedia.Stop();
                _view.playBtn.IsChecked = false;
                _view.stopBtn.IsEnabled = false;
            }
            else if (media == "new")
            {
                NewAudioMedia.Stop();
                _view.playBtn1.IsChecked = false;
                _view.stopBtn1.IsEnabled = false;
            }
        }

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="media"></param>
        public void PlayMedia(string media)
        {
            // The current pair's file is loaded on every play call, so playback always uses the
            // file of the pair shown now.
            if (media == "old")
            {
                OldAudioMedia.Load(CurOldAudioFile.FileName);
                OldAudioMedia.Play();
                _view.stopBtn.IsEnabled = true;
            }
            else if (media == "new")
            {
                NewAudioMedia.Load(CurNewAudioFile.FileName);
                NewAudioMedia.Play();
                _view.playBtn1.IsChecked = false;
                _view.stopBtn1.IsEnabled = true;
            }
        }
        /// <summary>
        /// 将新音频覆盖旧音频
        /// </summary>
        public void ReplaceFile()
        {
            // Both players are stopped and closed before the copy so that neither holds the files
            // open. If the copy still fails, a message is shown and the current pair stays on
            // screen with nothing changed.
            StopMedia("old");
            StopMedia("new");
            oldAudioMedia.CloseFile();
            newAudioMedia.CloseFile();
            // The existing entry's file is turned into its library path, and the incoming file
            // overwrites it there.
            string oldFilePath = AudioPathHelper.TransToLibFilePath(CurOldAudioFile.FileName);
            try
            {
                File.Copy(CurNewAudioFile.FileName, oldFilePath, true);
            }
            catch
            {
                MessageService.Show("停止播放后再试！");
                return;
            }  
            // The incoming entry takes over the existing path and replaces the existing entry in
            // the library collection.
            CurNewAudioFile.FileName = oldFilePath;
            audioLib.FileCollection.Remove(_curValue);
            audioLib.FileCollection.Add(_curKey);
            // 采用ffmpeg转换文件的采样率
            ConvertFilesThroughFfmpeg(oldFilePath);

            if (IsChecked)
            {
                AudioFileInfo key;
                // Takes the first remaining key until Model is empty. Each pair is handled like
                // the current one and removed from Model, which ends the loop.
                while ((key = Model.Keys.FirstOrDefault()) != null)
                {
                    AudioFileInfo value = Model[key];
                    oldFilePath = AudioPathHelper.TransToLibFilePath(value.FileName);
                    File.Copy(key.FileName, oldFilePath, true);
                    key.FileName = oldFilePath;
                    audioLib.FileCollection.Remove(value);
                    Model.Remove(key);
                    audioLib.FileCollection.Add(key);

                    // 采用ffmpeg转换文件的采样率
                    ConvertFilesThroughFfmpeg(oldFilePath);
                }
            }
            // The library is saved once after all copies, and UpdateView then shows the next pair
            // or closes the screen if Model has been emptied.
            audioLib.Save();
            UpdateView();
        }

        /// <summary>
        /// 不复制文件-放弃导入
        /// </summary>
        public void DoNotCopyFile()
        {
            // Nothing is copied or added to the library. With IsChecked set, every remaining pair
            // is dropped, so UpdateView closes the screen.
            StopMedia("old");
            StopMedia("new");
            if (IsChecked)
            {
                Model.Clear();
            }
            UpdateView();
        }

        /// <summary>
        /// 重命名复制文件-新文件以自定义名字复制到历史记录中
        /// </summary>
        public void RenameCopyFile()
        {
            StopMedia("old");
            StopMedia("new");
            // The existing library entry is kept. The incoming file is copied to a fresh path and
            // its Name is set to the new file name without extension.
            string newFilePath = RenameAudioFile(CurNewAudioFile.FileName);
            File.Copy(CurNewAudioFile.FileName, newFilePath, true);
            CurNewAudioFile.FileName = newFilePath;
            CurNewAudioFile.Name = Path.GetFileNameWithoutExtension(newFilePath);
            audioLib.FileCollection.Add(_curKey);
            // 采用ffmpeg转换新文件的采样率
            ConvertFilesThroughFfmpeg(newFilePath);
            if (IsChecked)
            {
                AudioFileInfo key;
                while ((key = Model.Keys.FirstOrDefault()) != null)
                {
                    // Each key is added to the library before the next RenameAudioFile call, so
                    // later renamed copies see the earlier names and get distinct counters.
                    newFilePath = RenameAudioFile(key.FileName);
                    File.Copy(key.FileName, newFilePath);
                    key.FileName = newFilePath;
                    key.Name = Path.GetFileNameWithoutExtension(newFilePath);
                    Model.Remove(key);
                    audioLib.FileCollection.Add(key);

                    // 采用ffmpeg转换新文件的采样率
                    ConvertFilesThroughFfmpeg(newFilePath);
                }
            }
            audioLib.Save();
            UpdateView();
        }
        /// <summary>
        /// 跳过此文件,进行下一个
        /// </summary>
        public void Skip()
        {
            // Leaves the current pair untouched and unsaved, and moves on to the next one.
            StopMedia("old");
            StopMedia("new");
            UpdateView();
        }

        /// <summary>
        /// 取消导入
        /// </summary>
        public void Cancle()
        {
            // Closes without handling the remaining pairs; the window's Closing handler disposes
            // the players.
            TryClose();
        }

        // 采用ffmpeg对音频文件进行转换(采样率)
        private void ConvertFilesThroughFfmpeg(string fileName)
        {
            try
            {
                string ffmpegPath = Path.Combine(PathManager.LibDirectory,
        "ffmpeg/bin/ffmpeg.exe");

                // 构建命令行参数,获取音频文件信息(programm/fileName)
                string ffmpegArgs = "-i \"" + fileName + "\"";

                // 创建FFmpeg进程
                System.Diagnostics.ProcessStartInfo programm = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = ffmpegPath,
                    Arguments = ffmpegArgs,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                programm.StandardOutputEncoding = Encoding.UTF8;
                programm.StandardErrorEncoding = Encoding.UTF8;
               
                bool flag = false;
                // A probed rate found in this list needs no conversion; any other rate triggers
                // resampling.
                decimal[] sampleArray = new decimal[] { 8000,11025,12000,16000,22050,32000,44100,48000 }; // 一些常见的采样率
                // Stays 0 with flag false when no matching stream line is found, and then nothing
                // is converted.
                decimal sampleRate = 0; // 采样率
                using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                {
                    process.StartInfo = programm;
                    process.Start();                   
                    // 读取输出和错误流以获取信息
                    string ffstarnd = process.StandardError.ReadToEnd();
                    string[] sArray = ffstarnd.Split('\n');
                    foreach (string s in sArray)
                    {
                        if(s.Contains("Stream #0:0")) // 有些采样的stream不是0:0但是元数据读取的比较靠后，选择优先使用0:0
                        {
                            int hzIndex = s.IndexOf("Hz");
                            if (hzIndex != -1)
                            {
                                // Takes the five characters that end one position before "Hz" and
                                // trims them: ", 44100 Hz" yields "44100", and ", 8000 Hz" yields
                                // " 8000", which trims to "8000".
                                sampleRate = Convert.ToDecimal(s.Substring(hzIndex - 6, 5).Trim());
                                if (sampleArray.Contains(sampleRate))
                                {
                                    break;
                                }
                                else
                                {
                                    flag = true;
                                    break;
                                }
                            }
                        }                       
                    }
                    process.WaitForExit();
                }
                
                if (flag)
                {
                    decimal numberToCheck = sampleRate;
                    decimal leastValue = FindClosestValue(sampleArray, numberToCheck);

                    // The GUID-named folder sits beside the file. Moving the original into it
                    // frees the original path for ffmpeg's output, so the library entry's FileName
                    // stays valid.
                    var tempDir = Path.Combine(Path.GetDirectoryName(fileName), Guid.NewGuid().ToString());
                    if (!Directory.Exists(tempDir))
                        Directory.CreateDirectory(tempDir);

                    string tempPath = Path.Combine(tempDir, Path.GetFileName(fileName));
                    File.Move(fileName, tempPath);
                    // 构建命令行参数
                    ffmpegArgs = string.Format("-i \"{0}\" -ar {1} \"{2}\"", tempPath, leastValue, fileName);

                    // 创建FFmpeg进程
                    programm = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = ffmpegPath,
                        Arguments = ffmpegArgs,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    };
                    programm.StandardOutputEncoding = Encoding.UTF8;
                    programm.StandardErrorEncoding = Encoding.UTF8;
                    bool hasSampleRate = false;
                    using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                    {
                        process.StartInfo = programm;
                        process.Start();

                        string ffstarnd = process.StandardError.ReadToEnd();
                        string[] sArray = ffstarnd.Split('\n');
                        foreach (string s in sArray)
                        {
                            if (s.Contains("Stream #0:0"))
                            {
                                int hzIndex = s.IndexOf("Hz");
                                if (hzIndex != -1)
                                {
                                    hasSampleRate = true;
                                    break;
                                }
                            }
                        }
                        process.WaitForExit();
                        // A non-zero exit code marks the conversion as failed, even if a stream
                        // line was printed.
                        if (process.ExitCode != 0)
                            hasSampleRate = false;
                    }

                    // The temp copy is removed only when ffmpeg succeeds and a stream with a rate
                    // line was shown; otherwise the original is moved back.
                    if(hasSampleRate)
                        Directory.Delete(tempDir, true);
                    else
                    {
                        // Any partial output is removed before the original is moved back. The
                        // folder is then empty, so a non-recursive delete is enough.
                        File.Delete(fileName);
                        File.Move(tempPath, fileName);
                        Directory.Delete(tempDir);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and not rethrown, so the calling action carries on with
                // the file as it stands.
                LoggingService.Error(ex);
            }
        }

        //返回数组中与输入值最接近的值
        private decimal FindClosestValue(decimal[] array, decimal input)
        {
            // Starts from the first element and replaces it only on a strictly smaller difference,
            // so ties keep the earlier value. For example, 46000 gives 44100 (difference 1900
            // against 2000 for 48000).
            decimal closeValue = array[0];
            decimal diff = Math.Abs(input - closeValue);
            foreach (decimal number in array)
            {
                decimal value = Math.Abs(input - number);
                if (value < diff)
                {
                    diff = value;
                    closeValue = number;
                }
            }
            return closeValue;
        }
    }
}
