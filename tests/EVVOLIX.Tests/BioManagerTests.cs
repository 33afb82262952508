/*
 * Tests the Bio Manager tab. With users, employee and OJT records, departments, locations and
 * fingerprints rows seeded, opening the tab fills dgvServerBio in the background, so each check
 * first waits for the row count. The department and location filters, the search box, the local
 * bio folder list and the failure report are all checked against that list.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EVVOLIX.Tests
{
    public class BioManagerTests
    {
        /// <summary>
        /// User 10 has a primary and a backup file, user 11 is at North in Cutting, and user 12 is
        /// an OJT whose department and location come from hr_mf_ojt; the Unused department has no
        /// files.
        /// </summary>
        static void SeedServerList()
        {
            Db.Execute("INSERT INTO dept (id, name) VALUES (1, 'Sewing'), (2, 'Cutting'), (3, 'Unused')");
            Db.Execute("INSERT INTO location (id, name) VALUES (1, 'Main'), (2, 'North')");
            TestDb.Employee(10, "EMP-10", "Ana", location: 1, dept: 1);
            TestDb.Employee(11, "EMP-11", "Ben", location: 2, dept: 2);
            Db.Execute("INSERT INTO users (id, username, name) VALUES (12, 'OJT-12', 'Cy')");
            Db.Execute("INSERT INTO hr_mf_ojt (userid, dept, location) VALUES (12, 1, 2)");
            Db.Execute("INSERT INTO fingerprints (uid, filename, created_at) VALUES " +
                       "(10, '10.bin', NOW()), (10, '10_bup.bin', NOW()), (11, '11.bin', NOW()), (12, '12.bin', NOW())");
        }

        /// <summary>
        /// Only visible rows count: the search box is expected to hide rows at once, which is why
        /// the search check below reads without waiting.
        /// </summary>
        static string[] Rows(DataGridView grid, string column) =>
            grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => r.Cells[column].Value?.ToString()).ToArray();

        static string[] Items(ComboBox combo) => combo.Items.Cast<object>().Select(o => o.ToString()).ToArray();

        [Fact]
        public void TheServerListShowsFingerprintsAndFiltersByDepartmentAndLocation() => Ui.Run(() =>
        {
            using (var app = new App(before: SeedServerList))
            {
                var grid = app.Grid("dgvServerBio");
                app.Tab("BtnTabBioManager");
                Ui.PumpUntil(() => grid.Rows.Count == 4);

                // Keyed by file name; each value joins the row's uid, employee, file type,
                // employee type and department with bars.
                var rows = grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => r.Cells["col_file"].Value.ToString(),
                    r => string.Join(" | ", new[] { "col_uid", "col_employee", "col_type", "col_emptype", "col_dept" }.Select(c => r.Cells[c].Value)));
                Assert.Equal("10 | EMP-10 - Ana | Primary | EMP | Sewing", rows["10.bin"]);
                Assert.Equal("10 | EMP-10 - Ana | Backup | EMP | Sewing", rows["10_bup.bin"]);
                Assert.Equal("11 | EMP-11 - Ben | Primary | EMP | Cutting", rows["11.bin"]);
                Assert.Equal("12 | OJT-12 - Cy | Primary | OJT | Sewing", rows["12.bin"]);
                var dept = Ui.Get<ComboBox>(app.Form, "cmbDeptFilter");
                var loc = Ui.Get<ComboBox>(app.Form, "cmbLocFilter");
                // Only departments and locations that have files are listed, sorted by name after
                // the All entry, so Unused is absent.
                Assert.Equal(new[] { "All Departments", "Cutting", "Sewing" }, Items(dept));
                Assert.Equal(new[] { "All Locations", "Main", "North" }, Items(loc));
                Assert.Equal("4 file(s) on server", Ui.Text(app.Form, "lblServerCount"));

                dept.SelectedItem = "Cutting";
                Ui.PumpUntil(() => grid.Rows.Count == 1);
                Assert.Equal(new[] { "11" }, Rows(grid, "col_uid"));
                // The department list keeps every department; the location list narrows.
                Assert.Equal(new[] { "All Departments", "Cutting", "Sewing" }, Items(dept));
                // Only North has a Cutting file, so the location list drops Main while the chosen
                // department stays selected.
                Assert.Equal(new[] { "All Locations", "North" }, Items(loc));
                Assert.Equal("Cutting", dept.SelectedItem);
                // Refresh keeps the filter shown.
                Ui.Click(app.Form, "BtnBioRefresh_Click");
                // The refresh button is enabled again once the reload has finished.
                Ui.PumpUntil(() => Ui.Get<Button>(app.Form, "btnBioRefresh").Enabled);
                Assert.Equal(new[] { "11" }, Rows(grid, "col_uid"));

                dept.SelectedItem = "Sewing";
                // Sewing holds 10.bin and 10_bup.bin at Main and OJT 12 at North, which makes
                // three rows; choosing North then leaves only 12.
                Ui.PumpUntil(() => grid.Rows.Count == 3);
                loc.SelectedItem = "North";
                Ui.PumpUntil(() => grid.Rows.Count == 1);
                Assert.Equal(new[] { "12" }, Rows(grid, "col_uid"));

                loc.SelectedItem = "All Locations";
                Ui.PumpUntil(() => grid.Rows.Count == 3);
                Ui.Get<TextBox>(app.Form, "txtServerSearch").Text = "bup";
                Assert.Equal(new[] { "10_bup.bin" }, Rows(grid, "col_file"));
            }
        });

        [Fact]
        public void TheLocalListNamesFilesByTheServerListsUsers() => Ui.Run(() =>
        {
            using (var app = new App(before: SeedServerList))
            {
                // 10_bup.bin belongs to a user in the server list, 99.bin to nobody, and
                // temp_10_1.bin is expected to stay out of the local list.
                File.WriteAllBytes(Path.Combine(App.Bio, "10_bup.bin"), new byte[8]);
                File.WriteAllBytes(Path.Combine(App.Bio, "99.bin"), new byte[8]);
                File.WriteAllBytes(Path.Combine(App.Bio, "temp_10_1.bin"), new byte[8]);
                app.Tab("BtnTabBioManager");
                Ui.PumpUntil(() => app.Grid("dgvServerBio").Rows.Count == 4);
                // These files were written after startup, so a refresh is needed before the local
                // grid shows them.
                Ui.Click(app.Form, "BtnBioRefresh_Click");
                Ui.PumpUntil(() => Ui.Get<Button>(app.Form, "btnBioRefresh").Enabled);

                var local = app.Grid("dgvLocalBio");
                Assert.Equal(new[] { "10_bup.bin", "99.bin" }, Rows(local, "col_name").OrderBy(n => n).ToArray());
                var byName = local.Rows.Cast<DataGridViewRow>().ToDictionary(r => r.Cells["col_name"].Value.ToString(), r => r.Cells["col_display"].Value.ToString());
                Assert.Equal("EMP-10 - Ana [BUP]", byName["10_bup.bin"]);
                Assert.Equal("99.bin", byName["99.bin"]);
            }
        });

        [Fact]
        public void AFailedServerLoadIsReportedAndLogged() => Ui.Run(() =>
        {
            using (var app = new App())
            {
                // Renaming the table makes the server list query fail; the finally block puts it
                // back so the next App's truncate still finds it.
                Db.Execute("RENAME TABLE fingerprints TO fingerprints_away");
                try
                {
                    app.Tab("BtnTabBioManager");
                    Ui.PumpUntil(() => Ui.Text(app.Form, "lblServerCount") == "Load failed — Check logs.");
                }
                finally { Db.Execute("RENAME TABLE fingerprints_away TO fingerprints"); }
                // App deleted the logs folder, so exactly one log file is expected.
                string log = Directory.GetFiles(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "logs")).Single();
                Assert.Contains("[LoadServerBioFiles]", File.ReadAllText(log));
            }
        });
    }
}
