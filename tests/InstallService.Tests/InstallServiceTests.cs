using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Configuration;
using Xunit;

namespace InstallService.Tests
{
    /// <summary>
    /// Runs InstallService.exe as a process. Registry: a private MONO_REGISTRY_PATH per test. Config:
    /// the shared /usr/share/QuadaVia/SecondChance/IXDANIXConfig.xml (+ .old.xml), restored after
    /// each test; QuadaVia/Temp is removed.
    /// </summary>
    public class InstallServiceTests : IDisposable
    {
        private static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/QuadaVia/SecondChance/InstallService/bin/Debug"));
        private const string Data = "/usr/share/QuadaVia", Cfg = Data + "/SecondChance/IXDANIXConfig.xml", Temp = Data + "/Temp";
        private static readonly string[] Files = { Cfg, Cfg + ".old.xml" };
        private readonly string[] saved = Files.Select(f => File.Exists(f) ? File.ReadAllText(f) : null).ToArray();
        private readonly string reg = Path.Combine(Path.GetTempPath(), "is-reg-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            for (int i = 0; i < Files.Length; i++)
            {
                if (saved[i] == null)
                    File.Delete(Files[i]);
                else
                    File.WriteAllText(Files[i], saved[i]);
            }
            foreach (var d in new[] { reg, Temp }.Where(Directory.Exists))
                Directory.Delete(d, true);
        }

        private Process Start(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { WorkingDirectory = Bin, UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = reg;
            return Process.Start(psi);
        }

        private int Run(params string[] args)
        {
            var p = Start("mono", "InstallService.exe " + string.Join(" ", args));
            if (!p.WaitForExit(60000))
            {
                p.Kill();
                throw new TimeoutException("InstallService did not exit");
            }
            return p.ExitCode;
        }

        private static void Write(string path, IXDANIXConfig c)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, RegistryAssistant.EncryptString(c.ToXmlString()));
        }

        private static IXDANIXConfig Config() => IXDANIXConfig.FromXmlString(RegistryAssistant.DecryptString(File.ReadAllText(Cfg)));

        [Fact]
        public void SkipWritesTypedKeyToRegistryAndChannelToConfig()
        {
            Write(Cfg, new IXDANIXConfig());
            // A 5-character key shows the form; xdotool types a 10-character key and presses Enter.
            var typing = Start("timeout", "30 sh -c 'xdotool search --sync --onlyvisible --name \"Second Chance Installer\" windowfocus --sync && xdotool type SKIPKEY123 && sleep 1 && xdotool key Return'");
            Assert.Equal(0, Run("5", "SHORT", "beta", "true"));
            typing.WaitForExit();
            Assert.Contains(">SKIPKEY123<", File.ReadAllText(Path.Combine(reg, "LocalMachine/software/quadavia/secondchance/values.xml")));
            Assert.Equal("beta", Config().Channel);
            Assert.Equal("", Config().LicenseKey);
        }

        [Fact]
        public void RemoveExitsZeroAfterRestoringTempConfig()
        {
            Write(Cfg, new IXDANIXConfig { Channel = "release" });
            Write(Temp + "/IXDANIXConfig.xml", new IXDANIXConfig { Channel = "dev" });
            Assert.Equal(0, Run("3", "ABCDEFGHIJ", "release", "false", "1"));
            Assert.Equal("dev", Config().Channel);
            Assert.False(Directory.Exists(Temp));
        }

        [Fact]
        public void FewerThanThreeArgumentsExitsOne()
        {
            Assert.Equal(1, Run("5", "ABCDEFGHIJ"));
        }
    }
}
