/*
 * Records desktop time-outs and rebuilds the attendance grid for the session's location, along
 * with the sound, status and formatting helpers that both paths share. ProceedOut reads the
 * employee's schedule for today's weekday, rejects a time-out at the wrong location, inserts an
 * hr_tkh row and reports the result through SetStatus. LoadTimeList takes today's three newest
 * records and runs four lookups in parallel for the employees involved. It joins those results in
 * memory into text blocks, downloads each photo and swaps the grid contents on the UI thread.
 * Database and network work runs off the UI thread, and every grid change goes through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVVOLIX
{
    public partial class MainForm : Form
    {
        // ── ProceedOut ────────────────────────────────────────────────────────────
        // Checks the time-out location and inserts the time-out record into hr_tkh.
        private async Task ProceedOut(int uid)
        {
            try
            {
                // The clock is read once, so the stored date, the HHmm time (14:05 becomes "1405")
                // and the displayed message all describe the same instant.
                var now   = DateTime.Now;
                var ci    = System.Globalization.CultureInfo.InvariantCulture;
                string date  = now.ToString("yyyy-MM-dd");
                string ctime = now.ToString("HHmm");
                // DayOfWeek counts Sunday as 0, so Sunday is remapped to 7; Monday through
                // Saturday stay 1 to 6. This numbering is used to match hr_week_dtr.dow and is
                // stored in hr_tkh.
                int    dow   = now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
                // The location is copied before the background work starts, so the check and the
                // insert both use this one value.
                int    loc   = Session.location;

                // The lambda returns an error message or null instead of throwing, so a wrong
                // location appears as a warning rather than going through the generic failure path
                // below.
                var error = await Task.Run(() =>
                {
                    // Look up employee's skeds for today
                    var skedRow = Db.QueryOne(@"
        SELECT w.t_in, w.t_out, w.loc_out
        FROM hr_mf_emp e
        JOIN hr_week_dtr w ON e.id = w.id AND w.dow = @dow
        WHERE e.userid = @uid", new {
                        uid = uid,
                        dow = dow
                    });

                    // With no schedule row for today, all three values fall back to 0. That skips
                    // the location check and stores zero schedule times.
                    int t_in   = Convert.ToInt32(skedRow?["t_in"] ?? 0);
                    int t_out  = Convert.ToInt32(skedRow?["t_out"] ?? 0);
                    int locOut = Convert.ToInt32(skedRow?["loc_out"] ?? 0);

                    // Verify location if this is a time-out with designated location
                    if (locOut > 0 && locOut != loc)
                    {
                        // The name lookup only feeds the message; if the location row is missing,
                        // the text reads "Location #" followed by the id.
                        var locRow = Db.QueryOne(
                            "SELECT name FROM location WHERE id=@id", new { id = locOut });
                        return $"Wrong location.\nYou must time out at {locRow?["name"]?.ToString() ?? $"Location #{locOut}"}";
                    }

                    // Insert time in/out record
                    Db.Execute(@"
        INSERT INTO hr_tkh
            (code, employee, date_, device_, location,
             sked_in, sked_out, time_, mtime, dow, in_out,
             photo, ip_address, remarks)
        VALUES
            ('FP', @uid, @date, 'Desktop', @loc,
             @si, @so, @t, @t, @dow, 1,
             '', '', '')",
                        new
                        {
                            uid = uid,
                            date = date,
                            loc = loc,
                            si = t_in,
                            so = t_out,
                            t = ctime,
                            dow = dow
                        }
                    );

                    // Reaching here means the insert ran. It writes in_out as 1, the value
                    // BuildAttendanceMsg labels TIME OUT, and gives time_ and mtime the same HHmm
                    // string.
                    return (string)null;
                });

                // A location error ends the method before the success message, so no employee
                // lookup happens.
                if (error != null)
                {
                    SetStatus(error, Color.Red, "warning");
                    return;
                }

                // Load employee info for notification
                var empRow = await Task.Run(() => Db.QueryOne(
                    "SELECT u.username, u.name FROM users u WHERE u.id = @uid",
                    new { uid = uid }));

                // The invariant culture keeps AM/PM and digits independent of regional settings. A
                // missing users row leaves the username and name blank.
                SetStatus(
                    $"{empRow?["username"]} - {empRow?["name"]}\n" +
                    $"TIME OUT\n" +
                    $"Date: {now.ToString("MM-dd-yyyy", ci)}\n" +
                    $"Time: {now.ToString("h:mm tt", ci)}",
                    Color.Green, "success_out");
            }
            catch (Exception ex)
            {
                // A failure in any lookup, the insert or the status update lands here; only the
                // exception message is logged and the user sees a generic error.
                Log(ex.Message, "ProceedOut");
                SetStatus("ProceedOut failed. Check logs.", Color.Red);
            }
        }

        // ── LoadTimeList ──────────────────────────────────────────────────────────
        private async Task LoadTimeList()
        {
            // Without a login or a positive location there is nothing to filter by, so the grid is
            // emptied instead of keeping old rows.
            if (!Session.LoggedIn || Session.location <= 0)
            {
                dataGridView1.Invoke((MethodInvoker)(() =>
                {
                    dataGridView1.Rows.Clear();
                    dataGridView1.Columns.Clear();
                }));
                SetStatus("No session or location — cannot load time list.", Color.Orange);
                return;
            }

            // The yyyy-MM-dd strings match the format ProceedOut stores in date_. yesterday is the
            // lower bound for incident deadlines, and last7days is the cutoff for parcel age.
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
            string last7days = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd");

            // Only today's three newest records for this location are shown, highest id first;
            // time_ > 0 drops rows with no recorded time.
            try
            {
                // ── 1. Load attendance rows ───────────────────────────────────────
                var rows = await Task.Run(() => Db.Query($@"
                    SELECT a.id, b.username, b.name, a.time_, b.photo,
                           a.date_, a.employee, a.in_out
                    FROM hr_tkh a
                    JOIN users b ON a.employee = b.id
                    WHERE a.time_ > 0
                      AND b.location = @loc
                      AND a.date_ = @date
                    ORDER BY a.id DESC
                    LIMIT 3",
                    new { loc = Session.location, date = date }));

                // With no records the grid is cleared and the status explains why, so the parallel
                // lookups below never run with an empty id list.
                if (rows.Count == 0)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        dataGridView1.Rows.Clear();
                        dataGridView1.Columns.Clear();
                        SetStatus("No attendance records found.", Color.Orange);
                    }));
                    return;
                }

                // Ids pass through Convert.ToInt32, so the joined list holds only digits and
                // commas; for example, employees 12, 7, 12 give "12,7". Distinct stops repeat
                // records from duplicating entries in the IN lists.
                var empIds = rows.Select(r => Convert.ToInt32(r["employee"])).Distinct().ToList();
                string empIdList = string.Join(",", empIds);

                if (string.IsNullOrEmpty(empIdList))
                {
                    dataGridView1.Invoke((MethodInvoker)(() =>
                    {
                        dataGridView1.Rows.Clear();
                        dataGridView1.Columns.Clear();
                    }));
                    return;
                }

                // ── 2. Load enriched data in parallel ────────────────────────────
                var irTask = Task.Run(() => Db.Query($@"
            SELECT b.employee, a.code, a.deadline, b.remarks
            FROM ac_irh a
            JOIN ac_ird b ON a.id = b.id
            WHERE b.employee IN ({empIdList})
              AND a.resolved = 0
              AND a.deadline >= @yesterday
              AND a.deadline <= @date",
                    new { yesterday = yesterday, date = date }));

                // Workshops for today: am_pm is renamed time_ and later used as an index into the
                // AM/PM labels.
                var wsTask = Task.Run(() => Db.Query($@"
            SELECT b.employee, a.am_pm AS time_, c.name AS course
            FROM hr_wsh a
            JOIN hr_wsd b ON a.id = b.id
            JOIN hr_course c ON a.course = c.id
            WHERE b.employee IN ({empIdList})
              AND a.date_ = @date",
                    new { date = date }));

                // Schedule entries for today come back ordered by type_, which the heading
                // grouping in the row loop depends on.
                var skedTask = Task.Run(() => Db.Query($@"
            SELECT b.employee, a.type_, a.time_, a.title_
            FROM skedh a
            JOIN skedd b ON a.id = b.id
            WHERE b.employee IN ({empIdList})
              AND a.date_ = @date
              AND a.time_ > 0
              AND a.fin > 0
            GROUP BY a.type_, a.id, b.employee
            ORDER BY a.type_",
                    new { date = date }));

                // Selects parcels addressed to these employees that are unreceived and dated
                // before the cutoff. The store_type condition requires app_by > 0 except at
                // store_type 3. GROUP BY a.id gives one row per parcel despite the pdd join.
                var parcelTask = Task.Run(() => Db.Query($@"
            SELECT a.attention, a.code, a.date_, a.location, l.name AS loc_name
            FROM pdh a
            JOIN pdd b ON a.id = b.id
            JOIN location l ON a.location = l.id
            WHERE a.attention IN ({empIdList})
              AND a.rcv_by = 0
              AND a.fin > 0
              AND a.date_ < @last7days
              AND (
                  (l.store_type = 3)
                  OR (l.store_type != 3 AND a.app_by > 0)
              )
            GROUP BY a.id",
                    new { last7days = last7days }));

                // The four queries run concurrently. WhenAll throws if any of them fails, and the
                // awaits after it only unwrap results that are already finished.
                await Task.WhenAll(irTask, wsTask, skedTask, parcelTask);

                var irRows = await irTask;
                var wsRows = await wsTask;
                var skedRows = await skedTask;
                var parcelRows = await parcelTask;

                // Group by employee id
                var irByEmp = irRows
                    .Where(r => r.ContainsKey("employee"))
                    .GroupBy(r => Convert.ToInt32(r["employee"]))
                    .ToDictionary(g => g.Key, g => g.ToList());
                // Each lookup is keyed by employee id so the row loop does a dictionary hit
                // instead of a scan. Rows lacking the key column are dropped, and parcels are
                // keyed by attention.
                var wsByEmp = wsRows
                    .Where(r => r.ContainsKey("employee"))
                    .GroupBy(r => Convert.ToInt32(r["employee"]))
                    .ToDictionary(g => g.Key, g => g.ToList());
                var skedByEmp = skedRows
                    .Where(r => r.ContainsKey("employee"))
                    .GroupBy(r => Convert.ToInt32(r["employee"]))
                    .ToDictionary(g => g.Key, g => g.ToList());
                var parcelByEmp = parcelRows
                    .Where(r => r.ContainsKey("attention"))
                    .GroupBy(r => Convert.ToInt32(r["attention"]))
                    .ToDictionary(g => g.Key, g => g.ToList());

                // ── 3. Build display data ────────────────────────────────────────
                var timeMap = new Dictionary<int, string>
        {
            {0,""},{1,"8:00 AM"},{27,"8:15 AM"},{2,"8:30 AM"},{28,"8:45 AM"},
            {3,"9:00 AM"},{29,"9:15 AM"},{4,"9:30 AM"},{30,"9:45 AM"},
            {5,"10:00 AM"},{31,"10:15 AM"},{6,"10:30 AM"},{32,"10:45 AM"},
            {7,"11:00 AM"},{33,"11:15 AM"},{8,"11:30 AM"},{34,"11:45 AM"},
            {9,"12:00 PM"},{35,"12:15 PM"},{10,"12:30 PM"},{36,"12:45 PM"},
            {11,"1:00 PM"},{37,"1:15 PM"},{12,"1:30 PM"},{38,"1:45 PM"},
            {13,"2:00 PM"},{39,"2:15 PM"},{14,"2:30 PM"},{40,"2:45 PM"},
            {15,"3:00 PM"},{41,"3:15 PM"},{16,"3:30 PM"},{42,"3:45 PM"},
            {17,"4:00 PM"},{43,"4:15 PM"},{18,"4:30 PM"},{44,"4:45 PM"},
            {19,"5:00 PM"},{45,"5:15 PM"},{20,"5:30 PM"},{46,"5:45 PM"},
            {21,"6:00 PM"},{47,"6:15 PM"},{22,"6:30 PM"},{48,"6:45 PM"},
            {23,"7:00 PM"},{49,"7:15 PM"},{24,"7:30 PM"},{50,"7:45 PM"},
            {25,"8:00 PM"},{51,"8:15 PM"},{26,"8:30 PM"}
        };
                // Indexed by type_, so 0 is Maintenance and 4 is Training.
                var typeLabels = new[] { "Maintenance", "Meeting", "Audit", "Task", "Training" };
                // Indexed by the workshop's am_pm value: 0 gives AM and 1 gives PM.
                var ampm = new[] { "AM", "PM" };

                // Pre-build display rows — no network, no DB, just strings
                var displayRows = new List<(string username, string info, string date, string time, string photoUrl)>();
                foreach (var row in rows)
                {
                    int empId = row.ContainsKey("employee") ? Convert.ToInt32(row["employee"]) : 0;
                    int inOut = row.ContainsKey("in_out") ? Convert.ToInt32(row["in_out"]) : 0;
                    string empName = row["name"]?.ToString() ?? "";

                    string rawTime = row["time_"]?.ToString() ?? "";
                    string recTime = "";
                    // A four-character HHmm value becomes 12-hour text: "1405" splits into hour 14
                    // and minute 5 and shows "2:05 PM". Any other value is shown as stored.
                    if (rawTime.Length == 4 && int.TryParse(rawTime, out int hhmm))
                    {
                        DateTime parsedTime = new DateTime(1, 1, 1, hhmm / 100, hhmm % 100, 0);
                        recTime = parsedTime.ToString("h:mm tt");
                    }
                    else
                    {
                        recTime = rawTime;
                    }

                    // Builds only the address here; the download happens later, in parallel for
                    // all rows.
                    string photoUrl = $"{ServerBaseUrl}uploads/pix/{row["photo"]}";
                    string username = row["username"]?.ToString() ?? "";
                    string recDate = FormatDbDate(row["date_"]);

                    // IR
                    string ir = "";
                    // Every unresolved incident with a deadline between yesterday and today adds
                    // one "code - deadline [ remarks ]" line.
                    if (irByEmp.TryGetValue(empId, out var irList))
                        foreach (var irRow in irList)
                            ir += $"{irRow["code"]} - {irRow["deadline"]} [ {irRow["remarks"]} ]\n";

                    // Info: IR + Sked + WS + Parcel
                    string info = $"{username} - {empName}\n{ir}";
                    // Only time-in rows (in_out 0) get schedules, workshops and overdue parcels;
                    // time-out rows show just the name line and incidents.
                    if (inOut == 0)
                    {
                        // Sked
                        string sked = "";
                        if (skedByEmp.TryGetValue(empId, out var skedList))
                        {
                            int lastType = -1;
                            foreach (var s in skedList)
                            {
                                int type = Convert.ToInt32(s["type_"]);
                                // Because rows arrive sorted by type_, a heading is written
                                // whenever the type changes. Types 1, 1, 3 give "Meeting:" with
                                // two entries, then "Task:" with one.
                                if (type != lastType) { lastType = type; sked += typeLabels[type] + ":\n"; }
                                int slot = Convert.ToInt32(s["time_"]);
                                // A slot missing from timeMap leaves t null, which becomes blank.
                                // Slot 27 shows "8:15 AM" and slot 0 shows nothing.
                                string t; timeMap.TryGetValue(slot, out t); t = t ?? "";
                                sked += $"  {t} / {s["title_"]}\n";
                            }
                        }

                        // WS
                        string ws = "";
                        if (wsByEmp.TryGetValue(empId, out var wsList) && wsList.Count > 0)
                        {
                            ws = "WORKSHOP:\n";
                            foreach (var w in wsList)
                            {
                                int wsSlot = Convert.ToInt32(w["time_"] ?? 0);
                                // Values outside 0 and 1 print empty parentheses instead of
                                // indexing past the array.
                                string wsAmPm = wsSlot >= 0 && wsSlot < ampm.Length ? ampm[wsSlot] : "";
                                ws += $"  {w["course"]} ({wsAmPm})\n";
                            }
                        }
                        
                        string parcel = "";
                        if (parcelByEmp.TryGetValue(empId, out var parcelList) && parcelList.Count > 0)
                        {
                            parcel = "Overdue Parcels:\n";
                            foreach (var p in parcelList)
                            {
                                string parcelDate = FormatDbDate(p["date_"]); // fast sync call
                                parcel += $"  {p["code"]} - {parcelDate} From {p["loc_name"]}\n";
                            }
                        }

                        info += sked + ws + parcel;
                    }

                    // Trim removes the trailing newline left by the last appended line.
                    displayRows.Add((username, info.Trim(), recDate, recTime, photoUrl));
                }

                // ── 4. Fetch photos in parallel ──────────────────────────────────────────
                var photoTasks = displayRows.Select(async r =>
                {
                    // Each download fails on its own: an HTTP or decoding error yields null for
                    // that row instead of aborting the whole refresh.
                    try
                    {
                        byte[] bytes = await _httpClient.GetByteArrayAsync(r.photoUrl);
                        using (var ms = new System.IO.MemoryStream(bytes))
                        using (var tmp = Image.FromStream(ms))
                        {
                            // Image.FromStream needs its stream for as long as the image lives. A
                            // clone is returned so the original image and the stream can be
                            // released when the using blocks end.
                            return (Image)tmp.Clone();
                        }
                    }
                    catch { return null; }
                }).ToList();
                // WhenAll keeps input order, so photos[i] belongs to displayRows[i].
                var photos = await Task.WhenAll(photoTasks);

                // ── 5. Rebuild DataGridView on UI thread ──────────────────────────────────
                dataGridView1.Invoke((MethodInvoker)(() =>
                {
                    // Layout is suspended so the clearing, column setup and row additions cause
                    // one relayout at ResumeLayout instead of one per change.
                    dataGridView1.SuspendLayout();
                    // The photos of the rows being replaced are released before the rows go.
                    foreach (DataGridViewRow row in dataGridView1.Rows)
                        foreach (DataGridViewCell cell in row.Cells) (cell.Value as Image)?.Dispose();
                    // Columns are rebuilt on every refresh, so the grid always has Time, Employee
                    // Info and Photo in the order Rows.Add fills them.
                    dataGridView1.Columns.Clear();
                    dataGridView1.Rows.Clear();

                    dataGridView1.Columns.Add("time", "Time");
                    dataGridView1.Columns.Add("info", "Employee Info");
                    dataGridView1.Columns.Add(new DataGridViewImageColumn
                    {
                        Name = "photo",
                        HeaderText = "Photo",
                        ImageLayout = DataGridViewImageCellLayout.Zoom
                    });

                    // The rows share the grid's height, with a minimum of 120 each. A 600-pixel
                    // grid with a 40-pixel header and 3 rows gives 560 / 3 = 186. Max(…, 1) avoids
                    // dividing by zero.
                    int rowsAvail = Math.Max(displayRows.Count, 1);
                    int rowH = Math.Max(120, (dataGridView1.Height - dataGridView1.ColumnHeadersHeight) / rowsAvail);
                    dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
                    dataGridView1.RowTemplate.Height = rowH;

                    // Column widths (Time / Info / Photo)
                    dataGridView1.Columns["time"].Width = 80;
                    dataGridView1.Columns["info"].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    dataGridView1.Columns["photo"].Width = 90;

                    // Heights are set per row because AutoSizeRowsMode is off. The cleared grid
                    // makes Rows[i] the row just added.
                    for (int i = 0; i < displayRows.Count; i++)
                    {
                        var (username, info, recDate, recTime, _) = displayRows[i];
                        dataGridView1.Rows.Add(recTime, info, photos[i]);
                        dataGridView1.Rows[i].Height = rowH;
                    }

                    dataGridView1.DefaultCellStyle.WrapMode = DataGridViewTriState.True;

                    // Apply per-screen widths
                    ApplyTimeListColumnWidths();
                    dataGridView1.ResumeLayout();

                    // Removing the handler before adding it keeps one subscription across repeated
                    // refreshes, so each cell is painted by it once.
                    dataGridView1.CellPainting -= DataGridView1_InfoCellPainting;
                    dataGridView1.CellPainting += DataGridView1_InfoCellPainting;
                }));
            }
            catch (Exception ex)
            {
                // A failure in any query, the string building or the grid rebuild ends here; only
                // the message is logged.
                Log(ex.Message, "LoadTimeList");
                SetStatus("Failed to refresh time list. Check logs.", Color.Red);
            }
        }

        /// <summary>
        /// Maps an outcome name to a WAV file under Assets next to the executable and plays it,
        /// replacing any sound already playing.
        /// </summary>
        private void PlaySound(string type)
        {
            // A missing or unreadable file throws; the empty catch ignores it, so a sound problem
            // never interrupts attendance handling.
            try
            {
                string filename = null;
                // An unknown or null type leaves filename null and returns without touching the
                // current player.
                switch (type)
                {
                    case "success_in": filename = "success_in.wav"; break;
                    case "success_out": filename = "success_out.wav"; break;
                    case "error": filename = "error.wav"; break;
                    case "warning": filename = "warning.wav"; break;
                }
                if (filename == null) return;

                // The previous player is stopped and disposed first, so successive scans don't
                // overlap sounds. Play returns at once and the sound continues in the background.
                _currentPlayer?.Stop();
                _currentPlayer?.Dispose();
                _currentPlayer = new System.Media.SoundPlayer(Application.StartupPath + @"\Assets\" + filename);
                _currentPlayer.Play();
            }
            catch { }
        }

        // ── Formatting ────────────────────────────────────────────────────────────
        private static string FormatDate(DateTime dt) => dt.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
        private static string FormatTime(DateTime dt) => dt.ToString("h:mm tt", System.Globalization.CultureInfo.InvariantCulture);

        // ── Notification ──────────────────────────────────────────────────────────
        private void Notify(string text, Color color, string sound = null)
        {
            // Calls from a worker thread re-enter this method on the UI thread through Invoke, so
            // SetStatus and PlaySound always run there.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => Notify(text, color, sound)));
                return;
            }

            SetStatus(text, color);
            if (sound != null) PlaySound(sound);
        }

        /// <summary>
        /// sw 1 shows green with the in or out sound chosen by inOut; 5 shows amber with the
        /// warning sound; 6 shows orange-red with the error sound. Any other value shows red with
        /// the warning sound.
        /// </summary>
        private void ShowResult(int sw, int inOut, string msg)
        {
            Color clr;
            string soundType;

            switch (sw)
            {
                case 1: // Normal Time-in / Time-out
                    clr = Color.Green;
                    soundType = inOut == 0 ? "success_in" : "success_out";
                    break;

                case 5: // Remarks
                    clr = Color.FromArgb(185, 142, 34);
                    soundType = "warning";
                    break;

                case 6: // Error
                    clr = Color.OrangeRed;
                    soundType = "error";
                    break;

                default:
                    clr = Color.Red;
                    soundType = "warning";
                    break;
            }

            Notify(msg, clr, soundType);
        }

        /// <summary>
        /// Builds the same four-line text as ProceedOut's success message: inOut 0 reads TIME IN
        /// and any other value TIME OUT.
        /// </summary>
        private static string BuildAttendanceMsg(string username, string name, DateTime dt, int inOut)
            => $"{username} - {name}" +
               $"\n{(inOut == 0 ? "TIME IN" : "TIME OUT")}" +
               $"\nDate: {FormatDate(dt)}" +
               $"\nTime: {FormatTime(dt)}";

        /// <summary>
        /// Text in yyyy-MM-dd form is reformatted, by default to MM-dd-yyyy. Null and DBNull give
        /// an empty string, and anything else, including a DateTime whose text doesn't match, is
        /// returned as its ToString.
        /// </summary>
        private string FormatDbDate(object val, string outputFormat = null)
        {
            if (val == null || val == DBNull.Value) return "";
            if (DateTime.TryParseExact(
                    val.ToString(), "yyyy-MM-dd",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None,
                    out var sqlDate))
                return sqlDate.ToString(outputFormat ?? "MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            return val.ToString();
        }

        // Asks the server whether a filename already exists under the given
        // user's folder.
        private async Task<bool> IsAlreadyOnServerAsync(int userId, string filename)
        {
            try
            {
                var values = new Dictionary<string, string>
                {
                    { "user_id",  userId.ToString() },
                    { "filename", filename }
                };

                using (var content = new FormUrlEncodedContent(values))
                {
                    // Sends user_id and filename as form fields to the check endpoint under
                    // ServerBaseUrl.
                    var resp = await _httpClient.PostAsync(ServerBaseUrl + "attendance/api/check_fingerprint", content);

                    // A non-success status counts as "not on the server", the same answer as a
                    // network failure.
                    if (!resp.IsSuccessStatusCode) return false;

                    string responseText = await resp.Content.ReadAsStringAsync();
                    // The JSON is checked by substring instead of being parsed. Only "exists":true
                    // written with no space or one space counts, and any other spacing reads as
                    // false.
                    bool exists = responseText.Contains("\"exists\":true") || responseText.Contains("\"exists\": true");

                    Log($"Check {filename}: exists={exists} | response={responseText}", "IsAlreadyOnServer");

                    return exists;
                }
            }
            catch (Exception ex)
            {
                // Network error — fall back to uploading so nothing is silently missed
                Log($"Check failed for {filename}: {ex.Message} — will attempt upload", "IsAlreadyOnServer");
                return false;
            }
        }

        /// <summary>
        /// Shows the loading panel on top of other controls with a message and a progress value.
        /// </summary>
        private void ShowLoading(string message, int progress = 0)
        {
            lblLoading.Text = message;
            // The value must lie within the progress bar's Minimum and Maximum, or ProgressBar
            // throws ArgumentOutOfRangeException.
            progressLoading.Value = progress;
            pnlLoading.Visible = true;
            pnlLoading.BringToFront();
            // Refresh repaints immediately, so the panel appears even if the UI thread stays busy
            // right after this call.
            pnlLoading.Refresh();
        }

        private void HideLoading()
        {
            pnlLoading.Visible = false;
        }

        /// <summary>
        /// Expects rawData to hold width × height bytes of 8-bit grey values, row by row, with no
        /// padding.
        /// </summary>
        private Bitmap ConvertRawToBitmap(byte[] rawData, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
            System.Drawing.Imaging.ColorPalette pal = bitmap.Palette;
            // A grey ramp palette makes each byte value show as that shade, from 0 black to 255
            // white.
            for (int x = 0; x < 256; x++) pal.Entries[x] = Color.FromArgb(x, x, x);
            bitmap.Palette = pal;
            System.Drawing.Imaging.BitmapData bmpData = bitmap.LockBits(
                new Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                bitmap.PixelFormat);
            int stride = bmpData.Stride;
            IntPtr scan0 = bmpData.Scan0;
            // Rows are copied one at a time because the bitmap's stride can exceed the width due
            // to row padding. For example, width 250 may have stride 252, so row y starts at y ×
            // 250 in the array but at y × stride in the bitmap.
            for (int y = 0; y < height; y++)
                System.Runtime.InteropServices.Marshal.Copy(
                    rawData, y * width, scan0 + y * stride, width);
            bitmap.UnlockBits(bmpData);
            return bitmap;
        }
    }
}
