namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形与数据转换器.
    /// </summary>
    public interface IGraphicsMapper
    {
        /// <summary>
        /// 将图形数据映射为模型.
        /// </summary>
        /// <param name="dto">
        /// 图形数据.
        /// </param>
        /// <returns>
        /// 返回图形模型.
        /// </returns>
        IGraphic MapToModel(GraphicsBaseDto dto);

        /// <summary>
        /// 转换为数据传输模型.
        /// </summary>
        /// <param name="graphic">
        /// 要转换的图形模型.
        /// </param>
        /// <returns>
        /// 返回带数据的图形数据.
        /// </returns>
        GraphicsBaseDto MapToDto(IGraphic graphic);
    }
}
