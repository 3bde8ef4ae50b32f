/*
 * Serializes a camera component record. The flag, rectangle and four id values are written inline.
 * Then _user, _pswd, _ip, _port, _rtsp, the status and control variables, the screenshot trigger
 * and file, and the display condition are registered as references before WriteReferences. The
 * constructor creates only the rectangle and the id array.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpIpCamera : StructBase
    {
        public TCmpIpCamera()
        {
            _rt = new Rect();
            _gIds = new uint[4];
        }

        public uint _flag;
        public Rect _rt;
        /// <summary>
        /// Created with four entries. Write loops over exactly four, so a shorter array throws
        /// IndexOutOfRangeException and any extra entries are ignored.
        /// </summary>
        public uint[] _gIds;
        public AdvancedString _user;
        public AdvancedString _pswd;
        public AdvancedVar _ip;
        public AdvancedVar _port;
        public AdvancedString _rtsp;
        public Var _status;
        public Var _ctrl;
        public Var _trigScreenshot;
        public OutputFile _screenshotFile;
        public CondCtrl _dspCtrl;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            // The bound is the literal 4, not _gIds.Length, giving a fixed 16 bytes of ids with no
            // count.
            for (int i = 0; i < 4; i++)
            {
                writer.Write(_gIds[i]);
            }
            // _user, _pswd and _rtsp are AdvancedString while _ip and _port are AdvancedVar; all
            // five go through AddReference the same way.
            refWriter.AddReference(_user, context);
            refWriter.AddReference(_pswd, context);
            refWriter.AddReference(_ip, context);
            refWriter.AddReference(_port, context);
            refWriter.AddReference(_rtsp, context);
            refWriter.AddReference(_status, context);
            refWriter.AddReference(_ctrl, context);
            refWriter.AddReference(_trigScreenshot, context);
            refWriter.AddReference(_screenshotFile, context);
            refWriter.AddReference(_dspCtrl, context);

            refWriter.WriteReferences();
        }
    }
}
