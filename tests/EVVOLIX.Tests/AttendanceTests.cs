using System;
using System.IO;
using Xunit;

namespace EVVOLIX.Tests
{
    public class AttendanceTests
    {
        [Fact]
        public void AFingerOnTheScannerRecordsTimeInThenTimeOut() => Ui.Run(() =>
        {
            var finger = Finger.Image(42);
            using (var app = new App(before: () =>
            {
                TestDb.Employee(42, "EMP-42", "Dana Reyes");
                File.WriteAllBytes(Path.Combine(App.Bio, "42.bin"), Finger.Template(finger));
            }))
            {
                // This press has the enrolled finger's block levels with other pixel noise, so its
                // block means differ by well under one grey level and the score stays near 1000.
                Finger.Press(Finger.Image(42, noiseSeed: 1));
                Ui.PumpUntil(() => app.Status.Contains("TIME IN"));
                var row = Db.QueryOne("SELECT * FROM hr_tkh WHERE employee = 42");
                Assert.Equal(0, Convert.ToInt32(row["in_out"]));
                Assert.Equal(TestDb.Today, row["date_"]);
                Assert.Equal(4, row["time_"].ToString().Length);
                Assert.Equal("FP", row["code"]);

                // Within 10 seconds the same finger is refused.
                Finger.Press(finger);
                Ui.PumpUntil(() => app.Status.Contains("already scanned"));
                Assert.Equal(1, TestDb.Count("SELECT COUNT(*) FROM hr_tkh"));

                // A finger that is not enrolled is no match.
                Finger.Press(Finger.Image(7));
                // Seed 7 draws its own levels between 30 and 199, so its blocks differ from finger
                // 42's by about 57 levels on average. At 25 points per level DBMatch floors at 0,
                // which DBIdentify reports as not found.
                Ui.PumpUntil(() => app.Status.Contains("No match"));
                Assert.Equal(1, TestDb.Count("SELECT COUNT(*) FROM hr_tkh"));
            }
        });
    }

    /// <summary>The rules SendAttendance applies to a matched user before and after it writes.</summary>
    public class AttendanceRuleTests
    {
        App _app;

        void Rules(Action body) => Ui.Run(() => { using (_app = new App()) body(); });

        /// <summary>
        /// Awaits SendAttendance while pumping, so Boxes answers any message box it raises, and
        /// returns the status text it leaves.
        /// </summary>
        string Scan(int userId)
        {
            Ui.Await(_app.Form, "SendAttendance", userId);
            return _app.Status;
        }

        static int Punches(int userId) => TestDb.Count("SELECT COUNT(*) FROM hr_tkh WHERE employee = @userId", new { userId });

        [Fact]
        public void BlockedScansWriteNothing() => Rules(() =>
        {
            // User 1 has no hr_mf_emp row, and user 2 has an empno other than the default TI-1;
            // both are expected to read as not found.
            Db.Execute("INSERT INTO users (id, username, name) VALUES (1, 'NOBODY', 'No Record')");
            TestDb.Employee(2, "EMP-2", "Not TI", empno: "EMP-2");
            TestDb.Employee(3, "EMP-3", "Held");
            Db.Execute("UPDATE hr_mf_emp SET ver_hold = 1, ver_hold_reason = 'NBI clearance' WHERE userid = 3");
            // User 4 has no schedule row for today, and user 6's schedule asks for location 5
            // while the App session is at location 1.
            TestDb.Employee(4, "EMP-4", "Unscheduled", tIn: 0);
            Db.Execute("INSERT INTO location (id, name) VALUES (5, 'North Branch')");
            TestDb.Employee(6, "EMP-6", "Elsewhere", locIn: 5);

            Assert.Contains("User not found", Scan(1));
            Assert.Contains("User not found", Scan(2));
            Assert.Contains("Document needed: NBI clearance", Scan(3));
            Assert.Contains("No schedule found", Scan(4));
            Assert.Contains("You must time in at North Branch", Scan(6));
            Assert.Equal(0, TestDb.Count("SELECT COUNT(*) FROM hr_tkh"));
        });

        [Fact]
        public void AnOjtIsScheduledFromHrOjtCom() => Rules(() =>
        {
            // An OJT has a users row and an hr_mf_ojt row but no hr_mf_emp row; today's schedule
            // is keyed by the hr_mf_ojt id and must be copied into the punch.
            Db.Execute("INSERT INTO users (id, username, name, location) VALUES (9, 'OJT-9', 'Trainee', 1)");
            long ojt = Db.Insert("INSERT INTO hr_mf_ojt (userid) VALUES (9)");
            Db.Execute("INSERT INTO hr_ojt_com (id, dow, t_in, t_out) VALUES (@ojt, @dow, 1, 1700)", new { ojt, dow = TestDb.Dow });

            Assert.Contains("TIME IN", Scan(9));
            var row = Db.QueryOne("SELECT sked_in, sked_out, in_out FROM hr_tkh WHERE employee = 9");
            Assert.Equal(1, Convert.ToInt32(row["sked_in"]));
            Assert.Equal(1700, Convert.ToInt32(row["sked_out"]));
        });

