using System.Diagnostics;

namespace FenviDor.AddIn.Commands.AI
{
    /// <summary>
    /// Shows the AI assistant's page that AIAssistant unpacks from the help folder (declared nowhere in the
    /// sources: written from that one caller). The page opens with its default program, as the help menu's
    /// third-party license page does.
    /// </summary>
    public class AIQuestionIntelManager
    {
        public void ShowAIQuestionIntel(string htmlPath)
        {
            Process.Start(htmlPath);
        }
    }
}
