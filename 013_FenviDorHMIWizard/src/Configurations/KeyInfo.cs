/*
 * Holds an integer identifier and display text that only the two-argument constructor can set; the
 * parameterless one leaves Id at zero and Text null.
 */
namespace FenviDor.HMIWizard.Configurations
{
    public class KeyInfo
    {
        public KeyInfo()
        {
            
        }
        /// <summary>
        /// 创建Key信息类对象
        /// </summary>
        /// <param name="id">key标识符</param>
        /// <param name="text">显示文本</param>
        public KeyInfo(int id, string text)
        {
            Id = id;
            Text = text;
        }

        public int Id { get; private set; }
        public string Text { get; private set; }
    }
}
