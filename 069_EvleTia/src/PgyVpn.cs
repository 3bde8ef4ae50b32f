using System;

namespace EvleTia
{
    /// <summary>
    /// Members are numbered from -1, so CALLBACK_EVENT_CONNECT is 1. Inserting or reordering
    /// members shifts every later value passed to PGY_Register.
    /// </summary>
    public enum EmPgyCallbackEvent
    {
        CALLBACK_EVENT_BEGIN = -1,
        CALLBACK_EVENT_VPN_LOADIND,          ///插件状态通知 （1加载中）
        CALLBACK_EVENT_CONNECT,              ///连接成功     => func NoArguCallBack
        CALLBACK_EVENT_DISCONNECT,       ///连接断开     => func NoArguCallBack
        CALLBACK_EVENT_LOGIN,                ///登录成功     => func NoArguCallBack
        CALLBACK_EVENT_LOGOUT,                   ///注销成功     => func NoArguCallBack
        CALLBACK_EVENT_MEMBER_JOIN,      ///成员加入	   => func fun_event_memberjoin
        CALLBACK_EVENT_MEMBER_LEAVE,     ///成员离开	   => func fun_event_memberleave
        CALLBACK_EVENT_MEMBER_CHANGED,   ///成员变化	   => func fun_event_membermodified
        CALLBACK_EVENT_MEMBER_CONNECT_CHANGED,   ///成员连接状态变化  => func fun_event_memberlinkstate
        CALLBACK_EVENT_GROUP_MEMBER_UPDATED,   ///组网成员刷新  => func NoArguCallBack
        CALLBACK_EVENT_GROUP_LEAVE,                  ///离开组网  	=> func NoArguCallBack
        CALLBACK_EVENT_GROUP_CHANGED,      ///组信息变化	  => func fun_event_currentgroupchanged
        CALLBACK_EVENT_SUBSCRIBE_BYPASS_CHANGED,      ///智能线路变化	=> func fun_event_bypassstatuschange
        CALLBACK_EVENT_SUBSCRIBE_UNBIND_MOBILE,         ///解绑手机       => func NoArguCallBack
        CALLBACK_EVENT_SUBSCRIBE_RESTART_BROADBAND,   ///宽带重拨       => func NoArguCallBack
        CALLBACK_EVENT_SUBSCRIBE_BIND_MOBILE,     ///绑定手机  		  => func NoArguCallBack
        CALLBACK_EVENT_SUBSCRIBE_MEMO_CHANGED,    ///路由器名修改       => func NoArguCallBack
        CALLBACK_EVENT_SUBSCRIBE_RESET,          ///恢复出厂设置      => func NoArguCallBack
        CALLBACK_EVENT_SUBSCRIBE_PWD_CHANGED,    ///路由器密码被修改  => func NoArguCallBack
        CALLBACK_EVENT_SUBSCRIBE_NET_NAME_CHANGED, ///组网名变更 		=> func NoArguCallBack
        CALLBACK_EVENT_SUBSCRIBE_SERVICE_CHANGED,  ///服务类型切换    	=> func fun_event_serviceTypeChanged
        CALLBACK_EVENT_END,
    };

