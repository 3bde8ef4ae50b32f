/*
 * A single void call, so callers get no result back when the node manager opens.
 */
namespace FenviDor.Hmi.OPCUA {
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IOPCUANodeService {
        /// <summary>
        /// 打开OPCUA节点编辑
        /// </summary>
        void OpenOPCUANodeManager();
    }
}
