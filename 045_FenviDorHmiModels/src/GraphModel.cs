/*
 * Represents one graph from the graph library: an identity, a name, a size and a list of status
 * drawings, loaded from a graph file and written back as a GraphInfoDto. Load(FileName)
 * deserializes a file and passes the DTO to the private Load, which builds the model and converts
 * each status with GraphStatusModel.Load, upgrading old DTOs along the way. ParallelLoadGraphs
 * loads every graph file of a project at once, logs the files that fail, and returns the graphs
 * that loaded in no fixed order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.HMI;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using LoggingService = FenviDor.Services.Fs.LoggingService;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 表示图模型。
    /// </summary>
    [Serializable]
    public class GraphModel : ModelBaseModel
    {
        #region 属性
        /// <summary>
        /// 获取或设置标识。
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 获取或设置图名字。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置图状态集合。
        /// </summary>
        public List<GraphStatusModel> GraphStatuses { get; set; }

        /// <summary>             
        /// 获取或设置图显示宽度。
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 获取或设置图显示高度。
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// 获取值，该值指示是否为矢量图。
        /// </summary>
        public bool IsVector
        {
            // All is true for an empty sequence, so a graph with no statuses reports itself as
            // vector; GraphStatuses must be non-null when this is read.
            get { return GraphStatuses.All(t => t.IsVector); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 从图文件中加载。
        /// </summary>
        /// <param name="fileName">图文件名。</param>
        /// <returns>加载得到的图实例。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="fileName" />为<see langword="null" />。</exception>
        [NotNull]
        public static GraphModel Load(
            [NotNull] Torvoto.FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            // Errors from deserialization propagate to the caller; ParallelLoadGraphs is where
            // they are caught and logged.
            return Load(DataContractSerializerHelper.LoadDto<GraphInfoDto>(fileName));
        }

        [NotNull]
        private static GraphModel Load(
            [NotNull] GraphInfoDto graphInfoDto)
        {
            if (graphInfoDto == null)
            {
                throw new ArgumentNullException("graphInfoDto");
            }
            var instance = new GraphModel();
            instance.LoadCore(graphInfoDto);
            return instance;
        }

        private void LoadCore([NotNull] GraphInfoDto graphInfoDto)
        {
            #region 检查性

            Id = graphInfoDto.Id;
            Name = graphInfoDto.Name;
            // Width and Height are only read when the DTO has a status list; without one they stay
            // at 0 and GraphStatuses stays null.
            if (graphInfoDto.GraphStatuses != null)
            {
                GraphStatuses =
                    graphInfoDto.GraphStatuses.Select(GraphStatusModel.Load).ToList();
                // The upgrade changes the DTO in place. It runs after the statuses are converted
                // and before Width and Height are read, so the size comes from the upgraded DTO
                // while the statuses were taken from the DTO as loaded.
                if (graphInfoDto.Version < 1)
                {
                    graphInfoDto.UpdateToVersion1();
                }
                Width = graphInfoDto.Width;
                Height = graphInfoDto.Height;
            }
            #endregion
        }

        /// <summary>
        /// 保存当前模型到数据传输对象。
        /// </summary>
        /// <returns>保存得到的数据传输对象。</returns>
        [NotNull]
        public GraphInfoDto Save()
        {
            #region 检查性

            // The DTO is always written as version 1, so it is not upgraded again when it is
            // loaded back.
            var instance = new GraphInfoDto
                               {
                                   Id = Id,
                                   Name = Name,
                                   Version = 1,
                                   Width = Width,
                                   Height = Height
                               };
            if (GraphStatuses != null)
            {
                instance.GraphStatuses =
                    GraphStatuses.Select(t =>
                        {
                            return t.Save();
                        }).ToList();
            }
            return instance;
            #endregion
        }

        /// <summary>
        /// 并行从指定项目并行加载图，遇到问题报告错误信息。
        /// </summary>
        /// <param name="projectDirectory">项目目录。</param>
        /// <returns>从 <paramref name="projectDirectory" /> 指定的目录影响到的图枚举数。</returns>
        [NotNull]
        public static IEnumerable<GraphModel> ParallelLoadGraphs([NotNull] DirectoryName projectDirectory)
        {
            #region 检查性

            // ConcurrentQueue lets the parallel loop bodies add results from several threads at
            // once; graphs come out in completion order, not file order.
            var enumerable = new ConcurrentQueue<GraphModel>();
            if (projectDirectory != null)
            {
                Parallel.ForEach(HmiPathManager.GraphLibrary.GetGraphFileNames(projectDirectory), fileName =>
                    {
                        GraphModel data = null;
                        try
                        {
                            // An exception from one file is logged with that file's name and the
                            // file is skipped, so one bad file does not stop the others from
                            // loading.
                            data = GraphModel.Load(fileName);
                        }
                        catch (Exception ex)
                        {
                            LoggingService.Error(
                                String.Format("Torvoto.FsDataException.FsImageFileInvalidException:{0}",
                                              fileName),
                                ex);
                        }
                        if (data != null)
                        {
                            enumerable.Enqueue(data);
                        }
                    });
            }
            else
            {
                // A null directory is logged instead of thrown, and the method then returns an
                // empty sequence.
                LoggingService.Error(String.Format(StringParser.Parse("${res:System.ArgumentNullException.Log}"),
                                                   "projectDirectory",
                                                   "FenviDor.Hmi.Models.GraphModel.cs ParallelLoadGraphs(DirectoryName)"));
            }
            // Parallel.ForEach returns only after every body has finished, so the queue is
            // complete when it is returned.
            return enumerable;

            #endregion
        }
        #endregion
    }
}
