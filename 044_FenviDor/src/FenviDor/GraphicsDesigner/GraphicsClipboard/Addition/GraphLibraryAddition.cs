using System;
using System.Linq;
using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
using FenviDor.Hmi.Graphic;

namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    /// <summary>
    /// 图形库附带
    /// </summary>
    [Serializable]
    public class GraphLibraryAddition : IGraphLibraryAddition
    {
        #region 成员变量

        /// <summary>
        /// 图形
        /// </summary>
        private readonly IVectorGraphic[] _graphs;

        #endregion

        /// <summary>
        /// The project's library graphs that the copied graphics name (each once; ids the library does not hold
        /// are left out), read through the project's graph-library descriptors as GraphicLibraryImporter reads them
        /// back at paste.
        /// </summary>
        public GraphLibraryAddition(System.Collections.Generic.IEnumerable<FenviDor.GraphicsDesign.IGraphic> graphics, FenviDor.Hmi.Project.IHmiProject project)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            if (project == null) throw new ArgumentNullException("project");

            var descriptorProvider = project.Services.PropertiesDescriptorProviderFactory.GraphLibraryProvider;
            var graphLibrary = project.Services.ProjectGraphLibraryService;
            _graphs = (from graphic in graphics
                       where graphic != null
                       from property in descriptorProvider.GetDescriptor(graphic).GetProperties()
                       select property.GetValue())
                .Where(id => id != Guid.Empty)
                .Distinct()
                .Select(id => graphLibrary.GetVectorGraphic(id))
                .Where(graph => graph != null)
                .ToArray();
        }

        #region 公共方法

        /// <summary>
        /// 获取图形
        /// </summary>
        /// <param name="id">标识</param>
        /// <returns>图形</returns>
        public IVectorGraphic GetGraph(Guid id)
        {
            // Returns null when no graphic in the array carries the identifier; if several share
            // it, the first one in array order wins. Callers must handle a null result.
            return _graphs.FirstOrDefault(x => x.Id == id);
        }

        #endregion
    }
}
