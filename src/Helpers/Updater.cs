/*
 * Compares the running assembly's version with a version.xml manifest on the server. If the server
 * version is newer, it downloads the zip named in the manifest, extracts it to the temp folder and
 * copies it over the application directory. It then starts a new instance of the executable and
 * exits this process. Files in the application directory that are in the way are renamed to .old,
 * and CleanupOldUpdateFiles deletes them on a later startup. During the download a LoadingForm
 * runs on its own STA thread with its own message loop, and progress reaches it through Invoke.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace EVVOLIX.Helpers
{
    public static class Updater
    {
        /// <summary>
        /// Set only just before Environment.Exit, so the running process has little chance to
        /// observe it as true.
        /// </summary>
        public static bool UpdateApplied { get; private set; } = false;

        /// <summary>
        /// Built once when the type is first used. The ServerBaseUrl setting is concatenated as-is,
        /// so it must end with a slash for the path to join correctly.
        /// </summary>
        private static readonly string VersionUrl =
            System.Configuration.ConfigurationManager.AppSettings["ServerBaseUrl"] + "update_winapp/version.xml";
        /// <summary>
        /// One shared client serves both the manifest request and the zip download.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        public static async Task CheckForUpdatesAsync()
        {
            try
            {
                string xml = await Http.GetStringAsync(VersionUrl);

                XDocument doc = XDocument.Parse(xml);
                // The version and url elements are required: if either is missing a
                // NullReferenceException is thrown and the catch below swallows it. The notes
                // element is optional.
                string remoteVer = doc.Root.Element("version").Value.Trim();
                string zipUrl = doc.Root.Element("url").Value.Trim();
                string notes = doc.Root.Element("notes")?.Value.Trim() ?? "";

                Version local = Assembly.GetExecutingAssembly().GetName().Version;
                Version remote = new Version(remoteVer);

                if (remote > local)
                {
                    // The dialog has only an OK button, so the user is told about the update but
                    // cannot decline it.
                    MessageBox.Show(
                        $"A new version ({remote}) is available and will now be installed.\n\n{notes}",
                        "Update Available",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    // Run the download on the thread pool — never block the UI
                    await Task.Run(() => DownloadAndInstall(zipUrl));
                }
            }
            catch (Exception)
            {
                // Silent fail — never crash on update check
            }
        }

        /// <summary>
        /// Deletes any .old files left over from a previous update.
        /// Safe to call on every startup — errors are silently ignored.
        /// </summary>
        public static void CleanupOldUpdateFiles()
        {
            try
            {
                string appDir = AppDomain.CurrentDomain.BaseDirectory;
                // Searches the whole application tree, so .old files in subfolders written by
                // ReplaceApplicationFiles are found too.
                foreach (string old in Directory.GetFiles(appDir, "*.old", SearchOption.AllDirectories))
                {
                    // Each delete has its own try, so one file that is still locked does not stop
                    // the others from being removed.
                    try { File.Delete(old); } catch { }
                }
            }
            catch (Exception) { }
        }

        private static async Task DownloadAndInstall(string zipUrl)
        {
            LoadingForm loader = null;
            // Signalled from the form's HandleCreated, so Invoke calls made after Wait have a
            // window handle to target.
            var loaderReady = new ManualResetEventSlim();

            // The form gets a dedicated thread with its own message loop because
            // DownloadAndInstall runs on a thread-pool thread, which has no message pump.
            Thread uiThread = new Thread(() =>
            {
                loader = new LoadingForm();
                loader.HandleCreated += (s, e) => loaderReady.Set();
                Application.Run(loader);
            });

            // WinForms requires a single-threaded apartment, and it must be set before Start.
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            // The loader is used only once its window exists, so SetStatus and CloseForm reach it
            // through Invoke on its own thread.
            loaderReady.Wait();

            try
            {
                // Fixed temp names: File.Create truncates any earlier zip, and the earlier extract
                // folder is deleted before extracting.
                string tempZip = Path.Combine(Path.GetTempPath(), "FPScannerUpdate.zip");
                string tempDir = Path.Combine(Path.GetTempPath(), "FPScannerUpdate");
                string appDir = AppDomain.CurrentDomain.BaseDirectory;
                string exePath = Assembly.GetExecutingAssembly().Location;

                loader?.SetStatus("Downloading update...", 10);

                using (var response = await Http.GetAsync(zipUrl, HttpCompletionOption.ResponseHeadersRead))
                {
                    response.EnsureSuccessStatusCode();

                    // ContentLength is null when the server sends no length. The bar then stays at
                    // 10 through the download because the loop skips the per-chunk update.
                    long? totalBytes = response.Content.Headers.ContentLength;

                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var file = File.Create(tempZip))
                    {
                        byte[] buffer = new byte[8192];
                        long downloaded = 0;
                        int read;

                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await file.WriteAsync(buffer, 0, read);
                            downloaded += read;

                            if (totalBytes.HasValue)
                            {
                                // Maps download progress onto 10 to 90 on the bar. For example,
                                // 500 KB of 1000 KB gives pct 40 and a bar value of 50.
                                int pct = (int)((downloaded * 80) / totalBytes.Value);
                                loader?.SetStatus($"Downloading... {downloaded / 1024} KB", 10 + pct);
                            }
                        }
                    }
                }

                loader?.SetStatus("Extracting files...", 90);
                await Task.Run(() =>
                {
                    // ExtractToDirectory fails if a target file already exists, so leftovers from
                    // an earlier run are removed first.
                    if (Directory.Exists(tempDir))
                        Directory.Delete(tempDir, true);

                    ZipFile.ExtractToDirectory(tempZip, tempDir);
                });

                loader?.SetStatus("Installing update...", 95);

                // File replacement runs on thread pool — never block UI thread
                await Task.Run(() => ReplaceApplicationFiles(tempDir, appDir));

                loader?.SetStatus("Restarting...", 100);
                // A brief pause so "Restarting..." is painted before the process ends.
                await Task.Delay(300);

                // Starts the executable from the same path, which now holds the new files.
                Process.Start(new ProcessStartInfo
                {
                    FileName = exePath,
                    UseShellExecute = true,
                    WorkingDirectory = appDir
                });

                UpdateApplied = true;
                loader?.CloseForm();
                // Exit ends the whole process, including the loader's thread, so control never
                // returns to CheckForUpdatesAsync.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                // On any failure the dialog is closed, an error is shown, and the current version
                // keeps running.
                loader?.CloseForm();
                MessageBox.Show($"Update failed: {ex.Message}", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies files from sourceDir over destDir.
        /// Handles locked files by renaming the old one first — lets the update
        /// complete even while the current exe is still running.
        /// </summary>
        private static void ReplaceApplicationFiles(string sourceDir, string destDir)
        {
            foreach (string sourceFile in Directory.GetFiles(sourceDir, "*", SearchOption.AllDirectories))
            {
                // Strips the source root and any leading separator. For example,
                // Temp\FPScannerUpdate\lib\a.dll becomes lib\a.dll and is copied to
                // appDir\lib\a.dll.
                string relativePath = sourceFile.Substring(sourceDir.Length)
                                                .TrimStart(Path.DirectorySeparatorChar,
                                                           Path.AltDirectorySeparatorChar);
                string destFile = Path.Combine(destDir, relativePath);
                string destFolder = Path.GetDirectoryName(destFile);

                if (!string.IsNullOrEmpty(destFolder) && !Directory.Exists(destFolder))
                    Directory.CreateDirectory(destFolder);

                if (File.Exists(destFile))
                {
                    // Rename the locked file out of the way rather than failing.
                    // The .old file gets cleaned up on the next startup.
                    string oldFile = destFile + ".old";
                    try
                    {
                        // File.Move fails if the target exists, so the .old file from an earlier
                        // update is deleted first.
                        if (File.Exists(oldFile)) File.Delete(oldFile);
                        File.Move(destFile, oldFile);
                    }
                    catch
                    {
                        // If rename also fails just leave it — copy may still succeed
                    }
                }

                // If the rename failed and the file is still locked, this throws and ends the
                // loop. DownloadAndInstall then catches the exception and reports it.
                File.Copy(sourceFile, destFile, overwrite: true);
            }
        }

    }
    // --- Loading Form -------------------------------------------------
    public class LoadingForm : Form
    {
        private Label _label;
        private ProgressBar _bar;

        /// <summary>
        /// ControlBox is off, so the user cannot close the dialog. Only CloseForm closes it.
        /// </summary>
        public LoadingForm()
        {
            Text = "Updating EVVOLIX";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new System.Drawing.Size(360, 130);
            MaximizeBox = false;
            MinimizeBox = false;
            ControlBox = false;

            _label = new Label
            {
                Text = "Preparing...",
                Left = 16,
                Top = 16,
                Width = 320,
                Height = 20,
                AutoSize = false
            };

            _bar = new ProgressBar
            {
                Left = 16,
                Top = 44,
                Width = 316,
                Height = 22,
                Minimum = 0,
                Maximum = 100,
                Value = 0,
                Style = ProgressBarStyle.Continuous
            };

            Controls.Add(_label);
            Controls.Add(_bar);
        }

        /// <summary>Called from the thread pool — marshals to UI thread automatically.</summary>
        public void SetStatus(string message, int percent)
        {
            if (InvokeRequired)
            {
                // Invoke runs this same method on the form's thread and blocks the caller until
                // the update is done.
                Invoke(new Action<string, int>(SetStatus), message, percent);
                return;
            }
            _label.Text = message;
            // ProgressBar throws for values outside Minimum..Maximum, so percent is clamped to
            // 0..100.
            _bar.Value = Math.Min(100, Math.Max(0, percent));
        }

        public void CloseForm()
        {
            if (InvokeRequired) { Invoke(new Action(CloseForm)); return; }
            // Closing the form ends Application.Run on the loader thread, which lets that thread
            // finish.
            Close();
        }
    }
}
