/*
 * Manages the biometric tab of the main form and the look of the form's three tabs. It sizes and
 * custom-paints the time list's info cells, draws the tab icons and panel borders, and switches
 * which tab's content is shown. It lists fingerprint template files (`*.bin`) from `BioFolder` and
 * from the server, and lets the user delete checked files locally or on the server, or upload
 * checked local files. Disk scans and server queries run on the thread pool and hand their results
 * to the UI thread through `Invoke`. File names carry the user id, and a `_bup` suffix marks a
 * backup template whose id in `_fpService` is shifted by `BACKUP_ID_OFFSET`.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using MySql.Data.MySqlClient;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net.Http;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Media;
using System.Linq;

namespace EVVOLIX
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Fixes the photo column at 90 px and the time column at 80 px, and gives the rest to
        /// info, after the row headers and a 4 px margin, with a floor of 120. For example, a width
        /// of 800 with 41 px row headers gives 800-90-80-41-4 = 585. A width of 300 would give 85,
        /// so info gets 120 and the columns overflow the grid.
        /// </summary>
        private void ApplyTimeListColumnWidths()
        {
            // Nothing is sized before the columns exist or while the grid has no width yet.
            if (dataGridView1.Columns.Count == 0) return;
            int total = dataGridView1.Width;
            if (total <= 0) return;
            int photoW = 90;
            int timeW  = 80;
            int infoW  = Math.Max(120, total - photoW - timeW - dataGridView1.RowHeadersWidth - 4);
            // Each column is sized only if it exists, so a missing column is skipped without
            // error.
            if (dataGridView1.Columns.Contains("time"))  dataGridView1.Columns["time"].Width  = timeW;
            if (dataGridView1.Columns.Contains("info"))  dataGridView1.Columns["info"].Width  = infoW;
            if (dataGridView1.Columns.Contains("photo")) dataGridView1.Columns["photo"].Width = photoW;
        }

        // ── Status display helpers ────────────────────────────────────────────
        private void SetLocalStatus(string text, Color color)
        {
            // The status label and the count label share one spot. Empty or null text hides the
            // status and shows the file count again, and any other text hides the count.
            if (string.IsNullOrEmpty(text)) { lblLocalStatus.Visible = false; lblLocalCount.Visible = true; }
            else { lblLocalCount.Visible = false; lblLocalStatus.Text = text; lblLocalStatus.ForeColor = color; lblLocalStatus.Visible = true; }
        }

        /// <summary>
        /// Works the same way as `SetLocalStatus`, using the server panel's labels.
        /// </summary>
        private void SetServerStatus(string text, Color color)
        {
            if (string.IsNullOrEmpty(text)) { lblServerStatus.Visible = false; lblServerCount.Visible = true; }
            else { lblServerCount.Visible = false; lblServerStatus.Text = text; lblServerStatus.ForeColor = color; lblServerStatus.Visible = true; }
        }

        /// <summary>
        /// Draws the info column by hand as a stack of single-line rows. The first line is large
        /// and dark, lines that start with a known header are bold red, and all other lines use the
        /// body style.
        /// </summary>
        private void DataGridView1_InfoCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells and row-header cells have an index of -1 and keep the default painting.
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
            string colName = dataGridView1.Columns[e.ColumnIndex].Name;
            if (colName != "info") return;
            // The selection flag is true, so a selected row keeps its highlight behind the
            // hand-drawn text.
            e.PaintBackground(e.ClipBounds, true);
            string text = e.Value?.ToString() ?? "";
            // With no text only the background is drawn. `Handled` stops the grid from painting
            // over it.
            if (string.IsNullOrEmpty(text)) { e.Handled = true; return; }
            float cellH = e.CellBounds.Height;
            // The font scales with row height, as `cellH` / 12 clamped to 8–16 pt. A 120 px row
            // gives 10 pt body text, 10.5 pt headers and a 12.5 pt first line. A 60 px row is
            // raised to 8 pt and a 240 px row is capped at 16 pt.
            float baseSize = Math.Max(8f, Math.Min(cellH / 12f, 16f));
            float firstSize  = baseSize * 1.25f;
            float headerSize = baseSize * 1.05f;
            float bodySize   = baseSize;
            // The text is split on `'\n'` only. The `TrimEnd` below strips the `'\r'` left over
            // from CRLF text.
            string[] lines = text.Split('\n');
            float startX = e.CellBounds.X + 6;
            float y      = e.CellBounds.Y + 6;
            float maxW   = e.CellBounds.Width - 12;
            string[] headers = { "Maintenance:", "Meeting:", "Audit:", "Task:", "Training:", "WORKSHOP:", "Overdue Parcels:" };
            using (var firstFont  = new Font("Segoe UI", firstSize,  FontStyle.Bold))
            using (var headerFont = new Font("Segoe UI", headerSize, FontStyle.Bold))
            using (var bodyFont   = new Font("Segoe UI", bodySize))
            using (var firstBrush  = new SolidBrush(Color.FromArgb(13, 17, 38)))
            using (var headerBrush = new SolidBrush(Color.FromArgb(180, 30, 30)))
            using (var bodyBrush   = new SolidBrush(Color.FromArgb(60, 70, 100)))
            using (var sf = new StringFormat { FormatFlags = StringFormatFlags.NoWrap, Trimming = StringTrimming.EllipsisCharacter })
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].TrimEnd();
                    // Blank lines are skipped before `y` advances, so they take no vertical space.
                    if (string.IsNullOrEmpty(line)) continue;
                    bool isFirst  = (i == 0);
                    bool isHeader = headers.Any(h => line.TrimStart().StartsWith(h));
                    var font  = isFirst ? firstFont  : isHeader ? headerFont  : bodyFont;
                    var brush = isFirst ? firstBrush : isHeader ? headerBrush : bodyBrush;
                    float lineH = font.GetHeight(e.Graphics);
                    // Drawing stops at the first line that would cross 4 px above the cell's
                    // bottom, and any later lines are not shown.
                    if (y + lineH > e.CellBounds.Bottom - 4) break;
                    var rect = new RectangleF(startX, y, maxW, lineH);
                    e.Graphics.DrawString(line, font, brush, rect, sf);
                    y += lineH + 2f;
                }
            }
            // Set on every path that reaches here, so the default text rendering never draws over
            // the custom lines.
            e.Handled = true;
        }

        // ── Tab icon drawing ──────────────────────────────────────────────────
        private void BtnTabTimekeeping_Paint(object sender, PaintEventArgs e)
        {
            // The active tab gets `BackColor` (30,38,66) from `SetActiveTab`, whose R of 30 is
            // above 20, so its icon is blue. Inactive tabs are `Transparent`, so their icon is
            // grey.
            var btn = (Button)sender;
            var g   = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var iconColor = btn.BackColor != Color.Transparent && btn.BackColor.R > 20
                ? Color.FromArgb(82, 130, 255)
                : Color.FromArgb(100, 112, 148);
            using (var pen = new Pen(iconColor, 2f))
            {
                // The clock is centred horizontally at a fixed y of 34 with a radius of 22, so the
                // icon does not move with the button height.
                int cx = btn.Width / 2, cy = 34, r = 22;
                // Clock face
                g.DrawEllipse(pen, cx - r, cy - r, r * 2, r * 2);
                // Hour hand
                g.DrawLine(pen, cx, cy, cx, cy - 13);
                // Minute hand
                g.DrawLine(pen, cx, cy, cx + 10, cy + 4);
                // Tick marks
                for (int i = 0; i < 12; i++)
                {
                    // Each step is 30°, offset by -90° so that i = 0 is at the top. Each tick runs
                    // from 82% to 96% of the radius, about 18 to 21 px from the centre. Ticks 0,
                    // 3, 6 and 9 are drawn 2 px thick.
                    double angle = (i * Math.PI / 6) - Math.PI / 2;
                    float x1 = cx + (float)(r * 0.82 * Math.Cos(angle));
                    float y1 = cy + (float)(r * 0.82 * Math.Sin(angle));
                    float x2 = cx + (float)(r * 0.96 * Math.Cos(angle));
                    float y2 = cy + (float)(r * 0.96 * Math.Sin(angle));
                    using (var tick = new Pen(iconColor, i % 3 == 0 ? 2f : 1f)) g.DrawLine(tick, x1, y1, x2, y2);
                }
            }
        }

        /// <summary>
        /// Uses the same active and inactive colour rule as the timekeeping icon.
        /// </summary>
        private void BtnTabRegistration_Paint(object sender, PaintEventArgs e)
        {
            var btn = (Button)sender;
            var g   = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var iconColor = btn.BackColor != Color.Transparent && btn.BackColor.R > 20
                ? Color.FromArgb(82, 130, 255)
                : Color.FromArgb(100, 112, 148);
            // Fingerprint icon — concentric arcs
            int cx = btn.Width / 2, cy = 38;
            // Five arcs spaced 5 px apart, from 6 to 26 px.
            float[] radii = { 6f, 11f, 16f, 21f, 26f };
            using (var pen = new Pen(iconColor, 1.6f))
            {
                pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                pen.EndCap   = System.Drawing.Drawing2D.LineCap.Round;
                // Center dot
                using (var dot = new SolidBrush(iconColor)) g.FillEllipse(dot, cx - 2, cy - 2, 4, 4);
                foreach (var r in radii)
                {
                    // The two inner arcs sweep 200° and the outer ones 240°. Starting at -90 -
                    // sweep/2 centres each arc on the top, leaving the gap at the bottom. A 240°
                    // arc runs from -210° to 30°.
                    float sweepAngle = r < 14 ? 200 : 240;
                    float a = -90 - sweepAngle / 2;
                    g.DrawArc(pen, cx - r, cy - r, r * 2, r * 2, a, sweepAngle);
                }
            }
        }

        private void BtnTabBioManager_Paint(object sender, PaintEventArgs e)
        {
            var btn = (Button)sender;
            var g   = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // The active state also raises the fill alpha from 20 to 40.
            bool active = btn.BackColor != Color.Transparent && btn.BackColor.R > 20;
            var iconColor = active
                ? Color.FromArgb(82, 130, 255)
                : Color.FromArgb(100, 112, 148);
            int cx = btn.Width / 2, cy = 36;
            using (var pen = new Pen(iconColor, 2f))
            using (var fill = new SolidBrush(Color.FromArgb(active ? 40 : 20, iconColor)))
            {
                // Database icon — body rectangle with a lid
                var body  = new Rectangle(cx - 22, cy - 12, 44, 28);
                // The lid's bottom edge is at cy-10, so it overlaps the top of the body (cy-12) by
                // 2 px.
                var lid   = new Rectangle(cx - 22, cy - 18, 18, 8);
                g.FillRectangle(fill, body);
                g.DrawRectangle(pen, body);
                g.FillRectangle(fill, lid);
                g.DrawRectangle(pen, lid);
                // Lines inside DB
                using (var dash = new Pen(iconColor, 1.2f))
                {
                    // Three lines with right ends shortening by 4 px each (+12, +8, +4).
                    g.DrawLine(dash, cx - 12, cy - 2,  cx + 12, cy - 2);
                    g.DrawLine(dash, cx - 12, cy + 4,  cx + 8,  cy + 4);
                    g.DrawLine(dash, cx - 12, cy + 10, cx + 4,  cy + 10);
                }
            }
        }

        /// <summary>
        /// The separator length of 1152 is fixed and does not follow the panel's width.
        /// </summary>
        private void PnlTKHeader_Paint(object sender, PaintEventArgs e)
        {
            using (var line = new Pen(Color.FromArgb(220, 225, 238), 1)) e.Graphics.DrawLine(line, 0, 57, 1152, 57);
        }

        private void PnlTKRight_Paint(object sender, PaintEventArgs e)
        {
            // A fixed 251×251 frame at (21,45), plus a top border line.
            using (var line = new Pen(Color.FromArgb(218, 224, 236), 1)) e.Graphics.DrawRectangle(line, 21, 45, 251, 251);
            using (var line = new Pen(Color.FromArgb(220, 225, 238), 1)) e.Graphics.DrawLine(line, 0, 0, 294, 0);
        }

        private void PnlRegHeader_Paint(object sender, PaintEventArgs e)
        {
            using (var line = new Pen(Color.FromArgb(220, 225, 238), 1)) e.Graphics.DrawLine(line, 0, 57, 1152, 57);
        }

        private void PnlRegRight_Paint(object sender, PaintEventArgs e)
        {
            // A fixed 301×301 frame at (166,45), plus a top border line.
            using (var line = new Pen(Color.FromArgb(218, 224, 236), 1)) e.Graphics.DrawRectangle(line, 166, 45, 301, 301);
            using (var line = new Pen(Color.FromArgb(220, 225, 238), 1)) e.Graphics.DrawLine(line, 0, 0, 634, 0);
        }

        private void PnlBioHeader_Paint(object sender, PaintEventArgs e)
        {
            using (var line = new Pen(Color.FromArgb(220, 225, 238), 1)) e.Graphics.DrawLine(line, 0, 57, 1152, 57);
        }

        private void PnlLocal_Paint(object sender, PaintEventArgs e)
        {
            using (var line = new Pen(Color.FromArgb(220, 225, 238), 1)) e.Graphics.DrawLine(line, 0, 0, 554, 0);
        }

        private void PnlServer_Paint(object sender, PaintEventArgs e)
        {
            using (var line = new Pen(Color.FromArgb(220, 225, 238), 1)) e.Graphics.DrawLine(line, 0, 0, 560, 0);
            // Draws both a top border and a left border.
            using (var line = new Pen(Color.FromArgb(220, 225, 238), 1)) e.Graphics.DrawLine(line, 0, 0, 0, 566);
        }

        // One font each for the inactive and the active tab, shared by every tab switch.
        private static readonly Font TabFont = new Font("Segoe UI", 9.5f, FontStyle.Regular);
        private static readonly Font ActiveTabFont = new Font("Segoe UI", 9.5f, FontStyle.Bold);

        /// <summary>
        /// Resets all three content panels, buttons and indicators before marking one as active.
        /// Because the reset comes first, the active button always ends up highlighted.
        /// `Invalidate` reruns the icon Paint handlers so the icon colour follows the new
        /// `BackColor`.
        /// </summary>
        private void SetActiveTab(Panel content, Button activeBtn, Panel activeIndicator)
        {
            pnlTimekeepingContent.Visible = false;
            pnlRegistrationContent.Visible = false;
            pnlBioManagerContent.Visible = false;
            foreach (var b in new[] { btnTabTimekeeping, btnTabRegistration, btnTabBioManager })
            { b.BackColor = Color.Transparent; b.ForeColor = Color.FromArgb(130, 145, 180); b.Font = TabFont; b.Invalidate(); }
            foreach (var p in new[] { pnlActiveIndicatorTK, pnlActiveIndicatorReg, pnlActiveIndicatorBio }) p.Visible = false;
            content.Visible = true;
            activeBtn.BackColor = Color.FromArgb(30, 38, 66);
            activeBtn.ForeColor = Color.White;
            activeBtn.Font = ActiveTabFont;
            activeIndicator.Visible = true;
            activeBtn.Invalidate();
        }

        private void BtnTabTimekeeping_Click(object sender, EventArgs e) =>
            SetActiveTab(pnlTimekeepingContent, btnTabTimekeeping, pnlActiveIndicatorTK);

        private void BtnTabRegistration_Click(object sender, EventArgs e) =>
            SetActiveTab(pnlRegistrationContent, btnTabRegistration, pnlActiveIndicatorReg);

        /// <summary>
        /// The tab is switched first, so its panel shows at once while both lists reload.
        /// </summary>
        private async void BtnTabBioManager_Click(object sender, EventArgs e)
        {
            SetActiveTab(pnlBioManagerContent, btnTabBioManager, pnlActiveIndicatorBio);
            await RefreshBioManager();
        }

        private async Task RefreshBioManager()
        {
            // The local list is awaited, but the server load is left to run on its own.
            // LoadServerBioFiles catches and logs its own exceptions. Null filters keep the
            // department and location that the filter combos show.
            await LoadLocalBioFiles();
            _ = LoadServerBioFiles(null, null);
        }

        /// <summary>
        /// Scans `BioFolder` on the thread pool and skips names starting with `temp_`. A missing
        /// folder gives an empty list, so the grid is cleared and shows 0 files. The grid update is
        /// passed to the UI thread with `Invoke`, and the worker waits for it to finish.
        /// </summary>
        private Task LoadLocalBioFiles()
        {
            return Task.Run(() =>
            {
                var files = new List<(string filename, long size, DateTime modified)>();
                if (Directory.Exists(BioFolder))
                {
                    var allFiles = Directory.GetFiles(BioFolder, "*.bin");
                    foreach (var f in allFiles)
                    {
                        var info = new FileInfo(f);
                        if (!info.Name.StartsWith("temp_"))
                            files.Add((info.Name, info.Length, info.LastWriteTime));
                    }
                }
                this.Invoke((MethodInvoker)(() =>
                {
                    // Columns are built only on the first call. The hidden `col_name` holds the
                    // real file name that the delete and upload handlers read, and only the
                    // checkbox column can be edited.
                    if (dgvLocalBio.Columns.Count == 0)
                    {
                        dgvLocalBio.ReadOnly = false;
                        dgvLocalBio.Columns.Add(new DataGridViewCheckBoxColumn { Name = "col_check", HeaderText = "✓", Width = 30, ReadOnly = false });
                        dgvLocalBio.Columns.Add("col_name",     "File Name");
                        dgvLocalBio.Columns.Add("col_display",  "Employee");
                        dgvLocalBio.Columns.Add("col_type",     "Type");
                        dgvLocalBio.Columns.Add("col_size",     "Size (bytes)");
                        dgvLocalBio.Columns.Add("col_modified", "Last Modified");
                        dgvLocalBio.Columns["col_name"].Visible     = false;
                        dgvLocalBio.Columns["col_display"].Width    = 180;
                        dgvLocalBio.Columns["col_type"].Width       = 65;
                        dgvLocalBio.Columns["col_size"].Width       = 80;
                        dgvLocalBio.Columns["col_modified"].Width   = 140;
                        foreach (DataGridViewColumn col in dgvLocalBio.Columns)
                            if (col.Name != "col_check") col.ReadOnly = true;
                    }
                    dgvLocalBio.Rows.Clear();
                    foreach (var (fname, size, modified) in files)
                    {
                        // `<uid>.bin` is a primary file and `<uid>_bup.bin` a backup. For
                        // `42_bup.bin`, `idPart` is "42", and if `_uidNameMap` has a name for 42
                        // the row shows "Name [BUP]". A non-numeric or unknown id shows the raw
                        // file name.
                        bool isBup = fname.EndsWith("_bup.bin");
                        string type = isBup ? "Backup" : "Primary";
                        string nameOnly = Path.GetFileNameWithoutExtension(fname);
                        string idPart   = isBup ? nameOnly.Replace("_bup", "") : nameOnly;
                        string display  = fname;
                        if (int.TryParse(idPart, out int userId))
                        {
                            if (_uidNameMap.TryGetValue(userId, out var userName) && !string.IsNullOrEmpty(userName))
                                display = isBup ? $"{userName} [BUP]" : userName;
                        }
                        // The date is shown as month-day-year with a 12-hour clock, in the
                        // invariant culture, so it looks the same on any system locale.
                        dgvLocalBio.Rows.Add(false, fname, display, type, size, modified.ToString("MM-dd-yyyy h:mm tt", CultureInfo.InvariantCulture));
                    }
                    lblLocalCount.Text = $"{files.Count} file(s) in /bio";
                    // The rows were rebuilt unchecked, so select-all is cleared to match.
                    chkSelectAllLocal.Checked = false;
                }));
            });
        }

        private async Task LoadServerBioFiles(string deptFilter = null, string locFilter = null)
        {
            // A null filter takes the combo's choice, which Apply restores after the load, so the
            // list always matches the filters shown. The "All ..." entries mean no filter.
            string dept = cmbDeptFilter.SelectedItem?.ToString(), loc = cmbLocFilter.SelectedItem?.ToString();
            // An explicit filter takes priority. Null falls back to the combo, where an "All ..."
            // entry or no selection means no filter.
            deptFilter = deptFilter ?? (dept != "All Departments" ? dept : null);
            locFilter = locFilter ?? (loc != "All Locations" ? loc : null);
            var query = new ServerBioQuery { deptFilter = deptFilter, locFilter = locFilter, form = this };
            // `query.Load` runs on the thread pool, and any exception it throws surfaces at the
            // await below.
            var load = Task.Run(() => query.Load());
            try { await load; }
            catch (Exception ex)
            {
                // On failure the error is reported on the UI thread and no result is applied.
                this.Invoke((MethodInvoker)new ServerBioError { ex = ex, query = query }.Report);
                return;
            }
            // `Result` does not block here, because the task has already completed successfully.
            this.Invoke((MethodInvoker)new ServerBioResult { data = load.Result, query = query }.Apply);
        }

        /// <summary>
        /// While `_suppressFilterEvents` is set, changes to the combo do not start a load. The
        /// filters are worked out from the combos, just as `LoadServerBioFiles` does with null
        /// arguments.
        /// </summary>
        private async void CmbDeptFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_suppressFilterEvents) return;
            string dept = cmbDeptFilter.SelectedItem?.ToString();
            string loc  = cmbLocFilter.SelectedItem?.ToString();
            string deptFilter = (dept != null && dept != "All Departments") ? dept : null;
            string locFilter  = (loc  != null && loc  != "All Locations")  ? loc  : null;
            await LoadServerBioFiles(deptFilter, locFilter);
        }

        /// <summary>
        /// The button stays disabled through both loads, local first and then server.
        /// `LoadServerBioFiles` catches its own errors, so the button is re-enabled and the
        /// timestamp is shown in both cases.
        /// </summary>
        private async void BtnBioRefresh_Click(object sender, EventArgs e)
        {
            btnBioRefresh.Enabled = false;
            SetLocalStatus("Refreshing...", Color.FromArgb(82, 130, 255));
            await LoadLocalBioFiles();
            SetServerStatus("Refreshing...", Color.FromArgb(82, 130, 255));
            await LoadServerBioFiles();
            string refreshTime = "Refreshed at " + DateTime.Now.ToString("h:mm tt", CultureInfo.InvariantCulture);
            SetLocalStatus(refreshTime, Color.FromArgb(40, 165, 88));
            SetServerStatus(refreshTime, Color.FromArgb(40, 165, 88));
            btnBioRefresh.Enabled = true;
        }

        private void BtnBioDeleteLocal_Click(object sender, EventArgs e)
        {
            // A row counts only when its checkbox value is a boxed true. Null and false are left
            // out.
            var toDelete = dgvLocalBio.Rows.Cast<DataGridViewRow>()
                .Where(r => { var v = r.Cells["col_check"].Value; return v is bool b && b; })
                .ToList();
            if (toDelete.Count == 0) { MessageBox.Show("Check files to delete.", "Nothing Checked", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            var confirm = MessageBox.Show($"Delete {toDelete.Count} local file(s)?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirm != DialogResult.Yes) return;
            int deleted = 0;
            foreach (var row in toDelete)
            {
                string fname = row.Cells["col_name"].Value?.ToString();
                // Rows without a stored file name are skipped and not counted.
                if (string.IsNullOrWhiteSpace(fname)) continue;
                try
                {
                    var fpath = Path.Combine(BioFolder, fname);
                    // Files already gone from disk are skipped without being counted.
                    if (!File.Exists(fpath)) continue;
                    var nameOnly = Path.GetFileNameWithoutExtension(fname);
                    bool isBup   = nameOnly.EndsWith("_bup");
                    string idPart = isBup ? nameOnly.Replace("_bup", "") : nameOnly;
                    // A backup template is registered under uid + `BACKUP_ID_OFFSET`, so the
                    // primary and backup templates of user 42 are removed as separate ids. A
                    // non-numeric name still has its file deleted, but no template is removed.
                    if (int.TryParse(idPart, out int uid))
                        _fpService.RemoveTemplate(isBup ? uid + BACKUP_ID_OFFSET : uid);
                    File.Delete(fpath);
                    deleted++;
                }
                catch (Exception ex) { Log(ex.Message, "BtnBioDeleteLocal"); }
            }
            SetLocalStatus($"Deleted {deleted} file(s).", Color.FromArgb(40, 165, 88));
            // The reload is not awaited, so the status message is set before the list refreshes.
            _ = LoadLocalBioFiles();
        }

        /// <summary>
        /// Each checked server row is deleted through a form POST to `delete_bio`. Only if the POST
        /// succeeds are the local copy and the template in `_fpService` also removed. Rows are
        /// handled one after another.
        /// </summary>
        private async void BtnBioDeleteServer_Click(object sender, EventArgs e)
        {
            var toDelete = dgvServerBio.Rows.Cast<DataGridViewRow>()
                .Where(r => { var v = r.Cells["col_check"].Value; return v is bool b && b; })
                .ToList();
            if (toDelete.Count == 0) { MessageBox.Show("Check files to delete.", "Nothing Checked", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            var confirm = MessageBox.Show($"Delete {toDelete.Count} server file(s)?\nThis will remove the file and database record.", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirm != DialogResult.Yes) return;
            btnBioDeleteServer.Enabled = false;
            int success = 0, failed = 0;
            foreach (var row in toDelete)
            {
                string uidStr   = row.Cells["col_uid"].Value?.ToString();
                string filename = row.Cells["col_file"].Value?.ToString();
                if (string.IsNullOrWhiteSpace(uidStr) || string.IsNullOrWhiteSpace(filename))
                {
                    Log("Skipped — missing uid or filename", "BtnBioDeleteServer");
                    failed++; continue;
                }
                // Only names such as "42.bin" or "42_bup.bin" pass this check. That also keeps the
                // `Path.Combine` below free of separators or other path parts.
                if (!Regex.IsMatch(filename, @"^\d+(_bup)?\.bin$"))
                {
                    Log("Skipped — invalid filename: " + filename, "BtnBioDeleteServer");
                    failed++; continue;
                }
                try
                {
                    var values = new Dictionary<string, string> { { "user_id", uidStr }, { "filename", filename } };
                    using (var content = new FormUrlEncodedContent(values))
                    {
                        var response     = await _httpClient.PostAsync(ServerBaseUrl + "win_app/api/delete_bio", content);
                        string responseText = await response.Content.ReadAsStringAsync();
                        // On a non-success status the local file and the template are kept, and
                        // the row counts as failed.
                        if (!response.IsSuccessStatusCode)
                        {
                            Log($"API FAILED: {response.StatusCode} - {responseText}", "BtnBioDeleteServer");
                            failed++; continue;
                        }
                    }
                    // The local file deletion runs on the thread pool.
                    await Task.Run(() =>
                    {
                        string fPath = Path.Combine(BioFolder, filename);
                        if (File.Exists(fPath)) File.Delete(fPath);
                    });
                    // After the filename check, containing `_bup` is the same as ending in
                    // `_bup.bin`.
                    bool isBup = filename.Contains("_bup");
                    if (int.TryParse(uidStr, out int userId))
                        _fpService.RemoveTemplate(isBup ? userId + BACKUP_ID_OFFSET : userId);
                    success++;
                }
                catch (Exception ex) { Log($"ERROR uid={uidStr} file={filename} | {ex.Message}", "BtnBioDeleteServer"); failed++; }
            }
            // Both lists are reloaded and awaited before the status is shown. The server reload
            // keeps the filters shown.
            await LoadServerBioFiles();
            await LoadLocalBioFiles();
            SetServerStatus($"Delete done — {success} succeeded, {failed} failed.", failed == 0 ? Color.FromArgb(40, 165, 88) : Color.Orange);
            btnBioDeleteServer.Enabled = true;
        }

        /// <summary>
        /// Uploads the checked local files one at a time. The user id comes from the file name.
        /// Files that `IsAlreadyOnServerAsync` reports as already on the server are skipped, and
        /// the rest are sent with their backup flag.
        /// </summary>
        private async void BtnBioSyncToServer_Click(object sender, EventArgs e)
        {
            var toUpload = dgvLocalBio.Rows.Cast<DataGridViewRow>()
                .Where(r => { var v = r.Cells["col_check"].Value; return v is bool b && b; })
                .ToList();
            if (toUpload.Count == 0) { MessageBox.Show("Check files to upload.", "Nothing Checked", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            var confirm = MessageBox.Show($"Upload {toUpload.Count} file(s) to server?", "Confirm Upload", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (confirm != DialogResult.Yes) return;
            btnBioSyncToServer.Enabled = false;
            int success = 0, failed = 0, skipped = 0;
            foreach (var row in toUpload)
            {
                string fileName = row.Cells["col_name"].Value?.ToString();
                // A missing name or a non-numeric id counts as failed and is not logged.
                if (string.IsNullOrEmpty(fileName)) { failed++; continue; }
                string nameOnly = Path.GetFileNameWithoutExtension(fileName);
                string idPart   = nameOnly.EndsWith("_bup") ? nameOnly.Replace("_bup", "") : nameOnly;
                if (!int.TryParse(idPart, out int uid)) { failed++; continue; }
                if (await IsAlreadyOnServerAsync(uid, fileName)) { skipped++; continue; }
                try
                {
                    byte[] data = File.ReadAllBytes(Path.Combine(BioFolder, fileName));
                    bool isBup = nameOnly.EndsWith("_bup");
                    await UploadFingerprint(uid, data, isBup);
                    success++;
                }
                catch { failed++; }
            }
            // Only the server list is reloaded, but the summary appears on the local panel, where
            // the files were selected.
            await LoadServerBioFiles();
            SetLocalStatus($"Upload done — {success} uploaded, {skipped} skipped, {failed} failed.", failed == 0 ? Color.FromArgb(40, 165, 88) : Color.Orange);
            btnBioSyncToServer.Enabled = true;
        }
    }
}