        [Fact]
        public void HoldsLetTheTimeInThroughAndBlockTheTimeOut() => Rules(() =>
        {
            Db.Execute("INSERT INTO users (id, username, name) VALUES (50, 'SUP', 'Sam Supervisor')");
            TestDb.Employee(42, "EMP-42", "Auto Held");
            Db.Execute("UPDATE hr_mf_emp SET auto_hold = 1, on_autohold = 50 WHERE userid = 42");
            TestDb.Employee(43, "EMP-43", "Admin Held");
            Db.Execute("UPDATE hr_mf_emp SET a_hold = 1, on_adminhold = 50 WHERE userid = 43");

            Assert.Contains("TIME IN", Scan(42));
            // Count returns the scalar, so this reads the hold flag itself: the time in is let
            // through but sets hold to 1.
            Assert.Equal(1, TestDb.Count("SELECT hold FROM hr_mf_emp WHERE userid = 42"));
            Assert.Contains("Please contact Sam Supervisor.", Scan(42));
            Assert.Equal(1, Punches(42));

            Assert.Contains("TIME IN", Scan(43));
            Assert.Contains("Admin Hold.\nPlease contact Sam Supervisor", Scan(43));
            Assert.Equal(1, Punches(43));
        });

        [Fact]
        public void UndoneWorkAsksBeforeTheTimeOut() => Rules(() =>
        {
            TestDb.Employee(42, "EMP-42", "Operator");
            // Team 3 belongs to user 42, and its sew_dtl line dated today with te 0 is the one
            // undone item the time out asks about.
            Db.Execute("INSERT INTO production_team (id, userid) VALUES (3, 42)");
            Db.Execute("INSERT INTO sew (id) VALUES (1)");
            Db.Execute("INSERT INTO sew_dtl (id, Date, operator, sw, te) VALUES (1, @d, 3, 22, 0)", new { d = TestDb.Today });
            Assert.Contains("TIME IN", Scan(42));

            // Answering No keeps the time out from being written; Yes below lets it through with
            // in_out 1.
            Boxes.Answer = System.Windows.Forms.DialogResult.No;
            Scan(42);
            Assert.Contains("1 Undone SS Found.", Boxes.All);
            Assert.Equal(1, Punches(42));

            Boxes.Answer = System.Windows.Forms.DialogResult.Yes;
            Assert.Contains("TIME OUT", Scan(42));
            Assert.Equal(1, TestDb.Count("SELECT COUNT(*) FROM hr_tkh WHERE employee = 42 AND in_out = 1"));
        });

        [Fact]
        public void AnUnreceivedMemoBlocksTheTimeOut() => Rules(() =>
        {
            TestDb.Employee(42, "EMP-42", "Reader");
            // A finished, approved memo for today with a memod line for user 42 that is not yet
            // received.
            long memo = Db.Insert("INSERT INTO memoh (edate_, fin, approved_by) VALUES (@d, 1, 1)", new { d = TestDb.Today });
            Db.Execute("INSERT INTO memod (id, sw, `for`, received) VALUES (@memo, 3, 42, 0)", new { memo });

            Assert.Contains("TIME IN", Scan(42));
            Assert.Contains("unacknowledged memo", Scan(42));
            Assert.Equal(1, Punches(42));
            Db.Execute("UPDATE memod SET received = 1");
            Assert.Contains("TIME OUT", Scan(42));
        });

        [Fact]
        public void ATimeInAnHourPastTheScheduleIsFlagged() => Rules(() =>
        {
            TestDb.Employee(42, "EMP-42", "Late Comer", tIn: 1);
            string status = Scan(42);
            // Late minutes count from 00:01, the tIn of 1. At 09:30 late is 569, so the punch gets
            // nfs 1 and both messages appear. At 00:05 it is 4 and neither appears. Above 9 the
            // late text shows, and above 60 the flag is set as well.
            int late = DateTime.Now.Hour * 60 + DateTime.Now.Minute - 1;

            Assert.Equal(late > 60 ? 1 : 0, TestDb.Count("SELECT nfs FROM hr_tkh WHERE employee = 42"));
            Assert.Equal(late > 60, status.Contains("NOT FOLLOWING SCHEDULE"));
            Assert.Equal(late > 9, status.Contains($"Late: {late} min(s)"));
        });
    }
}
