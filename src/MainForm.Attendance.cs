/*
 * Records a clock-in or clock-out for one user, deciding the direction from whether a record
 * already exists today. All database work runs in a single Task.Run lambda. The lambda returns an
 * anonymous result whose sw code (1 recorded, 2 blocked, 5 needs confirmation, 6 recorded but off
 * schedule) the UI thread maps to a status color and sound key. A sw of 5 inserts nothing and
 * hands off to ProceedOut only if the user confirms. The loading overlay is shown throughout and
 * hidden in finally, whatever the outcome.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using EVVOLIX.Properties;

namespace EVVOLIX
{
    /// <summary>
    /// Main form of the time and attendance record application.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Validates the user against the employee or ojt tables and their weekly schedule,
        /// location, holds, pending production entries and memos, then inserts an hr_tkh row and
        /// reports lateness. Errors are logged and shown as a red status rather than rethrown.
        /// </summary>
        private async Task SendAttendance(int userId)
        {
            try
            {
               ShowLoading("Sending attendance...", 0);

                DateTime now    = DateTime.Now;
                CultureInfo ci  = CultureInfo.InvariantCulture;
                string date     = now.ToString("yyyy-MM-dd");
                // HHmm keeps leading zeros, so 8:05 becomes "0805". It is stored as time_ and
                // later parsed as the integer 805 for the lateness calculation.
                string ctime    = now.ToString("HHmm");
                // DayOfWeek puts Sunday at 0, so this maps Monday..Saturday to 1..6 and Sunday to
                // 7, the numbering the schedule tables are queried with.
                int dow         = now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
                int loc         = Session.location;

                ShowLoading("Resolving employee...", 15);

                // All DB calls in one background thread - UI stays responsive
                var result = await Task.Run(() =>
                {
                    // Looks up the active employee row with today's weekly schedule and allowed
                    // in/out locations. The LEFT JOIN keeps the employee even when no schedule
                    // exists for this dow.
                    var user = Db.QueryOne("\r\n        SELECT e.empno, e.userid, e.ver_hold, e.ver_hold_reason,\r\n               e.hold, e.a_hold, e.on_hold, e.on_adminhold,\r\n               e.auto_hold, e.on_autohold, e.reason,\r\n               u.username, u.name,\r\n               w.t_in, w.t_out, w.loc_in, w.loc_out\r\n        FROM hr_mf_emp e\r\n        JOIN users u ON e.userid = u.id\r\n        LEFT JOIN hr_week_dtr w ON e.id = w.id AND w.dow = @dow\r\n        WHERE e.userid = @id AND e.active > 0", new {
			id = userId,
			dow = dow
		});
                    dynamic ojt = null;

                    // Only an empno starting with "TI-" counts as isJO. In every other case,
                    // including a missing employee row, the ojt table is queried instead.
                    bool isJO = user != null && user["empno"]?.ToString().StartsWith("TI-") == true;
                    if (!isJO)
                        ojt = Db.QueryOne(@"
            SELECT o.userid, o.hold, o.on_hold, o.reason,
                   w.t_in, w.t_out
            FROM hr_mf_ojt o
            LEFT JOIN hr_ojt_com w ON o.id = w.id AND w.dow = @dow
            WHERE o.userid = @id AND o.active > 0", new { id = userId, dow });

                    // For a non-isJO user the id comes solely from the ojt row. An employee row
                    // without "TI-" and with no ojt row therefore yields 0 and is reported as not
                    // found.
                    int uid = isJO
                        ? Convert.ToInt32(user["userid"])
                        : Convert.ToInt32(ojt?["userid"] ?? 0);

                    // User not in DB
                    if (uid == 0)
                        return new { sw = 2, msg = "Please contact HR - User not found.", uid = 0, in_out = 0, late = 0 };

                    // Document hold
                    if (Convert.ToInt32(user?["ver_hold"] ?? 0) > 0)
                        return new { sw = 2, msg = $"Please contact HR.\nDocument needed: {user["ver_hold_reason"]}", uid = uid, in_out = 0, late = 0 };

                    // Schedule times are HHmm integers, taken from the employee row first and
                    // falling back to the ojt row. A 0 start time means no schedule and blocks the
                    // punch.
                    int t_in  = Convert.ToInt32(user?["t_in"]  ?? ojt?["t_in"]  ?? 0);
                    int t_out = Convert.ToInt32(user?["t_out"] ?? ojt?["t_out"] ?? 0);

                    if (t_in == 0)
                        return new { sw = 2, msg = "Please contact HR - No schedule found.", uid = uid, in_out = 0, late = 0 };

                    int cnt    = Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM hr_tkh WHERE employee=@uid AND date_=@date", new { uid, date }));
                    // Any existing hr_tkh row today makes this punch a time out. The first record
                    // of the day is always a time in.
                    int in_out = cnt == 0 ? 0 : 1;

                    // The required location depends on direction. A value of 0 means no
                    // restriction, otherwise it must equal the session location.
                    int act_loc = Convert.ToInt32(in_out == 1 ? (user?["loc_out"] ?? 0) : (user?["loc_in"] ?? 0));

                    // Wrong location
                    if (act_loc > 0 && act_loc != loc)
                    {
                        var locRow = Db.QueryOne("SELECT name FROM location WHERE id=@id", new { id = act_loc });
                        string locName = locRow?["name"]?.ToString() ?? $"Location #{act_loc}";
                        return new
                        {
                            sw      = 2,
                            msg     = $"Wrong location.\nYou must {(in_out == 0 ? "time in" : "time out")} at {locName}",
                            uid     = uid,
                            in_out  = in_out,
                            late    = 0
                        };
                    }

                    int hold    = Convert.ToInt32(user?["hold"]    ?? 0);
                    int admin_h = Convert.ToInt32(user?["a_hold" ] ?? 0);
                    int ojtHold = Convert.ToInt32(ojt?["hold"] ?? 0);

                    // Check holds
                    if (in_out == 1)
                    {
                        // Holds are only enforced on time out. When several are set, admin hold
                        // wins over employee hold, which wins over ojt hold, both for choosing the
                        // contact user and the reason text.
                        if (hold > 0 || ojtHold > 0 || admin_h > 0)
                        {
                            int on_hold = admin_h > 0
                                ? Convert.ToInt32(user?["on_adminhold"] ?? 0)
                                : hold > 0
                                    ? Convert.ToInt32(user?["on_hold"] ?? 0)
                                    : Convert.ToInt32(ojt?["on_hold"] ?? 0);

                            // The on_hold value names the user to contact. If no such user exists,
                            // the name in the message is simply blank.
                            var onHoldRow = Db.QueryOne("SELECT name FROM users WHERE id=@id", new { id = on_hold });
                            string reason = admin_h > 0
                                ? "Admin Hold"
                                : hold > 0
                                    ? user?["reason"]?.ToString()
                                    : ojt?["reason"]?.ToString();

                            string msg = admin_h > 0
                                ? $"Admin Hold.\nPlease contact {onHoldRow?["name"]}"
                                : $"Please contact {onHoldRow?["name"]}.\nReason: {reason}";

                            return new { sw = 2, msg = msg, uid = uid, in_out = in_out, late = 0 };
                        }

                        // Time out - blocking checks
                        int undone = Convert.ToInt32(Db.Scalar(@"
            SELECT SUM(cnt) FROM (
                SELECT COUNT(*) AS cnt
                FROM cpd a JOIN cpd_dtl b ON a.id=b.id JOIN production_team c ON b.operator=c.id
                WHERE b.Date=@date AND c.userid=@uid AND b.sw=22 AND b.te=0
                UNION ALL
                SELECT COUNT(*)
                FROM subli a JOIN subli_dtl b ON a.id=b.id JOIN production_team c ON b.operator=c.id
                WHERE b.Date=@date AND c.userid=@uid AND b.sw=22 AND b.te=0
                UNION ALL
                SELECT COUNT(*)
                FROM sew a JOIN sew_dtl b ON a.id=b.id JOIN production_team c ON b.operator=c.id
                WHERE b.Date=@date AND c.userid=@uid AND b.sw=22 AND b.te=0
                UNION ALL
                SELECT COUNT(*)
                FROM embro a JOIN embro_dtl b ON a.id=b.id JOIN production_team c ON b.operator=c.id
                WHERE b.Date=@date AND c.userid=@uid AND b.sw=22 AND b.te=0
                UNION ALL
                SELECT COUNT(*)
                FROM silk a JOIN silk_dtl b ON a.id=b.id JOIN production_team c ON b.operator=c.id
                WHERE b.Date=@date AND c.userid=@uid AND b.sw=22 AND b.te=0
            ) t", new { date, uid }));

                        // Counts this user's entries today across the five production detail
                        // tables with sw=22 and te=0. A nonzero count returns sw 5 without
                        // inserting, and the memo check below is skipped on that path.
                        if (undone > 0)
                            return new
                            {
                                sw       = 5,
                                msg      = $"{undone} Undone SS Found.\nDo you want to continue to Time Out?",
                                uid      = uid,
                                in_out   = in_out,
                                late     = 0
                            };

                        // Memo check
                        int dept = Convert.ToInt32(Db.Scalar("SELECT dept FROM hr_mf_emp WHERE userid=@uid", new { uid }));
                        int memo_loc = Convert.ToInt32(Db.Scalar("SELECT location FROM hr_mf_emp WHERE userid=@uid", new { uid }));
                        // Counts distinct finished, approved memos effective by today that still
                        // have an unreceived detail addressed to the user's department (sw 1),
                        // location (sw 2) or the user (sw 3). Any such memo blocks the time out.
                        int memoCount = Convert.ToInt32(Db.Scalar(@"
            SELECT COUNT(DISTINCT a.id)
            FROM memoh a
            LEFT JOIN memod b1 ON a.id = b1.id AND b1.sw = 1
            LEFT JOIN memod b2 ON a.id = b2.id AND b2.sw = 2
            LEFT JOIN memod b3 ON a.id = b3.id AND b3.sw = 3
            WHERE (
                (b1.for = @dept AND b1.received = 0)
                OR (b2.for = @loc  AND b2.received = 0)
                OR (b3.for = @uid  AND b3.received = 0)
            )
            AND a.edate_ <= @date
            AND a.fin > 0
            AND a.approved_by > 0", new { dept, loc = memo_loc, uid, date }));

                        if (memoCount > 0)
                            return new
                            {
                                sw       = 2,
                                msg      = "You have an unacknowledged memo.\nPlease receive it in the Dashboard first.",
                                uid      = uid,
                                in_out   = in_out,
                                late     = 0
                            };
                    }
                    else
                    {
                        // Time in - apply auto hold
                        int auto_hold = Convert.ToInt32(user?["auto_hold"]  ?? 0);
                        int on_ah     = Convert.ToInt32(user?["on_autohold"] ?? 0);
                        // An auto hold sets the ordinary hold flag at time in, so it is enforced
                        // by the hold check at this user's next time out.
                        if (auto_hold > 0)
                            Db.Execute("UPDATE hr_mf_emp SET hold=1, on_hold=@onah WHERE userid=@uid", new { onah = on_ah, uid });
                    }


                    // INSERT attendance
                    Db.Execute(@"
        INSERT INTO hr_tkh
            (code, employee, date_, device_, location,
             sked_in, sked_out, time_, mtime, dow, in_out,
             photo, ip_address, remarks)
        VALUES
            ('FP', @uid, @date, 'Desktop', @loc,
             @si, @so, @t, @t, @dow, @io,
             '', '', '')",
        new
        {
            uid  = uid,
            date = date,
            loc  = loc,
            si   = t_in,
            so   = t_out,
            t    = ctime,
            dow  = dow,
            io   = in_out
        });

                    // Calculate late
                    int schedMin = (t_in / 100) * 60 + (t_in % 100);
                    // Lateness is in minutes from scheduled to actual start. For example, t_in 800
                    // and ctime "0915" give 555 - 480 = 75. Early punches give a negative value,
                    // and it is computed for time outs too but only used for time ins.
                    int actualHhmm = int.Parse(ctime);
                    int actMin   = (actualHhmm / 100) * 60 + (actualHhmm % 100);
                    int late     = actMin - schedMin;

                    string username = user?["username"]?.ToString() ?? "";
                    string name = user?["name"]?.ToString() ?? "";
                    string msg2 = $"{username} - {name}\n{(in_out == 0 ? "TIME IN" : "TIME OUT")}\nDate: {now.ToString("MM-dd-yyyy", ci)}\nTime: {now.ToString("h:mm tt", ci)}";

                    int sw = 1;
                    // Over 60 minutes late on a time in marks the result sw 6. It also flags the
                    // row just inserted, located by employee, date and the same HHmm time_.
                    if (late > 60 && in_out == 0)
                    {
                        sw  = 6;
                        msg2 += "\nNOT FOLLOWING SCHEDULE";
                        Db.Execute("UPDATE hr_tkh SET nfs=1 WHERE employee=@uid AND date_=@date AND time_=@t",
                            new { uid, date, t = ctime });
                    }
                    // Lateness of 10 minutes or more is appended to the message. In the example
                    // above, 75 adds both the schedule warning and "Late: 75 min(s)".
                    if (in_out == 0 && late > 9)
                        msg2 += $"\nLate: {late} min(s)";

                    // The same anonymous shape is returned on every path, so result is strongly
                    // typed back on the UI thread.
                    return new { sw, msg = msg2, uid, in_out, late };
                });

                // UI updates on main thread
                SetStatus(result.msg,
                    result.sw == 1 ? Color.Green :
                    result.sw == 6 ? Color.OrangeRed :
                    result.sw == 5 ? Color.FromArgb(185, 142, 34) : Color.Red,
                    result.sw == 1 ? (result.in_out == 0 ? "success_in" : "success_out") :
                    result.sw == 6 ? "error" :
                    result.sw == 5 ? "warning" : "warning");

                // For sw 5 the user decides whether to continue. The attendance row is only
                // written through ProceedOut on Yes, and No leaves the day unchanged.
                if (result.sw == 5)
                {
                    var confirm = MessageBox.Show(result.msg, "Undone Documentation",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (confirm == DialogResult.Yes)
                        await ProceedOut(result.uid);
                }

                ShowLoading("Done!", 100);
                // The short delay keeps the completed progress visible before finally hides the
                // overlay.
                await Task.Delay(300);
            }
            catch (Exception ex)
            {
                // Failures from any step, including the database calls inside Task.Run, are
                // surfaced here. Steps already executed are not rolled back.
                Log(ex.Message, "SendAttendance");
                SetStatus("Attendance send failed. Check logs.", Color.Red);
            }
            finally
            {
                // Runs on success, block and failure alike, so the overlay never stays on screen.
                HideLoading();
            }
        }
    }
}
