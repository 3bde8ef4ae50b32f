namespace FenviDor.Components.Parts.SwitchPart {
    /// <summary>
    /// 指示灯和标签页的切换
    /// </summary>
    public interface IIndicatorAndTagConductor {
        /// <summary>
        /// 切换到指定的标签页
        /// </summary>
        /// <param name="id">指定标签页的Id</param>
        void SwitchToTagView(int id);

        /// <summary>
        /// 切换到指定的指示灯页
        /// </summary>
        /// <param name="id">指定指示灯Id</param>
        void SwitchToIndicatorView(int id);

        /// <summary>
        /// 指示灯属性编辑VM
        /// </summary>
        IndicatorPropertyViewModel IndicatorVM { get; }
    }
}
