
/*
 * Names the compression algorithms; Brotli is the only member.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 压缩算法类型
    /// </summary>
    public enum AlgorithmType
    {
        [System.ComponentModel.Description("brotli")]
        Brotli,
    }



}
