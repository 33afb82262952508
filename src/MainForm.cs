/*
 * Runs the fingerprint attendance window. On load it connects the scanner through
 * FingerprintService, loads every stored template from the bio folder into the service, and starts
 * continuous scanning. The service's three events, wired in the constructor, drive everything
 * after that: each capture refreshes both previews and, during an enrollment, feeds
 * RegisterFingerPrint, while match results become attendance or score feedback depending on which
 * page is visible. Enrollment saves five captures as temp files, merges the best three, then saves
 * and uploads the result. Backup fingers keep their user's ID but sit in the service under a fixed
 * offset, so one template table holds both.
 */
using MySql.Data.MySqlClient;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Media;
using System.Collections.Generic;
using System.Linq;

using System.Net.Http;

using EVVOLIX.Services;
namespace EVVOLIX
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set only while the startup sequence runs and reset to null when that form closes, so the
        /// catch blocks in MainForm_Load can close it behind a null check.
        /// </summary>
        LoadingForm _loadingForm;
        readonly FingerprintService _fpService = new FingerprintService();
        /// <summary>
        /// Holds one merged template per user as {id}.bin, a backup as {id}_bup.bin, and
        /// in-progress captures as temp_{id}_{n}.bin; the constructor creates it if it is absent.
        /// </summary>
        readonly string BioFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bio");

        /// <summary>
        /// Counts the captures saved for the current enrollment, from 0 to ENROLL_COUNT; it returns
        /// to 0 when an enrollment finishes, is cancelled, or restarts for a backup finger.
        /// </summary>
        private int _registerCount = 0;
        private const int ENROLL_COUNT = 5;
        private const int ENROLL_MERGE_COUNT = 3;
        private bool _isRegistering = false;
        /// <summary>
        /// A backup template is registered under user ID plus this offset, so user 42's backup is
        /// 1000000042, and the match handler subtracts it again; user IDs have to stay below the
        /// offset for the two ranges not to overlap.
        /// </summary>
        private const int BACKUP_ID_OFFSET = 1_000_000_000;
        private int _backupUserId = 0;
        /// <summary>
        /// While set, enrollment targets _backupUserId instead of the combo-box selection, so a
        /// backup started from the weak-finger prompt stays on that user even if the selection
        /// changes.
        /// </summary>
        private bool _isRegisteringBackup = false;
        /// <summary>
        /// Last accepted scan time per user ID, with backup matches folded into the main ID, used
        /// for the 10-second repeat window; a finished enrollment also stamps it, so the same
        /// finger matched right after enrolling is reported as already scanned.
        /// </summary>
        private Dictionary<int, DateTime> _lastScanTimes = new Dictionary<int, DateTime>();
        private Timer _clockTimer;
        private SoundPlayer _currentPlayer = null;
        private bool _suppressFilterEvents = false;

        // User ID -> Name map for bio manager
        private Dictionary<int, string> _uidNameMap = new Dictionary<int, string>();

        private System.ComponentModel.IContainer components = null;

        private Panel panel2;
        private Label title;
        private Button btnHeaderClose;
        private Button btnHeaderMinimize;
        private Panel panel1;
        private Label lblSidebarBrand;
        private Button btnTabTimekeeping;
        private Panel pnlActiveIndicatorTK;
        private Button btnTabRegistration;
        private Panel pnlActiveIndicatorReg;
        private Button btnTabBioManager;
        private Panel pnlActiveIndicatorBio;
        /// <summary>
        /// The Visible flag of this panel decides, in SetStatus and in every scanner handler,
        /// whether timekeeping behaviour applies or only status feedback is shown.
        /// </summary>
        private Panel pnlTimekeepingContent;
        private Panel pnlTKHeader;
        private Label lblTKPageTitle;
        private Button btnLoadTimeList;
        private Label lblTKRefreshTime;
        private Label lblStatus;
        private Button btnReconnectScanner;
        private DataGridView dataGridView1;
        private Panel pnlLoading;
        private Label lblLoading;
        private ProgressBar progressLoading;
        private Panel pnlTKRight;
        private Label lblTKFPHeader;
        private PictureBox pictureBoxTK;
        private Label lblTKScanPrompt;
        private Button btnReconnectScannerTK;
        private Panel pnlRegistrationContent;
        private Panel pnlRegHeader;
        private Label lblRegPageTitle;
        private Panel pnlRegLeft;
        private Label lblSecEmployee;
        private ComboBox cmbUsers;
        private Label lblSearchHint;
        private Panel div1;
        private Label lblSecScanner;
        private Button btn_connect;
        private Button btnStartScan;
        private Button btnStopScan;
        private Panel div2;
        private Label lblSecStatus;
        private Label lblStatusReg;
        private Panel div3;
        private Label lblSecDiag;
        private Button btnTest;
        private Button chkcon;
        private Button btnOpenLogs;
        private Label lblSecLog;
        private TextBox txtStatus;
        private Panel div4;
        private Button btnClose;
        private Button btn_capture;
        private Button btnRegisterBackup;
        private Button btnCancelRegister;
        private Panel pnlRegRight;
        private Label lblRegFPHeader;
        private PictureBox pictureBox1;
        private Label lblRegScanPrompt;
        private Label lblEnrollDots;
        private Label lblEnrollCaption;
        private Panel pnlBioManagerContent;
        private Panel pnlBioHeader;
        private Label lblBioPageTitle;
        private Button btnBioRefresh;
        private Label lblBioStatus;
        private Label lblDeptFilter;
        private ComboBox cmbDeptFilter;
        private Label lblLocFilter;
        private ComboBox cmbLocFilter;
        private Panel pnlLocal;
        private Label lblLocalTitle;
        private Label lblLocalCount;
        private TextBox txtLocalSearch;
        private DataGridView dgvLocalBio;
        private Button btnBioDeleteLocal;
        private Button btnBioSyncToServer;
        private Button btnBioOpenFolder;
        private Label lblLocalHint;
        private Button btnBioUploadAll;
        private Label lblLocalStatus;
        private CheckBox chkSelectAllLocal;
        private Panel pnlServer;
        private Label lblServerTitle;
        private Panel pnlLiveDot;
        private Label lblServerCount;
        private TextBox txtServerSearch;
        private DataGridView dgvServerBio;
        private Button btnBioDeleteServer;
        private Button btnBioDownloadFromServer;
        private Label lblServerHint;
        private Button btnBioDownloadAll;
        private Label lblServerStatus;
        private CheckBox chkSelectAllServer;
        private Panel panel3;
        private Panel panel4;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private Label LabelTimeKeeping;
        private Label LabelRegistration;

        public MainForm()
        {
            InitializeComponent();
            // The folder and the event handlers are both set up here, before MainForm_Load starts
            // scanning, so no capture can arrive before a handler exists.
            Directory.CreateDirectory(BioFolder);
            FingerPrintScan();
        }

        // =====================================================================
        // STARTUP SEQUENCE
        // =====================================================================
        private async Task RunStartupSequence()
        {
            // Runs on the UI thread; the DoEvents calls let the loading form repaint between
            // steps.
            _loadingForm = new LoadingForm();
            _loadingForm.Show(this);
            _loadingForm.BringToFront();
            Application.DoEvents();

            // 1. Check user permissions
            ApplyUserRights();

            _loadingForm.SetStatus("Connecting to scanner...", 20);
            Application.DoEvents();

            // 2. Initialize scanner
            await Task.Delay(120);
            string initMessage;
            // Initialize is tried twice, 600 ms apart; if both attempts fail the app exits with
            // the service's message, so nothing past this block runs without a connected scanner.
            bool connected = _fpService.Initialize(out initMessage);

            if (!connected)
            {
                _loadingForm.SetStatus("Scanner not found. Retrying...", 25);
                await Task.Delay(600);
                connected = _fpService.Initialize(out initMessage);
            }

            if (!connected)
            {
                _loadingForm.SetStatus("Could not connect to scanner.", 30);
                await Task.Delay(400);
                _loadingForm.Close();
                _loadingForm = null;
                MessageBox.Show(
                    "Unable to connect to the fingerprint scanner.\n\n" + initMessage,
                    "Scanner Not Found",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                Application.Exit();
                return;
            }

            // SetStatus writes to the status label of whichever page is visible.
            SetStatus("Scanner connected.");
            btn_connect.Enabled = false;
            btn_capture.Enabled = true;
            btnStartScan.Enabled = true;
            btnRegisterBackup.Enabled = true;

            // 3. Load fingerprints
            _loadingForm.SetStatus("Loading fingerprint templates...", 50);
            Application.DoEvents();
            // Template files are read on a thread-pool thread; LoadBioTemplates marshals its
            // closing status message to the UI thread itself.
            await Task.Run(() => LoadBioTemplates());

            // 4. Start scanning
            _loadingForm.SetStatus("Starting scanner...", 60);
            Application.DoEvents();
            await Task.Delay(120);

            // Scanning starts only after the stored templates have been added, so the first match
            // already sees every enrolled user.
            _fpService.StartScanning();
            btnStartScan.Enabled = false;
            btnStopScan.Enabled = true;
            SetStatus("Ready — place finger on scanner.");

            // 5. Done
            _loadingForm.SetStatus("Ready!", 100);
            await Task.Delay(500);
            _loadingForm.Close();
            _loadingForm = null;
        }

        private void ApplyUserRights()
        {
            // Only rights values 4 and 14 unlock the registration tab and the delete, sync,
            // open-folder, download-selected and select-all controls; any other value gets the bio
            // manager with search and the upload-all and download-all buttons only.
            int rights = Session.user_rights;

            // Reg tab: admin only
            bool canReg = (rights == 4 || rights == 14);
            btnTabRegistration.Visible = canReg;
            pnlActiveIndicatorReg.Visible = false;

            // Bio Manager: always visible, but actions (delete, sync) are admin-only
            btnTabBioManager.Visible = true;
            pnlActiveIndicatorBio.Visible = false;

            // Hide destructive actions for non-admin
            btnBioDeleteLocal.Visible = canReg;
            btnBioSyncToServer.Visible = canReg;
            btnBioOpenFolder.Visible = canReg;
            btnBioDeleteServer.Visible = canReg;
            btnBioDownloadFromServer.Visible = canReg;
            chkSelectAllLocal.Visible = canReg;
            chkSelectAllServer.Visible = canReg;

            // Enable search boxes for everyone
            txtLocalSearch.Visible = true;
            txtServerSearch.Visible = true;
            btnBioUploadAll.Visible = true;
            btnBioDownloadAll.Visible = true;
        }

        // =====================================================================
        // LIFECYCLE
        // =====================================================================
        private async void MainForm_Load(object sender, EventArgs e)
        {
            // An event handler has to be async void, so this try/catch keeps startup failures from
            // escaping it; every failure path ends the application.
            try
            {
                ApplyResponsiveLayout();
                StartClock();
                await RunStartupSequence();
            }
            catch (System.DllNotFoundException)
            {
                // A native library that cannot be loaded surfaces as DllNotFoundException; setup
                // is run only if Drivers\setup.exe exists beside the executable, and the app exits
                // whether or not it ran.
                _loadingForm?.Close();
                _loadingForm = null;

                DialogResult choice = MessageBox.Show(
                    "The fingerprint scanner driver is not installed." +
                    "\n\nWould you like to install it now?" +
                    "\nThe application will close after installation.",
                    "Driver Setup Required",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Information);

                if (choice == DialogResult.Yes)
                {
                    string setupPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Drivers", "setup.exe");
                    if (File.Exists(setupPath))
                        DriverChecker.RunSetup();
                }
                Application.Exit();
            }
            catch (Exception ex)
            {
                _loadingForm?.Close();
                _loadingForm = null;
                // The full exception text, stack trace included, goes to the log, while the user
                // sees only a generic message.
                Log(ex.ToString(), "MainForm_Load");
                MessageBox.Show(
                    "Something went wrong while starting the application.\n\nThe error has been saved to the log file.\nPlease contact your system administrator.",
                    "Startup Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Application.Exit();
            }
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            ApplyResponsiveLayout();
        }

        private void LoadBioTemplates()
        {
            // Maps each file name to a template ID: 42.bin gives 42, and 42_bup.bin gives 42 +
            // offset = 1000000042. Temp captures left by an unfinished enrollment and names that
            // do not parse as an integer are skipped.
            if (!Directory.Exists(BioFolder)) return;
            foreach (string file in Directory.GetFiles(BioFolder, "*.bin"))
            {
                string filename = Path.GetFileName(file);
                if (filename.StartsWith("temp_")) continue;

                string nameOnly = Path.GetFileNameWithoutExtension(file);
                bool isBackup = nameOnly.EndsWith("_bup");
                string baseName = isBackup ? nameOnly.Replace("_bup", "") : nameOnly;
                if (!int.TryParse(baseName, out int rawUserId)) continue;

                int templateId = isBackup ? rawUserId + BACKUP_ID_OFFSET : rawUserId;
                byte[] data = File.ReadAllBytes(file);
                _fpService.AddTemplate(templateId, data);
            }
            // Called through Task.Run at startup, so the status update is marshalled to the UI
            // thread when needed.
            if (InvokeRequired)
                Invoke((MethodInvoker)(() => SetStatus("Loaded fingerprint templates from /bio")));
            else
                SetStatus("Loaded fingerprint templates from /bio");
        }

        private void StartClock()
        {
            lblTKRefreshTime.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            lblTKRefreshTime.ForeColor = Color.FromArgb(13, 17, 38);
            lblTKRefreshTime.AutoSize = true;
            // Shows the assembly version as major.minor.build in the sidebar.
            lblSidebarBrand.Text = "v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

            lblTKRefreshTime.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            // A Windows Forms timer ticks on the UI thread, so the handler can set the label
            // directly; the first text appears about one second after Start.
            _clockTimer = new Timer();
            _clockTimer.Interval = 1000;
            _clockTimer.Tick += (s, args) => {
                lblTKRefreshTime.Text = DateTime.Now.ToString("dddd : MMMM d, yyyy  —  hh:mm:ss tt");
            };
            _clockTimer.Start();
        }

        // =====================================================================
        // HELPERS
        // =====================================================================
        private void SetStatus(string text, Color? color = null, string sound = null)
        {
            // Callable from any thread: off the UI thread it re-enters itself through Invoke, and
            // the caller waits until the label is set.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => SetStatus(text, color, sound)));
                return;
            }
            // When the timekeeping page is hidden, messages go to the registration label,
            // including those raised while the bio manager is open. The default colour is dark
            // blue, and a sound plays only when one is named.
            var label = pnlTimekeepingContent.Visible ? lblStatus : lblStatusReg;
            label.ForeColor = color ?? Color.FromArgb(13, 17, 95);
            label.Text = text;
            if (sound != null) PlaySound(sound);
        }

        // =====================================================================
        // REGISTRATION
        // =====================================================================
        private async void RegisterFingerPrint()
        {
            // Called from the capture handler once per finger placement while _isRegistering is
            // set, and reads the capture just taken from _fpService.CapTmp.
            int userId = (_isRegisteringBackup && _backupUserId > 0)
                ? _backupUserId
                : GetSelectedUserId();
            // With no selected user (an ID of 0 or below) the capture is dropped without any
            // message.
            if (userId <= 0) return;
            // After the fifth capture the merge and upload are still running; a finger placed
            // meanwhile is not a capture.
            if (_registerCount >= ENROLL_COUNT) return;

            // Main and backup enrollments differ only in the template ID registered with the
            // service and the file name written.
            int templateId = _isRegisteringBackup ? userId + BACKUP_ID_OFFSET : userId;
            string captureFile = _isRegisteringBackup
                ? Path.Combine(BioFolder, $"{userId}_bup.bin")
                : Path.Combine(BioFolder, $"{userId}.bin");

            // The overwrite prompt appears only on the first capture. Declining leaves the count
            // at 0, so the next placement asks again; accepting removes the old template from the
            // matcher and deletes its file before any new capture is stored.
            if (_registerCount == 0 && File.Exists(captureFile))
            {
                DialogResult overwrite = MessageBox.Show(
                    $"User ID {userId} already has a registered fingerprint.\nDo you want to overwrite it?",
                    "Overwrite Fingerprint",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                if (overwrite != DialogResult.Yes) return;
                _fpService.RemoveTemplate(templateId);
                if (File.Exists(captureFile)) File.Delete(captureFile);
            }

            if (_registerCount > 0)
            {
                // Each later capture is compared with the first capture only; a score of 0 or less
                // rejects it without counting it, so the user retries with the same finger, and
                // each accepted score is passed to SetUserBaseline.
                string prevFile = Path.Combine(BioFolder, $"temp_{userId}_1.bin");
                if (File.Exists(prevFile))
                {
                    byte[] prevTmp = File.ReadAllBytes(prevFile);
                    int matchScore = _fpService.DBMatch(_fpService.CapTmp, prevTmp);
                    if (matchScore <= 0)
                    {
                        SetStatus($"Different finger detected! Use the SAME finger. (Score: {matchScore})",
                            Color.Red);
                        return;
                    }

                    // Record the match score against the first capture as the user's baseline
                    _fpService.SetUserBaseline(userId, matchScore);
                }
            }

            // Captures are numbered from 1, so the third accepted capture for user 42 becomes
            // temp_42_3.bin; the count advances only after the file is written.
            string tempFile = Path.Combine(BioFolder, $"temp_{userId}_{_registerCount + 1}.bin");
            File.WriteAllBytes(tempFile, _fpService.CapTmp);
            _registerCount++;

            SetStatus($"Capture {_registerCount}/{ENROLL_COUNT} saved — lift and place again.",
                Color.Blue);
            UpdateEnrollDots(_registerCount);

            // On the fifth capture the best three are merged; every outcome except the backup
            // restart ends at the cleanup after this block.
            if (_registerCount >= ENROLL_COUNT)
            {
                var (tmp1, tmp2, tmp3) = PickBestThree(userId);
                if (tmp1 == null || tmp2 == null || tmp3 == null)
                {
                    SetStatus("Not enough captures. Please re-enroll.", Color.Red);
                }
                else
                {
                    // The buffer starts at TEMPLATE_SIZE; Merge reports the real length through
                    // mergedSize, and Array.Resize trims the buffer to it before it is saved.
                    byte[] mergedTemplate = new byte[FingerprintService.TEMPLATE_SIZE];
                    int mergedSize = FingerprintService.TEMPLATE_SIZE;

                    if (!_fpService.Merge(tmp1, tmp2, tmp3, mergedTemplate, ref mergedSize))
                    {
                        SetStatus("Merge failed. Please re-enroll.", Color.Red);
                    }
                    else
                    {
                        Array.Resize(ref mergedTemplate, mergedSize);
                        File.WriteAllBytes(captureFile, mergedTemplate);

                        if (_fpService.AddTemplate(templateId, mergedTemplate))
                        {
                            // Check baseline score from enrollment captures
                            int baseline = _fpService.UserScoreBaselines.TryGetValue(userId, out int bl) ? bl : 0;
                            // A baseline from 1 to 599 marks the finger as weak, while a missing
                            // or zero baseline counts as normal; a baseline of 450 is weak, and
                            // 600 is not.
                            bool isWeak = baseline > 0 && baseline < 600;

                            if (isWeak)
                            {
                                _fpService.MarkLowQuality(userId);
                                SetStatus($"Enrolled (weak finger — threshold lowered to {_fpService.GetUserThreshold(userId)}). Consider adding a backup.", Color.Orange);
                            }
                            else
                            {
                                SetStatus($"Enrolled successfully! User ID: {userId}{(_isRegisteringBackup ? " [BACKUP]" : "")}", Color.Green);
                            }

                            // Enrollment completes locally whatever the upload returns; a failed
                            // upload is only logged.
                            await UploadFingerprint(userId, mergedTemplate, _isRegisteringBackup);
                            _lastScanTimes[userId] = DateTime.Now;

                            // Suggest backup for weak fingers
                            if (isWeak && !_isRegisteringBackup)
                            {
                                // Check if user already has backup
                                string backupFile = Path.Combine(BioFolder, $"{userId}_bup.bin");
                                if (!File.Exists(backupFile))
                                {
                                    var suggest = MessageBox.Show(
                                        "Weak fingerprint detected. Enroll a backup finger now?",
                                        "Suggest Backup",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question);

                                    if (suggest == DialogResult.Yes)
                                    {
                                        // Accepting restarts enrollment in backup mode for the
                                        // same user and returns early, skipping the reset below so
                                        // the flags set here survive.
                                        RemoveTemp(userId);
                                        _registerCount = 0;
                                        _isRegistering = true;
                                        _isRegisteringBackup = true;
                                        _backupUserId = userId;
                                        btn_capture.Enabled = false;
                                        btnRegisterBackup.Enabled = false;
                                        UpdateEnrollDots(0);
                                        SetStatus($"BACKUP enrollment for User {userId} — press backup finger {ENROLL_COUNT} times!",
                                            Color.FromArgb(185, 142, 34));
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            SetStatus("Enroll failed. Try again.", Color.Red);
                        }
                    }
                }
                // Reached after a successful enrollment and after a failed pick, merge or add:
                // temp captures are deleted and all enrollment state and buttons go back to idle.
                RemoveTemp(userId);
                _registerCount = 0;
                _isRegistering = false;
                _isRegisteringBackup = false;
                _backupUserId = 0;
                btn_capture.Enabled = true; btn_capture.Visible = true;
                btnRegisterBackup.Enabled = true; btnRegisterBackup.Visible = true;
                btnCancelRegister.Visible = false; btnCancelRegister.Enabled = false;
                UpdateEnrollDots(0);
            }
        }

        private void UpdateEnrollDots(int count)
        {
            // Finds the label by name anywhere under the registration panel. Filled dots come
            // first, so a count of 2 gives "● ● ○ ○ ○"; the dots are blue once any capture exists
            // and grey at 0.
            var lbl = pnlRegistrationContent.Controls.Find("lblEnrollDots", true);
            if (lbl.Length > 0 && lbl[0] is Label dots)
            {
                string[] states = new string[ENROLL_COUNT];
                for (int i = 0; i < ENROLL_COUNT; i++) states[i] = count > i ? "●" : "○";
                dots.ForeColor = count > 0 ? Color.FromArgb(82, 130, 255) : Color.FromArgb(200, 210, 228);
                dots.Text = string.Join("  ", states);
            }
        }

        private async Task<bool> UploadFingerprint(int userId, byte[] template, bool isBackup = false)
        {
            // The same name is used for the local file, so the server can tell a main template
            // from a backup.
            string localFilename = isBackup ? $"{userId}_bup.bin" : $"{userId}.bin";
            try
            {
                // The template travels as base64 in a URL-encoded form together with the user ID
                // and file name.
                string base64 = Convert.ToBase64String(template);
                var values = new Dictionary<string, string>
                {
                    { "user_id",  userId.ToString() },
                    { "template", base64            },
                    { "filename", localFilename     }
                };
                using (var content = new FormUrlEncodedContent(values))
                {
                    HttpResponseMessage resp = await _httpClient.PostAsync(
                        ServerBaseUrl + "win_evvolix/api/upload_fingerprint", content);
                    string responseText = await resp.Content.ReadAsStringAsync();
                    // A non-success status logs the response body, and exceptions from the request
                    // are caught and logged by message, so failure reaches the caller as false.
                    if (!resp.IsSuccessStatusCode)
                    {
                        Log($"UPLOAD FAILED: {resp.StatusCode} - {responseText}", "UploadFingerprint");
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message, "UploadFingerprint");
                return false;
            }
        }

        private void RemoveTemp(int userId)
        {
            // Deletes temp_{id}_1 through temp_{id}_5 and skips any that are missing, so it can
            // run at any point in an enrollment.
            for (int i = 1; i <= ENROLL_COUNT; i++)
            {
                string tempFile = Path.Combine(BioFolder, $"temp_{userId}_{i}.bin");
                if (File.Exists(tempFile)) File.Delete(tempFile);
            }
        }

        private (byte[] tmp1, byte[] tmp2, byte[] tmp3) PickBestThree(int userId)
        {
            // Loads whichever of the five temp captures exist, in capture order.
            var tmps = new List<byte[]>();

            for (int i = 1; i <= ENROLL_COUNT; i++)
            {
                string tempFile = Path.Combine(BioFolder, $"temp_{userId}_{i}.bin");
                if (File.Exists(tempFile))
                    tmps.Add(File.ReadAllBytes(tempFile));
            }

            byte[] bestA = null, bestB = null, bestC = null;
            int bestScore = -1;

            // Tries every triple i<j<k and keeps the one with the highest sum of pairwise scores;
            // five captures give ten triples and thirty DBMatch calls. A tie keeps the earlier
            // triple, since only a strictly higher total replaces it. With fewer than three
            // captures the loops never run and all three results stay null, which the caller
            // reports as not enough captures.
            for (int i = 0; i < tmps.Count - 2; i++)
                for (int j = i + 1; j < tmps.Count - 1; j++)
                    for (int k = j + 1; k < tmps.Count; k++)
                    {
                        int ab = _fpService.DBMatch(tmps[i], tmps[j]);
                        int bc = _fpService.DBMatch(tmps[j], tmps[k]);
                        int ac = _fpService.DBMatch(tmps[i], tmps[k]);
                        int total = ab + bc + ac;

                        if (total > bestScore)
                        {
                            bestScore = total;
                            bestA = tmps[i]; bestB = tmps[j]; bestC = tmps[k];
                        }
                    }

            return (bestA, bestB, bestC);
        }

        private void BtnCancelRegister_Click(object sender, EventArgs e)
        {
            // In backup mode the user comes from _backupUserId, because the combo box may point
            // elsewhere; only temp captures are removed, so templates already saved stay.
            int userId = _isRegisteringBackup ? _backupUserId : GetSelectedUserId();
            if (userId > 0) RemoveTemp(userId);

            _registerCount = 0;
            _isRegistering = false;
            _isRegisteringBackup = false;
            _backupUserId = 0;
            btn_capture.Enabled = true;
            btn_capture.Visible = true;
            btnRegisterBackup.Enabled = true;
            btnRegisterBackup.Visible = true;
            btnCancelRegister.Visible = false;
            btnCancelRegister.Enabled = false;
            UpdateEnrollDots(0);
            SetStatus("Registration cancelled. Select a user and press Register to start again.");
        }

        // =====================================================================
        // SCANNER FINGERPRINT HANDLERS
        // =====================================================================
        private void FingerPrintScan()
        {
            // Each handler marshals its work onto the UI thread with Invoke before it touches
            // controls or form state.
            _fpService.OnNoMatch += () =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    // During enrollment, match results are ignored, so a placement only feeds
                    // RegisterFingerPrint through the capture handler.
                    if (_isRegistering) return;
                    string timeStr = DateTime.Now.ToString("h:mm tt", System.Globalization.CultureInfo.InvariantCulture);

                    // Off the timekeeping page a no-match is shown without the time and without a
                    // sound.
                    if (!pnlTimekeepingContent.Visible)
                    {
                        SetStatus("No match found.", Color.Red);
                        return;
                    }
                    SetStatus($"[{timeStr}] No match found.", Color.Red, "error");
                }));
            };

            _fpService.OnFingerMatched += (fid, score) =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    if (_isRegistering) return;
                    // fid 1000000042 is user 42's backup, while main IDs pass through unchanged.
                    bool isBackup = fid > BACKUP_ID_OFFSET;
                    int userId = isBackup ? fid - BACKUP_ID_OFFSET : fid;
                    // The threshold is looked up by user ID, under which enrollment stores the
                    // baseline and the low-quality mark, so a backup finger gets its user's.
                    int dynamicThreshold = _fpService.GetUserThreshold(userId);

                    // Outside timekeeping a match only reports the score against the threshold; no
                    // attendance is sent and no scan time is stamped.
                    if (!pnlTimekeepingContent.Visible)
                    {
                        SetStatus($"Score: {score} / {dynamicThreshold} — {(score >= dynamicThreshold ? "MATCH" : "NO MATCH")}",
                            score >= dynamicThreshold ? Color.Green : Color.Gray);
                        return;
                    }

                    // Attendance is sent only at or above the per-user threshold and outside
                    // the repeat window.
                    if (score >= dynamicThreshold)
                    {
                        // A match within 10 seconds of the user's last accepted scan, from either
                        // finger, is refused and not re-stamped, so the window counts from the
                        // first accepted scan.
                        if (_lastScanTimes.TryGetValue(userId, out DateTime last) &&
                            (DateTime.Now - last).TotalSeconds < 10)
                        {
                            SetStatus($"User {userId} already scanned. Wait 10 seconds.", Color.Orange);
                            return;
                        }
                        _lastScanTimes[userId] = DateTime.Now;
                        SetStatus($"Matched! {(isBackup ? "[BACKUP] " : "")}(Score: {score} / {dynamicThreshold})",
                            Color.Green);
                        SendAttendance(userId);
                    }
                    else if (score >= 400)
                    {
                        SetStatus($"Low quality — press finger more firmly. (Score: {score} / Need: {dynamicThreshold})",
                            Color.Orange, "error");
                    }
                    else
                    {
                        SetStatus($"No match. (Score: {score})", Color.Red, "error");
                    }
                }));
            };

            _fpService.OnFingerCaptured += () =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    // The same bitmap is shown in both preview boxes, and the previous image is
                    // disposed only after both boxes point at the new one.
                    var bmp = ConvertRawToBitmap(_fpService.FPBuffer,
                                                 _fpService.ImgWidth,
                                                 _fpService.ImgHeight);
                    var previous = pictureBox1.Image;
                    pictureBox1.Image = bmp;
                    pictureBoxTK.Image = bmp;
                    previous?.Dispose();
                    // Enrollment is driven from here: each capture taken while _isRegistering is
                    // set becomes one enrollment step.
                    if (_isRegistering) RegisterFingerPrint();
                }));
            };
        }
    }
}
