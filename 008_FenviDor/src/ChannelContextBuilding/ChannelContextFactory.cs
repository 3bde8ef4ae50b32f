/*
 * Converts a data sample channel model into a new BuildContext whose wInType packs three parts: a
 * fixed low flag, a type code in bits 12 to 14 chosen from the channel's data type, and twice the
 * word count in the upper 16 bits. The channel comment is resolved through the caller's build
 * context services and localized.
 */
using BuildContexts;
using FenviDor.Hmi.Models.Configurations.DataSample;

namespace ChannelContextBuilding
{
    internal static class ChannelContextFactory
    {
        /// <summary>
        /// 生成数据采样通道的构建上下文
        /// </summary>
        /// <param name="dataSampleChannelModel">数据采样通道模型</param>
        /// <param name="buildContext">构建上下文</param>
        /// <returns>通道构建上下文</returns>
        public static BuildContext BuildChannelContext(this DataSampleChannelModel dataSampleChannelModel, IBuildContext buildContext)
        {
            // Only buildContext is checked here, because its Services are needed to resolve the
            // comment at the end.
            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }
            var copyLog = new BuildContext();
            // This bit is set before the switch, so every successful result carries it alongside
            // the type code.
            copyLog.wInType |= 2u;

            // Each group of data types adds one distinct value from 0x1000 to 0x6000, so the type
            // code fits in bits 12 to 14 and never overlaps the low flag.
            switch (dataSampleChannelModel.ChannelType)
            {
                case FenviDor.Hmi.DataType.BitAddress:
                case FenviDor.Hmi.DataType.BitValue:
                case FenviDor.Hmi.DataType.Ascii:
                case FenviDor.Hmi.DataType.Unicode:
                    copyLog.wInType |= 0x2000u;
                    break;
                case FenviDor.Hmi.DataType.WordAddress:
                case FenviDor.Hmi.DataType.DITime:
                    copyLog.wInType |= 0x1000u;
                    break;
                case FenviDor.Hmi.DataType.Format:
                    copyLog.wInType |= 0x3000u;
                    break;
                case FenviDor.Hmi.DataType.First:
                    copyLog.wInType |= 0x4000u;
                    break;
                case FenviDor.Hmi.DataType.WordValue:
                case FenviDor.Hmi.DataType.KzValue:
                    copyLog.wInType |= 0x5000u;
                    break;
                case FenviDor.Hmi.DataType.FixAddress:
                    copyLog.wInType |= 0x6000u;
                    break;
                default:
                    // Any data type not listed above throws here, so no context is returned
                    // without a type code.
                    throw new System.InvalidOperationException("未知的数据类型：" + dataSampleChannelModel.ChannelType);
            }
            // Multiplication binds tighter than the shift, so WordCount 3 becomes 6 << 16 =
            // 0x60000, and a WordAddress channel ends with wInType 0x61002.
            copyLog.wInType |= (uint)(dataSampleChannelModel.WordCount * 2 << 16);
            // The comment key is first looked up with the resource key, then localized.
            copyLog.Comment = buildContext.Services.Localizer.GetTStr(ServiceLocator.Lookup(dataSampleChannelModel.Comment, buildContext.Services.ResourceKey));
            return copyLog;
        }
    }
}
