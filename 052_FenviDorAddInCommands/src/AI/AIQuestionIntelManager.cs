using System.Diagnostics;

namespace FenviDor.AddIn.Commands.AI
{
    /// <summary>
    /// Shows the AI assistant's page that AIAssistant, its one caller, unpacks from the help folder. The page
    /// opens with its default program, as the help menu's third-party license page does.
    /// </summary>
    public class AIQuestionIntelManager
    {
        public void ShowAIQuestionIntel(string htmlPath)
        {
            Process.Start(htmlPath);
        }
    }
}
