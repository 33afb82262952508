/*
 * Borderless splash window whose progress bar eases toward a target. SetStatus sets the step text
 * and a clamped target percentage. A 30 ms timer started in the constructor then advances the bar
 * by 2 per tick until it reaches that target.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVVOLIX
{
    public class LoadingForm : Form
    {
        private Label    lblStep;
        private Label    lblTitle;
        private int      _targetProgress = 0;
        private int      _currentProgress = 0;
        private ProgressBar progressBar;
        private System.ComponentModel.IContainer components = null;
        private Panel panelBg;
        private Label lblSubtitle;
        private Timer animTimer;

        public LoadingForm()
        {
            InitializeComponent();
            animTimer.Start();
        }

        private void AnimTimer_Tick(object sender, EventArgs e)
        {
            if (_currentProgress < _targetProgress)
            {
                // Example: from current 10 with target 15, the bar moves to 12, 14, then 15. A
                // lower target never moves the bar back.
                _currentProgress = Math.Min(_currentProgress + 2, _targetProgress);
                progressBar.Value = _currentProgress;
            }
        }

        public void SetStatus(string message, int progressPercent)
        {
            lblStep.Text = message;
            // Clamped to 0 to 100 to match the bar's Minimum and Maximum, so 120 becomes 100 and
            // -5 becomes 0.
            _targetProgress = Math.Max(0, Math.Min(100, progressPercent));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.panelBg = new Panel();
            this.lblTitle = new Label();
            this.lblSubtitle = new Label();
            this.progressBar = new ProgressBar();
            this.lblStep = new Label();
            this.animTimer = new Timer(this.components);
            this.panelBg.SuspendLayout();
            this.SuspendLayout();

            // Panel
            this.panelBg.BackColor = Color.FromArgb(30, 30, 36);
            this.panelBg.Dock = DockStyle.Fill;
            this.panelBg.Location = new Point(0, 0);
            this.panelBg.Name = "panelBg";
            this.panelBg.Size = new Size(480, 280);

            // lblTitle
            this.lblTitle.Text = "ValnoTec";
            this.lblTitle.Font = new Font("Microsoft YaHei UI", 26F, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.lblTitle.Location = new Point(0, 50);
            this.lblTitle.Size = new Size(480, 50);
            this.lblTitle.AutoSize = false;

            // lblSubtitle
            this.lblSubtitle.Text = "Biometrics System";
            this.lblSubtitle.Font = new Font("Segoe UI", 10F);
            this.lblSubtitle.ForeColor = Color.FromArgb(160, 160, 180);
            this.lblSubtitle.TextAlign = ContentAlignment.MiddleCenter;
            this.lblSubtitle.Location = new Point(0, 100);
            this.lblSubtitle.Size = new Size(480, 24);
            this.lblSubtitle.AutoSize = false;

            // progressBar
            this.progressBar.Location = new Point(60, 160);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(360, 10);
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.progressBar.Value = 0;

            // lblStep
            this.lblStep.Text = "Initializing...";
            this.lblStep.Font = new Font("Segoe UI", 9F);
            this.lblStep.ForeColor = Color.FromArgb(120, 200, 255);
            this.lblStep.TextAlign = ContentAlignment.MiddleCenter;
            this.lblStep.Location = new Point(0, 182);
            this.lblStep.Size = new Size(480, 24);
            this.lblStep.AutoSize = false;

            // animTimer
            this.animTimer.Interval = 30;
            this.animTimer.Tick += new EventHandler(this.AnimTimer_Tick);

            this.panelBg.Controls.Add(this.lblTitle);
            this.panelBg.Controls.Add(this.lblSubtitle);
            this.panelBg.Controls.Add(this.progressBar);
            this.panelBg.Controls.Add(this.lblStep);

            this.BackColor = Color.FromArgb(30, 30, 36);
            this.ClientSize = new Size(480, 280);
            this.Controls.Add(this.panelBg);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "LoadingForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Loading...";
            this.panelBg.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
