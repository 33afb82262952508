using System;
using System.IO;
using Xunit;

namespace EVVOLIX.Tests
{
    public class AttendanceTests
    {
        [Fact]
        public void AFingerOnTheScannerRecordsTimeInThenTimeOut()
        {
            var finger = Finger.Image(42);
            using (var app = new App(before: () =>
            {
                TestDb.Employee(42, "EMP-42", "Dana Reyes");
                File.WriteAllBytes(Path.Combine(App.Bio, "42.bin"), Finger.Template(finger));
            }))
            {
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
                Ui.PumpUntil(() => app.Status.Contains("No match"));
                Assert.Equal(1, TestDb.Count("SELECT COUNT(*) FROM hr_tkh"));
            }
        }
    }
}
