/*
 * Command-line entry point that connects to an OPC UA endpoint and prints the result as JSON on
 * standard output. The first argument selects the mode: "0" reads node data through a connected
 * client, "1" reads node-set data, and any other value prints the parameter error.
 */
using Torvoto.Opc.Ua.Client;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Torvoto.Opc.Ua.Client.Utils;

namespace Torvoto.Opc.Ua.Client.Core
{
    /// <summary>
    /// opcua_client-core  可执行文件入口
    /// </summary>
    class Program
    {
        static async Task Main(string[] args)
        {
            try
            {
                // Both the mode and the endpoint URL are required, so fewer than two arguments
                // prints the parameter error and exits.
                if (args.Length < 2)
                {
                    Console.WriteLine(ExceptionUtil.GetExceptionInfo("ERR_0000", "参数错误"));
                    return;
                }

                var option = args[0];
                var endpointUrl = args[1];

                if (option == "0")
                {
                    //参数f ：是否全遍历
                    var fullTraverse = false;
                    if (args.Length > 2)
                    {
                        // Only "true" in any letter case turns on full traversal; for example
                        // "True" enables it and "yes" leaves it off.
                        fullTraverse = args[2].ToLower() == "true";
                    }             

                    //1.启动客户端
                    OpcuaService opcua = OpcuaService.GetInstance("");
                    OpcuaClientService client;
                    //连接服务器
                    if (args.Length == 5)
                    {
                        // args[3] and args[4] are passed only when exactly five arguments are
                        // given; with four arguments both are ignored and empty strings are sent.
                        client = new OpcuaClientService(await opcua.ConnectServerAsync(endpointUrl, args[3], args[4]));
                    }
                    else
                    {
                        client = new OpcuaClientService(await opcua.ConnectServerAsync(endpointUrl, "", ""));
                    }

                    //数据打印
                    Console.WriteLine(JsonConvert.SerializeObject(client.GetAllNodeData(fullTraverse)));

                }
                else if (option == "1")
                {
                    //数据采集器类

                    OpcuaNodeSetService op = new OpcuaNodeSetService();
                    // This mode ignores any arguments after the endpoint.
                    Console.WriteLine(JsonConvert.SerializeObject(await op.GetNodeSetDataAsync(endpointUrl)));
                }
                else
                {
                    Console.WriteLine(ExceptionUtil.GetExceptionInfo("ERR_0000", "参数错误"));
                }
            }
            catch (ClientException ex)
            {
                // ClientException messages are printed unchanged, while any other exception is
                // wrapped as ERR_0099 with its message appended.
                Console.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ExceptionUtil.GetExceptionInfo("ERR_0099", "未知错误，详情：" + ex.Message));
            }
        }
    }
}
