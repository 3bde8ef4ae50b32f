namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The pipe the pipeline drawing tool creates (PipelineTool.CreateModel): a straight east-west (PineEW) or
    /// north-south (PineNS) pipe, or an elbow (Arrow*). Level0 is GraphDrawingService.CreatePipeline's default.
    /// </summary>
    public enum PipeType
    {
        Level0,
        ArrowNET,
        ArrowNWT,
        ArrowSET,
        ArrowSWT,
        PineNS,
        PineEW
    }
}
