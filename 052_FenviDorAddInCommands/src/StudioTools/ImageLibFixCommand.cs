/*
 * Menu command that rewrites the open project's graph library so that file-origin static pictures
 * point into the project's HMI\Lib\ImportImage folder. A picture path outside the project is
 * rebased onto that folder by file name only, and the file itself is not copied. A picture held
 * only as embedded bytes is written out there as an image file, after which its bytes are cleared
 * and its path is set. Each graph's DTO is loaded, edited and saved back to its own file. On
 * success the project is saved, closed and reopened; any exception stops the loop and reports
 * failure instead.
 */
using System;
using ICSharpCode.Core;
using System.IO;
using FenviDor.Project;
using FenviDor.Services.Fs;
using System.Collections.Generic;
using FenviDor.HMI;
using FenviDor.Utility;
using FenviDor.GraphicsDesign;
using FenviDor.Components.Graphicses;
using FenviDor.Asynchronous;
using FenviDor.Models.HMI;
using FenviDor.DAL;
using System.Drawing.Imaging;
using System.Drawing;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = FenviDor.Services.Fs.MessageService;

namespace FenviDor.AddIn.Commands.StudioTools
{
    public class ImageLibFixCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            var project = FsProjectService.CurrentProject;
            if (project == null)
            {
                MessageService.ShowWarning("${res:FenviDor.AddIn.InValidProjectFileName}");
                return;
            }
            // Stays true unless an exception escapes the block below, and it alone chooses between
            // the success path and the failure path.
            bool falg = true;
            try
            {
                // The wait dialog is disposed before the result message and the project reload,
                // because both sit outside this block.
                using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:XML.MainMenu.StudioTools.FixTools.ImageLibFix_Title}"), false, false))
                {
                    var projectPath = project.ProjectDirectory;

                    // Holds the graphs to process, keyed by graph id. It is filled from the
                    // thumbnail config when the category cache is empty; otherwise the cache is
                    // used.
                    Dictionary<Guid, GraphInfo> currentProjectGraphDic = new Dictionary<Guid, GraphInfo>();
                    if (GraphCategory.GraphInfoCacheDic.Count == 0)
                    {
                        Dictionary<Guid, string> dic = null;
                        // Example: project directory C:\Proj gives
                        // C:\Proj\HMI\Lib\Graphics\Thumbnails\ThumbnailConfigs.xml.
                        var imageConfigPath = Path.Combine(Path.Combine(Path.Combine((string)projectPath, @"HMI\Lib\Graphics"), "Thumbnails"), "ThumbnailConfigs.xml");
                        dic = DataContractSerializerHelper.LoadDto<Dictionary<Guid, string>>(imageConfigPath);
                        foreach (var item in dic)
                        {
                            // An id that does not resolve to a graph in the current project is
                            // skipped.
                            var model = GraphCategory.FindCurrentProjectGraph(item.Key);
                            if (model != null)
                            {
                                currentProjectGraphDic.Add(item.Key, model);
                            }
                        }
                    }
                    else 
                    {
                        // The cache dictionary is used as is, not copied; the loop below only
                        // reads its values and never adds or removes entries.
                        currentProjectGraphDic = GraphCategory.GraphInfoCacheDic;
                    }

                    foreach (var item in currentProjectGraphDic.Values)
                    {
                        // Each graph's DTO is read from the file named by its GraphInfo, edited in
                        // memory, and saved back at the end of this iteration.
                        GraphInfoDto graphInfo = DataContractSerializerHelper.LoadDto<GraphInfoDto>(item.FileName);
                        foreach (var statue in graphInfo.GraphStatuses)
                        {
                            foreach (var graphic in statue.Graphicses)
                            {
                                // Only static pictures are handled. Other graphics in a status are
                                // left unchanged but are still saved with the graph.
                                StaticPictureInfoDto graphics = graphic as StaticPictureInfoDto;
                                if (graphics != null)
                                {
                                    // Only file-origin pictures are touched. When both are
                                    // present, a non-empty import path takes priority and the
                                    // embedded bytes are ignored.
                                    if(graphics.NormalInfo.PictureOrigin == PictureOriginTypeDto.File)
                                    {
                                        if (!string.IsNullOrEmpty(graphics.NormalInfo.ImageImportPath))
                                        {
                                            // A path that already contains the project directory
                                            // text is left as is. Otherwise only its file name is
                                            // kept, so D:\img\a.png becomes
                                            // <project>\HMI\Lib\ImportImage\a.png.
                                            if (!graphics.NormalInfo.ImageImportPath.Contains((string)projectPath))
                                            {
                                                string fileName = Path.GetFileName(graphics.NormalInfo.ImageImportPath);
                                                graphics.NormalInfo.ImageImportPath = Path.Combine(new string[] { (string)projectPath, "HMI", "Lib", "ImportImage" , fileName });
                                            }
                                        }
                                        else if (graphics.NormalInfo.ImageData != null)
                                        {
                                            ImageFormat format = ImageFormat.Png;
                                            // format is passed by ref and may be replaced with the
                                            // detected format, which the save below uses; Png
                                            // stays when nothing matches.
                                            string imageType = GetImageType(graphics.NormalInfo.ImageData,ref format);
                                            string imagesDir = Path.Combine((string)projectPath, "HMI", "Lib", "ImportImage");

                                            if (!Directory.Exists(imagesDir))
                                            {
                                                Directory.CreateDirectory(imagesDir);
                                            }
                                            // The file name is the graph name, an underscore, the
                                            // status name and the detected extension, for example
                                            // Pump_Run.png.
                                            string savePath = Path.Combine(new string[] { (string)projectPath, "HMI", "Lib", "ImportImage", item.Name + "_" + statue.Name + imageType });
                                            // If that name already exists, a new GUID is appended
                                            // instead, so an existing file is not overwritten.
                                            if (System.IO.File.Exists(savePath))
                                            {
                                                var guid = Guid.NewGuid();
                                                savePath = Path.Combine(new string[] { (string)projectPath, "HMI", "Lib", "ImportImage", item.Name + "_" + statue.Name + "_" + guid.ToString() + imageType });
                                            }
                                            // The bytes are cleared and the path set only if
                                            // writing succeeded; on failure the picture keeps its
                                            // embedded data and no path.
                                            if(GenerateImagesByByte(savePath, graphics.NormalInfo.ImageData, format))
                                            {
                                                graphics.NormalInfo.ImageData = null ;
                                                graphics.NormalInfo.ImageImportPath = savePath;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        // The graph is saved even when nothing in it changed.
                        DataContractSerializerHelper.SaveDto(graphInfo, item.FileName);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception thrown while loading, editing or saving ends up here. Graphs saved
                // before the exception keep their changes.
                falg = false;
                
            }
            if (falg == true)
            {
                MessageService.ShowMessage("${res:XML.MainMenu.StudioTools.FixTools.ImageLibFix_Succeeded}");
                // The file name is read while the project is still current; the project is then
                // saved, closed and opened again from that path.
                string name = (string)FsProjectService.CurrentProject.FileName;
                FsProjectService.SaveCurrentProject();
                FsProjectService.CloseCurrentProject(true);
                System.Threading.Thread.Sleep(1000);
                FsProjectService.OpenProjectWithPath(name);
            }
            else
            {
                MessageService.ShowMessage("${res:XML.MainMenu.StudioTools.FixTools.ImageLibFix_Failed}");
            }
        }



        /// <summary>
        /// Decodes the bytes with GDI+ and saves them to savePath in the given format. It returns
        /// true on success and false on any exception, such as undecodable data or an unwritable
        /// path. The stream is kept open for the whole life of the bitmap, which GDI+ requires.
        /// </summary>
        public bool GenerateImagesByByte(string savePath,byte[] imageData, ImageFormat suffix)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(imageData))
                {
                    using (Bitmap _image = new Bitmap(ms))
                    {
                        _image.Save(savePath, suffix);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses a file extension from the leading bytes and sets formatType to match, returning
        /// the extension. Checks run in order and the first match wins. Data that matches nothing
        /// returns .png without setting formatType, so the caller's value stays.
        /// </summary>
        public string GetImageType(byte[] imageData, ref ImageFormat formatType)
        {
            try
            {
                // Data under 8 bytes is treated as unrecognisable, which also keeps the checks
                // below, which read at most 4 bytes, from indexing past the end.
                if (imageData == null || imageData.Length < 8)
                {
                    formatType = ImageFormat.Png;
                    return ".png";
                }

                // 检查JPEG/JPG格式 (FFD8FF)
                if (imageData[0] == 0xFF && imageData[1] == 0xD8 && imageData[2] == 0xFF)
                {
                    formatType = ImageFormat.Jpeg;
                    return ".jpeg";
                }
                // 检查PNG格式 (89504E47)
                else if (imageData[0] == 0x89 && imageData[1] == 0x50 && imageData[2] == 0x4E && imageData[3] == 0x47)
                {
                    formatType = ImageFormat.Png;
                    return ".png";
                }
                // 检查GIF格式 (474946)
                else if (imageData[0] == 0x47 && imageData[1] == 0x49 && imageData[2] == 0x46)
                {
                    formatType = ImageFormat.Gif;
                    return ".gif";
                }
                // 检查BMP格式 (424D)
                else if (imageData[0] == 0x42 && imageData[1] == 0x4D)
                {
                    formatType = ImageFormat.Bmp;
                    return ".bmp";
                }
                // 检查TIFF格式 (49492A00 或 4D4D002A)
                else if (imageData[0] == 0x49 && imageData[1] == 0x49)
                {
                    // Each TIFF byte order is matched on its first two bytes only, and both map to
                    // .tiff.
                    formatType = ImageFormat.Tiff;
                    return ".tiff";
                }
                else if (imageData[0] == 0x4D && imageData[1] == 0x4D)
                {
                    formatType = ImageFormat.Tiff;
                    return ".tiff";
                }
                return ".png";
            }
            catch
            {
                return ".png";
            }
        }
    }
}
