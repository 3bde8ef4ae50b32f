/*
 * Plain data holder with one settable string property, null until assigned and never validated.
 */
namespace FenviDor.Basic
{
    public class OpenWindowEventMessage
    {
        public string WindowNameConfig { get; set; }
    }
}
