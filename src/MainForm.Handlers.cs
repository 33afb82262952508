/*
 * Event handlers and helpers for the main form. They move fingerprint template files between the
 * local bio folder and the server, filter the two file grids, drive the scanner service and keep a
 * debug log. Downloads fetch bytes over HTTP, check that the path stays inside BioFolder, write
 * the file, replace its row in the fingerprints table and register the template with _fpService,
 * adding BACKUP_ID_OFFSET for backup files. Uploads read local .bin files, skip those already on
 * the server and send the rest through UploadFingerprint. The scanner has to be initialized
 * through BtnConnectScanner before capture, scanning or BtnTest can work. Reconnecting repeats
 * Cleanup, Initialize, template loading and StartScanning in that order.
 */
using libzkfpcsharp;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EVVOLIX.Services;
namespace EVVOLIX
{
    public partial class MainForm : Form
    {
        #region DOWNLOAD CHECKED BIOMETRIC

        /// <summary>
        /// Downloads only the checked server rows, one at a time, using the shared _httpClient.
        /// Each row either succeeds fully or is counted as failed and logged, and the loop always
        /// carries on to the next row. A final status line reports both counts.
        /// </summary>
        private async void BtnBioDownloadFromServer_Click(object sender, EventArgs e)
        {
            // Only cells whose value is a boxed bool true count; null or false cells are left out.
            List<DataGridViewRow> toDownload = dgvServerBio.Rows
                .Cast<DataGridViewRow>()
                .Where(r => r.Cells["col_check"].Value is bool b && b)
                .ToList();

            if (toDownload.Count == 0)
            {
                MessageBox.Show("Check files to download.", "Nothing Checked",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var confirm = MessageBox.Show($"Download {toDownload.Count} file(s) to local /bio?",
                "Confirm Download", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (confirm != DialogResult.Yes) return;

            // The button stays disabled for the whole run because each await returns control to
            // the message loop, where a second click could start an overlapping run.
            btnBioDownloadFromServer.Enabled = false;
            int success = 0, failed = 0;

            foreach (var row in toDownload)
            {
                string uid = row.Cells["col_uid"].Value?.ToString();
                string filename = row.Cells["col_file"].Value?.ToString();

                // A row with a blank uid or file name is counted as failed before any network or
                // disk work.
                if (string.IsNullOrWhiteSpace(uid) || string.IsNullOrWhiteSpace(filename))
                {
                    Log($"Invalid UID or filename | UID={uid} FILE={filename}", "DownloadFromServer");
                    failed++;
                    continue;
                }

                try
                {
                    // The file name comes from the server list, so a name such as "..\x.bin" that
                    // resolves outside BioFolder is rejected here; the catch below counts it as
                    // failed.
                    string localBin = Path.Combine(BioFolder, filename);
                    if (!IsInBioFolder(localBin))
                        throw new InvalidOperationException("File name resolves outside the bio folder.");

                    // ServerBaseUrl is joined by plain concatenation, so it must end with "/" for
                    // the "bio/" path to form correctly.
                    string url = $"{ServerBaseUrl}bio/{filename}";
                    byte[] data = await _httpClient.GetByteArrayAsync(url);

                    // "_bup" anywhere in the name marks a backup template; this only decides which
                    // matcher ID the template is added under.
                    bool isBupFile = filename.Contains("_bup");

                    File.WriteAllBytes(localBin, data);

                    // Delete-then-insert keeps a single row per uid and file name pair and
                    // refreshes created_at when a file is downloaded again.
                    Db.Execute("DELETE FROM fingerprints WHERE uid=@uid AND filename=@filename",
                        new { uid, filename });
                    Db.Execute(
                        "INSERT INTO fingerprints (uid, filename, created_at) VALUES (@uid, @filename, @created_at)",
                        new
                        {
                            uid,
                            filename,
                            created_at = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                        });

                    // Example: uid "12" with file "12_bup.bin" is registered as 12 +
                    // BACKUP_ID_OFFSET. A non-numeric uid still gets its file and database row and
                    // still counts as a success, but it is not added to the matcher.
                    if (int.TryParse(uid, out int userId))
                        _fpService.AddTemplate(isBupFile ? userId + BACKUP_ID_OFFSET : userId, data);

                    success++;
                }
                catch (Exception ex)
                {
                    Log($"ERROR | UID={uid} FILE={filename} | MESSAGE={ex.Message}", "DownloadFromServer");
                    failed++;
                }
            }

            // Reloads the local grid so the new files appear; the status colour is green only when
            // nothing failed.
            await LoadLocalBioFiles();
            SetServerStatus($"Download done — {success} succeeded, {failed} failed.",
                failed == 0 ? Color.FromArgb(40, 165, 88) : Color.Orange);
            btnBioDownloadFromServer.Enabled = true;
        }

        #endregion

        #region ACTION BUTTONS

        private void BtnBioOpenFolder_Click(object sender, EventArgs e)
        {
            Process.Start("explorer.exe", BioFolder);
        }

        /// <summary>
        /// Uploads every local .bin file except names starting with "temp_". A name like "12_bup"
        /// gives uid 12 and backup = true, while a name that is not a number after removing "_bup"
        /// is counted as failed without a log entry. The server grid is filled first if it is
        /// empty, and it is reloaded after the loop in every case.
        /// </summary>
        private async void BtnBioUploadAll_Click(object sender, EventArgs e)
        {
            // A missing bio folder ends the handler without any message.
            if (!Directory.Exists(BioFolder)) return;
            var files = Directory.GetFiles(BioFolder, "*.bin")
                             .Where(f => !Path.GetFileName(f).StartsWith("temp_"))
                             .ToArray();
            if (files.Length == 0)
            {
                MessageBox.Show("No local .bin files to upload.", "Nothing to Upload",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var confirm = MessageBox.Show(
                $"Upload all {files.Length} local file(s) to server?",
                "Confirm Upload All", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (confirm != DialogResult.Yes) return;

            if (dgvServerBio.Rows.Count == 0)
            {
                SetLocalStatus("Loading server list...", Color.FromArgb(82, 130, 255));
                await LoadServerBioFiles();
            }

            btnBioUploadAll.Enabled = false;
            int success = 0, failed = 0, skipped = 0;
            for (int i = 0; i < files.Length; i++)
            {
                string f = files[i];
                string name = Path.GetFileNameWithoutExtension(f);
                string filename = Path.GetFileName(f);
                // Replace removes every "_bup" in the name, not only the suffix; "12_bup" becomes
                // "12".
                string idPart = name.EndsWith("_bup") ? name.Replace("_bup", "") : name;
                if (!int.TryParse(idPart, out int uid)) { failed++; continue; }
                // Files the server already holds are counted as skipped, not as failed, so the
                // summary keeps the three outcomes apart.
                if (await IsAlreadyOnServerAsync(uid, filename))
                {
                    skipped++;
                    SetLocalStatus($"⬆ Skipping {i + 1}/{files.Length}: {filename} (already on server)", Color.FromArgb(120, 130, 160));
                    // DoEvents lets the status label repaint inside the loop; it also handles any
                    // other pending input, including clicks.
                    Application.DoEvents();
                    continue;
                }
                SetLocalStatus($"⬆ Uploading {i + 1}/{files.Length}: {filename}...", Color.FromArgb(82, 130, 255));
                Application.DoEvents();
                // Read and upload errors are caught silently and only counted as failed; nothing
                // is written to the log.
                try
                {
                    byte[] data = File.ReadAllBytes(f);
                    bool isBup = name.EndsWith("_bup");
                    await UploadFingerprint(uid, data, isBup);
                    success++;
                }
                catch { failed++; }
            }

            // Reloads the server grid so the newly uploaded files show up.
            await LoadServerBioFiles();
            SetLocalStatus($"⬆ Upload done — {success} uploaded, {skipped} skipped, {failed} failed.",
                failed == 0 ? Color.FromArgb(40, 165, 88) : Color.Orange);
            btnBioUploadAll.Enabled = true;
        }

        /// <summary>
        /// Downloads every row of the server grid, including rows the search box has hidden. Unlike
        /// the checked-row download, it uses its own HttpClient and rebuilds each local file name
        /// from the uid.
        /// </summary>
        private async void BtnBioDownloadAll_Click(object sender, EventArgs e)
        {
            // The grid's columns are only built by LoadServerBioFiles, so the grid is loaded first
            // when they are missing. Otherwise the "col_uid" lookups below would fail.
            if (dgvServerBio.Columns.Count == 0 ||
                !dgvServerBio.Columns.Contains("col_uid"))
            {
                SetServerStatus("Loading server files...", Color.FromArgb(82, 130, 255));
                await LoadServerBioFiles();
            }

            if (dgvServerBio.Rows.Count == 0)
            {
                MessageBox.Show("No server files to download.", "Nothing to Download",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The count shown here is the raw row count; rows with an empty uid or file name are
            // dropped afterwards and counted neither as success nor as failure.
            var confirm = MessageBox.Show(
                $"Download all {dgvServerBio.Rows.Count} server file(s) to local /bio?",
                "Confirm Download All", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (confirm != DialogResult.Yes) return;

            // uid and file name are copied out before the loop, so the awaits below never read
            // grid rows that might change in the meantime.
            var snapshot = dgvServerBio.Rows.Cast<DataGridViewRow>()
                .Select(r => new
                {
                    uid = r.Cells["col_uid"].Value?.ToString(),
                    filename = r.Cells["col_file"].Value?.ToString()
                })
                .Where(x => !string.IsNullOrEmpty(x.uid) && !string.IsNullOrEmpty(x.filename))
                .ToList();

            if (snapshot.Count == 0)
            {
                MessageBox.Show("No valid rows to download.", "Nothing to Download",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            btnBioDownloadAll.Enabled = false;
            int success = 0, failed = 0;

            using (var client = new HttpClient())
            {
                for (int i = 0; i < snapshot.Count; i++)
                {
                    string uid = snapshot[i].uid;

                    // The server extension is forced to .bin, so "12.dat" is fetched as "12.bin",
                    // and the URL uses this rewritten name.
                    string filename = Path.GetFileNameWithoutExtension(snapshot[i].filename) + ".bin";

                    SetServerStatus($"⬇ Downloading {i + 1}/{snapshot.Count}: {filename}...",
                        Color.FromArgb(82, 130, 255));
                    Application.DoEvents();

                    try
                    {
                        bool isBupFile = filename.Contains("_bup");
                        // Example: uid "12" with "12_bup.bin" is saved as "12_bup.bin", and any
                        // other name becomes "12.bin". All non-backup files for the same uid
                        // therefore land in one local file, and the last one downloaded is what
                        // stays.
                        string localFilename = isBupFile
                            ? $"{uid}_bup.bin"
                            : $"{uid}.bin";

                        string localBin = Path.Combine(BioFolder, localFilename);
                        if (!IsInBioFolder(localBin))
                            throw new InvalidOperationException("File name resolves outside the bio folder.");

                        byte[] data = await client.GetByteArrayAsync(
                            $"{ServerBaseUrl}bio/{filename}");

                        File.WriteAllBytes(localBin, data);

                        // The database row is keyed by the rebuilt local name, whereas
                        // BtnBioDownloadFromServer_Click stores the server name.
                        Db.Execute("DELETE FROM fingerprints WHERE uid=@uid AND filename=@filename",
                            new { uid, filename = localFilename });
                        Db.Execute(
                            @"INSERT INTO fingerprints (uid, filename, created_at)
                             VALUES (@uid, @filename, @created_at)",
                            new
                            {
                                uid,
                                filename = localFilename,
                                created_at = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                            });

                        if (int.TryParse(uid, out int userId))
                            _fpService.AddTemplate(isBupFile ? userId + BACKUP_ID_OFFSET : userId, data);

                        success++;
                    }
                    catch (Exception ex)
                    {
                        Log($"FAILED uid={uid} file={filename} | {ex.Message}", "DownloadAll");
                        failed++;
                    }
                }
            }

            // Shows the new files in the local grid, then reports the totals.
            await LoadLocalBioFiles();
            SetServerStatus($"⬇ Download done — {success} succeeded, {failed} failed.",
                failed == 0 ? Color.FromArgb(40, 165, 88) : Color.Orange);
            btnBioDownloadAll.Enabled = true;
        }
        #endregion

        #region SEARCH AND SCANNER
        // ── Local search ──────────────────────────────────────────────────────────────

        private void TxtLocalSearch_TextChanged(object sender, EventArgs e)
        {
            // The placeholder hint is stored as the box's real text, so it is mapped to an empty
            // keyword here; otherwise showing the hint would filter the grid. Matching is a
            // case-insensitive substring test on the display, type and name cells.
            string raw = txtLocalSearch.Text.Trim();
            string kw = raw == "🔍  Search local files..." ? "" : raw.ToLower();

            foreach (DataGridViewRow row in dgvLocalBio.Rows)
            {
                // An empty keyword makes every row visible again, which undoes any earlier
                // filtering.
                if (kw == "") { row.Visible = true; continue; }
                string uid = row.Cells["col_display"].Value?.ToString()?.ToLower() ?? "";
                string type = row.Cells["col_type"].Value?.ToString()?.ToLower() ?? "";
                string file = row.Cells["col_name"].Value?.ToString()?.ToLower() ?? "";
                row.Visible = uid.Contains(kw) || type.Contains(kw) || file.Contains(kw);
            }
        }

        // ── Server search ─────────────────────────────────────────────────────────────

        private void TxtServerSearch_TextChanged(object sender, EventArgs e)
        {
            string raw = txtServerSearch.Text.Trim();
            // Same placeholder rule as the local search. A row stays visible if the keyword occurs
            // in its employee, file, type or uid cell.
            string kw = raw == "🔍  Search server files..." ? "" : raw.ToLower();

            foreach (DataGridViewRow row in dgvServerBio.Rows)
            {
                if (kw == "") { row.Visible = true; continue; }
                string emp = row.Cells["col_employee"].Value?.ToString()?.ToLower() ?? "";
                string file = row.Cells["col_file"].Value?.ToString()?.ToLower() ?? "";
                string type = row.Cells["col_type"].Value?.ToString()?.ToLower() ?? "";
                string uid = row.Cells["col_uid"].Value?.ToString()?.ToLower() ?? "";

                row.Visible = emp.Contains(kw) || file.Contains(kw)
                           || type.Contains(kw) || uid.Contains(kw);
            }
        }

        // ── Placeholder handlers (local) ──────────────────────────────────────────────

        private void TxtLocalSearch_Enter(object sender, EventArgs e)
        {
            // The text is cleared only when it matches the placeholder exactly, so anything the
            // user typed survives focus changes. The strings must stay identical to those checked
            // in TxtLocalSearch_TextChanged.
            if (txtLocalSearch.Text == "🔍  Search local files...")
            {
                txtLocalSearch.Text = "";
                txtLocalSearch.ForeColor = Color.FromArgb(13, 17, 95);
            }
        }

        private void TxtLocalSearch_Leave(object sender, EventArgs e)
        {
            // Restoring the placeholder raises TextChanged, which sees the hint, treats it as an
            // empty keyword and shows every row.
            if (string.IsNullOrWhiteSpace(txtLocalSearch.Text))
            {
                txtLocalSearch.Text = "🔍  Search local files...";
                txtLocalSearch.ForeColor = Color.FromArgb(160, 168, 188);
            }
        }

        // ── Placeholder handlers (server) ─────────────────────────────────────────────

        private void TxtServerSearch_Enter(object sender, EventArgs e)
        {
            // Mirrors the local handler; the string must match the one checked in
            // TxtServerSearch_TextChanged.
            if (txtServerSearch.Text == "🔍  Search server files...")
            {
                txtServerSearch.Text = "";
                txtServerSearch.ForeColor = Color.FromArgb(13, 17, 95);
            }
        }

        private void TxtServerSearch_Leave(object sender, EventArgs e)
        {
            // Putting the hint back triggers TextChanged, which then unhides every server row.
            if (string.IsNullOrWhiteSpace(txtServerSearch.Text))
            {
                txtServerSearch.Text = "🔍  Search server files...";
                txtServerSearch.ForeColor = Color.FromArgb(160, 168, 188);
            }
        }

        private async void CmbLocFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While _suppressFilterEvents is set, changing either combo does not reload from the
            // server.
            if (_suppressFilterEvents) return;

            string dept = cmbDeptFilter.SelectedItem?.ToString();
            string loc = cmbLocFilter.SelectedItem?.ToString();

            // "All Departments" and "All Locations" map to null, meaning no filter; a combo with
            // nothing selected also gives null. Example: Dept "All Departments" and Loc "Main"
            // reloads with (null, "Main").
            string deptFilter = (dept == "All Departments") ? null : dept;
            string locFilter = (loc == "All Locations") ? null : loc;

            await LoadServerBioFiles(deptFilter, locFilter);
        }

        // ── Select-all checkboxes ─────────────────────────────────────────────────────

        private void ChkSelectAllLocal_CheckedChanged(object sender, EventArgs e)
        {
            // Returns early before the grid has columns, since the "col_check" lookup would fail
            // otherwise. The value is applied to every row, including rows hidden by search.
            if (dgvLocalBio.Columns.Count == 0) return;
            bool val = chkSelectAllLocal.Checked;
            foreach (DataGridViewRow row in dgvLocalBio.Rows)
                row.Cells["col_check"].Value = val;
        }

        private void ChkSelectAllServer_CheckedChanged(object sender, EventArgs e)
        {
            if (dgvServerBio.Columns.Count == 0) return;
            bool val = chkSelectAllServer.Checked;
            foreach (DataGridViewRow row in dgvServerBio.Rows)
                row.Cells["col_check"].Value = val;
        }

        /// <summary>
        /// Finds up to 20 active users listed in either hr_mf_emp or hr_mf_ojt whose name followed
        /// by username contains the keyword. The query runs on the thread pool, UNION drops users
        /// that appear in both tables, and the trailing LIMIT caps the combined result. The keyword
        /// is sent as a parameter, but any % or _ inside it still acts as a LIKE wildcard.
        /// </summary>
        private async Task SearchUsers(string keyword)
        {
            try
            {
                var users = await Task.Run(() => Db.Query(@"
            SELECT a.id, a.username, a.name
            FROM users a
            JOIN hr_mf_emp b ON a.id = b.userid
            WHERE b.active > 0
              AND CONCAT(a.name, a.username) LIKE @q
            UNION
            SELECT a.id, a.username, a.name
            FROM users a
            JOIN hr_mf_ojt b ON a.id = b.userid
            WHERE b.active > 0
              AND CONCAT(a.name, a.username) LIKE @q
            LIMIT 20",
                        new { q = "%" + keyword + "%" }
                    )
                );

                // Invoke runs the list update on the combo's own thread, whichever thread resumes
                // after the await. BeginUpdate and EndUpdate batch the redraw.
                cmbUsers.Invoke((MethodInvoker)(() =>
                {
                    cmbUsers.BeginUpdate();
                    cmbUsers.Items.Clear();
                    foreach (var u in users)
                    {
                        // Value holds the user id as a string, which GetSelectedUserId parses back
                        // into an int.
                        cmbUsers.Items.Add(new ComboItem
                        {
                            Text = $"{u["username"]} - {u["name"]}",
                            Value = u["id"]?.ToString()
                        });
                    }
                    cmbUsers.EndUpdate();
                    if (cmbUsers.Items.Count > 0)
                        cmbUsers.SelectedIndex = 0;
                    cmbUsers.DroppedDown = true;
                }));
            }
            catch (Exception ex)
            {
                Log(ex.Message, "search_users");
                // A failed search is logged and shown in the status line; the combo keeps its
                // previous items.
                this.Invoke((MethodInvoker)(() =>
                    SetStatus("Search failed. Check logs.", Color.Red)));
            }
        }

        // ── Quick search UI ────────────────────────────────────────────────

        private async void UserQuickSearch(object sender, KeyEventArgs e)
        {
            // A search starts only on Enter with at least two characters typed. SuppressKeyPress
            // keeps that Enter from reaching the combo.
            if (e.KeyCode == Keys.Return && cmbUsers.Text.Length >= 2)
            {
                e.SuppressKeyPress = true;
                await SearchUsers(cmbUsers.Text);
                cmbUsers.DroppedDown = true;
            }
        }

        // ── User helper ────────────────────────────────────────────────────

        private int GetSelectedUserId()
        {
            // Returns -1 after warning the user, and callers treat any value of 0 or less as "no
            // user". So an id of 0 would be rejected as well.
            if (cmbUsers.Items.Count == 0 || cmbUsers.SelectedIndex < 0)
            {
                MessageBox.Show("Please search and select a user first.",
                    "No User Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return -1;
            }
            if (cmbUsers.SelectedItem is ComboItem item && int.TryParse(item.Value, out int id))
                return id;

            MessageBox.Show("Please select a valid user from the list.",
                "Invalid Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return -1;
        }

        // ── View loader ────────────────────────────────────────────────────

        private async void BtnLoadTimeList(object sender, EventArgs e)
        {
            // The finally hides the loading overlay even when LoadTimeList throws.
            try
            {
                ShowLoading("Loading Time Keeping...");
                await LoadTimeList();
            }
            finally { HideLoading(); }
        }

        // ── Scanner controls ──────────────────────────────────────────────

        private void BtnConnectScanner(object sender, EventArgs e)
        {
            // Initialize reports through msg either way. Only on success are capture and scanning
            // enabled and the stored templates loaded, and the connect button stays disabled
            // afterwards.
            if (_fpService.Initialize(out string msg))
            {
                SetStatus(msg);
                btn_connect.Enabled = false;
                btn_capture.Enabled = true;
                btnStartScan.Enabled = true;
                LoadBioTemplates();
            }
            else
            {
                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnCapture(object sender, EventArgs e)
        {
            // Arms enrollment for the selected user: _isRegistering is set, _registerCount starts
            // at 0 and the progress dots are cleared. The capture and backup buttons are swapped
            // for the cancel button.
            if (GetSelectedUserId() <= 0) return;

            _isRegistering = true;
            _registerCount = 0;
            btn_capture.Visible = false;
            btnRegisterBackup.Visible = false;
            btnCancelRegister.Location = new Point(20, 74);
            btnCancelRegister.Visible = true;
            btnCancelRegister.Enabled = true;
            UpdateEnrollDots(0);
            SetStatus("Please press your finger 5 times to enroll!", color: Color.FromArgb(13, 17, 95));
        }

        private void BtnStartScan(object sender, EventArgs e)
        {
            // Start and stop keep the two buttons in opposite enabled states, so only the valid
            // action can be clicked.
            _fpService.StartScanning();
            btnStartScan.Enabled = false;
            btnStopScan.Enabled = true;
            SetStatus("Scanning started. Place finger on scanner...");
        }

        private void BtnStopScan(object sender, EventArgs e)
        {
            _fpService.StopScanning();
            btnStartScan.Enabled = true;
            btnStopScan.Enabled = false;
            SetStatus("Scanning stopped.");
        }

        private void BtnClose(object sender, EventArgs e)
        {
            // The timer is null-checked before being stopped and disposed. The scanner is then
            // released before the application exits.
            _clockTimer?.Stop();
            _clockTimer?.Dispose();
            _fpService.Cleanup();
            Application.Exit();
        }

        private void BtnHeaderMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }
        #endregion

        #region REGISTER BACKUP
        /// <summary>
        /// A backup can only be enrolled once the primary template {userId}.bin exists in
        /// BioFolder. An existing {userId}_bup.bin is replaced only if the user confirms. The
        /// chosen user is kept in _backupUserId and _isRegisteringBackup is set before the same
        /// five-press enrollment is armed.
        /// </summary>
        private void BtnRegisterBackup_Click(object sender, EventArgs e)
        {
            int userId = GetSelectedUserId();
            if (userId <= 0) return;

            string primary = Path.Combine(BioFolder, $"{userId}.bin");
            if (!File.Exists(primary))
            {
                MessageBox.Show(
                    "Primary fingerprint must be enrolled first before adding a backup.",
                    "No Primary Found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string backup = Path.Combine(BioFolder, $"{userId}_bup.bin");
            if (File.Exists(backup))
            {
                var overwrite = MessageBox.Show(
                    $"A backup fingerprint already exists for User ID {userId}. Overwrite it?",
                    "Backup Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (overwrite != DialogResult.Yes) return;
            }

            _isRegistering = true;
            _registerCount = 0;
            _isRegisteringBackup = true;
            _backupUserId = userId;

            btn_capture.Visible = false;
            btnRegisterBackup.Visible = false;
            btnCancelRegister.Location = new Point(20, 74);
            btnCancelRegister.Visible = true;
            btnCancelRegister.Enabled = true;
            UpdateEnrollDots(0);
            SetStatus($"BACKUP enrollment for User {userId} — press your backup finger 5 times!",
                color: Color.FromArgb(185, 142, 34));
        }
        #endregion

        #region RECONNECT SCANNER
        private async void BtnReconnectScanner(object sender, EventArgs e)
        {
            // Both reconnect buttons are disabled so a second reconnect cannot overlap this one;
            // every exit path below enables them again.
            btnReconnectScanner.Enabled = false;
            btnReconnectScannerTK.Enabled = false;
            SetStatus("Reconnecting to scanner...", color: Color.FromArgb(185, 142, 34));

            // Step 1: completely stop and release
            _fpService.StopScanning();
            _fpService.Cleanup();

            // Step 2: wait for SDK to fully release
            await Task.Delay(500);

            // Step 3: re-initialize
            bool connected = await Task.Run(() => _fpService.Initialize(out string _));
            // One retry after 800 ms, so a failed reconnect gives up after two attempts spread
            // over about 1.3 s of delays plus the init time.
            if (!connected)
            {
                // Try once more after a short delay
                await Task.Delay(800);
                connected = await Task.Run(() => _fpService.Initialize(out string _));
            }

            // On failure scanning stays stopped, because the scanner was already released above.
            if (!connected)
            {
                SetStatus("Reconnect failed. Check device and try again.", color: Color.Red);
                btnReconnectScanner.Enabled = true;
                btnReconnectScannerTK.Enabled = true;
                return;
            }

            // Step 4: reload templates
            await Task.Run(() => LoadBioTemplates());

            // Step 5: restart scanning
            _fpService.StartScanning();

            // Scanning is restarted whatever its state was before the reconnect.
            SetStatus("Scanner reconnected and ready.", color: Color.Green);
            btnReconnectScanner.Enabled = true;
            btnReconnectScannerTK.Enabled = true;
        }

        #endregion

        #region API

        /// <summary>
        /// Checks the database with a one-row query for any active user; one row means connected,
        /// zero rows gives a warning and an exception is logged. The results are assigned to
        /// txtStatus, which also collects the debug log, so they replace whatever log lines it
        /// held.
        /// </summary>
        private async Task API_GetUsers()
        {
            try
            {
                var users = await Task.Run(() =>
                    Db.Query(@"
                    SELECT id, username FROM users
                    WHERE active > 0
                    LIMIT 1", null));
                txtStatus.Text = users.Count > 0
                    ? "✔ Connected to database."
                    : "⚠ No active users found.";
            }
            catch (Exception ex)
            {
                txtStatus.Text = "✘ DB connection failed: " + ex.Message;
                Log(ex.Message, "API_GetUsers");
            }
        }
        #endregion

        #region HELPERS

        private async void BtnChkConn(object sender, EventArgs e)
        {
            // The text is set to "Loading..." first so the box shows progress while the probe
            // runs.
            txtStatus.Text = "Loading...";
            await API_GetUsers();
        }

        private void BtnTest(object sender, EventArgs e)
        {
            // A zero handle means Initialize has not succeeded yet, so capture is refused.
            IntPtr device = _fpService.DeviceHandle;
            if (device == IntPtr.Zero)
            {
                MessageBox.Show("Click Initialize first.", "Test Result");
                return;
            }

            SetStatus("Place finger on scanner...");
            Application.DoEvents();

            // The image buffer holds one byte per pixel (width × height), and the template buffer
            // holds 4096 bytes.
            byte[] fp = new byte[_fpService.ImgWidth * _fpService.ImgHeight];
            byte[] tp = new byte[4096];
            int tmpLen = 4096;
            string log = "";
            int result = -1;
            int attempt = 0;

            // Capture is polled on the UI thread up to 20 times, with a 300 ms sleep after each
            // failure. Worst case that is 19 × 300 ms = 5.7 s of sleeping, and DoEvents only keeps
            // the status text repainting.
            while (result != zkfp.ZKFP_ERR_OK && attempt < 20)
            {
                attempt++;
                // tmpLen is passed by ref and may be overwritten by the previous call, so it is
                // reset to the buffer size before each attempt.
                tmpLen = 4096;
                result = zkfp2.AcquireFingerprint(device, fp, tp, ref tmpLen);
                SetStatus($"Attempt {attempt}/20 — result: {result}. Place finger firmly...");
                Application.DoEvents();
                if (result != zkfp.ZKFP_ERR_OK) Thread.Sleep(300);
            }

            log += $"1. Total attempts: {attempt}\n";
            log += $"2. Final result: {result} ({(result == zkfp.ZKFP_ERR_OK ? "OK" : "FAILED")})\n";

            if (result == zkfp.ZKFP_ERR_OK)
            {
                var bmp = ConvertRawToBitmap(
                    fp, _fpService.ImgWidth, _fpService.ImgHeight);
                // Both boxes get the new bitmap before the old one is disposed, so neither box is
                // left painting a disposed image.
                var previous = pictureBox1.Image;
                pictureBox1.Image = bmp;
                pictureBoxTK.Image = bmp;
                previous?.Dispose();
                log += $"3. Template length: {tmpLen}\n";
                log += "4. Fingerprint image shown in preview";
                SetStatus("Capture successful!", color: Color.Green);
            }
            else
            {
                log += "3. All attempts failed.\n";
                log += "   - Finger not placed / too dry or wet\n";
                log += "   - Scanner surface dirty\n";
                log += "   - Wrong SDK version for this device\n";
                SetStatus("Capture failed after 20 attempts.", color: Color.Red);
            }

            MessageBox.Show(log, "Test Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void pictureBox3_Click(object sender, EventArgs e) { }

        /// <summary>
        /// Both paths are made absolute, and the base gets exactly one trailing separator so a
        /// sibling folder cannot match by prefix. Example: with BioFolder "C:\app\bio" the base is
        /// "C:\app\bio\". "C:\app\bio\..\x.bin" resolves to "C:\app\x.bin" and is rejected, and
        /// "C:\app\bio2\x.bin" is rejected too. The comparison ignores case, and an empty BioFolder
        /// falls back to the current directory.
        /// </summary>
        private bool IsInBioFolder(string path)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(BioFolder) ? "." : BioFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region DEBUG LOG

        /// <summary>
        /// Writes "[HH:mm:ss] [source] message" to LogFile, with the source tag omitted when empty,
        /// and mirrors the line into txtStatus. Invoke is used when called off the UI thread. Every
        /// exception is swallowed, so logging never throws into its caller.
        /// </summary>
        private void Log(string message, string source = "")
        {
            try
            {
                // The log folder is created on every call, so logging keeps working if the folder
                // is deleted while the app runs.
                Directory.CreateDirectory(Path.GetDirectoryName(LogFile));

                string line =
                    $"[{DateTime.Now:HH:mm:ss}] " +
                    $"{(string.IsNullOrEmpty(source) ? "" : $"[{source}] ")}" +
                    $"{message}";

                File.AppendAllText(LogFile, line + Environment.NewLine);

                if (txtStatus.InvokeRequired)
                {
                    txtStatus.Invoke((MethodInvoker)(() => AppendDebugLog(line)));
                }
                else
                {
                    AppendDebugLog(line);
                }
            }
            catch { }
        }

        /// <summary>
        /// Must run on the UI thread. Moving the caret to the end and scrolling keeps the newest
        /// line in view.
        /// </summary>
        private void AppendDebugLog(string line)
        {
            txtStatus.AppendText(line + Environment.NewLine);
            txtStatus.SelectionStart = txtStatus.Text.Length;
            txtStatus.ScrollToCaret();
        }

        /// <summary>
        /// Looks in a "logs" folder under the application base directory, creating it if missing,
        /// and opens the most recently written *.txt through the shell's default program.
        /// </summary>
        private void BtnOpenLogs_Click(object sender, EventArgs e)
        {
            try
            {
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");

                Directory.CreateDirectory(folder);

                var latest = new DirectoryInfo(folder)
                    .GetFiles("*.txt")
                    .OrderByDescending(f => f.LastWriteTime)
                    .FirstOrDefault();

                if (latest != null)
                {
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = latest.FullName,
                        UseShellExecute = true
                    });
                }
                else
                {
                    MessageBox.Show("No log files found.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to open log: " + ex.Message);
            }
        }

        #endregion

        #region FORM LIFECYCLE

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Disposes the designer's components container, when there is one, before the base form
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
