/*
 * Sets up a throwaway copy of the program and a fake server release, then checks that the copy
 * installs the release and starts again. The copy has the build's binaries, a one-byte warning.wav
 * and a config pointed at the test server, which offers version 9.0.0 as a zip that replaces one
 * file and adds another. The copy runs under mono, xdotool presses Return in its update box, and
 * the test waits for a .old backup and the first process's exit. Run and UpdateBox are shell
 * helpers, and the finally block stops whatever still runs from the copy before deleting it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace EVVOLIX.Tests
{
    /// <summary>
    /// The update check at startup, run in a copy of the program as its own process (it exits and
    /// restarts itself); xdotool answers its message box on the test's X display.
    /// </summary>
    public class UpdaterTests
    {
        static string Run(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                // Reading all of stdout before WaitForExit keeps the child from blocking on a full
                // output pipe.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output.Trim();
            }
        }

        /// <summary>The "Update Available" box's window, once it shows.</summary>
        static string UpdateBox()
        {
            string window = "";
            // xdotool prints nothing while no window matches, so the first line stays empty and
            // polling goes on; the assignment inside the lambda keeps the id once found.
            Ui.PumpUntil(() => (window = Run("xdotool", "search --name \"Update Available\"").Split('\n')[0]) != "", 60000);
            return window;
        }

        [Fact]
        public void ANewerVersionIsInstalledOverTheOldFilesAndTheProgramRestarts() => Ui.Run(() =>
        {
            TestServer.Reset();
            string copy = Path.Combine(Path.GetTempPath(), "evvolix-copy-" + Guid.NewGuid().ToString("N"));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(copy, "Assets"));
            foreach (var file in Directory.GetFiles(bin).Where(f => f.EndsWith(".dll") || f.EndsWith(".so") || Path.GetFileName(f).StartsWith("EVVOLIX.exe")))
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            // A single byte differs from the zip's "new sound", so the later assertion proves the
            // file was overwritten.
            File.WriteAllBytes(Path.Combine(copy, "Assets", "warning.wav"), new byte[] { 1 });
            string config = Path.Combine(copy, "EVVOLIX.exe.config");
            string serverUrl = System.Configuration.ConfigurationManager.AppSettings["ServerBaseUrl"];
            // Copies this test process's ServerBaseUrl into the copied config, so the copy asks
            // the test server for updates.
            File.WriteAllText(config, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(config),
                "key=\"ServerBaseUrl\" value=\"[^\"]*\"", $"key=\"ServerBaseUrl\" value=\"{serverUrl}\""));

            using (var zip = ZipFile.Open(TestServer.File("update_winapp/update.zip"), ZipArchiveMode.Create))
            {
                using (var w = new StreamWriter(zip.CreateEntry("Assets/warning.wav").Open())) w.Write("new sound");
                using (var w = new StreamWriter(zip.CreateEntry("notes.txt").Open())) w.Write("added");
            }
            File.WriteAllText(TestServer.File("update_winapp/version.xml"),
                $"<update><version>9.0.0</version><url>{serverUrl}update_winapp/update.zip</url><notes>Fixes</notes></update>");

            var psi = new ProcessStartInfo("mono", $"\"{Path.Combine(copy, "EVVOLIX.exe")}\"") { UseShellExecute = false, WorkingDirectory = copy };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            try
            {
                using (var first = Process.Start(psi))
                {
                    Run("xdotool", $"key --window {UpdateBox()} Return");
                    bool sawOld = false;
                    // The |= latches sawOld, so the backup counts even if it is gone by the time
                    // the process exits.
                    Ui.PumpUntil(() => (sawOld |= File.Exists(Path.Combine(copy, "Assets", "warning.wav.old"))) && first.HasExited, 60000);
                    Assert.Equal(0, first.ExitCode);
                }
                Assert.Equal("new sound", File.ReadAllText(Path.Combine(copy, "Assets", "warning.wav")));
                Assert.Equal("added", File.ReadAllText(Path.Combine(copy, "notes.txt")));

                // The program started again (and asks again, as it is still 1.0.0); at its start it
                // cleaned up the .old file.
                UpdateBox();
                Assert.False(File.Exists(Path.Combine(copy, "Assets", "warning.wav.old")));
            }
            finally
            {
                // pkill -f matches the full command line, stopping the restarted instance so the
                // directory can be deleted.
                Run("pkill", $"-f \"{copy}\"");
                Directory.Delete(copy, true);
            }
        });
    }
}
