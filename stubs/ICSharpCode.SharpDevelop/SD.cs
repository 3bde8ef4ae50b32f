// Stand-in for the IDE host's ICSharpCode.SharpDevelop.SD: the host's services in one place.
namespace ICSharpCode.SharpDevelop
{
    public static class SD
    {
        public static HostStringParser StringParser { get; } = new HostStringParser();

        public static HostMessageService MessageService { get; } = new HostMessageService();
    }

    /// <summary>SD.StringParser: ICSharpCode.Core.StringParser as a service.</summary>
    public sealed class HostStringParser
    {
        public string Parse(string text)
        {
            return ICSharpCode.Core.StringParser.Parse(text);
        }
    }

    /// <summary>SD.MessageService: ICSharpCode.Core.MessageService as a service.</summary>
    public sealed class HostMessageService
    {
        public void ShowMessage(string message, string caption = null)
        {
            ICSharpCode.Core.MessageService.ShowMessage(message, caption);
        }
    }
}
