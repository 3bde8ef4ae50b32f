/*
 * Imports audio files into an audio library and normalizes their sample rate. Filter passes each
 * path to AddAudioInfo. That method skips extensions other than .mp3 and .wav, builds an info
 * record with size and duration read through a shared media player, and checks the library for an
 * entry with the same file name. New files are copied into the library folder, added, saved and
 * then handed to ffmpeg, which resamples them in place if their rate is not a standard one. Name
 * clashes are gathered and shown together in one selection dialog. The player is created in the
 * constructor and released in Dispose.
 */
namespace FenviDor.HMI.Resources.AudioLibResource.Helper
{
    using Caliburn.Micro;
    using FenviDor.HMIConfiguration;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using ICSharpCode.Core;
    using System.Windows;
    using Torvoto.Presentation.Services;
    using MessageService = Torvoto.Presentation.Services.MessageService;
    using PathManager = FenviDor.PathManager;

    /// <summary>
    /// 音频库文件过滤类
    /// </summary>
    internal class AudioFileFilter : DependencyObject, IDisposable
    {
        private readonly AudioLibInfo _audioLib;

        /// <summary>
        /// Reused for every file to read durations; it is set to null after Dispose.
        /// </summary>
        private MediaPlayerExtend player;

        public AudioFileFilter(AudioLibInfo libInfo)
        {
            _audioLib = libInfo;
            player = new MediaPlayerExtend();
            player.MediaOpenFiled += player_MediaOpenFiled;
        }

        private void player_MediaOpenFiled(object sender, MediaOpenFailedArgs e)
        {
            // Reports a file the player could not open, with its name in quotes.
            MessageService.Show("\"" + e.FileName + "\"无法打开!");
        }

        /// <summary>
        /// 创建音频文件信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public AudioFileInfo CreateAudioFileInfoFromFileName(string fileName)
        {
            AudioFileInfo audioFileInfo = AudioFileInfo.CreateAsChild();
            audioFileInfo.Name = Path.GetFileNameWithoutExtension(fileName);
            // A fresh Guid is made on each call, so importing the same file twice gives two ids.
            audioFileInfo.FileId = Guid.NewGuid();
            audioFileInfo.FileName = fileName;

            //获取文件大小
            FileInfo fileInfo = new FileInfo(fileName);
            // Integer division gives whole kilobytes, rounded down, so 1500 bytes gives 1.
            audioFileInfo.FileSize = fileInfo.Length / 1024;
            player.Load(fileName);
            // Dividing by 1000d gives a fractional value, so 2500 becomes 2.5. The player closes
            // the file right after, so it is not held open.
            audioFileInfo.Duration = player.Duration / 1000d;
            player.CloseFile();
            return audioFileInfo;
        }

        /// <summary>
        /// 添加到音频库中
        /// 如果audioLib中已存在 则将其添加到sameFileDic
        /// </summary>
        /// <param name="sameFileDic"></param>
        /// <param name="fileName"></param>
        private void AddAudioInfo(Dictionary<AudioFileInfo, AudioFileInfo> sameFileDic, string fileName)
        {
            string ext = Path.GetExtension(fileName);
            // A path without an extension gives an empty string, which fails both comparisons and
            // is skipped. The check ignores case, so .MP3 passes.
            if (ext != null)
            {
                string lowerExt = ext.ToLower();
                if (lowerExt != ".mp3" && lowerExt != ".wav")
                {
                    return;
                }
            }

            // The record is built before the duplicate check, so it also serves as the new-file
            // side in the clash dialog.
            var info = CreateAudioFileInfoFromFileName(fileName);
            // Matches on file name alone and ignores folders, so C:\a\x.mp3 and D:\b\x.mp3 count
            // as the same file.
            var same = GetSameFileInfo(fileName);
            //在音频库中找不到相同文件 直接添加
            if (same == null)//直接添加
            {
                //保存原目录文件到音频库
                string newFilePath = AudioPathHelper.TransToLibFilePath(fileName);
                // Overwrites any file already at the library path; the record then points at the
                // copy, not the source.
                File.Copy(fileName, newFilePath, true);
                info.FileName = newFilePath;
                _audioLib.FileCollection.Add(info);
                // The library is saved before conversion. ffmpeg later rewrites the file at the
                // same path, so the stored path stays valid.
                _audioLib.Save();
                //转码
                ConvertFilesThroughFfmpeg(newFilePath);
            }
            else
            {
                //打开窗口处理
                sameFileDic.Add(info, same);
            }
        }

        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="filesName"></param>
        public void Filter(string[] filesName)
        {
            //添加到集合中 
            Dictionary<AudioFileInfo, AudioFileInfo> sameFileDic = new Dictionary<AudioFileInfo, AudioFileInfo>(filesName.Length);
            // Each path is fully handled, including copy, save and conversion, before the next one
            // starts.
            foreach (string s in filesName)
            {
                AddAudioInfo(sameFileDic, s);
            }

            // When no file clashed by name, no dialog is shown.
            if (sameFileDic.Count <= 0) return;

            // The dialog receives each new record paired with the library entry that has the same
            // name.
            var vm = new AudioFileSelectionViewModel(sameFileDic);
            IoC.Get<IWindowManager>().ShowDialog(vm);
        }

