/*
 * Positions the form's timekeeping, registration and biometric-manager pages from the current
 * client size, and loads the server fingerprint list into the biometric manager's grid and filter
 * combos. ApplyResponsiveLayout derives every bound from ClientSize and fixed pixel offsets, so it
 * can run again on each resize with the same result for the same size. ServerBioQuery.Load reads
 * the database and filters rows by department and location name. ServerBioResult.Apply writes such
 * a result into the combos, the server grid and _uidNameMap, and ServerBioError.Report shows and
 * logs a failure. Both reach the form through their query's form field, and touch controls, which
 * WinForms requires on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Net.Http;

namespace EVVOLIX
{
    public partial class MainForm : Form
    {
        // --- Helper method for Responsive Resizing ---
        internal void ApplyResponsiveLayout()
        {
            int w = this.ClientSize.Width;
            int h = this.ClientSize.Height;

            // Account for nav sidebar
            int mainW = w - 200;
            // Height left for the pages below a 52 px band; e.g. a 1280x720 client gives mainW
            // 1080 and mainH 668, the figures used in the examples below.
            int mainH = h - 52;

            // 1. Update Header and Title
            panel2.Width = w;
            // The close button sits flush with the right edge and minimize sits directly left of
            // it, so both follow the width on every resize.
            btnHeaderClose.Location = new Point(w - btnHeaderClose.Width, 0);
            btnHeaderMinimize.Location = new Point(w - btnHeaderClose.Width - btnHeaderMinimize.Width, 0);
            // Centres the title using its current Width, so the title's text and size must already
            // be final when this runs.
            title.Location = new Point((w / 2) - (title.Width / 2), 13);
            panel1.Height = mainH;

            pnlTimekeepingContent.Size = new Size(mainW, mainH);
            pnlTKHeader.Width = mainW;
            // Fixed at 70 before tkMainH and the grid and right-panel tops read it further down.
            pnlTKHeader.Height = 70;
            lblTKPageTitle.Visible = false; // page title in header strip only

            // Status label sits below the right panel elements
            lblStatus.Location = new Point(0, 340);
            // Same as tkRightW, so the label spans the right panel's width.
            lblStatus.Width = 294;
            // The right panel is resized below to the grid's height, mainH less the header and gap.
            lblStatus.Height = mainH - pnlTKHeader.Height - 12 - 340 - 10;
            lblStatus.AutoSize = false;

            int tkMainH = mainH - pnlTKHeader.Height - 12;
            int tkRightW = 294;
            // 36 is three 12 px gaps: left margin, gap between grid and right panel, right margin.
            // mainW 1080 gives 750.
            int tkGridW = mainW - tkRightW - 36;
            dataGridView1.Location = new Point(12, pnlTKHeader.Height + 12);
            // The grid never gets narrower than 200 px; the right panel below uses the same clamp
            // so it always starts 12 px past the grid.
            dataGridView1.Size = new Size(Math.Max(200, tkGridW), tkMainH);

            pnlTKRight.Location = new Point(12 + (Math.Max(200, tkGridW)) + 12, pnlTKHeader.Height + 12);
            pnlTKRight.Size = new Size(tkRightW, tkMainH);

            // Move existing Timekeeping components
            lblTKRefreshTime.Location = new Point(18, 18);
            // Right-aligned in the page; must run before the next line, which places the reconnect
            // button 8 px left of this button's Left.
            btnLoadTimeList.Location = new Point(mainW - btnLoadTimeList.Width - 18, 18);
            btnReconnectScannerTK.Location = new Point(btnLoadTimeList.Left - btnReconnectScannerTK.Width - 8, 18);
            btnReconnectScannerTK.Size = new Size(118, 34);
            lblTKScanPrompt.Width = tkRightW;
            lblTKScanPrompt.Height = 36;

            // The loading overlay copies the grid's bounds, so it has to follow the grid's
            // placement above to cover it exactly.
            pnlLoading.Location = dataGridView1.Location;
            pnlLoading.Size = dataGridView1.Size;

            // 2. Update Registration Panel
            pnlRegistrationContent.Size = new Size(mainW, mainH);
            pnlRegHeader.Width = mainW;
            int regMainH = mainH - pnlRegHeader.Height - 12;
            // Page width minus the fixed 492 px left panel and three 12 px gaps; the right panel's
            // x of 516 is 12 + 492 + 12.
            int regRightW = mainW - 492 - 36;

            // Left panel: fixed 492px wide
            pnlRegLeft.Location = new Point(12, pnlRegHeader.Height + 12);
            pnlRegLeft.Size = new Size(492, regMainH);

            // Right panel: scanner zone
            pnlRegRight.Location = new Point(516, pnlRegHeader.Height + 12);
            pnlRegRight.Size = new Size(regRightW, regMainH);

            // Center PictureBox and make it larger
            int picSize = Math.Min(regRightW - 40, regMainH - 180);
            picSize = Math.Max(picSize, 100);
            pictureBox1.Size = new Size(picSize, picSize);
            pictureBox1.Location = new Point((regRightW - picSize) / 2, 46);

            // Labels inside right panel, always below picture
            lblRegScanPrompt.Width = regRightW;
            // Each label below is placed from the previous one's Bottom, so this chain must keep
            // its order.
            lblRegScanPrompt.Location = new Point(0, 46 + picSize + 14);

            lblEnrollDots.Width = regRightW;
            lblEnrollDots.Location = new Point(0, lblRegScanPrompt.Bottom + 4);

            lblEnrollCaption.Width = regRightW;
            lblEnrollCaption.Location = new Point(0, lblEnrollDots.Bottom + 4);

            lblStatusReg.Width = regRightW;
            lblStatusReg.Location = new Point(0, lblEnrollCaption.Bottom + 8);

            // 3. Update Biometric Manager Panel
            pnlBioManagerContent.Size = new Size(mainW, mainH);
            pnlBioHeader.Width = mainW;

            // Department + Location filters in header (right side, top row)
            int comboW = 140;
            // Filters are placed right to left; mainW 1080 gives the location combo at 928, its 40
            // px label at 884, the department combo at 736 after an 8 px gap, and its label at
            // 692.
            int comboX_loc = mainW - 12 - comboW;
            int comboLocLblX = comboX_loc - 40 - 4;
            int comboX_dept = comboLocLblX - 8 - comboW; // leave gap before locFilter
            int comboDeptLblX = comboX_dept - 40 - 4;
            lblDeptFilter.Location = new Point(comboDeptLblX, 18);
            cmbDeptFilter.Location = new Point(comboX_dept, 14);
            cmbDeptFilter.Width = comboW;
            lblLocFilter.Location = new Point(comboLocLblX, 18);
            cmbLocFilter.Location = new Point(comboX_loc, 14);
            cmbLocFilter.Width = comboW;

            int bioRightEdge = comboDeptLblX - 8; // search bar must end here

            int bioMainH = mainH - pnlBioHeader.Height - 12; // bottom padding
            // Integer division, so an odd remainder is dropped; mainW 1080 gives two 522 px
            // panels.
            int panelW = (mainW - 36) / 2; // 12 + panel + 12 + panel + 12

            // Local panel occupies left half, server panel right half
            pnlLocal.Location = new Point(12, pnlBioHeader.Height + 12);
            pnlLocal.Size = new Size(panelW, bioMainH);
            pnlServer.Location = new Point(12 + panelW + 12, pnlBioHeader.Height + 12);
            pnlServer.Size = new Size(panelW, bioMainH);

            // Layout constants
            int hintBottomPad = 14;
            int uploadBtnH = 34;
            // Controls stack upward from the panel bottom; bioMainH 586 gives upload at 538, hint
            // at 516, action buttons at 476 and gridH 476-6-100 = 370, never under 60.
            int uploadY = bioMainH - hintBottomPad - uploadBtnH;      // Upload button top
            int hintY = uploadY - 6 - 16;                              // Hint label top
            int actionBtnY = hintY - 6 - 34;                           // Action buttons top
            int gridBaseY = 100;
            int gridH = Math.Max(actionBtnY - 6 - gridBaseY, 60);

            // --- Local panel controls ---
            txtLocalSearch.Width = panelW - 104;
            chkSelectAllLocal.Location = new Point(14, 57);
            dgvLocalBio.Location = new Point(14, gridBaseY);
            // 14 px inset on both sides, hence panelW - 28.
            dgvLocalBio.Size = new Size(panelW - 28, gridH);

            btnBioDeleteLocal.Location = new Point(14, actionBtnY);
            btnBioDeleteLocal.Size = new Size(168, 34);

            btnBioSyncToServer.Location = new Point(188, actionBtnY);
            btnBioSyncToServer.Size = new Size(168, 34);

            btnBioOpenFolder.Location = new Point(362, actionBtnY);
            // Fills from x 362 to 14 px short of the panel's right edge; panelW 522 gives 146.
            btnBioOpenFolder.Size = new Size(panelW - 14 - 362, 34);

            lblLocalHint.AutoSize = true;
            lblLocalHint.Location = new Point(14, hintY);

            btnBioUploadAll.Location = new Point(14, uploadY);
            btnBioUploadAll.Size = new Size(panelW - 28, uploadBtnH);

            // --- Server panel controls ---
            txtServerSearch.Width = panelW - 104;
            chkSelectAllServer.Location = new Point(14, 57);
            dgvServerBio.Location = new Point(14, gridBaseY);
            dgvServerBio.Size = new Size(panelW - 28, gridH);

            btnBioDeleteServer.Location = new Point(14, actionBtnY);
            btnBioDeleteServer.Size = new Size(168, 34);

            btnBioDownloadFromServer.Location = new Point(188, actionBtnY);
            btnBioDownloadFromServer.Size = new Size(180, 34);

            lblServerHint.AutoSize = true;
            lblServerHint.Location = new Point(14, hintY);

            btnBioDownloadAll.Location = new Point(14, uploadY);
            btnBioDownloadAll.Size = new Size(panelW - 28, uploadBtnH);
        }

        /// <summary>
        /// Static, so one client is shared by every MainForm instance.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();
        /// <summary>The program's web server, from App.config; every server path is appended to it.</summary>
        private static readonly string ServerBaseUrl = System.Configuration.ConfigurationManager.AppSettings["ServerBaseUrl"];
        /// <summary>
        /// Built once when the type is initialized, so the date in the name stays fixed for the
        /// rest of the process.
        /// </summary>
        private static readonly string LogFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", $"log_{DateTime.Now:yyyy-MM-dd}.txt");

        /// <summary>
        /// ToString returns Text, so a list control shows Text while Value carries the associated
        /// key.
        /// </summary>
        public class ComboItem
        {
            public string Text { get; set; }
            public string Value { get; set; }

            public override string ToString() => Text;
        }

        /// <summary>
        /// Load reads only the two filter fields and the database, not the form's controls.
        /// </summary>
        private class ServerBioQuery
        {
            public string deptFilter;
            public string locFilter;
            public MainForm form;

            internal (List<Dictionary<string, object>> rows, List<string> departments, List<string> locations) Load()
            {
                var deptRows = Db.Query("SELECT id, name FROM dept");
                // ToDictionary throws on a repeated id; a null name maps to an empty string.
                var deptMap = deptRows.ToDictionary(d => Convert.ToInt32(d["id"]), d => d["name"]?.ToString() ?? "");

                var locRows = Db.Query("SELECT id, name FROM location");
                var locMap = locRows.ToDictionary(l => Convert.ToInt32(l["id"]), l => l["name"]?.ToString() ?? "");

                // Left joins keep every fingerprint even without a user or HR record; a uid
                // matching several HR rows comes back once per match.
                var rows = Db.Query(@"
                        SELECT f.uid, f.filename, f.created_at,
                                u.username, u.name,
                                e.dept AS emp_dept, e.location AS emp_loc,
                                o.dept AS ojt_dept, o.location AS ojt_loc
                        FROM fingerprints f
                        LEFT JOIN users u ON f.uid = u.id
                        LEFT JOIN hr_mf_emp e ON f.uid = e.userid
                        LEFT JOIN hr_mf_ojt o ON f.uid = o.userid
                        ORDER BY f.uid ASC");

                var filtered = new List<Dictionary<string, object>>();

                // Filter dept and loc on the fetched rows
                foreach (var r in rows)
                {
                    var fname = r["filename"]?.ToString() ?? "";
                    var baseName = System.IO.Path.GetFileNameWithoutExtension(fname);
                    // A file name ending in _bup before its extension, such as 12_bup.dat, is
                    // listed as Backup, anything else as Primary.
                    bool isBackup = baseName.EndsWith("_bup");

                    // A row counts as an employee when emp_dept has a value; every other row is
                    // treated as OJT and takes its codes from the ojt columns.
                    bool isEmp = r["emp_dept"] != null && r["emp_dept"] != DBNull.Value;
                    string empType = isEmp ? "EMP" : "OJT";
                    int deptCode = isEmp ? Convert.ToInt32(r["emp_dept"] ?? 0) : Convert.ToInt32(r["ojt_dept"] ?? 0);

                    string deptName = deptMap.TryGetValue(deptCode, out var dn) ? dn : "";

                    // Filters compare exact department names; a null or empty filter keeps every
                    // row.
                    if (!string.IsNullOrEmpty(deptFilter) && deptName != deptFilter) continue;

                    int locCode = isEmp ? Convert.ToInt32(r["emp_loc"] ?? 0) : Convert.ToInt32(r["ojt_loc"] ?? 0);
                    // Codes of 0 or less, or unknown codes, give an empty location name.
                    string locName = (locCode > 0 && locMap.TryGetValue(locCode, out var ln)) ? ln : "";
                    if (!string.IsNullOrEmpty(locFilter) && locName != locFilter) continue;

                    var username = r["username"]?.ToString() ?? "";
                    var name = r["name"]?.ToString() ?? "";
                    // Shows "username - name", or just the username when there is no name.
                    var employee = string.IsNullOrEmpty(name) ? username : $"{username} - {name}";
                    filtered.Add(new Dictionary<string, object>
                    {
                        ["uid"] = r["uid"],
                        ["username"] = username,
                        ["name"] = name,
                        ["employee"] = employee,
                        ["filename"] = fname,
                        ["type"] = isBackup ? "Backup" : "Primary",
                        ["emp_type"] = empType,
                        ["dept"] = deptName,
                        ["location"] = locName,
                        ["created_at"] = r["created_at"]?.ToString() ?? ""
                    });
                }

                // Populate department combo: depts assigned to employees and OJTs
                var deptIds = Db.Query(@"
                SELECT dept FROM hr_mf_emp WHERE dept IS NOT NULL
                UNION
                SELECT dept FROM hr_mf_ojt WHERE dept IS NOT NULL")
                .Select(r => Convert.ToInt32(r["dept"]))
                .Distinct()
                .ToList();

                // The department list comes from all HR records, not from the filtered rows, so
                // every department stays selectable whatever filter is active.
                var deptNames = deptIds.Where(id => deptMap.ContainsKey(id))
                    .Select(id => deptMap[id]).OrderBy(n => n).ToList();

                // Locations come from the filtered rows, so a department filter narrows the
                // location list to that department's locations.
                var locNames = filtered
                    .Select(r => r["location"]?.ToString() ?? "")
                    .Where(l => !string.IsNullOrEmpty(l))
                    .Distinct().OrderBy(l => l).ToList();

                return (filtered, deptNames, locNames);
            }
        }

        private class ServerBioResult
        {
            public (List<Dictionary<string, object>> rows, List<string> departments, List<string> locations) data;
            public ServerBioQuery query;

            internal void Apply()
            {
                // Raised while the combos are cleared and refilled, and lowered again once both
                // selections are restored.
                query.form._suppressFilterEvents = true;

                // Captured before Clear so the same names can be reselected in the new lists.
                string prevDept = query.form.cmbDeptFilter.SelectedItem?.ToString();
                string prevLoc = query.form.cmbLocFilter.SelectedItem?.ToString();

                query.form.cmbDeptFilter.Items.Clear();
                query.form.cmbDeptFilter.Items.Add("All Departments");
                foreach (var d in data.departments)
                    if (!string.IsNullOrEmpty(d)) query.form.cmbDeptFilter.Items.Add(d);
                // If the earlier name is no longer in the list nothing gets selected, and the next
                // line falls back to the "All" entry at index 0.
                query.form.cmbDeptFilter.SelectedItem = prevDept ?? "All Departments";
                if (query.form.cmbDeptFilter.SelectedIndex < 0) query.form.cmbDeptFilter.SelectedIndex = 0;

                query.form.cmbLocFilter.Items.Clear();
                query.form.cmbLocFilter.Items.Add("All Locations");
                foreach (var l in data.locations)
                    if (!string.IsNullOrEmpty(l)) query.form.cmbLocFilter.Items.Add(l);
                query.form.cmbLocFilter.SelectedItem = prevLoc ?? "All Locations";
                if (query.form.cmbLocFilter.SelectedIndex < 0) query.form.cmbLocFilter.SelectedIndex = 0;

                query.form._suppressFilterEvents = false;

                // Build DataGridView columns if not already built
                if (query.form.dgvServerBio.Columns.Count == 0)
                {
                    // Left editable at grid level so the checkbox column works; every other column
                    // is locked just below.
                    query.form.dgvServerBio.ReadOnly = false;

                    var colCheck = new DataGridViewCheckBoxColumn
                    {
                        Name = "col_check",
                        HeaderText = "✓",
                        Width = 30,
                        ReadOnly = false
                    };
                    query.form.dgvServerBio.Columns.Add(colCheck);

                    query.form.dgvServerBio.Columns.Add("col_uid", "User ID");
                    query.form.dgvServerBio.Columns.Add("col_employee", "Employee");
                    query.form.dgvServerBio.Columns.Add("col_dept", "Dept");
                    query.form.dgvServerBio.Columns.Add("col_emptype", "Type");
                    query.form.dgvServerBio.Columns.Add("col_file", "File");
                    query.form.dgvServerBio.Columns.Add("col_type", "FP Type");
                    query.form.dgvServerBio.Columns.Add("col_created", "Uploaded At");

                    query.form.dgvServerBio.Columns["col_uid"].Width = 55;
                    query.form.dgvServerBio.Columns["col_employee"].Width = 150;
                    query.form.dgvServerBio.Columns["col_dept"].Width = 60;
                    query.form.dgvServerBio.Columns["col_emptype"].Width = 45;
                    query.form.dgvServerBio.Columns["col_file"].Width = 100;
                    query.form.dgvServerBio.Columns["col_type"].Width = 60;
                    query.form.dgvServerBio.Columns["col_created"].Width = 130;

                    // Only checkbox is editable
                    foreach (DataGridViewColumn col in query.form.dgvServerBio.Columns)
                        if (col.Name != "col_check") col.ReadOnly = true;
                }

                // Populate rows and build _uidNameMap from the fresh DB data
                query.form.dgvServerBio.Rows.Clear();
                // Rebuilt from the shown rows each time, so it holds only uids in the current
                // filter; a non-numeric uid is skipped and a repeated uid keeps the last row's
                // name.
                query.form._uidNameMap.Clear();

                foreach (var r in data.rows)
                {
                    // Build map before adding the row
                    if (int.TryParse(r["uid"]?.ToString(), out int uid))
                        query.form._uidNameMap[uid] = r["employee"]?.ToString() ?? "";

                    // The leading false leaves each new row's checkbox unticked.
                    query.form.dgvServerBio.Rows.Add(
                        false,
                        r["uid"]?.ToString(),
                        r["employee"]?.ToString(),
                        r["dept"]?.ToString(),
                        r["emp_type"]?.ToString(),
                        r["filename"]?.ToString(),
                        r["type"]?.ToString(),
                        r["created_at"]?.ToString()
                    );
                }

                // Counts the filtered rows, not every file on the server.
                query.form.lblServerCount.Text = $"{data.rows.Count} file(s) on server";
                // Cleared because every new row starts unticked.
                query.form.chkSelectAllServer.Checked = false;
            }
        }

        private class ServerBioError
        {
            public Exception ex;
            public ServerBioQuery query;

            internal void Report()
            {
                // Only the exception message is logged, under the LoadServerBioFiles tag.
                query.form.lblServerCount.Text = "Load failed — Check logs.";
                query.form.Log(ex.Message, "LoadServerBioFiles");
            }
        }
    }
}
