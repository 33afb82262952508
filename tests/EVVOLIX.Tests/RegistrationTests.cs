/*
 * Tests fingerprint enrollment on the main window: a user is chosen in the Registration tab and
 * five finger images are pressed. The tests follow the status text, the _registerCount field, the
 * bio folder, the fingerprints table and the server's copy. Finger.Image gives the same finger for
 * the same number, while noiseSeed and shift vary a press.
 */
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Xunit;

namespace EVVOLIX.Tests
{
    public class RegistrationTests
    {
        /// <summary>Picks the user in Registration and presses Register.</summary>
        static void StartEnrollment(App app, string search)
        {
            app.Tab("BtnTabRegistration");
            Ui.Await(app.Form, "SearchUsers", search);
            Ui.Click(app.Form, "BtnCapture");
        }

        /// <summary>Starts the enrollment and gives five presses.</summary>
        static void Enroll(App app, string search, byte[] first, byte[] rest)
        {
            // After presses one to four the loop waits for Capture 1/5 to 4/5, so each press is
            // counted before the next is made. The fifth press is followed by the wait for
            // Enrolled instead.
            StartEnrollment(app, search);
            for (int i = 1; i <= 5; i++)
            {
                Finger.Press(i == 1 ? first : rest);
                if (i < 5) Ui.PumpUntil(() => app.Status.StartsWith($"Capture {i}/5"));
            }
            Ui.PumpUntil(() => app.Status.StartsWith("Enrolled"));
        }

        [Fact]
        public void EnrollmentSavesMatchesAndUploadsTheFinger() => Ui.Run(() =>
        {
            using (var app = new App(before: () => TestDb.Employee(42, "EMP-42", "Dana Reyes")))
            {
                // The first press is the clean image and the other four are a noisier image of the
                // same finger, so all five must be accepted as one finger.
                Enroll(app, "EMP-42", Finger.Image(42), Finger.Image(42, noiseSeed: 2));
                Assert.Equal("Enrolled successfully! User ID: 42", app.Status);
                Assert.True(File.Exists(Path.Combine(App.Bio, "42.bin")));
                // The row and the removal of temp_ files are polled rather than asserted, because
                // they are only expected after the Enrolled status has been checked.
                Ui.PumpUntil(() => TestDb.Count("SELECT COUNT(*) FROM fingerprints WHERE uid = 42 AND filename = '42.bin'") == 1);
                Ui.PumpUntil(() => Directory.GetFiles(App.Bio, "temp_*").Length == 0);
                Assert.Equal(File.ReadAllBytes(Path.Combine(App.Bio, "42.bin")), File.ReadAllBytes(TestServer.File("bio/42.bin")));

                // The matcher knows the finger; the repeat guard counts the enrollment as a scan.
                app.Tab("BtnTabTimekeeping");
                Finger.Press(Finger.Image(42, noiseSeed: 3));
                Ui.PumpUntil(() => app.Status == "User 42 already scanned. Wait 10 seconds.");
            }
        });