        /// <summary>
        /// 采用转码程序处理音频文件编码
        /// </summary>
        /// <param name="fileName"></param>
        private void ConvertFilesThroughFfmpeg(string fileName)
        {
            try
            {
                // The ffmpeg executable is expected under the library directory at ffmpeg/bin.
                var ffmpegDirectory= Path.Combine((string)PathManager.LibDirectory, "ffmpeg/bin/ffmpeg.exe");
                // Given an input and no output file, ffmpeg only prints the stream details, which
                // it writes to standard error.
                string arguments = $"-i \"{fileName}\"";
                var processStartInfo = new ProcessStartInfo
                {
                    FileName = ffmpegDirectory,
                    Arguments = arguments,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    StandardOutputEncoding = Encoding.UTF8,  // 确保控制台输出使用 UTF-8 编码
                    StandardErrorEncoding = Encoding.UTF8
                };
                bool haveError = false;
                // Sample rates in this list are accepted without conversion.
                decimal[] standardValues = new decimal[] { 8000, 11025, 12000, 16000, 22050, 32000, 44100, 48000 };
                decimal mp3Value = 0;
                using (Process process = new Process())
                {
                    process.StartInfo = processStartInfo;
                    process.Start();
                    // 读取并输出FFmpeg的输出
                    string[] outputs = process.StandardError.ReadToEnd().Split('\n');
                    // Only the first line containing both "Stream #0:0" and "Hz" is examined. If
                    // no line has them, haveError stays false and no conversion happens.
                    foreach (string rep in outputs)
                    {
                        // 使用Contains方法检查字符串是否包含"Stream #0:0"
                        if (rep.Contains("Stream #0:0"))
                        {
                            int indexOf = rep.IndexOf("Hz");
                            if (indexOf != -1)
                            {
                                // Takes the five characters ending one before "Hz" and trims them.
                                // In "…, 44100 Hz" this gives 44100; in "…, 8000 Hz" it gives "
                                // 8000", which trims to 8000.
                                mp3Value = Convert.ToDecimal(rep.Substring(indexOf - 6, 5).Trim());
                                if (standardValues.Contains(mp3Value))
                                {
                                    break;
                                }
                                else
                                {
                                    haveError = true;
                                    break;
                                }
                            }
                        }
                    }
                    // Standard error is read to its end before waiting for the process to exit.
                    process.WaitForExit();
                }

                if (haveError)
                {
                    // Picks the nearest standard rate; for example, 22000 becomes 22050.
                    decimal closestValue = FindClosestValue(standardValues, mp3Value);
                    // The original is moved into a new Guid-named subfolder beside it, which frees
                    // the original path for ffmpeg's output.
                    string tempDir = Path.Combine(Path.GetDirectoryName(fileName), Guid.NewGuid().ToString());
                    if (!Directory.Exists(tempDir))
                    {
                        Directory.CreateDirectory(tempDir);
                    }
                    string tempFile = Path.Combine(tempDir, Path.GetFileName(fileName));
                    File.Move(fileName, tempFile);

                    // -ar resamples to the chosen rate while writing back under the original file
                    // name.
                    string newArguments = $"-i \"{tempFile}\" -ar {closestValue} \"{fileName}\"";
                    var newProcessStartInfo = new ProcessStartInfo
                    {
                        FileName = ffmpegDirectory,
                        Arguments = newArguments,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        StandardOutputEncoding = Encoding.UTF8,  // 确保控制台输出使用 UTF-8 编码
                        StandardErrorEncoding = Encoding.UTF8
                    };
                    bool isSucceed = false;
                    using (Process process = new Process())
                    {
                        process.StartInfo = newProcessStartInfo;
                        process.Start();
                        // 读取并输出FFmpeg的输出
                        string[] outputs = process.StandardError.ReadToEnd().Split('\n');
                        foreach (string rep in outputs)
                        {
                            // 使用Contains方法检查字符串是否包含"Stream #0:0"
                            if (rep.Contains("Stream #0:0"))
                            {
                                int indexOf = rep.IndexOf("Hz");
                                if (indexOf != -1)
                                {
                                    // A stream line with "Hz" must appear in the output; the run
                                    // must also exit cleanly.
                                    isSucceed = true;
                                    break;
                                }

                            }
                        }
                        process.WaitForExit();
                        isSucceed = isSucceed && process.ExitCode == 0;
                    }
                    if (isSucceed)
                    {
                        // The subfolder holding the original is deleted only on success. Otherwise
                        // the original is moved back.
                        Directory.Delete(tempDir, true);
                    }
                    else
                    {
                        // On failure, any partial output is deleted and the original is moved
                        // back. The subfolder is then empty, so a non-recursive delete is enough.
                        File.Delete(fileName);
                        File.Move(tempFile, fileName);
                        Directory.Delete(tempDir);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the library entry saved earlier is kept.
                ICSharpCode.Core.LoggingService.Error(ex);
            }
        }
        private decimal FindClosestValue(decimal[] array, decimal input)
        {
            // Starts from the first element and replaces it only when the gap is strictly smaller,
            // so ties keep the earlier, lower rate. For example, 46050 is 1950 away from both
            // 44100 and 48000, and it yields 44100.
            decimal closest = array[0];
            decimal minDifference = Math.Abs(input - closest);

            foreach (var value in array)
            {
                decimal difference = Math.Abs(input - value);
                if (difference < minDifference)
                {
                    minDifference = difference;
                    closest = value;
                }
            }
            return closest;
        }

        /// <summary>
        /// 获取相同的音频文件 若没有返回Null(通过文件名判断)
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private AudioFileInfo GetSameFileInfo(string filePath)
        {
            foreach (var fileInfo in _audioLib.FileCollection)
            {
                if (Path.GetFileName(fileInfo.FileName) == Path.GetFileName(filePath))
                {
                    return fileInfo;
                }
            }
            return null;
        }

        public void Dispose()
        {
            // A second call finds player null and does nothing.
            if(player != null)
            {
                player.Dispose();
            }
            player = null;
        }
    }
}
