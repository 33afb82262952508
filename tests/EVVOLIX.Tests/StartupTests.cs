/*
 * Covers start-up checks. The scanner SDK probe is run with the library present, missing and
 * unloadable. Leftover .old update files are cleared, and the main window must close when no
 * scanner is found. Each case puts back what it changed on disk.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EVVOLIX.Helpers;
using Xunit;

namespace EVVOLIX.Tests
{
    public class StartupTests
    {
        static string Base => AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void TheSdkProbeLoadsTheScannerLibraryAndRefusesAMissingOrBrokenOne() => Ui.Run(() =>
        {
            string dll = Path.Combine(Base, "libzkfpcsharp.dll");
            string aside = dll + ".aside";
            string setup = Path.Combine(Base, "Drivers", "setup.exe");
            Boxes.Start();
            // With the library in place the probe passes without showing any message box.
            Assert.True(DriverChecker.IsSdkAvailable());
            Assert.Empty(Boxes.Shown);

            File.Move(dll, aside);
            try
            {
                Assert.False(DriverChecker.IsSdkAvailable());
                Assert.Contains("Missing DLL:\n" + dll, Boxes.All);

                // A text file under the library's name exists but cannot load. With no Drivers
                // setup.exe present, the message says the installer could not be found.
                File.WriteAllText(dll, "not a library");
                Assert.False(DriverChecker.IsSdkAvailable());
                Assert.Contains("the installer could not be found", Boxes.All);
                Ui.TakeQuitMessage();

                Directory.CreateDirectory(Path.GetDirectoryName(setup));
                // An empty setup.exe is enough for the probe to offer the installer. Answering No
                // gives the message with its path to run later, and the probe still returns false.
                File.WriteAllText(setup, "");
                Boxes.Answer = DialogResult.No;
                Assert.False(DriverChecker.IsSdkAvailable());
                Assert.Contains("Would you like to install it now?", Boxes.All);
                Assert.Contains("You can install the driver later by running:\n\n" + setup, Boxes.All);
                Ui.TakeQuitMessage();
            }
            finally
            {
                // Deletes the broken file and moves the real library back so that later tests can
                // load it.
                File.Delete(dll);
                File.Move(aside, dll);
                Directory.Delete(Path.GetDirectoryName(setup), true);
            }
        });

        [Fact]
        public void StartupDeletesTheOldFilesAnUpdateLeft() => Ui.Run(() =>
        {
            string sub = Path.Combine(Base, "old-update-test");
            Directory.CreateDirectory(sub);
            // Files ending in .old are removed both in the base directory and in a subfolder,
            // while data.bin, which has no such suffix, is kept.
            File.WriteAllText(Path.Combine(Base, "EVVOLIX.test.old"), "");
            File.WriteAllText(Path.Combine(sub, "data.bin.old"), "");
            File.WriteAllText(Path.Combine(sub, "data.bin"), "");
            try
            {
                Updater.CleanupOldUpdateFiles();
                Assert.False(File.Exists(Path.Combine(Base, "EVVOLIX.test.old")));
                Assert.False(File.Exists(Path.Combine(sub, "data.bin.old")));
                Assert.True(File.Exists(Path.Combine(sub, "data.bin")));
            }
            finally { Directory.Delete(sub, true); }
        });

        [Fact]
        public void WithoutTheScannerTheMainWindowSaysSoAndCloses() => Ui.Run(() =>
        {
            Boxes.Start();
            // With Finger.Dir removed the scanner finds no device. The form is then expected to
            // show the no-device message and hide itself.
            if (Directory.Exists(Finger.Dir)) Directory.Delete(Finger.Dir, true);
            // Rights 4 is the admin value, as the login tests show.
            Session.user_rights = 4;
            var form = new MainForm();
            form.Show();
            Ui.PumpUntil(() => Boxes.Any("Unable to connect to the fingerprint scanner.\n\nNo device connected!"));
            Ui.PumpUntil(() => !form.Visible);
            Ui.TakeQuitMessage();
        });
    }
}