        [Fact]
        public void AFingerPlacedWhileTheEnrollmentUploadsIsNotACapture() => Ui.Run(() =>
        {
            using (var app = new App(before: () => TestDb.Employee(42, "EMP-42", "Dana Reyes")))
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["ValnoTecDb"].ConnectionString + ";Pooling=false"))
            {
                // The server replacement's upload waits on the fingerprints table this session locks.
                conn.Open();
                // A write lock held from a separate unpooled connection keeps the upload waiting.
                // This holds open the gap between Enrolled and the end of the upload long enough
                // for the extra press.
                new MySqlCommand("LOCK TABLES fingerprints WRITE", conn).ExecuteNonQuery();
                Enroll(app, "EMP-42", Finger.Image(42), Finger.Image(42, noiseSeed: 2));
                var preview = Ui.Get<PictureBox>(app.Form, "pictureBox1");
                var shown = preview.Image;
                Finger.Press(Finger.Image(42, noiseSeed: 3));
                // The preview changing proves the press was read, while _registerCount still at 5
                // proves it was not taken as a sixth capture.
                Ui.PumpUntil(() => preview.Image != shown);
                Assert.Equal(5, Ui.Get<int>(app.Form, "_registerCount"));

                new MySqlCommand("UNLOCK TABLES", conn).ExecuteNonQuery();
                // Once the lock is released the upload finishes. The count returns to 0, the temp_
                // files are gone and exactly one fingerprints row exists for uid 42.
                Ui.PumpUntil(() => Ui.Get<int>(app.Form, "_registerCount") == 0);
                Assert.Empty(Directory.GetFiles(App.Bio, "temp_*"));
                Assert.Equal(1, TestDb.Count("SELECT COUNT(*) FROM fingerprints WHERE uid = 42"));
            }
        });

        [Fact]
        public void ADifferentFingerIsNotCountedAsACapture() => Ui.Run(() =>
        {
            using (var app = new App(before: () => TestDb.Employee(42, "EMP-42", "Dana Reyes")))
            {
                StartEnrollment(app, "EMP-42");
                Finger.Press(Finger.Image(42));
                Ui.PumpUntil(() => app.Status.StartsWith("Capture 1/5"));
                // Finger 7 after a first capture of finger 42 must be refused, leaving
                // _registerCount at 1.
                Finger.Press(Finger.Image(7));
                Ui.PumpUntil(() => app.Status.StartsWith("Different finger detected!"));
                Assert.Equal(1, Ui.Get<int>(app.Form, "_registerCount"));
            }
        });

        [Fact]
        public void AWeakUsersBackupFingerGetsTheUsersLoweredThreshold() => Ui.Run(() =>
        {
            using (var app = new App(before: () => TestDb.Employee(42, "EMP-42", "Dana Reyes")))
            {
                // Answers No to the message boxes that follow, including the weak-fingerprint
                // prompt awaited below.
                Boxes.Answer = DialogResult.No;
                // The four later presses are shifted by 20, which makes them weak matches; the
                // status then reports the threshold lowered to 350.
                Enroll(app, "EMP-42", Finger.Image(42), Finger.Image(42, shift: 20));
                Assert.Contains("weak finger — threshold lowered to 350", app.Status);
                Ui.PumpUntil(() => Boxes.Any("Weak fingerprint detected."));

                // A backup template for the same user, loaded as the program loads bio/ files.
                Ui.Click(app.Form, "BtnStopScan");
                // The backup template is built from finger 77 but named 42_bup.bin. A later press
                // of 77 is therefore judged as user 42 against that user's threshold.
                File.WriteAllBytes(Path.Combine(App.Bio, "42_bup.bin"), Finger.Template(Finger.Image(77)));
                Ui.Call(app.Form, "LoadBioTemplates");
                Ui.Click(app.Form, "BtnStartScan");

                // Outside Timekeeping a scan shows its score against the threshold.
                Finger.Press(Finger.Image(77, shift: 24));
                Ui.PumpUntil(() => app.Status.StartsWith("Score"));
                // The status ending in 350 and MATCH shows that the backup file was given user
                // 42's lowered threshold.
                Assert.EndsWith(" / 350 — MATCH", app.Status);
            }
        });

        [Fact]
        public void TestShowsTheFingerItCaptured() => Ui.Run(() =>
        {
            using (var app = new App())
            {
                Ui.Click(app.Form, "BtnStopScan");
                var image = Finger.Image(5);
                Finger.Press(image);
                Ui.Click(app.Form, "BtnTest");
                Assert.Contains("Fingerprint image shown in preview", Boxes.All);

                var preview = (System.Drawing.Bitmap)Ui.Get<PictureBox>(app.Form, "pictureBox1").Image;
                foreach (var (x, y) in new[] { (0, 0), (100, 37), (255, 255) })
                    Assert.Equal(image[y * Finger.Size + x], preview.GetPixel(x, y).R);
            }
        });
    }
}
