using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.Arsenal.Logging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Arsenal.Tests
{
    public class ArsenalTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "arsenal-" + Guid.NewGuid().ToString("N"));

        public ArsenalTests()
        {
            Directory.CreateDirectory(this._dir);
            // An absolute AppFolder makes both the app data path and the install dir point here.
            MagicBag.AppFolder = this._dir;
        }

        public void Dispose()
        {
            Directory.Delete(this._dir, true);
        }

        private string ConfigFile => Path.Combine(this._dir, "IXDANIXConfig.xml");

        [Fact]
        public void ConfigCacheSavesEncryptedAndReadsBack()
        {
            var cache = IXDANIXConfigCache.Instance;
            cache.Initialize();
            Assert.True(File.Exists(this.ConfigFile));
            cache.Config.LicenseKey = "ABCDEFGHIJ";
            cache.Config.ShowPromptOptionEnum = ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode;
            cache.Save();
            Assert.DoesNotContain("ABCDEFGHIJ", File.ReadAllText(this.ConfigFile));
            Assert.StartsWith("%%%", File.ReadAllText(this.ConfigFile));

            cache.Config = null;
            cache.Initialize();
            Assert.Equal("ABCDEFGHIJ", cache.Config.LicenseKey);
            Assert.Equal(ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode, cache.Config.ShowPromptOptionEnum);
        }

        [Fact]
        public void ConfigCacheRecoversFromBackupThenFromDefaults()
        {
            var cache = IXDANIXConfigCache.Instance;
            cache.Initialize();
            cache.Config.Channel = "first";
            cache.Save();
            cache.Config.Channel = "second";
            cache.Save();

            // The main file is corrupt: the .old.xml copy of the previous save is restored.
            File.WriteAllText(this.ConfigFile, "%%%garbage%%%");
            cache.Initialize();
            Assert.Equal("first", cache.Config.Channel);
            Assert.Equal(File.ReadAllText(this.ConfigFile + ".old.xml"), File.ReadAllText(this.ConfigFile));

            // Corrupt again, with no backup: defaults are written.
            File.Delete(this.ConfigFile + ".old.xml");
            File.WriteAllText(this.ConfigFile, "not encrypted, not xml");
            cache.Initialize();
            Assert.Equal(string.Empty, cache.Config.Channel);
            Assert.Equal(string.Empty, IXDANIXConfig.FromXmlString(RegistryAssistant.DecryptString(File.ReadAllText(this.ConfigFile))).Channel);
        }

        [Fact]
        public void EncryptAndDecryptStringRoundTripWithBothMarkers()
        {
            string text = "<x>Proxy ü 100%</x>";
            string rijndael = RegistryAssistant.EncryptString(text);
            Assert.StartsWith("%%%", rijndael);
            Assert.EndsWith("%%%", rijndael);
            Assert.Equal(rijndael, RegistryAssistant.EncryptString(rijndael));
            Assert.Equal(text, RegistryAssistant.DecryptString(rijndael));

            string tripleDes = "%%" + new Crypto(CryptoTypes.TripleDES).Encrypt(text);
            Assert.Equal(text, RegistryAssistant.DecryptString(tripleDes));
            Assert.Equal("plain", RegistryAssistant.DecryptString("plain"));

            string sections = "user=" + RegistryAssistant.EncryptString("bob") + " host=" + RegistryAssistant.EncryptString("pc1") + " end";
            Assert.Equal("user=bob host=pc1 end", RegistryAssistant.DecryptStringSections(sections));
        }

        [Fact]
        public void RegistryValuesAreStoredEncryptedAndUpdateTimeIsRead()
        {
            string path = @"Software\QuadaViaTest\" + Guid.NewGuid().ToString("N");
            var first = new RegistryAssistant(Registry.CurrentUser, path, "Setting", "default");
            Assert.Equal("default", first.Value);
            var second = new RegistryAssistant(Registry.CurrentUser, path, "Setting", "ignored");
            Assert.Equal("default", second.Value);
            using (var key = Registry.CurrentUser.OpenSubKey(path))
            {
                Assert.StartsWith("%%%", (string)key.GetValue("Setting"));
            }

            Assert.False(new RegistryAssistant(Registry.CurrentUser, path, "Missing").Exists);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\QuadaViaTest");

            using (var sc = Registry.LocalMachine.CreateSubKey(@"Software\QuadaVia\SecondChance"))
            {
                sc.DeleteValue("UpdTimeInMinutes", false);
                Assert.Equal(TimeSpan.FromMinutes(120).Ticks, RegistryAssistant.GetUpdTimeInTicks());
                sc.SetValue("UpdTimeInMinutes", 0);
                Assert.Equal(0, RegistryAssistant.GetUpdTimeInTicks());
                sc.SetValue("UpdTimeInMinutes", "15");
                Assert.Equal(TimeSpan.FromMinutes(15).Ticks, RegistryAssistant.GetUpdTimeInTicks());
                sc.SetValue("UpdTimeInMinutes", "soon");
                Assert.Equal(TimeSpan.FromMinutes(120).Ticks, RegistryAssistant.GetUpdTimeInTicks());
                sc.DeleteValue("UpdTimeInMinutes", false);
            }

            // Mono keeps HKLM in /etc/mono/registry: with the vendor key set aside the default holds.
            string vendor = "/etc/mono/registry/LocalMachine/software/quadavia";
            string aside = vendor + "-" + Guid.NewGuid().ToString("N");
            Directory.Move(vendor, aside);
            try
            {
                Assert.Equal(TimeSpan.FromMinutes(120).Ticks, RegistryAssistant.GetUpdTimeInTicks());
            }
            finally
            {
                Directory.Move(aside, vendor);
            }
        }

        [Fact]
        public void DriverFoldersRotateAndOldOnesAreDeleted()
        {
            Directory.CreateDirectory(Path.Combine(this._dir, "DriversNew"));
            Assert.False(DriverSupport.VerifySecondChanceLibraries());
            Assert.True(Directory.Exists(Path.Combine(this._dir, "Drivers")));

            Directory.CreateDirectory(Path.Combine(this._dir, "DriversNew"));
            Assert.False(DriverSupport.VerifySecondChanceLibraries());
            Assert.True(Directory.Exists(Path.Combine(this._dir, "DriversOld")));

            Directory.CreateDirectory(Path.Combine(this._dir, "DriversNew"));
            Assert.False(DriverSupport.VerifySecondChanceLibraries());
            Assert.True(Directory.Exists(Path.Combine(this._dir, "DriversOld-0")));
            Assert.False(Directory.Exists(Path.Combine(this._dir, "DriversNew")));

            DriverSupport.DeleteDriversOld();
            Assert.Equal(new[] { Path.Combine(this._dir, "Drivers") }, Directory.GetDirectories(this._dir));
        }

        [Fact]
        public void InstallDriversCopiesHelpersAndTheDriverForThisOs()
        {
            string helpers = Path.Combine(this._dir, "Drivers", Environment.Is64BitOperatingSystem ? "x64" : "x32");
            string os = VersionHelper.IsWindows10OrGreater() ? "Windows10" : VersionHelper.IsWindows8OrGreater() ? "Windows8" : "Windows7";
            // The driver folders are named as the code names them ("drivers\X64\Windows7"); Linux
            // is case-sensitive.
            string driver = Path.Combine(this._dir, os == "Windows10" ? "Drivers" : "drivers",
                Environment.Is64BitOperatingSystem ? "X64" : "X32", os);
            Directory.CreateDirectory(helpers);
            Directory.CreateDirectory(driver);
            foreach (string name in new[] { "drvhlpr.dll", "KB4CoreRsrc.dll", "KB4LibMonitor.dll", "KB4DefModApp.exe" })
            {
                File.WriteAllText(Path.Combine(helpers, name), name);
            }

            File.WriteAllText(Path.Combine(driver, "KB4SecondChanceDriver.sys"), "driver");

            DriverSupport.InstallDrivers(0, "Drivers");

            Assert.Equal("KB4LibMonitor.dll", File.ReadAllText(Path.Combine(this._dir, "KB4LibMonitor.dll")));
            Assert.Equal("KB4DefModApp.exe", File.ReadAllText(Path.Combine(this._dir, "KB4DefModApp.exe")));
            Assert.Equal("driver", File.ReadAllText(Path.Combine(this._dir, "KB4SecondChanceDriver.sys")));
        }

        [Fact]
        public void ProcessLockRefusesSecondHolderUntilReleased()
        {
            using (new ProcessLock(1000, "ArsenalTestLock", true))
            {
                Exception refused = null;
                var other = new Thread(() =>
                {
                    try
                    {
                        new ProcessLock(200, "ArsenalTestLock", true).Dispose();
                    }
                    catch (Exception ex)
                    {
                        refused = ex;
                    }
                });
                other.Start();
                other.Join();
                Assert.IsType<TimeoutException>(refused);
            }

            new ProcessLock(200, "ArsenalTestLock", true).Dispose();
        }

        [Fact]
        public void LoggerWritesLinesAndHonoursTheLevel()
        {
            Logger.Instance.LogPath = Path.Combine(this._dir, "Logs");
            Logger.Instance.AppLogSource = "ArsenalTest";
            Logger.Instance.LogLevel = LoggingLevel.Full;
            Logger.Instance.Initialize();
            Logger.Instance.Message("raw {braces} text");
            Logger.Instance.Message("count {0}", 42);
            Logger.Instance.Intense("hidden detail");
            Logger.Instance.LogLevel = LoggingLevel.Intense;
            Logger.Instance.Intense("shown detail");
            Logger.Instance.Error(new InvalidOperationException("boom"), "failed {0}", "here");

            string log = File.ReadAllText(Path.Combine(this._dir, "Logs", "ArsenalTest.log"));
            Assert.Contains("raw {braces} text", log);
            Assert.Contains("count 42", log);
            Assert.DoesNotContain("hidden detail", log);
            Assert.Contains("shown detail", log);
            Assert.Contains("failed here: System.InvalidOperationException: boom", log);
        }
    }
}