    /// 设置项
    public enum emPgyConfig
    {
        /// <summary>
        /// The values cross into native code as plain ints. PGY_CONFIG_VNC_NAME continues from 7 as
        /// 8, which makes PGY_CONDIG_APPID 16 and PGY_CONDIG_APPSECRET 17. Adding a member mid-list
        /// renumbers everything after it.
        /// </summary>
        PGY_CONFIG_SN = 0,				    ///< 设备号，返回 BOOLEAN
        PGY_CONFIG_API_SERVER = 1,          ///< API服务器域名(api.pgyvpn.com) 或 IP(123.59.58.229),返回 BOOLEAN ， 示例:PGY_SetConfig(PGY_CONFIG_API_SERVER, "api.pgyvpn.com")
        PGY_CONFIG_VPN_SERVER = 2,          ///< VPN服务器域名(api.pgyvpn.com) 或 IP(123.59.58.229), 返回 BOOLEAN ， 示例:PGY_SetConfig(PGY_CONFIG_VPN_SERVER, "vpn.pgyvpn.com")
        PGY_CONFIG_HTTPS = 3,				///< 是否启用HTTPS 返回 BOOLEAN ， 示例:PGY_SetConfigBool(PGY_CONFIG_HTTPS, TRUE)
        PGY_CONFIG_LOG_PATH = 4,			///< 配置LOG 路径，返回 BOOLEAN ， 示例:PGY_SetConfig(PGY_CONFIG_LOG_PATH, "/flash/pgyvpn/")
        PGY_CONFIG_LOG_SIZE = 5,           ///< 配置日志大小 单位M 返回BOOLEAN, 示例: PGY_SetConfigInt(PGY_CONFIG_LOG_SIZE, 10)
        PGY_CONFIG_LOG_LEVEL = 6,        	///< 配置日志等级  返回BOOLEAN, 示例: PGY_SetConfigInt(PGY_CONFIG_LOG_LEVEL, 0) 0 关闭  1 错误 2 警告 3 信息  4 调试
        PGY_CONFIG_LOG_FILENUM = 7,        ///< 配置日志数量，返回BOOLEAN, 示例: PGY_SetConfigInt(PGY_CONFIG_LOG_fILENUM, 3)，日志文件将会是 pgyvpn.log pgyvpn.log1, pgyvpn.log2 ,三个文件循环写
        PGY_CONFIG_VNC_NAME,			///< 配置虚拟网卡名称 返回BOOLEAN, 示例：PGY_SetConfig(PGY_CONFIG_VNC_NAME, "PGYVNC")
        PGY_CONFIG_VNC_NETMASK,			  ///< 配置虚拟网卡地址掩码 返回BOOLEAN, 示例：PGY_SetConfigInt(PGY_CONFIG_VNC_NETMASK, 0xffffff00)  
        PGY_CONFIG_VNC_MTU,			  ///< 配置虚拟网卡MTU 返回BOOLEAN, 示例：PGY_SetConfigInt(PGY_CONFIG_VNC_MTU, 1360)
        PGY_CONFIG_RECONN,                ///< 自动连接功能  PGY_SetConfigBool(pgyconfig, true)  true 自动重连打开， false 自动重 连关闭。
        PGY_CONFIG_STATUS_FILE,           ///< 插件状态文件
        PGY_CONFIG_P2P_BINDADDR,          ///< 本地端口绑定地址
        PGY_CONFIG_P2P_TRANS_RSA,         ///< 是否加密传输，默认加密
        PGY_CONDIG_POWER_LOGIN,
        PGY_CONDIG_APPID,                 ///< APP授权密钥
        PGY_CONDIG_APPSECRET,             ///< APPsecret对应的字符串
    };

    /// <summary>
    /// Passed to PGY_Login as an enum. The explicit values fix the ints the native side sees.
    /// </summary>
    public enum Pygy_login_type
    {
        PGY_LOGIN_TYPE_SN = 0,
        PGY_LOGIN_TYPE_PHONE = 1,
        PGY_LOGIN_TYPE_SESSION = 2,
        PGY_LOGIN_TYPE_ACCOUNT = 3,
        PGY_LOGIN_TYPE_CUSTOM = 4,  ///自定义发现，由秘钥确定设备归属，ss+sn码登录
    };

    /// <summary>
    /// Declarations of the native pgyvpn.dll entry points. The DLL must be loadable from the
    /// process search path, or the first call throws DllNotFoundException.
    /// </summary>
    public class PgySdkOperate
    {
        /// <summary>
        /// Callback delegates are marshalled as function pointers. The managed delegate instance
        /// must stay reachable for as long as the native side may call it.
        /// </summary>
        public delegate void PgyVpnLoaded(Int32 status);
        public delegate void PgyConnect();   ///连接成功
        public delegate void PgyDisconnect();     ///连接断开
        public delegate void PgyLoginOut();

        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool PGY_SetConfigBool(int option, bool bvalue);

        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool PGY_SetConfigInt(int option, int nValue);
        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool PGY_SetConfig(int option, string szValue);
        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PGY_ShowConfig();
        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool PGY_Login(Pygy_login_type type, string account, string password, string token, string deviceToken, string packageKey);
        /// <summary>
        /// Declared StdCall, while every other entry point here is Cdecl.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern void PGY_Logout();
        /// <summary>
        /// The overloads differ only in delegate type. The int selects which event the pointer is
        /// stored for, so the delegate must match that event's signature.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PGY_Register(int eventHandle, PgyVpnLoaded loaded);
        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PGY_Register(int eventHandle,PgyConnect connect);
        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PGY_Register(int eventHandle,PgyDisconnect disconnectEvent);
        [System.Runtime.InteropServices.DllImport("pgyvpn.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PGY_Register(int eventHanle,PgyLoginOut loginOut);
    }
}
