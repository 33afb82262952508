/*
 * Tests the Bio Manager tab and the time list against the web server's folder and the database. A
 * file counts as on the server when OnServer has written both the file and its fingerprints row.
 * Each case seeds data in the App's before callback, ticks grid rows with Check, and clicks a
 * handler by name. It then waits for that handler's button to be enabled again before reading the
 * status labels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EVVOLIX.Tests
{
    /// <summary>The Bio Manager's and the time list's calls to the program's web server (stubs/server).</summary>
    public class ServerSyncTests
    {
        /// <summary>
        /// Writes both the file and the row so that they agree. The delete test later removes one
        /// file's pair by hand so the server list goes stale.
        /// </summary>
        static void OnServer(int uid, string filename, byte[] data)
        {
            File.WriteAllBytes(TestServer.File("bio/" + filename), data);
            Db.Execute("INSERT INTO fingerprints (uid, filename, created_at) VALUES (@uid, @filename, NOW())", new { uid, filename });
        }

        /// <summary>
        /// Rows are matched on the cell's string form, so a null cell never matches and a bool cell
        /// compares as True or False. Every matching row is ticked, not just the first.
        /// </summary>
        static void Check(DataGridView grid, string column, string value)
        {
            foreach (DataGridViewRow row in grid.Rows)
                if (row.Cells[column].Value?.ToString() == value) row.Cells["col_check"].Value = true;
        }

        /// <summary>
        /// True only for exactly one row, so both a missing row and a duplicate make it false.
        /// </summary>
        static bool OnServerList(string filename) =>
            TestDb.Count("SELECT COUNT(*) FROM fingerprints WHERE filename = @filename", new { filename }) == 1;

        [Fact]
        public void UploadCheckedAndUploadAllSkipWhatTheServerHas() => Ui.Run(() =>
        {
            using (var app = new App(before: () => OnServer(11, "11.bin", new byte[] { 1 })))
            {
                // The server's 11.bin holds {1} while every local copy holds {2, 3}, so the
                // server's bytes show whether a file was overwritten.
                foreach (var name in new[] { "10.bin", "11.bin", "12_bup.bin" })
                    File.WriteAllBytes(Path.Combine(App.Bio, name), new byte[] { 2, 3 });
                app.Tab("BtnTabBioManager");
                var local = app.Grid("dgvLocalBio");
                Ui.PumpUntil(() => local.Rows.Count == 3 && app.Grid("dgvServerBio").Rows.Count == 1);

                Check(local, "col_name", "10.bin");
                Check(local, "col_name", "11.bin");
                Ui.Click(app.Form, "BtnBioSyncToServer_Click");
                Ui.PumpUntil(() => Ui.Get<Button>(app.Form, "btnBioSyncToServer").Enabled);
                // Of the ticked 10.bin and 11.bin, only 10.bin is uploaded; 11.bin is skipped
                // because the server lists it, giving 1 uploaded and 1 skipped.
                Assert.Equal("Upload done — 1 uploaded, 1 skipped, 0 failed.", Ui.Text(app.Form, "lblLocalStatus"));
                Assert.True(OnServerList("10.bin"));
                // The skipped file still holds the server's single byte, so a skip never
                // overwrites.
                Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(TestServer.File("bio/11.bin")));

                Ui.Click(app.Form, "BtnBioUploadAll_Click");
                Ui.PumpUntil(() => Ui.Get<Button>(app.Form, "btnBioUploadAll").Enabled && Ui.Text(app.Form, "lblLocalStatus").Contains("done"));
                // Upload All finds 10.bin and 11.bin already on the server and only 12_bup.bin
                // missing, giving 1 uploaded and 2 skipped. This label begins with an arrow that
                // the ticked upload's label lacks.
                Assert.Equal("⬆ Upload done — 1 uploaded, 2 skipped, 0 failed.", Ui.Text(app.Form, "lblLocalStatus"));
                Assert.Equal(new byte[] { 2, 3 }, File.ReadAllBytes(TestServer.File("bio/12_bup.bin")));
                Assert.True(OnServerList("12_bup.bin"));
                Ui.PumpUntil(() => app.Grid("dgvServerBio").Rows.Count == 3);
            }
        });

        [Fact]
        public void DeleteOnTheServerRemovesItsFileRowAndTheLocalCopy() => Ui.Run(() =>
        {
            using (var app = new App(before: () =>
            {
                OnServer(10, "10.bin", new byte[] { 1 });
                OnServer(11, "11.bin", new byte[] { 1 });
                File.WriteAllBytes(Path.Combine(App.Bio, "10.bin"), new byte[] { 1 });
                File.WriteAllBytes(Path.Combine(App.Bio, "11.bin"), new byte[] { 1 });
            }))
            {
                app.Tab("BtnTabBioManager");
                var server = app.Grid("dgvServerBio");
                Ui.PumpUntil(() => server.Rows.Count == 2);
                // 11.bin leaves the server behind the list's back: its delete fails.
                File.Delete(TestServer.File("bio/11.bin"));
                Db.Execute("DELETE FROM fingerprints WHERE uid = 11");

                // Matching False ticks every row that is still unticked, which here is both rows.
                Check(server, "col_check", "False");
                Ui.Click(app.Form, "BtnBioDeleteServer_Click");
                Ui.PumpUntil(() => Ui.Get<Button>(app.Form, "btnBioDeleteServer").Enabled);
                // 10.bin is removed from the server folder, from the fingerprints table and from
                // bio. The failed 11.bin keeps its local copy, and the server grid ends empty
                // because neither file remains on the server.
                Assert.Equal("Delete done — 1 succeeded, 1 failed.", Ui.Text(app.Form, "lblServerStatus"));
                Assert.False(File.Exists(TestServer.File("bio/10.bin")));
                Assert.False(OnServerList("10.bin"));
                Assert.False(File.Exists(Path.Combine(App.Bio, "10.bin")));
                Assert.True(File.Exists(Path.Combine(App.Bio, "11.bin")));
                Assert.Equal(0, server.Rows.Count);
            }
        });

        [Fact]
        public void DownloadCheckedAndDownloadAllFillBioAndTheMatcher() => Ui.Run(() =>
        {
            using (var app = new App(before: () =>
            {
                TestDb.Employee(20, "EMP-20", "Primary Finger");
                TestDb.Employee(21, "EMP-21", "Backup Finger");
                OnServer(20, "20.bin", Finger.Template(Finger.Image(20)));
                OnServer(21, "21_bup.bin", Finger.Template(Finger.Image(21)));
            }))
            {
                app.Tab("BtnTabBioManager");
                var server = app.Grid("dgvServerBio");
                Ui.PumpUntil(() => server.Rows.Count == 2);

                // Only 20.bin is ticked. The local grid reaching one row and the matching bytes
                // confirm it was written to bio.
                Check(server, "col_file", "20.bin");
                Ui.Click(app.Form, "BtnBioDownloadFromServer_Click");
                Ui.PumpUntil(() => Ui.Get<Button>(app.Form, "btnBioDownloadFromServer").Enabled && app.Grid("dgvLocalBio").Rows.Count == 1);
                Assert.Equal("Download done — 1 succeeded, 0 failed.", Ui.Text(app.Form, "lblServerStatus"));
                Assert.Equal(File.ReadAllBytes(TestServer.File("bio/20.bin")), File.ReadAllBytes(Path.Combine(App.Bio, "20.bin")));

                Ui.Click(app.Form, "BtnBioDownloadAll_Click");
                Ui.PumpUntil(() => Ui.Get<Button>(app.Form, "btnBioDownloadAll").Enabled && app.Grid("dgvLocalBio").Rows.Count == 2);
                // Download All fetches both server files, including the one already present, so 2
                // succeeded. The fingerprints table still has 2 rows, so downloading adds no rows.
                Assert.Equal("⬇ Download done — 2 succeeded, 0 failed.", Ui.Text(app.Form, "lblServerStatus"));
                Assert.True(File.Exists(Path.Combine(App.Bio, "21_bup.bin")));
                Assert.Equal(2, TestDb.Count("SELECT COUNT(*) FROM fingerprints"));

                app.Tab("BtnTabTimekeeping");
                // Pressing noisier images of both fingers in Timekeeping writes one hr_tkh row
                // each. This needs both downloaded templates loaded into the matcher, the _bup
                // backup included.
                Finger.Press(Finger.Image(21, noiseSeed: 5));
                Ui.PumpUntil(() => TestDb.Count("SELECT COUNT(*) FROM hr_tkh WHERE employee = 21") == 1);
                Finger.Press(Finger.Image(20, noiseSeed: 5));
                Ui.PumpUntil(() => TestDb.Count("SELECT COUNT(*) FROM hr_tkh WHERE employee = 20") == 1);
            }
        });

        [Fact]
        public void TheTimeListShowsTodaysPunchesWithPhotosAndNotices() => Ui.Run(() =>
        {
            using (var app = new App(before: () =>
            {
                TestDb.Employee(30, "EMP-30", "With Photo");
                TestDb.Employee(31, "EMP-31", "No Photo");
                using (var photo = new Bitmap(4, 3))
                    photo.Save(TestServer.File("uploads/pix/EMP-30.jpg"), System.Drawing.Imaging.ImageFormat.Png);
                // time_ is hhmm text: 0805 must show as 8:05 AM and 1405 as 2:05 PM. in_out 0 is
                // the row expected to list meetings, workshops and parcels.
                Db.Execute("INSERT INTO hr_tkh (employee, date_, location, time_, in_out) VALUES (30, @d, 1, '0805', 0), (31, @d, 1, '1405', 1)",
                    new { d = TestDb.Today });
                long sked = Db.Insert("INSERT INTO skedh (date_, type_, time_, title_, fin) VALUES (@d, 1, 27, 'Stand-up', 1)", new { d = TestDb.Today });
                // The meeting lists both employees through skedd, but only the time-in row shows
                // it, because the time-out row lists incident reports only.
                Db.Execute("INSERT INTO skedd (id, employee) VALUES (@sked, 30), (@sked, 31)", new { sked });
                Db.Execute("INSERT INTO hr_course (id, name) VALUES (1, 'Safety')");
                Db.Execute("INSERT INTO hr_wsh (id, date_, am_pm, course) VALUES (1, @d, 1, 1)", new { d = TestDb.Today });
                Db.Execute("INSERT INTO hr_wsd (id, employee) VALUES (1, 30)");
                // The parcel row names employee 30 as attention and location 2. Its line shows
                // that location's name after From.
                Db.Execute("INSERT INTO location (id, name, store_type) VALUES (2, 'Warehouse', 3)");
                Db.Execute("INSERT INTO pdh (id, code, attention, date_, location, fin) VALUES (1, 'PD-1', 30, '2020-01-02', 2, 1)");
                Db.Execute("INSERT INTO pdd (id) VALUES (1)");
                Db.Execute("INSERT INTO ac_irh (id, code, deadline) VALUES (1, 'IR-9', @d)", new { d = TestDb.Today });
                Db.Execute("INSERT INTO ac_ird (id, employee, remarks) VALUES (1, 31, 'Late twice')");
            }))
            {
                Ui.Click(app.Form, "BtnLoadTimeList");
                var grid = app.Grid("dataGridView1");
                // Waits for both rows and for the loading panel to be hidden, so the cells are
                // read only after the load has completed.
                Ui.PumpUntil(() => grid.Rows.Count == 2 && !Ui.Get<Panel>(app.Form, "pnlLoading").Visible);

                // Newest first; a time out shows only the incident reports.
                Assert.Equal("2:05 PM", grid.Rows[0].Cells["time"].Value);
                Assert.Equal($"EMP-31 - No Photo\nIR-9 - {TestDb.Today} [ Late twice ]", grid.Rows[0].Cells["info"].Value);
                Assert.Null(grid.Rows[0].Cells["photo"].Value);

                Assert.Equal("8:05 AM", grid.Rows[1].Cells["time"].Value);
                Assert.Equal("EMP-30 - With Photo\nMeeting:\n  8:15 AM / Stand-up\nWORKSHOP:\n  Safety (PM)\nOverdue Parcels:\n  PD-1 - 01-02-2020 From Warehouse",
                    grid.Rows[1].Cells["info"].Value);
                var photo = Assert.IsAssignableFrom<Image>(grid.Rows[1].Cells["photo"].Value);
                // The 4 by 3 size matches the bitmap saved above, showing the cell holds that
                // photo.
                Assert.Equal(new Size(4, 3), photo.Size);
            }
        });
    }
}
