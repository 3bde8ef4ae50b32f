using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Opc.Ua;
using Opc.Ua.Client;
using Torvoto.Opc.Ua.Client.Utils;

namespace Torvoto.Opc.Ua.Client
{
    /// <summary>
    /// OPC UA 客户端入口：按名称取得实例，连接服务器得到会话
    /// </summary>
    public class OpcuaService
    {
        private static readonly ConcurrentDictionary<string, OpcuaService> Instances = new ConcurrentDictionary<string, OpcuaService>();

        private OpcuaService(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// One instance per name.
        /// </summary>
        public static OpcuaService GetInstance(string name)
        {
            return Instances.GetOrAdd(name ?? "", n => new OpcuaService(n));
        }

        /// <summary>
        /// 连接服务器：用户名为空时匿名登录
        /// </summary>
        public async Task<Session> ConnectServerAsync(string endpointUrl, string user, string password)
        {
            var identity = string.IsNullOrEmpty(user) ? new UserIdentity() : new UserIdentity(user, password);
            try
            {
                return await Session.Create(endpointUrl, identity);
            }
            catch (ServiceResultException ex)
            {
                throw new ClientException(ExceptionUtil.GetExceptionInfo("ERR_0001", "连接服务器失败：" + ex.Message), ex);
            }
            catch (UriFormatException ex)
            {
                throw new ClientException(ExceptionUtil.GetExceptionInfo("ERR_0001", "连接服务器失败：" + ex.Message), ex);
            }
        }
    }
}
