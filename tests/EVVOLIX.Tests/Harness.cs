/*
 * Builds the world each test runs in. Ui starts one STA thread on first use, queues every test
 * body to it under a WinForms synchronization context, and waits for it to finish. While a body
 * waits, Ui pumps messages so the program's awaits and timers keep running, and it reaches the
 * form's private members by reflection. Boxes closes message boxes from a timer on that thread,
 * and TestDb empties and seeds the shared database through the program's Db class. Finger writes
 * scanner images, TestServer runs the stub web server in a temporary folder, and App resets all of
 * these before opening a logged-in MainForm. The database, folders, Session and UI thread are
 * shared, so parallel test runs are switched off.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EVVOLIX.Tests
{
    /// <summary>Reaches the program's private members, pumps the UI thread and answers message boxes.</summary>
    static class Ui
    {
        /// <summary>
        /// Covers public and private, instance and static members, so Get and Call reach the form's
        /// private controls and handlers as well as static ones.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// A Type as the target means a static member, read with no instance. Fields are tried
        /// first, then properties; when neither exists, GetProperty gives null and the GetValue
        /// call throws NullReferenceException.
        /// </summary>
        public static T Get<T>(object target, string name)
        {
            var type = target as Type ?? target.GetType();
            var instance = target is Type ? null : target;
            var field = type.GetField(name, All);
            return (T)(field != null ? field.GetValue(instance) : type.GetProperty(name, All).GetValue(instance));
        }

        /// <summary>
        /// Looks the method up by name alone, so an overloaded name throws AmbiguousMatchException,
        /// and an exception inside the method arrives wrapped in TargetInvocationException.
        /// </summary>
        public static object Call(object target, string name, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            return type.GetMethod(name, All).Invoke(target is Type ? null : target, args);
        }

        /// <summary>Calls an async method of the program and pumps until its task ends.</summary>
        public static void Await(object target, string name, params object[] args)
        {
            // The program's awaits resume through the WinForms context on this same thread, so
            // blocking on the task would never let them run; pumping does.
            var task = (Task)Call(target, name, args);
            PumpUntil(() => task.IsCompleted);
            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Invokes an event handler by name with the form as sender and empty event args, as a
        /// click would.
        /// </summary>
        public static void Click(object form, string handler) => Call(form, handler, form, EventArgs.Empty);

        public static void PumpUntil(Func<bool> done, int timeoutMs = 20000)
        {
            // Lets queued messages run and rechecks the condition about every 15 ms. After 20 s by
            // default it throws, listing the message boxes seen and the log text to show where the
            // program was stuck.
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done())
            {
                if (DateTime.Now > end) throw new TimeoutException("Condition not met in time. Message boxes: " + string.Join(" | ", Boxes.Shown) + " Logs: " + Logs());
                Application.DoEvents();
                Thread.Sleep(15);
            }
        }

        static string Logs()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
            return Directory.Exists(dir) ? string.Join("", Directory.GetFiles(dir).Select(File.ReadAllText)) : "";
        }

        /// <summary>
        /// Actions run one after another on the single UI thread; the lock on Work makes sure only
        /// the first Run creates that thread.
        /// </summary>
        static readonly System.Collections.Concurrent.BlockingCollection<Action> Work = new System.Collections.Concurrent.BlockingCollection<Action>();
        static Thread _uiThread;

        /// <summary>
        /// Runs a test body on the one UI thread that every test's windows live on, with the
        /// WinForms synchronization context the program's awaits return through.
        /// </summary>
        public static void Run(Action body)
        {
            lock (Work)
                if (_uiThread == null)
                {
                    // Background, so the test process can end while the loop still waits for work;
                    // STA, because WinForms controls need a single-threaded apartment.
                    _uiThread = new Thread(() => { foreach (var work in Work.GetConsumingEnumerable()) work(); }) { IsBackground = true };
                    _uiThread.SetApartmentState(ApartmentState.STA);
                    _uiThread.Start();
                }
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    // Installed before every body, so the program's continuations return to this
                    // thread and not to the thread pool.
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    try { body(); }
                    catch (Exception ex) { failure = ex; }
                    finally { done.Set(); }
                });
                // The xUnit thread blocks here until the body has finished on the UI thread.
                done.Wait();
            }
            // A failure kept from the UI thread is rethrown on the calling test thread, and
            // ExceptionDispatchInfo keeps its original stack trace.
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// Application.Exit leaves a quit message that would end the next modal loop (a message
        /// box) at once: a loop of its own takes it, or stops itself when there is none.
        /// </summary>
        public static void TakeQuitMessage()
        {
            // The timer ends the loop only when no quit message was waiting; it is stopped in both
            // cases so it cannot fire inside a later loop.
            var stop = new System.Windows.Forms.Timer { Interval = 300 };
            stop.Tick += (s, e) => { stop.Stop(); Application.ExitThread(); };
            stop.Start();
            Application.Run();
            stop.Stop();
        }

        public static string Text(object form, string control) => Get<Control>(form, control).Text;
    }

    /// <summary>Answers every message box the program shows, and keeps their texts.</summary>
    static class Boxes
    {
        /// <summary>
        /// Texts collected since the last Start, each as title: text; Any and All read them under a
        /// lock.
        /// </summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>
        /// Given to boxes with more than one button, while single-button boxes always get OK; tests
        /// change it between scans, as the undone-work test does with No and then Yes.
        /// </summary>
        public static DialogResult Answer = DialogResult.Yes;
        /// <summary>
        /// A WinForms timer ticks on the thread that created it, so this is created once on the UI
        /// thread, and later calls to Start only clear the texts and set the answer.
        /// </summary>
        [ThreadStatic] static System.Windows.Forms.Timer _timer;

        public static void Start(DialogResult answer = DialogResult.Yes)
        {
            Shown.Clear();
            Answer = answer;
            if (_timer != null) return;
            _timer = new System.Windows.Forms.Timer { Interval = 50 };
            _timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Only visible forms whose type name contains MessageBox are answered; the
                    // text comes from a private msgbox_text field when the type has one, and is
                    // left blank otherwise.
                    if (!f.GetType().Name.Contains("MessageBox") || !f.Visible) continue;
                    var textField = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    lock (Shown) Shown.Add(f.Text + ": " + textField?.GetValue(f));
                    bool yesNo = f.Controls.OfType<Button>().Count() > 1;
                    // Setting DialogResult on a modal form closes it, which returns control to the
                    // program's MessageBox call with this result.
                    f.DialogResult = yesNo ? Answer : DialogResult.OK;
                }
            };
            _timer.Start();
        }

        public static bool Any(string part) { lock (Shown) return Shown.Any(s => s.Contains(part)); }

        public static string All { get { lock (Shown) return string.Join("\n---\n", Shown); } }
    }

    /// <summary>The test database (db/schema.sql, reached through the program's Db class).</summary>
    static class TestDb
    {
        static readonly string[] Tables =
        {
            "users", "scm_user", "location", "dept", "hr_mf_emp", "hr_week_dtr", "hr_mf_ojt", "hr_ojt_com", "hr_tkh",
            "production_team", "cpd", "cpd_dtl", "subli", "subli_dtl", "sew", "sew_dtl", "embro", "embro_dtl", "silk", "silk_dtl",
            "memoh", "memod", "ac_irh", "ac_ird", "hr_wsh", "hr_wsd", "hr_course", "skedh", "skedd", "pdh", "pdd", "fingerprints"
        };

        public static void Reset()
        {
            foreach (var t in Tables) Db.Execute("TRUNCATE TABLE " + t);
        }

        /// <summary>
        /// Today's day of week as 1 for Monday through 7 for Sunday, the value the schedule rows
        /// are seeded with.
        /// </summary>
        public static int Dow => DateTime.Now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)DateTime.Now.DayOfWeek;
        /// <summary>
        /// The yyyy-MM-dd form that AttendanceTests seeds dates with and compares date_ against.
        /// </summary>
        public static string Today => DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>A user with an active employee record and today's schedule; returns the hr_mf_emp id.</summary>
        public static long Employee(int userId, string username, string name, int location = 1, int dept = 0,
            string empno = "TI-1", int tIn = 1, int tOut = 2359, int locIn = 0, int locOut = 0)
        {
            Db.Execute("INSERT INTO users (id, username, password, name, location, photo) VALUES (@id, @u, 'pw', @n, @l, @p)",
                new { id = userId, u = username, n = name, l = location, p = username + ".jpg" });
            long empId = Db.Insert("INSERT INTO hr_mf_emp (userid, empno, dept, location) VALUES (@id, @e, @d, @l)",
                new { id = userId, e = empno, d = dept, l = location });
            // Today's hr_week_dtr row is keyed by the hr_mf_emp id, and tIn 0 leaves it out. The
            // defaults 1 and 2359 span the day, since the late-time test reads tIn 1 as one minute
            // past midnight.
            if (tIn > 0)
                Db.Execute("INSERT INTO hr_week_dtr (id, dow, t_in, t_out, loc_in, loc_out) VALUES (@e, @dow, @i, @o, @li, @lo)",
                    new { e = empId, dow = Dow, i = tIn, o = tOut, li = locIn, lo = locOut });
            return empId;
        }

        /// <summary>
        /// Converts the first column of the first row, so it can also read a single flag value, not
        /// only a COUNT.
        /// </summary>
        public static int Count(string sql, object args = null) => Convert.ToInt32(Db.Scalar(sql, args));
    }

    /// <summary>Fingers for the scanner stand-in: a press is a raw 256 x 256 grayscale image in scanner/.</summary>
    static class Finger
    {
        public const int Size = 256;
        public static string Dir => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scanner");

        /// <summary>A finger's image: a grey level per 16 x 16 block, from the seed, plus pixel noise.</summary>
        public static byte[] Image(int seed, int shift = 0, int noiseSeed = 0)
        {
            // The same seed always yields the same 256 block levels between 30 and 199, so
            // Image(42) and Image(42, noiseSeed: 1) are one finger with different noise.
            var levels = new Random(seed);
            var blocks = Enumerable.Range(0, 256).Select(_ => levels.Next(30, 200)).ToArray();
            var noise = new Random(noiseSeed + 1000);
            var img = new byte[Size * Size];
            for (int y = 0; y < Size; y++)
                for (int x = 0; x < Size; x++)
                    img[y * Size + x] = (byte)Math.Max(0, Math.Min(255, blocks[(y / 16) * 16 + x / 16] + shift + noise.Next(-8, 9)));
            return img;
        }

        static int _presses;

        public static void Press(byte[] image)
        {
            Directory.CreateDirectory(Dir);
            string tmp = Path.Combine(Path.GetTempPath(), "press" + Interlocked.Increment(ref _presses));
            File.WriteAllBytes(tmp, image);
            File.Move(tmp, Path.Combine(Dir, $"{DateTime.Now.Ticks}_{_presses}.raw"));
        }

        /// <summary>The template the scanner makes of an image; only before the main window scans.</summary>
        public static byte[] Template(byte[] image)
        {
            Press(image);
            var template = new byte[2048];
            int size = template.Length;
            // Opens device 0 directly, which needs the scanner folder; App creates that folder
            // before it runs the before action.
            Assert.Equal(0, libzkfpcsharp.zkfp2.AcquireFingerprint(libzkfpcsharp.zkfp2.OpenDevice(0), new byte[Size * Size], template, ref size));
            return template;
        }
    }

    /// <summary>The web server replacement (stubs/server), started once in this process at ServerBaseUrl.</summary>
    static class TestServer
    {
        /// <summary>
        /// A new folder name for each test process, so runs do not share uploaded files.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "evvolix-server-" + Guid.NewGuid().ToString("N"));
        static EVVOLIX.Server.BioServer _server;

        public static string File(string relative) => Path.Combine(Root, relative);

        /// <summary>Starts the server when needed and empties its folder.</summary>
        public static void Reset()
        {
            // The folders are rebuilt for every test, but the listener is started only once and
            // then kept, since its URL prefix stays registered with it.
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
            foreach (var dir in new[] { "bio", "uploads/pix", "update_winapp" }) Directory.CreateDirectory(File(dir));
            if (_server != null) return;
            // The URL comes from ServerBaseUrl in the test configuration.
            _server = new EVVOLIX.Server.BioServer(ConfigurationManager.AppSettings["ServerBaseUrl"], Root);
            _server.Start();
        }
    }

    /// <summary>
    /// A logged-in main window, started as Program starts it (Show runs its startup sequence against
    /// the scanner stand-in), over a clean database, bio folder and scanner folder.
    /// </summary>
    class App : IDisposable
    {
        public static string Bio => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bio");
        public readonly MainForm Form;

        public App(int rights = 4, int location = 1, bool scanner = true, Action before = null)
        {
            // The database and folders are reset and Session is set before the before action seeds
            // data and files, and all of that happens before MainForm exists, because its startup
            // reads them.
            Boxes.Start();
            TestDb.Reset();
            TestServer.Reset();
            foreach (var dir in new[] { Bio, Finger.Dir, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs") })
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            if (scanner) Directory.CreateDirectory(Finger.Dir);
            Directory.CreateDirectory(Bio);
            Session.user_id = 1; Session.location = location; Session.user_rights = rights;
            Session.LoggedIn = true; Session.IsAdmin = rights == 4;
            before?.Invoke();
            Form = new MainForm();
            Form.Show();
            // Show returns before startup is done, so this waits for the loading form to be
            // cleared and the status to start with Ready.
            Ui.PumpUntil(() => Ui.Get<object>(Form, "_loadingForm") == null && Ui.Text(Form, "lblStatus").StartsWith("Ready"));
        }

        /// <summary>
        /// Which status label is live depends on the panel shown: lblStatus on the timekeeping
        /// panel, lblStatusReg otherwise.
        /// </summary>
        public string Status => Ui.Text(Form, Ui.Get<Panel>(Form, "pnlTimekeepingContent").Visible ? "lblStatus" : "lblStatusReg");

        public Services.FingerprintService Scanner => Ui.Get<Services.FingerprintService>(Form, "_fpService");

        public void Tab(string button) => Ui.Click(Form, button + "_Click");

        public DataGridView Grid(string name) => Ui.Get<DataGridView>(Form, name);

        public void Dispose()
        {
            Scanner.Cleanup();
            Form.Dispose();
        }
    }
}
