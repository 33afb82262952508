using System;
using System.Windows.Forms;
using System.Net;
using EVVOLIX.Helpers;

namespace EVVOLIX
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Single‑instance guard: prevent two instances from running at once (which would fight over the fingerprint scanner)
            bool isNewInstance;
            // Taking ownership at creation means isNewInstance is false when another process
            // already holds the name. Without a Global\ prefix, the name is scoped to the current
            // Windows session.
            var mutex = new System.Threading.Mutex(true, @"FPScanner_SingleInstance", out isNewInstance);
            if (!isNewInstance)
            {
                MessageBox.Show(
                    "EVVOLIX is already running.",
                    "Already Open",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            // Enable modern TLS versions for outgoing HTTPS requests
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Both calls must come before any window is created, including the login form.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // --- DRIVER CHECK ---
            if (!DriverChecker.IsSdkAvailable())
            {
                return;
            }
            // ------------------------------------

            Updater.CleanupOldUpdateFiles();

            // Check the Cloud for Updates!
            var updateTask = Updater.CheckForUpdatesAsync();
            // Blocks startup until the update check finishes, so UpdateApplied is final when read
            // below.
            updateTask.Wait();

            // If update was applied, the app has already closed to install.
            if (Updater.UpdateApplied) return;

            using (LoginForm loginForm = new LoginForm())
            {
                // If login fails or is cancelled, the app simply closes.
                if (loginForm.ShowDialog() != DialogResult.OK) return;
            }

            // Login succeeded: show the Main Application
            try
            {
                // The catch also covers exceptions thrown while MainForm is being constructed.
                Application.Run(new MainForm());
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Startup crash:\n" + ex.Message + "\n\n" + ex.StackTrace,
                    "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Keeps the mutex reachable until Main returns, so it is not collected and released
            // while the form runs.
            GC.KeepAlive(mutex);
        }
    }

    /// <summary>
    /// Stores global information about the user who logged in
    /// </summary>
    public static class Session
    {
        /// <summary>
        /// These are process-wide values. They read as 0, null or false until login sets them.
        /// </summary>
        public static int user_id { get; set; }
        public static int location { get; set; }
        public static string username { get; set; }
        public static string name { get; set; }
        public static bool IsAdmin { get; set; }
        public static bool LoggedIn { get; set; }
        public static int user_rights { get; set; }
    }
}
