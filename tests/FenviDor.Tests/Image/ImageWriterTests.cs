using System.IO;
using System.Linq;
using System.Text;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using Xunit;

namespace FenviDor.Tests.Image
{
    public class ImageWriterTests
    {
        // A project with no windows, texts or addresses: every segment present and empty.
        private static StartSeg SmallProject(uint version, ushort backLightTime)
        {
            var startSeg = new StartSeg { _version = version };
            Encoding.ASCII.GetBytes("FSHMIBIN").CopyTo(startSeg._mark, 0);
            startSeg._segTab = new SegTab
            {
                _sys = new SysSeg { _bkLgtTm = backLightTime, _initWinNo = 1 },
                _lang = new LangSeg(),
                _plc = new PlcCtrSeg(),
                _shareTab = new ShareStringTab(),
                _evt = new EvtSeg(),
                _smp = new SmpSeg(),
                _plan = new PlanSeg(),
                _grd = new UserGrdSeg(),
                _auth = new UserAuthSeg { _sha256s = new EncryptSha256[0] },
                _com = new ComSeg(),
                _rmt = new RemoteSeg(),
                _lib = new LibSeg(),
                _wnd = new WndSeg(),
            };
            return startSeg;
        }

        // As the build writes fshmi.bin (008 StartSegWriter): write, then complete the context.
        private static byte[] Write(StartSeg startSeg)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            var context = new WriteContext(startSeg, writer);
            startSeg.Write(writer, context);
            context.NotifyWriteCompleted();
            return stream.ToArray();
        }

        private static uint UInt32At(byte[] image, long position)
        {
            return System.BitConverter.ToUInt32(image, (int)position);
        }

        // The checksum covers the image from the language segment (the second of the segment table) to the end.
        private static long LanguageStart(byte[] image)
        {
            long segTab = UInt32At(image, 20);
            return UInt32At(image, segTab + 4);
        }

        private static uint Sum(byte[] image, long from)
        {
            return image.Skip((int)from).Aggregate(0u, (sum, b) => sum + b);
        }

        [Fact]
        public void HeaderHoldsMarkVersionSizeAndChecksum()
        {
            var image = Write(SmallProject(0x0102, 30));

            Assert.Equal("FSHMIBIN", Encoding.ASCII.GetString(image, 0, 8));
            Assert.Equal(0x0102u, UInt32At(image, 8));
            Assert.Equal((uint)image.Length, UInt32At(image, 12));
            Assert.Equal(Sum(image, LanguageStart(image)), UInt32At(image, 16));
        }

        [Fact]
        public void ChecksumRejectsAFlippedByte()
        {
            var image = Write(SmallProject(1, 30));
            var languageStart = LanguageStart(image);

            image[languageStart + (image.Length - languageStart) / 2] ^= 0x10;

            Assert.NotEqual(Sum(image, languageStart), UInt32At(image, 16));
        }

        [Fact]
        public void SystemSegmentCarriesItsFields()
        {
            var image = Write(SmallProject(1, 45));
            long segTab = UInt32At(image, 20);
            long sys = UInt32At(image, segTab);

            // SysSeg starts with _flag (4 bytes), then the back-light time.
            Assert.Equal(45, System.BitConverter.ToUInt16(image, (int)sys + 4));
            Assert.True(sys < LanguageStart(image));
        }

        // One record written alone, as its parent segment writes it at a reference.
        private static byte[] WriteRecord(StructBase record)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            record.Write(writer, new WriteContext(new StartSeg(), writer));
            return stream.ToArray();
        }

        [Fact]
        public void TheStateIconRecordEndsWithItsEightPositionBytes()
        {
            var icons = new SysSeg()._globCmpPrm;
            // The first two icons centred, as the build places them (008 CompiledAccessors.PropertyAccessors).
            icons._pos[0] = 0x22;
            icons._pos[1] = 0x22;

            var record = WriteRecord(icons);

            // flag (4), icon size (4), eight picture ids (32), eight positions (8)
            Assert.Equal(48, record.Length);
            Assert.Equal(icons._pos, record.Skip(40).ToArray());
        }

        [Fact]
        public void AChineseMailSenderNameKeepsEveryMailTextField64BytesLong()
        {
            var mail = new SysSeg()._mail;
            // As the build fills the mail record (008 SystemSegmentBuild.PropertyAccessors.WriteMailConfig): the sender name's
            // UTF-8 bytes one to a char, the other texts char by char.
            var sender = Encoding.UTF8.GetBytes("张三");
            for (var i = 0; i < sender.Length; i++)
                mail._senderName[i] = (char)sender[i];
            "smtp.example.com".CopyTo(0, mail._smtpServer, 0, 16);

            var record = WriteRecord(mail);

            // flag, server, port, account, password, sender name, sender address (64 bytes each text), three references
            Assert.Equal(4 + 64 + 4 + 4 * 64 + 3 * 4, record.Length);
            Assert.Equal(sender, record.Skip(4 + 64 + 4 + 64 + 64).Take(sender.Length).ToArray());
            Assert.Equal("smtp.example.com", Encoding.ASCII.GetString(record, 4, 16));
        }
    }
}
