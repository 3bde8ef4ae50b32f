/*
 * Gives access to the project's graph library. It looks up vector graphics by Guid or name, in
 * plain or observable form, and fetches single status graphics by Guid and index. It also imports
 * graphics from a dialog or from a given source, and lists all graphics. Each lookup and import is
 * marked CanBeNull.
 */
namespace FenviDor.Hmi.GraphLibrary {
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Graphic;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IProjectGraphLibraryService {
        bool Exists(System.Guid id);

        [CanBeNull]
        IVectorGraphic GetVectorGraphic(System.Guid id);

        [CanBeNull]
        IVectorGraphic GetVectorGraphic(string name);

        [CanBeNull]
        IObservableVectorGraphic GetObservableVectorGraphic(System.Guid id);

        /// <summary>
        /// The index picks one status of the graphic named by id; IStatusVectorGraphic exposes a
        /// matching Index.
        /// </summary>
        [CanBeNull]
        IStatusVectorGraphic GetStatusVectorGraphic(System.Guid id, int index);

        [CanBeNull]
        IObservableStatusVectorGraphic GetObservableStatusVectorGraphic(System.Guid id, int index);

        // 图形库导入（弹出图形库对话框选择图形库中的图形）
        [CanBeNull]
        IVectorGraphic Import();

        // 图形库导入（将传入的图形保存至图形库）
        [CanBeNull]
        IVectorGraphic Import([NotNull] IVectorGraphic source);

        // 从图形库中选择一个状态矢量图形
        [CanBeNull]
        IStatusVectorGraphic ImportOrSelectStatusVector(string defaultGraphCategory = null);

        /// <summary>
        /// Marked NotNull, so callers can enumerate the result without a null check.
        /// </summary>
        [NotNull]
        IEnumerable<IVectorGraphic> GetVectorGraphics();

        void BatchAddGraphs();

        bool ImportWithoutShowingGraphLibDialog(IGraphMetaData graphMeataData);
    }


}
