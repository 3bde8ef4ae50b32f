/*
 * Produces the RemoteSeg data segment, a numbered list of remote parameter entries built from the
 * project's Ethernet connection settings. Build first reports a building message through the
 * context. It then adds a fixed local entry as number 0, one entry for each configured HMI and one
 * for each configured PLC, all numbered consecutively. The string parser given at construction is
 * used only to resolve that message's resource texts.
 */
using System;
using BuildContexts;
using VarConversion;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Locating;
using HmiRemoteParams;

namespace Build.Remote
{
    class RemoteBuilder
    {
        /// <summary>
        /// Resolves the ${res:...} strings that make up the progress message in Build.
        /// </summary>
        private readonly IStringParser _stringParser;
        /// <summary>
        ///     构造函数。
        /// </summary>
        /// <param name="stringParser">字符串解析器。</param>
        public RemoteBuilder([NotNull] IStringParser stringParser)
        {
            if (stringParser == null)
            {
                throw new ArgumentNullException(nameof(stringParser));
            }
            _stringParser = stringParser;
        }
        /// <summary>
        ///     生成数据段 RemoteSeg。
        /// </summary>
        /// <param name="buildContext">构建上下文。</param>
        /// <returns>数据段 RemoteSeg。</returns>
        [NotNull]
        public RemoteSeg Build([NotNull] BuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }
            // The building message resource is used as the format and the communication name as
            // its argument, and the message is sent before any entry is built.
            buildContext.PG35tanVnQ(string.Format(_stringParser.Parse("${res:Build_BuildingMessage}"), _stringParser.Parse("${res:FenviDor.Project.CommunicationName}")));
            // If the HMI project builder's model is not an HMIProjectModel, the cast throws after
            // the message has already been reported.
            var entity = (HMIProjectModel)buildContext.Services.GetHmiProjectBuilder().Model;
            // This is the running entry number, incremented before each HMI or PLC entry. With two
            // HMIs and one PLC, the HMIs get 1 and 2 and the PLC gets 3.
            ushort num = 0;
            var remoteSeg = new RemoteSeg
            {
                _rmts =
                    new RemotePrmLibFrm()
            };
            remoteSeg._rmts.Items.Add(new LibFrmItem<RemotePrm>(num, CreateDefaultRemote()));
            var allItems = ((EthernetConnectionModel)entity.EthernetConnectionInfo).EthernetHMIInfos;
            using (var enumerator = allItems.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    num++;
                    // HmiRemoteParamBuilder turns each HMI connection into an entry using the temp
                    // store, the HMI project builder, the address label service, the tag library
                    // updater and one further context service.
                    remoteSeg._rmts.Items.Add(new LibFrmItem<RemotePrm>(num, (RemotePrm)HmiRemoteParamBuilder.CreateHmiRemotePrm(current, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.PPgnCCAGGI(), buildContext.Services.GetTagLibraryUpdater())));
                }
            }
            var plcs = ((EthernetConnectionModel)entity.EthernetConnectionInfo).EthernetPLCInfos;
            using (var enumerator2 = plcs.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    var current = enumerator2.Current;
                    num++;
                    // PLC entries go through a separate mapper with the same services, and their
                    // numbers continue from the last HMI entry.
                    remoteSeg._rmts.Items.Add(new LibFrmItem<RemotePrm>(num, (RemotePrm)PlcRemotePrmMapping.AF4TBORT5imaUeNMPQL.R30s0tgCia(current, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.PPgnCCAGGI(), buildContext.Services.GetTagLibraryUpdater())));
                }
            }
            return remoteSeg;
        }
        /// <summary>
        /// This entry always takes number 0. GetIpValue turns the loopback address into a 32-bit
        /// value, and both it and port 3000 are converted to variable form.
        /// </summary>
        private static RemotePrm CreateDefaultRemote()
        {
            return new RemotePrm
            {
                Ip = ValueConverter2.ToVarFromUInt32(UsefulExtension.GetIpValue("127.0.0.1")),
                Port = ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(3000))
            };
        }
    }
}
