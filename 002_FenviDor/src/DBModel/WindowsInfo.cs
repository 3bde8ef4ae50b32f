/*
 * Plain settable record of a window's id, names, type string and int OrderId, with no behavior.
 */
namespace FenviDor.DBModel
{
    /// <summary>
    /// 画面信息
    /// </summary>
    public class WindowsInfo
    {
        public string WindowId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string WindowType { get; set; }
        public int OrderId { get; set; }
    }
}
