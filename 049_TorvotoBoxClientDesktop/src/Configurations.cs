using System.Configuration;
using System.Linq;
using Torvoto.Cef;

namespace Torvoto.Box.Client.Desktop
{
    /// <summary>
    /// 应用配置：从 app.config 的 appSettings 读取
    /// ProductName、HomeUrl、OemName；writeFiles（以 ; 分隔的文件）；
    /// override:&lt;host&gt; = 目标主机，或以 .pak 结尾的本地包文件
    /// </summary>
    public static class Configurations
    {
        public static string ProductName { get; private set; } = "BoxClient";
        public static string HomeUrl { get; private set; }
        public static string OemName { get; private set; }
        public static ResourceOverride[] BrowserOverrides { get; private set; } = new ResourceOverride[0];
        public static string[] WriteFiles { get; private set; } = new string[0];

        public static void Initialize()
        {
            var settings = ConfigurationManager.AppSettings;
            ProductName = settings["ProductName"] ?? ProductName;
            HomeUrl = settings["HomeUrl"];
            OemName = settings["OemName"];
            WriteFiles = (settings["writeFiles"] ?? "").Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            BrowserOverrides = settings.AllKeys.Where(k => k.StartsWith("override:")).Select(k => new ResourceOverride
            {
                Match = new ResourceLocation { Host = k.Substring("override:".Length) },
                Target = settings[k].EndsWith(".pak") ? new ResourceLocation { PakPath = settings[k] } : new ResourceLocation { Host = settings[k] },
            }).ToArray();
        }
    }
}
