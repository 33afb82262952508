/*
 * Checks at startup whether the fingerprint SDK library beside the executable can be loaded, and
 * if it cannot, walks the user through running a bundled driver installer. IsSdkAvailable first
 * checks that the file exists, then loads and at once frees the library as a probe. A load failure
 * passes the Win32 error code to OfferInstaller, which ends with Application.Exit in every branch.
 * RunSetup launches the installer elevated and blocks until it finishes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EVVOLIX
{
    public static class DriverChecker
    {
        /// <summary>
        /// Paths resolve against the application base directory, not the current working directory.
        /// </summary>
        private static readonly string BasePath = AppDomain.CurrentDomain.BaseDirectory;

        private static readonly string SetupPath = Path.Combine(BasePath, "Drivers", "setup.exe");

        private static readonly string DllPath = Path.Combine(BasePath, "libzkfpcsharp.dll");

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr hModule);

        public static bool IsSdkAvailable()
        {
            // A missing file only reports the path and returns false, without offering the
            // installer.
            if (!File.Exists(DllPath))
            {
                MessageBox.Show("Missing DLL:\n" + DllPath);
                return false;
            }

            // LoadLibrary also fails when the library's own native dependencies cannot be found,
            // which is why a failure here leads to the driver-install prompt.
            IntPtr hModule = LoadLibrary(DllPath);
            if (hModule != IntPtr.Zero)
            {
                // The handle is only a probe, so it is released right away.
                FreeLibrary(hModule);
                return true;
            }

            // Must be read straight after LoadLibrary, before other calls can overwrite the
            // thread's last error. SetLastError = true on the import is what makes this value
            // available.
            int error = Marshal.GetLastWin32Error();
            OfferInstaller(error);
            return false;
        }

        private static void OfferInstaller(int errorCode)
        {
            if (File.Exists(SetupPath))
            {
                var result = MessageBox.Show(
                    "The fingerprint scanner driver is not installed on this computer.\n\n" +
                    "This is required for the scanner to work.\n\n" +
                    "Would you like to install it now?\n" +
                    "The application will close after installation.",
                    "Driver Setup Required",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Information);

                if (result == DialogResult.Yes)
                {
                    RunSetup();
                    // Exit is requested once setup returns, whatever its outcome, because RunSetup
                    // reports success or failure itself.
                    Application.Exit();
                }
                else
                {
                    MessageBox.Show(
                        "You can install the driver later by running:\n\n" + SetupPath + "\n\n" +
                        "The application will now close.",
                        "Driver Not Installed",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    Application.Exit();
                }
            }
            else
            {
                MessageBox.Show(
                    "The fingerprint scanner driver is not installed,\n" +
                    "and the installer could not be found automatically.\n\n" +
                    "Please contact your system administrator or\n" +
                    "install the ZKTeco driver manually.",
                    "Driver Setup Required",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                Application.Exit();
            }
        }

        internal static void RunSetup()
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = SetupPath,
                    UseShellExecute = true,
                    Verb = "runas"
                };

                using (Process p = Process.Start(psi))
                {
                    // Process.Start can return null, hence the null-conditional. This call blocks
                    // the UI thread until the installer exits.
                    p?.WaitForExit();
                }

                // Shown whenever the process exits, regardless of its exit code.
                MessageBox.Show(
                    "Installation complete.\n\nPlease restart the application.",
                    "Setup Complete",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                MessageBox.Show(
                    "Failed to run the installer.\n\nPlease run it manually:\n" + SetupPath,
                    "Installer Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }
}
