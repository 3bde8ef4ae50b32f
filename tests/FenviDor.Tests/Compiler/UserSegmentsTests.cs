using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.HMI;
using FenviDor.Utility;
using Torvoto.Infrastructure.EnterpriseLibrary;
using UserAuthBuilders;
using UserLevelBuilders;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>The compiler's user sections (008 UserAuthSegmentBuilder, UserLevelSegmentBuilder): the project's user
    /// files, loaded as the build loads them, compile into the auth and level segments of fshmi.bin (written by 053), and
    /// the image holds the users, their rights and their passwords.</summary>
    [Collection("IDE host")]
    public class UserSegmentsTests
    {
        private static readonly object BuildContext = new object();

        private static string SaveToProject<TDto>(TDto dto) where TDto : class
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cfg");
            DataContractSerializerHelper.SaveDto(dto, path);
            return path;
        }

        private static UserPermissionInfoDto User(int sn, string name, string password, int logoutTime, bool full, params int[] rights)
        {
            return new UserPermissionInfoDto
            {
                SN = sn, Name = name, Password = password, LogoutTime = logoutTime, IsFullPermission = full, Version = 1,
                PermissionDescriptions = rights.Select(r => new UserPermissionDescriptionInfoDto { SN = r, Description = "r" + r }).ToList(),
            };
        }

        // As the build writes fshmi.bin: every segment present, the user sections the compiler made.
        private static byte[] WriteImage(UserAuthSeg auth, UserGrdSeg levels)
        {
            var startSeg = new StartSeg { _version = 1 };
            Encoding.ASCII.GetBytes("FSHMIBIN").CopyTo(startSeg._mark, 0);
            startSeg._segTab = new SegTab
            {
                _sys = new SysSeg { _initWinNo = 1 }, _lang = new LangSeg(), _plc = new PlcCtrSeg(), _shareTab = new ShareStringTab(),
                _evt = new EvtSeg(), _smp = new SmpSeg(), _plan = new PlanSeg(), _grd = levels, _auth = auth,
                _com = new ComSeg(), _rmt = new RemoteSeg(), _lib = new LibSeg(), _wnd = new WndSeg(),
            };
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            var context = new WriteContext(startSeg, writer);
            startSeg.Write(writer, context);
            context.NotifyWriteCompleted();
            return stream.ToArray();
        }

        private static BinaryReader At(byte[] image, long position)
        {
            var reader = new BinaryReader(new MemoryStream(image));
            reader.BaseStream.Position = position;
            return reader;
        }

        // The segment table (offset at 20) lists sys, lang, plc, evt, smp, plan, grd, auth, ... by absolute offset.
        private static long Segment(byte[] image, int index)
        {
            long segTab = BitConverter.ToUInt32(image, 20);
            return BitConverter.ToUInt32(image, (int)(segTab + 4 * index));
        }

        private static string Ascii(byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes).TrimEnd('\0');
        }

        [Fact]
        public void UsersCompileIntoTheImageWithTheirRightsAndHashedPasswords()
        {
            DependencyResolverStartup.Start();
            var file = SaveToProject(new UserPermissionConfigInfoDto
            {
                UserPermissionInfos = new List<UserPermissionInfoDto> { User(1, "admin", "secret", 300, true, 1, 2), User(2, "operator", "1234", 60, false, 1, 3, 3) },
            });
            var config = UserPermissionConfigModel.Load(new global::Torvoto.FileName(file));
            File.Delete(file);

            var image = WriteImage(config.BuildUserAuthSegment(BuildContext), new UserGrdSeg());

            long auth = Segment(image, 7);
            var reader = At(image, auth);
            Assert.Equal(2u, reader.ReadUInt32());
            int[] offsets = { reader.ReadInt32(), reader.ReadInt32() };
            Assert.Equal("flag", Ascii(reader.ReadBytes(4)));
            Assert.Equal(0u, reader.ReadUInt32());
            using (var sha = SHA256.Create())
            {
                Assert.Equal(sha.ComputeHash(Encoding.ASCII.GetBytes("secret")), reader.ReadBytes(32));
                Assert.Equal(sha.ComputeHash(Encoding.ASCII.GetBytes("1234")), reader.ReadBytes(32));
            }

            // Each log: flag, name (32), password (8, unused here), rights mask, logout time.
            var admin = At(image, auth + offsets[0]);
            Assert.Equal(3u, admin.ReadUInt32());
            Assert.Equal("admin", Ascii(admin.ReadBytes(32)));
            admin.ReadBytes(8);
            Assert.Equal(0x3u, admin.ReadUInt32());
            Assert.Equal(300u, admin.ReadUInt32());

            var op = At(image, auth + offsets[1]);
            Assert.Equal(1u, op.ReadUInt32());
            Assert.Equal("operator", Ascii(op.ReadBytes(32)));
            op.ReadBytes(8);
            Assert.Equal(0x5u, op.ReadUInt32());
            Assert.Equal(60u, op.ReadUInt32());
        }

        [Fact]
        public void PlainPasswordsAreFlaggedAndStoredUnhashed()
        {
            DependencyResolverStartup.Start();
            var config = UserPermissionConfigModel.Load(new UserPermissionConfigInfoDto
            {
                PasswordWithoutEncode = true,
                UserPermissionInfos = new List<UserPermissionInfoDto> { User(1, "admin", "secret", 0, true) },
            });

            var image = WriteImage(config.BuildUserAuthSegment(BuildContext), new UserGrdSeg());

            var reader = At(image, Segment(image, 7) + 4 + 4 + 4);
            Assert.Equal(2u, reader.ReadUInt32());
            Assert.Equal(Encoding.ASCII.GetBytes("secret".PadRight(32, '\0')), reader.ReadBytes(32));
        }

        [Fact]
        public void LevelsCompileWithTheirLevelAndPassword()
        {
            DependencyResolverStartup.Start();
            var file = SaveToProject(new UserLevelConfigInfoDto
            {
                UserLevelInfos = new List<UserLevelInfoDto>
                {
                    new UserLevelInfoDto { Level = 3, Password = "777" },
                    new UserLevelInfoDto { Level = 5, Password = null },
                },
            });
            var config = UserLevelConfigModel.Load(new global::Torvoto.FileName(file));
            File.Delete(file);

            var image = WriteImage(new UserAuthSeg { _sha256s = new EncryptSha256[0] }, config.BuildUserLevelSegment(BuildContext));

            long levels = Segment(image, 6);
            var reader = At(image, levels);
            Assert.Equal(2u, reader.ReadUInt32());
            int[] offsets = { reader.ReadInt32(), reader.ReadInt32() };
            var three = At(image, levels + offsets[0]);
            Assert.Equal(0x301u, three.ReadUInt32());
            Assert.Equal("777", Ascii(three.ReadBytes(8)));
            var five = At(image, levels + offsets[1]);
            Assert.Equal(0x501u, five.ReadUInt32());
            Assert.Equal(new byte[8], five.ReadBytes(8));
        }

        [Fact]
        public void ALevelPasswordLongerThanItsFieldIsCutToIt()
        {
            DependencyResolverStartup.Start();
            var config = UserLevelConfigModel.Load(new UserLevelConfigInfoDto
            {
                UserLevelInfos = new List<UserLevelInfoDto> { new UserLevelInfoDto { Level = 2, Password = "123456789" } },
            });

            var image = WriteImage(new UserAuthSeg { _sha256s = new EncryptSha256[0] }, config.BuildUserLevelSegment(BuildContext));

            var level = At(image, Segment(image, 6) + 8);
            Assert.Equal(0x201u, level.ReadUInt32());
            Assert.Equal("12345678", Ascii(level.ReadBytes(8)));
        }
    }
}
