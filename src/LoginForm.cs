/*
 * Shows a borderless login window and checks the typed username and password against a MySQL
 * database, filling the static Session fields on success. Clicking Login or pressing Enter runs
 * BtnLogin_Click, which rejects empty input, disables the button and awaits Login. Login runs the
 * two-query lookup on a thread-pool thread, writes Session only when every check passes, and
 * reports any failure through ShowError, which marshals the dialog onto the UI thread. On success
 * the username is saved to user settings, a welcome naming Session.name is shown, and the form
 * closes with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Configuration;

namespace EVVOLIX
{
    public class LoginForm : Form
    {
        #region Components
        private Panel panelCard;
        private Label lblTitle;
        private Panel pnlUsername;
        private TextBox txtUsername;
        private Panel pnlPassword;
        private TextBox txtPassword;
        private Button btnLogin;
        private Button btnClose;
        private Label lblUsername;
        private Label lblPassword;
        private IContainer components = null;
        #endregion

        public LoginForm()
        {
            // InitializeComponent must run first, because the following lines use txtUsername and
            // the form's events.
            InitializeComponent();
            // The handler is attached before the saved username is restored, so the restored value
            // is uppercased as well.
            txtUsername.TextChanged += StrToUpper;
            txtUsername.Text = Properties.Settings.Default.Username;
            // KeyPreview sends key presses to the form before the focused text box, so Enter and
            // Escape work from either field.
            this.KeyPreview = true;
            this.KeyDown += LoginForm_KeyDown;
        }

        // Rounded card
        private void PanelCard_Paint(object sender, PaintEventArgs e)
        {
            var path = new GraphicsPath();
            int r = 40;
            // Each arc's bounding box is r by r, so the corner radius is 20 px; on the 440x400
            // card the right-hand arcs start at x=400 and the bottom arcs at y=360, and
            // CloseAllFigures joins them with straight edges.
            path.AddArc(0, 0, r, r, 180, 90);
            path.AddArc(panelCard.Width - r, 0, r, r, 270, 90);
            path.AddArc(panelCard.Width - r, panelCard.Height - r, r, r, 0, 90);
            path.AddArc(0, panelCard.Height - r, r, r, 90, 90);
            path.CloseAllFigures();
            // Clipping the panel to the path gives it rounded corners; the region is rebuilt on
            // every paint, so it follows size changes.
            panelCard.Region = new Region(path);
            path.Dispose();
        }

        // Rounded input panels
        private void RoundedPanel_Paint(object sender, PaintEventArgs e)
        {
            // Shared by both input panels; the sender tells which one is being painted.
            if (!(sender is Panel p)) return;

            var path = new GraphicsPath();
            // With r=20 the radius is 10 px; on a 340x40 panel the right arcs begin at x=320,
            // leaving straight sides 20 px tall between y=10 and y=30.
            int r = 20;
            path.AddArc(0, 0, r, r, 180, 90);
            path.AddArc(p.Width - r, 0, r, r, 270, 90);
            path.AddArc(p.Width - r, p.Height - r, r, r,
             0, 90);
            path.AddArc(0, p.Height - r, r, r,
             90, 90);
            path.CloseAllFigures();
            p.Region = new Region(path);
            path.Dispose();
        }

        // Close
        private void BtnClose_Click(object sender, EventArgs e) =>
             Application.Exit();

        #region Events
        private async void BtnLogin_Click(object sender, EventArgs e)
        {
            // Only the username is trimmed; the password is compared exactly as typed, spaces
            // included.
            string username = txtUsername.Text.Trim();
            string password = txtPassword.Text;

            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                MessageBox.Show("Please enter username and password.", "Login Failed",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A disabled button also stops the Enter key path, since LoginForm_KeyDown checks
            // Enabled, so a second login cannot start while one is running.
            btnLogin.Enabled = false;
            btnLogin.Text = "Logging in...";

            try
            {
                // The await resumes on the UI thread, so the control and dialog calls below run
                // there.
                bool success = await Login(username, password);

                if (success)
                {
                    // The username is stored only after a successful login; by then the text has
                    // already been uppercased by StrToUpper.
                    Properties.Settings.Default.Username = txtUsername.Text.Trim();
                    Properties.Settings.Default.Save();

                    MessageBox.Show($"Welcome, {Session.name}!", "Login Successful",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // DialogResult.OK lets the code that shows this form tell a successful login
                    // from any other close.
                    DialogResult = DialogResult.OK;
                    Close();
                }
                // else ShowError shown inside Login()
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unhandled login error:\n" + ex.GetType().Name + ": " + ex.Message,
                    "Login Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The finally block resets the button after success, failure or an exception
                // alike.
                btnLogin.Enabled = true;
                btnLogin.Text = "Login";
            }
        }

        private void LoginForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Application.Exit();
            // Calling the async void handler directly returns at its first await, so key handling
            // does not wait for the database.
            if (e.KeyCode == Keys.Return && btnLogin.Enabled) BtnLogin_Click(this, EventArgs.Empty);

        }
        #endregion

        // Returns true on success, shows error and returns false on failure
        private async Task<bool> Login(string username, string password)
        {
            try
            {
                // All database work runs off the UI thread, so anything inside that reaches the UI
                // must go through ShowError.
                return await Task.Run(() =>
                {
                    string connectionString = ConfigurationManager.ConnectionStrings["TransferItDb"].ConnectionString;
                    using (var conn = new MySqlConnection(connectionString))
                    {
                        conn.Open();

                        // Both statements use the single @username parameter and return two result
                        // sets that are read in order: users by username, then scm_user by
                        // employee_no.
                        string query = @"
                    SELECT * FROM users     WHERE username    = @username LIMIT 1;
                    SELECT * FROM scm_user  WHERE employee_no = @username LIMIT 1;";

                        var cmd = new MySqlCommand(query, conn);
                        cmd.Parameters.AddWithValue("@username", username);

                        using (cmd)
                        using (var reader = cmd.ExecuteReader())
                        {
                            // Result set 1 — users
                            if (!reader.Read())
                            { ShowError("Invalid username or password."); return false; }

                            // DBNull.ToString() yields an empty string, so a null password column
                            // never matches, because empty input was already rejected.
                            string dbPassword = reader["password"]?.ToString();
                            int uid = Convert.ToInt32(reader["id"] is DBNull ? 0 : reader["id"]);
                            string name = reader["name"]?.ToString() ?? "";
                            int location = Convert.ToInt32(reader["location"] is DBNull ? 0 : reader["location"]);

                            // Result set 2 — scm_user
                            reader.NextResult();
                            bool scmFound = reader.Read();
                            string scmUsername = scmFound ? (reader["employee_no"]?.ToString() ?? "") : "";
                            // isAdmin is true only when an scm_user row exists and its User_rights
                            // equals 4; a DBNull rights value counts as 0.
                            bool isAdmin = scmFound && Convert.ToInt32(reader["User_rights"] is DBNull ? 0 : reader["User_rights"]) == 4;
                            int rights = scmFound ? Convert.ToInt32(reader["User_rights"] is DBNull ? 0 : reader["User_rights"]) : 0;

                            // A missing scm_user row and a password mismatch give the same
                            // message; the comparison is exact, case-sensitive string equality.
                            if (!scmFound || dbPassword != password)
                            { ShowError("Invalid username or password."); return false; }

                            // Set session
                            Session.user_id = uid;
                            Session.location = location;
                            // The session username comes from scm_user.employee_no, not from
                            // users.username.
                            Session.username = scmUsername;
                            Session.name = name;
                            Session.LoggedIn = true;
                            Session.IsAdmin = isAdmin;
                            Session.user_rights = rights;

                            return true;
                        }
                    }
                });
            }
            catch (AggregateException aex)
            {
                // Falls back to the AggregateException itself when it carries no inner exception.
                var inner = aex.InnerException ?? aex;
                if (inner is MySqlException mex)
                    ShowError($"Database error (Code {mex.Number}):\n{mex.Message}");
                else if (inner is System.Net.Sockets.SocketException sex)
                    ShowError($"Network error — cannot reach the database server.\n\nDetails: {sex.Message}\n\nCheck your internet connection or server address.");
                else if (inner is TimeoutException)
                    ShowError("Connection timed out — the database server did not respond.\n\nCheck your internet connection.");
                else
                    ShowError("Unexpected error:\n" + inner.GetType().Name + ": " + inner.Message);
                return false;
            }
            catch (MySqlException ex)
            {
                ShowError($"Database error (Code {ex.Number}):\n{ex.Message}");
                return false;
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                ShowError($"Network error — cannot reach the database server.\n\nDetails: {ex.Message}");
                return false;
            }
            catch (Exception ex)
            {
                ShowError("Unexpected error:\n" + ex.GetType().Name + ": " + ex.Message);
                return false;
            }
        }

        // ✅ Thread-safe MessageBox helper
        private void ShowError(string msg)
        {
            // Invoke is synchronous, so a worker thread waits here until the dialog is dismissed
            // before Login returns false.
            if (InvokeRequired) Invoke((Action)(() => ShowErrorDialog(msg)));
            else ShowErrorDialog(msg);
        }

        private void ShowErrorDialog(string msg) =>
            MessageBox.Show(msg, "Login Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);

        private void ShowSessionInfo()
        {
            // Builds one line per Session field for a single information dialog.
            string info = $"UserId: {Session.user_id}\n" +
              $"Username: {Session.username}\n" +
              $"Name: {Session.name}\n" +
              $"IsAdmin: {Session.IsAdmin}\n" +
              $"LoggedIn: {Session.LoggedIn}\n" +
              $"UserRights: {Session.user_rights}\n";
            MessageBox.Show(info, "Current Session",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }


        // Auto-uppercase username
        private void StrToUpper(object sender, EventArgs e)
        {
            // Replacing Text moves the caret, so the selection is saved here and restored
            // afterwards to keep the cursor where the user was typing.
            int ss = txtUsername.SelectionStart;
            int sl = txtUsername.SelectionLength;
            txtUsername.Text = txtUsername.Text.ToUpper();
            txtUsername.SelectionStart = ss;
            txtUsername.SelectionLength = sl;
        }


        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Child coordinates are relative to their parent panel, and layout stays suspended until
        /// every control has been added; btnClose at x=760 sits near the right edge of the 796 px
        /// client area.
        /// </summary>
        private void InitializeComponent()
        {
            panelCard = new Panel();
            lblTitle = new Label();
            lblUsername = new Label();
            pnlUsername = new Panel();
            txtUsername = new TextBox();
            lblPassword = new Label();
            pnlPassword = new Panel();
            txtPassword = new TextBox();
            btnLogin = new Button();
            btnClose = new Button();
            panelCard.SuspendLayout();
            pnlUsername.SuspendLayout();
            pnlPassword.SuspendLayout();
            SuspendLayout();
            // 
            // panelCard
            // 
            panelCard.BackColor = Color.White;
            panelCard.BorderStyle = BorderStyle.None;
            panelCard.Location = new Point(180, 120);
            panelCard.Size = new Size(440, 400);
            panelCard.Padding = new Padding(20);
            panelCard.Paint += PanelCard_Paint;
            // 
            // lblTitle
            // 
            lblTitle.Text = "Transfer It Login";
            lblTitle.Font = new Font("Segoe UI", 20F, FontStyle.Bold);
            lblTitle.AutoSize = true;
            lblTitle.Location = new Point(120, 30);
            // 
            // lblUsername
            // 
            lblUsername.Text = "Username";
            lblUsername.Font = new Font("Segoe UI", 10F);
            lblUsername.Location = new Point(50, 100);
            lblUsername.AutoSize = true;
            // 
            // pnlUsername
            // 
            pnlUsername.BackColor = Color.FromArgb(240, 240, 240);
            pnlUsername.Location = new Point(50, 130);
            pnlUsername.Size = new Size(340, 40);
            pnlUsername.Paint += RoundedPanel_Paint;
            // 
            // txtUsername
            // 
            txtUsername.BorderStyle = BorderStyle.None;
            txtUsername.Font = new Font("Segoe UI", 12F);
            txtUsername.BackColor = pnlUsername.BackColor;
            txtUsername.Location = new Point(10, 8);
            txtUsername.Size = new Size(320, 25);
            pnlUsername.Controls.Add(txtUsername);
            // 
            // lblPassword
            // 
            lblPassword.Text = "Password";
            lblPassword.Font = new Font("Segoe UI", 10F);
            lblPassword.Location = new Point(50, 180);
            lblPassword.AutoSize = true;
            // 
            // pnlPassword
            // 
            pnlPassword.BackColor = Color.FromArgb(240, 240, 240);
            pnlPassword.Location = new Point(50, 210);
            pnlPassword.Size = new Size(340, 40);
            pnlPassword.Paint += RoundedPanel_Paint;
            // 
            // txtPassword
            // 
            txtPassword.BorderStyle = BorderStyle.None;
            txtPassword.Font = new Font("Segoe UI", 12F);
            txtPassword.BackColor = pnlPassword.BackColor;
            txtPassword.Location = new Point(10, 8);
            txtPassword.Size = new Size(320, 25);
            txtPassword.PasswordChar = '*';
            pnlPassword.Controls.Add(txtPassword);
            // 
            // btnLogin
            // 
            btnLogin.Text = "Login";
            btnLogin.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            btnLogin.Location = new Point(50, 270);
            btnLogin.Size = new Size(340, 45);
            btnLogin.BackColor = Color.FromArgb(0, 120, 215);
            btnLogin.ForeColor = Color.White;
            btnLogin.FlatStyle = FlatStyle.Flat;
            btnLogin.FlatAppearance.BorderSize = 0;
            btnLogin.Click += BtnLogin_Click;
            // 
            // btnClose
            // 
            btnClose.Text = "X";
            btnClose.Location = new Point(760, 10);
            btnClose.Size = new Size(25, 25);
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Click += BtnClose_Click;
            // 
            // LoginForm
            // 
            BackColor = Color.FromArgb(45, 45, 48);
            ClientSize = new Size(796, 665);
            Controls.Add(panelCard);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Transfer It Login";
            // Add card content to panelCard
            panelCard.Controls.Add(lblTitle);
            panelCard.Controls.Add(lblUsername);
            panelCard.Controls.Add(pnlUsername);
            panelCard.Controls.Add(lblPassword);
            panelCard.Controls.Add(pnlPassword);
            panelCard.Controls.Add(btnLogin);
            panelCard.ResumeLayout(false);
            panelCard.PerformLayout();
            pnlUsername.ResumeLayout(false);
            pnlUsername.PerformLayout();
            pnlPassword.ResumeLayout(false);
            pnlPassword.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
