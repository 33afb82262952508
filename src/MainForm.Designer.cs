namespace EVVOLIX
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            panel2 = new System.Windows.Forms.Panel();
            title = new System.Windows.Forms.Label();
            btnHeaderClose = new System.Windows.Forms.Button();
            btnHeaderMinimize = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            btnTabTimekeeping = new System.Windows.Forms.Button();
            pnlActiveIndicatorTK = new System.Windows.Forms.Panel();
            btnTabRegistration = new System.Windows.Forms.Button();
            pnlActiveIndicatorReg = new System.Windows.Forms.Panel();
            btnTabBioManager = new System.Windows.Forms.Button();
            pnlActiveIndicatorBio = new System.Windows.Forms.Panel();
            lblSidebarBrand = new System.Windows.Forms.Label();
            pnlTimekeepingContent = new System.Windows.Forms.Panel();
            pnlTKHeader = new System.Windows.Forms.Panel();
            lblTKPageTitle = new System.Windows.Forms.Label();
            btnLoadTimeList = new System.Windows.Forms.Button();
            btnReconnectScannerTK = new System.Windows.Forms.Button();
            lblTKRefreshTime = new System.Windows.Forms.Label();
            dataGridView1 = new System.Windows.Forms.DataGridView();
            pnlLoading = new System.Windows.Forms.Panel();
            lblLoading = new System.Windows.Forms.Label();
            progressLoading = new System.Windows.Forms.ProgressBar();
            pnlTKRight = new System.Windows.Forms.Panel();
            lblTKFPHeader = new System.Windows.Forms.Label();
            pictureBoxTK = new System.Windows.Forms.PictureBox();
            lblTKScanPrompt = new System.Windows.Forms.Label();
            lblStatus = new System.Windows.Forms.Label();
            btnReconnectScanner = new System.Windows.Forms.Button();
            pnlRegistrationContent = new System.Windows.Forms.Panel();
            pnlRegHeader = new System.Windows.Forms.Panel();
            lblRegPageTitle = new System.Windows.Forms.Label();
            pnlRegLeft = new System.Windows.Forms.Panel();
            lblSecEmployee = new System.Windows.Forms.Label();
            cmbUsers = new System.Windows.Forms.ComboBox();
            btn_capture = new System.Windows.Forms.Button();
            btnRegisterBackup = new System.Windows.Forms.Button();
            btnCancelRegister = new System.Windows.Forms.Button();
            lblSearchHint = new System.Windows.Forms.Label();
            div1 = new System.Windows.Forms.Panel();
            lblSecScanner = new System.Windows.Forms.Label();
            btn_connect = new System.Windows.Forms.Button();
            btnStartScan = new System.Windows.Forms.Button();
            btnStopScan = new System.Windows.Forms.Button();
            div2 = new System.Windows.Forms.Panel();
            div3 = new System.Windows.Forms.Panel();
            lblSecDiag = new System.Windows.Forms.Label();
            btnTest = new System.Windows.Forms.Button();
            chkcon = new System.Windows.Forms.Button();
            btnOpenLogs = new System.Windows.Forms.Button();
            lblSecLog = new System.Windows.Forms.Label();
            txtStatus = new System.Windows.Forms.TextBox();
            div4 = new System.Windows.Forms.Panel();
            btnClose = new System.Windows.Forms.Button();
            pnlRegRight = new System.Windows.Forms.Panel();
            lblRegFPHeader = new System.Windows.Forms.Label();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            lblRegScanPrompt = new System.Windows.Forms.Label();
            lblEnrollDots = new System.Windows.Forms.Label();
            lblEnrollCaption = new System.Windows.Forms.Label();
            lblStatusReg = new System.Windows.Forms.Label();
            lblSecStatus = new System.Windows.Forms.Label();
            pnlBioManagerContent = new System.Windows.Forms.Panel();
            pnlBioHeader = new System.Windows.Forms.Panel();
            lblBioPageTitle = new System.Windows.Forms.Label();
            btnBioRefresh = new System.Windows.Forms.Button();
            lblDeptFilter = new System.Windows.Forms.Label();
            cmbDeptFilter = new System.Windows.Forms.ComboBox();
            lblLocFilter = new System.Windows.Forms.Label();
            cmbLocFilter = new System.Windows.Forms.ComboBox();
            pnlLocal = new System.Windows.Forms.Panel();
            lblLocalTitle = new System.Windows.Forms.Label();
            lblLocalCount = new System.Windows.Forms.Label();
            dgvLocalBio = new System.Windows.Forms.DataGridView();
            btnBioDeleteLocal = new System.Windows.Forms.Button();
            btnBioSyncToServer = new System.Windows.Forms.Button();
            btnBioOpenFolder = new System.Windows.Forms.Button();
            lblLocalHint = new System.Windows.Forms.Label();
            btnBioUploadAll = new System.Windows.Forms.Button();
            txtLocalSearch = new System.Windows.Forms.TextBox();
            chkSelectAllLocal = new System.Windows.Forms.CheckBox();
            lblLocalStatus = new System.Windows.Forms.Label();
            pnlServer = new System.Windows.Forms.Panel();
            lblServerTitle = new System.Windows.Forms.Label();
            pnlLiveDot = new System.Windows.Forms.Panel();
            lblServerCount = new System.Windows.Forms.Label();
            dgvServerBio = new System.Windows.Forms.DataGridView();
            btnBioDeleteServer = new System.Windows.Forms.Button();
            btnBioDownloadFromServer = new System.Windows.Forms.Button();
            lblServerHint = new System.Windows.Forms.Label();
            btnBioDownloadAll = new System.Windows.Forms.Button();
            txtServerSearch = new System.Windows.Forms.TextBox();
            chkSelectAllServer = new System.Windows.Forms.CheckBox();
            lblServerStatus = new System.Windows.Forms.Label();
            lblBioStatus = new System.Windows.Forms.Label();
            panel3 = new System.Windows.Forms.Panel();
            panel4 = new System.Windows.Forms.Panel();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            LabelTimeKeeping = new System.Windows.Forms.Label();
            LabelRegistration = new System.Windows.Forms.Label();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            pnlTimekeepingContent.SuspendLayout();
            pnlTKHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            pnlLoading.SuspendLayout();
            pnlTKRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxTK).BeginInit();
            pnlRegistrationContent.SuspendLayout();
            pnlRegHeader.SuspendLayout();
            pnlRegLeft.SuspendLayout();
            pnlRegRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            pnlBioManagerContent.SuspendLayout();
            pnlBioHeader.SuspendLayout();
            pnlLocal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvLocalBio).BeginInit();
            pnlServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvServerBio).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
            SuspendLayout();
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.FromArgb(13, 17, 38);
            panel2.Controls.Add(title);
            panel2.Controls.Add(btnHeaderClose);
            panel2.Controls.Add(btnHeaderMinimize);
            panel2.Dock = System.Windows.Forms.DockStyle.Top;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(1280, 52);
            panel2.TabIndex = 0;
            // 
            // title
            // 
            title.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            title.AutoSize = true;
            title.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            title.ForeColor = System.Drawing.Color.White;
            title.Location = new System.Drawing.Point(570, 13);
            title.Name = "title";
            title.Size = new System.Drawing.Size(225, 25);
            title.TabIndex = 0;
            title.Text = "Brightlane — Biometrics";
            // 
            // btnHeaderClose
            // 
            btnHeaderClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnHeaderClose.BackColor = System.Drawing.Color.Transparent;
            btnHeaderClose.Cursor = System.Windows.Forms.Cursors.Hand;
            btnHeaderClose.FlatAppearance.BorderSize = 0;
            btnHeaderClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(180, 28, 28);
            btnHeaderClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnHeaderClose.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            btnHeaderClose.ForeColor = System.Drawing.Color.FromArgb(160, 170, 200);
            btnHeaderClose.Location = new System.Drawing.Point(-72, 0);
            btnHeaderClose.Name = "btnHeaderClose";
            btnHeaderClose.Size = new System.Drawing.Size(44, 52);
            btnHeaderClose.TabIndex = 1;
            btnHeaderClose.Text = "✕";
            btnHeaderClose.UseVisualStyleBackColor = false;
            btnHeaderClose.Click += new System.EventHandler(BtnClose);
            // 
            // btnHeaderMinimize
            // 
            btnHeaderMinimize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnHeaderMinimize.BackColor = System.Drawing.Color.Transparent;
            btnHeaderMinimize.Cursor = System.Windows.Forms.Cursors.Hand;
            btnHeaderMinimize.FlatAppearance.BorderSize = 0;
            btnHeaderMinimize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(50, 60, 90);
            btnHeaderMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnHeaderMinimize.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            btnHeaderMinimize.ForeColor = System.Drawing.Color.FromArgb(160, 170, 200);
            btnHeaderMinimize.Location = new System.Drawing.Point(0, 0);
            btnHeaderMinimize.Name = "btnHeaderMinimize";
            btnHeaderMinimize.Size = new System.Drawing.Size(44, 52);
            btnHeaderMinimize.TabIndex = 2;
            btnHeaderMinimize.Text = "─";
            btnHeaderMinimize.UseVisualStyleBackColor = false;
            btnHeaderMinimize.Click += BtnHeaderMinimize_Click;
            // 
            // panel1
            // 
            panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            panel1.BackColor = System.Drawing.Color.FromArgb(18, 23, 44);
            panel1.Controls.Add(btnTabTimekeeping);
            panel1.Controls.Add(pnlActiveIndicatorTK);
            panel1.Controls.Add(btnTabRegistration);
            panel1.Controls.Add(pnlActiveIndicatorReg);
            panel1.Controls.Add(btnTabBioManager);
            panel1.Controls.Add(pnlActiveIndicatorBio);
            panel1.Controls.Add(lblSidebarBrand);
            panel1.Location = new System.Drawing.Point(0, 52);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(200, 651);
            panel1.TabIndex = 0;
            // 
            // btnTabTimekeeping
            // 
            btnTabTimekeeping.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnTabTimekeeping.BackColor = System.Drawing.Color.FromArgb(30, 38, 66);
            btnTabTimekeeping.Cursor = System.Windows.Forms.Cursors.Hand;
            btnTabTimekeeping.FlatAppearance.BorderSize = 0;
            btnTabTimekeeping.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(36, 44, 74);
            btnTabTimekeeping.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTabTimekeeping.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            btnTabTimekeeping.ForeColor = System.Drawing.Color.White;
            btnTabTimekeeping.Location = new System.Drawing.Point(0, 20);
            btnTabTimekeeping.Name = "btnTabTimekeeping";
            btnTabTimekeeping.Size = new System.Drawing.Size(200, 110);
            btnTabTimekeeping.TabIndex = 0;
            btnTabTimekeeping.Text = "\n\n\n\nTime Keeping";
            btnTabTimekeeping.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            btnTabTimekeeping.UseVisualStyleBackColor = false;
            btnTabTimekeeping.Click += BtnTabTimekeeping_Click;
            btnTabTimekeeping.Paint += BtnTabTimekeeping_Paint;
            // 
            // pnlActiveIndicatorTK
            // 
            pnlActiveIndicatorTK.BackColor = System.Drawing.Color.FromArgb(82, 130, 255);
            pnlActiveIndicatorTK.Location = new System.Drawing.Point(0, 20);
            pnlActiveIndicatorTK.Name = "pnlActiveIndicatorTK";
            pnlActiveIndicatorTK.Size = new System.Drawing.Size(4, 110);
            pnlActiveIndicatorTK.TabIndex = 1;
            // 
            // btnTabRegistration
            // 
            btnTabRegistration.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnTabRegistration.BackColor = System.Drawing.Color.Transparent;
            btnTabRegistration.Cursor = System.Windows.Forms.Cursors.Hand;
            btnTabRegistration.FlatAppearance.BorderSize = 0;
            btnTabRegistration.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(36, 44, 74);
            btnTabRegistration.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTabRegistration.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            btnTabRegistration.ForeColor = System.Drawing.Color.FromArgb(130, 145, 180);
            btnTabRegistration.Location = new System.Drawing.Point(0, 280);
            btnTabRegistration.Name = "btnTabRegistration";
            btnTabRegistration.Size = new System.Drawing.Size(200, 110);
            btnTabRegistration.TabIndex = 2;
            btnTabRegistration.Text = "\n\n\n\nRegistration";
            btnTabRegistration.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            btnTabRegistration.UseVisualStyleBackColor = false;
            btnTabRegistration.Click += BtnTabRegistration_Click;
            btnTabRegistration.Paint += BtnTabRegistration_Paint;
            // 
            // pnlActiveIndicatorReg
            // 
            pnlActiveIndicatorReg.BackColor = System.Drawing.Color.FromArgb(82, 130, 255);
            pnlActiveIndicatorReg.Location = new System.Drawing.Point(0, 280);
            pnlActiveIndicatorReg.Name = "pnlActiveIndicatorReg";
            pnlActiveIndicatorReg.Size = new System.Drawing.Size(4, 110);
            pnlActiveIndicatorReg.TabIndex = 3;
            pnlActiveIndicatorReg.Visible = false;
            // 
            // btnTabBioManager
            // 
            btnTabBioManager.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnTabBioManager.BackColor = System.Drawing.Color.Transparent;
            btnTabBioManager.Cursor = System.Windows.Forms.Cursors.Hand;
            btnTabBioManager.FlatAppearance.BorderSize = 0;
            btnTabBioManager.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(36, 44, 74);
            btnTabBioManager.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTabBioManager.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            btnTabBioManager.ForeColor = System.Drawing.Color.FromArgb(130, 145, 180);
            btnTabBioManager.Location = new System.Drawing.Point(0, 150);
            btnTabBioManager.Name = "btnTabBioManager";
            btnTabBioManager.Size = new System.Drawing.Size(200, 110);
            btnTabBioManager.TabIndex = 4;
            btnTabBioManager.Text = "\n\n\n\nBio Manager";
            btnTabBioManager.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            btnTabBioManager.UseVisualStyleBackColor = false;
            btnTabBioManager.Click += BtnTabBioManager_Click;
            btnTabBioManager.Paint += BtnTabBioManager_Paint;
            // 
            // pnlActiveIndicatorBio
            // 
            pnlActiveIndicatorBio.BackColor = System.Drawing.Color.FromArgb(82, 130, 255);
            pnlActiveIndicatorBio.Location = new System.Drawing.Point(0, 150);
            pnlActiveIndicatorBio.Name = "pnlActiveIndicatorBio";
            pnlActiveIndicatorBio.Size = new System.Drawing.Size(4, 110);
            pnlActiveIndicatorBio.TabIndex = 5;
            pnlActiveIndicatorBio.Visible = false;
            // 
            // lblSidebarBrand
            // 
            lblSidebarBrand.Dock = System.Windows.Forms.DockStyle.Bottom;
            lblSidebarBrand.Font = new System.Drawing.Font("Segoe UI", 7.5F);
            lblSidebarBrand.ForeColor = System.Drawing.Color.FromArgb(60, 72, 108);
            lblSidebarBrand.Location = new System.Drawing.Point(0, 633);
            lblSidebarBrand.Name = "lblSidebarBrand";
            lblSidebarBrand.Size = new System.Drawing.Size(200, 18);
            lblSidebarBrand.TabIndex = 6;
            lblSidebarBrand.Text = "v6.0";
            lblSidebarBrand.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlTimekeepingContent
            // 
            pnlTimekeepingContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlTimekeepingContent.BackColor = System.Drawing.Color.FromArgb(240, 243, 250);
            pnlTimekeepingContent.Controls.Add(pnlTKHeader);
            pnlTimekeepingContent.Controls.Add(dataGridView1);
            pnlTimekeepingContent.Controls.Add(pnlLoading);
            pnlTimekeepingContent.Controls.Add(pnlTKRight);
            pnlTimekeepingContent.Location = new System.Drawing.Point(200, 52);
            pnlTimekeepingContent.Name = "pnlTimekeepingContent";
            pnlTimekeepingContent.Size = new System.Drawing.Size(1080, 668);
            pnlTimekeepingContent.TabIndex = 20;
            // 
            // pnlTKHeader
            // 
            pnlTKHeader.BackColor = System.Drawing.Color.White;
            pnlTKHeader.Controls.Add(lblTKPageTitle);
            pnlTKHeader.Controls.Add(btnLoadTimeList);
            pnlTKHeader.Controls.Add(btnReconnectScannerTK);
            pnlTKHeader.Controls.Add(lblTKRefreshTime);
            pnlTKHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlTKHeader.Location = new System.Drawing.Point(0, 0);
            pnlTKHeader.Name = "pnlTKHeader";
            pnlTKHeader.Size = new System.Drawing.Size(1080, 70);
            pnlTKHeader.TabIndex = 0;
            pnlTKHeader.Paint += PnlTKHeader_Paint;
            // 
            // lblTKPageTitle
            // 
            lblTKPageTitle.AutoSize = true;
            lblTKPageTitle.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold);
            lblTKPageTitle.ForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            lblTKPageTitle.Location = new System.Drawing.Point(18, 14);
            lblTKPageTitle.Name = "lblTKPageTitle";
            lblTKPageTitle.Size = new System.Drawing.Size(129, 25);
            lblTKPageTitle.TabIndex = 0;
            lblTKPageTitle.Text = "Time Keeping";
            // 
            // btnLoadTimeList
            // 
            btnLoadTimeList.BackColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btnLoadTimeList.Cursor = System.Windows.Forms.Cursors.Hand;
            btnLoadTimeList.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btnLoadTimeList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLoadTimeList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnLoadTimeList.ForeColor = System.Drawing.Color.White;
            btnLoadTimeList.Location = new System.Drawing.Point(900, 12);
            btnLoadTimeList.Name = "btnLoadTimeList";
            btnLoadTimeList.Size = new System.Drawing.Size(118, 34);
            btnLoadTimeList.TabIndex = 1;
            btnLoadTimeList.Text = "↻  Refresh";
            btnLoadTimeList.UseVisualStyleBackColor = false;
            btnLoadTimeList.Click += BtnLoadTimeList;
            // 
            // btnReconnectScannerTK
            // 
            btnReconnectScannerTK.BackColor = System.Drawing.Color.FromArgb(185, 142, 34);
            btnReconnectScannerTK.Cursor = System.Windows.Forms.Cursors.Hand;
            btnReconnectScannerTK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(185, 142, 34);
            btnReconnectScannerTK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnReconnectScannerTK.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnReconnectScannerTK.ForeColor = System.Drawing.Color.White;
            btnReconnectScannerTK.Location = new System.Drawing.Point(774, 12);
            btnReconnectScannerTK.Name = "btnReconnectScannerTK";
            btnReconnectScannerTK.Size = new System.Drawing.Size(118, 34);
            btnReconnectScannerTK.TabIndex = 3;
            btnReconnectScannerTK.Text = "⚡  Reconnect";
            btnReconnectScannerTK.UseVisualStyleBackColor = false;
            btnReconnectScannerTK.Click += BtnReconnectScanner;
            // 
            // lblTKRefreshTime
            // 
            lblTKRefreshTime.AutoSize = true;
            lblTKRefreshTime.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblTKRefreshTime.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblTKRefreshTime.Location = new System.Drawing.Point(334, 19);
            lblTKRefreshTime.Name = "lblTKRefreshTime";
            lblTKRefreshTime.Size = new System.Drawing.Size(19, 15);
            lblTKRefreshTime.TabIndex = 2;
            lblTKRefreshTime.Text = "—";
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dataGridView1.BackgroundColor = System.Drawing.Color.White;
            dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(13, 17, 38);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(210, 222, 255);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.GridColor = System.Drawing.Color.FromArgb(218, 224, 236);
            dataGridView1.Location = new System.Drawing.Point(12, 72);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.Size = new System.Drawing.Size(760, 584);
            dataGridView1.TabIndex = 1;
            // 
            // pnlLoading
            // 
            pnlLoading.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlLoading.BackColor = System.Drawing.Color.FromArgb(210, 240, 243, 250);
            pnlLoading.Controls.Add(lblLoading);
            pnlLoading.Controls.Add(progressLoading);
            pnlLoading.Location = new System.Drawing.Point(12, 72);
            pnlLoading.Name = "pnlLoading";
            pnlLoading.Size = new System.Drawing.Size(760, 584);
            pnlLoading.TabIndex = 2;
            pnlLoading.Visible = false;
            // 
            // lblLoading
            // 
            lblLoading.Dock = System.Windows.Forms.DockStyle.Top;
            lblLoading.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            lblLoading.ForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            lblLoading.Location = new System.Drawing.Point(0, 0);
            lblLoading.Name = "lblLoading";
            lblLoading.Size = new System.Drawing.Size(760, 44);
            lblLoading.TabIndex = 0;
            lblLoading.Text = "Loading...";
            lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressLoading
            // 
            progressLoading.Dock = System.Windows.Forms.DockStyle.Bottom;
            progressLoading.ForeColor = System.Drawing.Color.FromArgb(82, 130, 255);
            progressLoading.Location = new System.Drawing.Point(0, 578);
            progressLoading.Name = "progressLoading";
            progressLoading.Size = new System.Drawing.Size(760, 6);
            progressLoading.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            progressLoading.TabIndex = 1;
            // 
            // pnlTKRight
            // 
            pnlTKRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            pnlTKRight.BackColor = System.Drawing.Color.White;
            pnlTKRight.Controls.Add(lblTKFPHeader);
            pnlTKRight.Controls.Add(pictureBoxTK);
            pnlTKRight.Controls.Add(lblTKScanPrompt);
            pnlTKRight.Controls.Add(lblStatus);
            pnlTKRight.Location = new System.Drawing.Point(784, 72);
            pnlTKRight.Name = "pnlTKRight";
            pnlTKRight.Size = new System.Drawing.Size(294, 584);
            pnlTKRight.TabIndex = 3;
            pnlTKRight.Paint += PnlTKRight_Paint;
            // 
            // lblTKFPHeader
            // 
            lblTKFPHeader.Dock = System.Windows.Forms.DockStyle.Top;
            lblTKFPHeader.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold);
            lblTKFPHeader.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblTKFPHeader.Location = new System.Drawing.Point(0, 0);
            lblTKFPHeader.Name = "lblTKFPHeader";
            lblTKFPHeader.Size = new System.Drawing.Size(294, 36);
            lblTKFPHeader.TabIndex = 0;
            lblTKFPHeader.Text = "FINGERPRINT SCAN";
            lblTKFPHeader.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // pictureBoxTK
            // 
            pictureBoxTK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pictureBoxTK.BackColor = System.Drawing.Color.FromArgb(13, 17, 38);
            pictureBoxTK.Location = new System.Drawing.Point(22, 46);
            pictureBoxTK.Name = "pictureBoxTK";
            pictureBoxTK.Size = new System.Drawing.Size(250, 250);
            pictureBoxTK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBoxTK.TabIndex = 1;
            pictureBoxTK.TabStop = false;
            // 
            // lblTKScanPrompt
            // 
            lblTKScanPrompt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblTKScanPrompt.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            lblTKScanPrompt.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblTKScanPrompt.Location = new System.Drawing.Point(0, 302);
            lblTKScanPrompt.Name = "lblTKScanPrompt";
            lblTKScanPrompt.Size = new System.Drawing.Size(294, 36);
            lblTKScanPrompt.TabIndex = 2;
            lblTKScanPrompt.Text = "Place finger on scanner to record attendance";
            lblTKScanPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStatus
            // 
            lblStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblStatus.BackColor = System.Drawing.Color.FromArgb(233, 240, 255);
            lblStatus.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblStatus.ForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            lblStatus.Location = new System.Drawing.Point(0, 340);
            lblStatus.Name = "lblStatus";
            lblStatus.Padding = new System.Windows.Forms.Padding(8);
            lblStatus.Size = new System.Drawing.Size(294, 150);
            lblStatus.TabIndex = 2;
            lblStatus.Text = "Please press finger to time in/out.";
            // 
            // btnReconnectScanner
            // 
            btnReconnectScanner.BackColor = System.Drawing.Color.FromArgb(185, 142, 34);
            btnReconnectScanner.Cursor = System.Windows.Forms.Cursors.Hand;
            btnReconnectScanner.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(185, 142, 34);
            btnReconnectScanner.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnReconnectScanner.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnReconnectScanner.ForeColor = System.Drawing.Color.White;
            btnReconnectScanner.Location = new System.Drawing.Point(248, 182);
            btnReconnectScanner.Name = "btnReconnectScanner";
            btnReconnectScanner.Size = new System.Drawing.Size(212, 36);
            btnReconnectScanner.TabIndex = 3;
            btnReconnectScanner.Text = "⚡  Reconnect";
            btnReconnectScanner.UseVisualStyleBackColor = false;
            btnReconnectScanner.Click += BtnReconnectScanner;
            // 
            // pnlRegistrationContent
            // 
            pnlRegistrationContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlRegistrationContent.BackColor = System.Drawing.Color.FromArgb(240, 243, 250);
            pnlRegistrationContent.Controls.Add(pnlRegHeader);
            pnlRegistrationContent.Controls.Add(pnlRegLeft);
            pnlRegistrationContent.Controls.Add(pnlRegRight);
            pnlRegistrationContent.Location = new System.Drawing.Point(200, 52);
            pnlRegistrationContent.Name = "pnlRegistrationContent";
            pnlRegistrationContent.Size = new System.Drawing.Size(1080, 668);
            pnlRegistrationContent.TabIndex = 21;
            pnlRegistrationContent.Visible = false;
            // 
            // pnlRegHeader
            // 
            pnlRegHeader.BackColor = System.Drawing.Color.White;
            pnlRegHeader.Controls.Add(lblRegPageTitle);
            pnlRegHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlRegHeader.Location = new System.Drawing.Point(0, 0);
            pnlRegHeader.Name = "pnlRegHeader";
            pnlRegHeader.Size = new System.Drawing.Size(1080, 58);
            pnlRegHeader.TabIndex = 0;
            pnlRegHeader.Paint += PnlRegHeader_Paint;
            // 
            // lblRegPageTitle
            // 
            lblRegPageTitle.AutoSize = true;
            lblRegPageTitle.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold);
            lblRegPageTitle.ForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            lblRegPageTitle.Location = new System.Drawing.Point(18, 14);
            lblRegPageTitle.Name = "lblRegPageTitle";
            lblRegPageTitle.Size = new System.Drawing.Size(215, 25);
            lblRegPageTitle.TabIndex = 0;
            lblRegPageTitle.Text = "Fingerprint Registration";
            // 
            // pnlRegLeft
            // 
            pnlRegLeft.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            pnlRegLeft.BackColor = System.Drawing.Color.White;
            pnlRegLeft.Controls.Add(lblSecEmployee);
            pnlRegLeft.Controls.Add(cmbUsers);
            pnlRegLeft.Controls.Add(btn_capture);
            pnlRegLeft.Controls.Add(btnRegisterBackup);
            pnlRegLeft.Controls.Add(btnCancelRegister);
            pnlRegLeft.Controls.Add(lblSearchHint);
            pnlRegLeft.Controls.Add(div1);
            pnlRegLeft.Controls.Add(lblSecScanner);
            pnlRegLeft.Controls.Add(btn_connect);
            pnlRegLeft.Controls.Add(btnStartScan);
            pnlRegLeft.Controls.Add(btnStopScan);
            pnlRegLeft.Controls.Add(div2);
            pnlRegLeft.Controls.Add(div3);
            pnlRegLeft.Controls.Add(lblSecDiag);
            pnlRegLeft.Controls.Add(btnTest);
            pnlRegLeft.Controls.Add(chkcon);
            pnlRegLeft.Controls.Add(btnOpenLogs);
            pnlRegLeft.Controls.Add(lblSecLog);
            pnlRegLeft.Controls.Add(txtStatus);
            pnlRegLeft.Controls.Add(div4);
            pnlRegLeft.Controls.Add(btnClose);
            pnlRegLeft.Controls.Add(btnReconnectScanner);
            pnlRegLeft.Location = new System.Drawing.Point(12, 72);
            pnlRegLeft.Name = "pnlRegLeft";
            pnlRegLeft.Size = new System.Drawing.Size(492, 598);
            pnlRegLeft.TabIndex = 1;
            // 
            // lblSecEmployee
            // 
            lblSecEmployee.AutoSize = true;
            lblSecEmployee.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold);
            lblSecEmployee.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblSecEmployee.Location = new System.Drawing.Point(20, 20);
            lblSecEmployee.Name = "lblSecEmployee";
            lblSecEmployee.Size = new System.Drawing.Size(55, 12);
            lblSecEmployee.TabIndex = 0;
            lblSecEmployee.Text = "EMPLOYEE";
            // 
            // cmbUsers
            // 
            cmbUsers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbUsers.Font = new System.Drawing.Font("Segoe UI", 10F);
            cmbUsers.Location = new System.Drawing.Point(20, 42);
            cmbUsers.Name = "cmbUsers";
            cmbUsers.Size = new System.Drawing.Size(440, 25);
            cmbUsers.TabIndex = 1;
            cmbUsers.KeyDown += UserQuickSearch;
            // 
            // btn_capture
            // 
            btn_capture.BackColor = System.Drawing.Color.FromArgb(40, 165, 88);
            btn_capture.Cursor = System.Windows.Forms.Cursors.Hand;
            btn_capture.Enabled = false;
            btn_capture.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(40, 165, 88);
            btn_capture.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_capture.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btn_capture.ForeColor = System.Drawing.Color.White;
            btn_capture.Location = new System.Drawing.Point(20, 74);
            btn_capture.Name = "btn_capture";
            btn_capture.Size = new System.Drawing.Size(212, 36);
            btn_capture.TabIndex = 2;
            btn_capture.Text = "🖐  Register MAIN Fingerprint";
            btn_capture.UseVisualStyleBackColor = false;
            btn_capture.Click += BtnCapture;
            // 
            // btnRegisterBackup
            // 
            btnRegisterBackup.BackColor = System.Drawing.Color.FromArgb(185, 142, 34);
            btnRegisterBackup.Cursor = System.Windows.Forms.Cursors.Hand;
            btnRegisterBackup.Enabled = false;
            btnRegisterBackup.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(185, 142, 34);
            btnRegisterBackup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnRegisterBackup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnRegisterBackup.ForeColor = System.Drawing.Color.White;
            btnRegisterBackup.Location = new System.Drawing.Point(248, 74);
            btnRegisterBackup.Name = "btnRegisterBackup";
            btnRegisterBackup.Size = new System.Drawing.Size(212, 36);
            btnRegisterBackup.TabIndex = 3;
            btnRegisterBackup.Text = "🖐  Register BACKUP Finger";
            btnRegisterBackup.UseVisualStyleBackColor = false;
            btnRegisterBackup.Click += BtnRegisterBackup_Click;
            // 
            // btnCancelRegister
            // 
            btnCancelRegister.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnCancelRegister.BackColor = System.Drawing.Color.FromArgb(90, 95, 110);
            btnCancelRegister.Cursor = System.Windows.Forms.Cursors.Hand;
            btnCancelRegister.Enabled = false;
            btnCancelRegister.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(90, 95, 110);
            btnCancelRegister.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCancelRegister.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnCancelRegister.ForeColor = System.Drawing.Color.White;
            btnCancelRegister.Location = new System.Drawing.Point(20, 74);
            btnCancelRegister.Name = "btnCancelRegister";
            btnCancelRegister.Size = new System.Drawing.Size(440, 36);
            btnCancelRegister.TabIndex = 4;
            btnCancelRegister.Text = "✕  Cancel / Restart Registration";
            btnCancelRegister.UseVisualStyleBackColor = false;
            btnCancelRegister.Visible = false;
            btnCancelRegister.Click += BtnCancelRegister_Click;
            // 
            // lblSearchHint
            // 
            lblSearchHint.AutoSize = true;
            lblSearchHint.Font = new System.Drawing.Font("Segoe UI", 8F);
            lblSearchHint.ForeColor = System.Drawing.Color.FromArgb(160, 168, 188);
            lblSearchHint.Location = new System.Drawing.Point(20, 120);
            lblSearchHint.Name = "lblSearchHint";
            lblSearchHint.Size = new System.Drawing.Size(234, 13);
            lblSearchHint.TabIndex = 5;
            lblSearchHint.Text = "Type 2+ characters and press Enter to search";
            // 
            // div1
            // 
            div1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            div1.BackColor = System.Drawing.Color.FromArgb(228, 232, 242);
            div1.Location = new System.Drawing.Point(20, 144);
            div1.Name = "div1";
            div1.Size = new System.Drawing.Size(440, 1);
            div1.TabIndex = 6;
            // 
            // lblSecScanner
            // 
            lblSecScanner.AutoSize = true;
            lblSecScanner.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold);
            lblSecScanner.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblSecScanner.Location = new System.Drawing.Point(20, 156);
            lblSecScanner.Name = "lblSecScanner";
            lblSecScanner.Size = new System.Drawing.Size(109, 12);
            lblSecScanner.TabIndex = 7;
            lblSecScanner.Text = "SCANNER CONTROLS";
            // 
            // btn_connect
            // 
            btn_connect.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btn_connect.BackColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btn_connect.Cursor = System.Windows.Forms.Cursors.Hand;
            btn_connect.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btn_connect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_connect.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btn_connect.ForeColor = System.Drawing.Color.White;
            btn_connect.Location = new System.Drawing.Point(20, 182);
            btn_connect.Name = "btn_connect";
            btn_connect.Size = new System.Drawing.Size(212, 36);
            btn_connect.TabIndex = 8;
            btn_connect.Text = "⚡  Connect Scanner";
            btn_connect.UseVisualStyleBackColor = false;
            btn_connect.Click += BtnConnectScanner;
            // 
            // btnStartScan
            // 
            btnStartScan.BackColor = System.Drawing.Color.FromArgb(46, 150, 64);
            btnStartScan.Cursor = System.Windows.Forms.Cursors.Hand;
            btnStartScan.Enabled = false;
            btnStartScan.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(46, 150, 64);
            btnStartScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnStartScan.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnStartScan.ForeColor = System.Drawing.Color.White;
            btnStartScan.Location = new System.Drawing.Point(20, 228);
            btnStartScan.Name = "btnStartScan";
            btnStartScan.Size = new System.Drawing.Size(212, 36);
            btnStartScan.TabIndex = 9;
            btnStartScan.Text = "▶  Start Scan";
            btnStartScan.UseVisualStyleBackColor = false;
            btnStartScan.Click += BtnStartScan;
            // 
            // btnStopScan
            // 
            btnStopScan.BackColor = System.Drawing.Color.FromArgb(205, 50, 50);
            btnStopScan.Cursor = System.Windows.Forms.Cursors.Hand;
            btnStopScan.Enabled = false;
            btnStopScan.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(205, 50, 50);
            btnStopScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnStopScan.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnStopScan.ForeColor = System.Drawing.Color.White;
            btnStopScan.Location = new System.Drawing.Point(248, 228);
            btnStopScan.Name = "btnStopScan";
            btnStopScan.Size = new System.Drawing.Size(212, 36);
            btnStopScan.TabIndex = 10;
            btnStopScan.Text = "■  Stop Scan";
            btnStopScan.UseVisualStyleBackColor = false;
            btnStopScan.Click += BtnStopScan;
            // 
            // div2
            // 
            div2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            div2.BackColor = System.Drawing.Color.FromArgb(228, 232, 242);
            div2.Location = new System.Drawing.Point(20, 278);
            div2.Name = "div2";
            div2.Size = new System.Drawing.Size(440, 1);
            div2.TabIndex = 11;
            // 
            // div3
            // 
            div3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            div3.BackColor = System.Drawing.Color.FromArgb(228, 232, 242);
            div3.Location = new System.Drawing.Point(20, 358);
            div3.Name = "div3";
            div3.Size = new System.Drawing.Size(440, 1);
            div3.TabIndex = 14;
            // 
            // lblSecDiag
            // 
            lblSecDiag.AutoSize = true;
            lblSecDiag.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold);
            lblSecDiag.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblSecDiag.Location = new System.Drawing.Point(20, 370);
            lblSecDiag.Name = "lblSecDiag";
            lblSecDiag.Size = new System.Drawing.Size(72, 12);
            lblSecDiag.TabIndex = 15;
            lblSecDiag.Text = "DIAGNOSTICS";
            // 
            // btnTest
            // 
            btnTest.BackColor = System.Drawing.Color.FromArgb(185, 142, 34);
            btnTest.Cursor = System.Windows.Forms.Cursors.Hand;
            btnTest.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(185, 142, 34);
            btnTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTest.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnTest.ForeColor = System.Drawing.Color.White;
            btnTest.Location = new System.Drawing.Point(20, 382);
            btnTest.Name = "btnTest";
            btnTest.Size = new System.Drawing.Size(136, 36);
            btnTest.TabIndex = 16;
            btnTest.Text = "🔍  Test Device";
            btnTest.UseVisualStyleBackColor = false;
            btnTest.Click += BtnTest;
            // 
            // chkcon
            // 
            chkcon.BackColor = System.Drawing.Color.FromArgb(84, 92, 172);
            chkcon.Cursor = System.Windows.Forms.Cursors.Hand;
            chkcon.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(84, 92, 172);
            chkcon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            chkcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            chkcon.ForeColor = System.Drawing.Color.White;
            chkcon.Location = new System.Drawing.Point(162, 382);
            chkcon.Name = "chkcon";
            chkcon.Size = new System.Drawing.Size(136, 36);
            chkcon.TabIndex = 17;
            chkcon.Text = "📡  Check Connection";
            chkcon.UseVisualStyleBackColor = false;
            chkcon.Click += BtnChkConn;
            // 
            // btnOpenLogs
            // 
            btnOpenLogs.BackColor = System.Drawing.Color.FromArgb(60, 72, 108);
            btnOpenLogs.Cursor = System.Windows.Forms.Cursors.Hand;
            btnOpenLogs.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(60, 72, 108);
            btnOpenLogs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnOpenLogs.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnOpenLogs.ForeColor = System.Drawing.Color.White;
            btnOpenLogs.Location = new System.Drawing.Point(304, 382);
            btnOpenLogs.Name = "btnOpenLogs";
            btnOpenLogs.Size = new System.Drawing.Size(136, 36);
            btnOpenLogs.TabIndex = 22;
            btnOpenLogs.Text = "📋  Open Logs";
            btnOpenLogs.UseVisualStyleBackColor = false;
            btnOpenLogs.Click += BtnOpenLogs_Click;
            // 
            // lblSecLog
            // 
            lblSecLog.AutoSize = true;
            lblSecLog.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold);
            lblSecLog.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblSecLog.Location = new System.Drawing.Point(20, 428);
            lblSecLog.Name = "lblSecLog";
            lblSecLog.Size = new System.Drawing.Size(60, 12);
            lblSecLog.TabIndex = 18;
            lblSecLog.Text = "DEBUG LOG";
            // 
            // txtStatus
            // 
            txtStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtStatus.BackColor = System.Drawing.Color.FromArgb(13, 17, 38);
            txtStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtStatus.Font = new System.Drawing.Font("Consolas", 8.5F);
            txtStatus.ForeColor = System.Drawing.Color.FromArgb(110, 195, 110);
            txtStatus.Location = new System.Drawing.Point(20, 446);
            txtStatus.Multiline = true;
            txtStatus.Name = "txtStatus";
            txtStatus.ReadOnly = true;
            txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtStatus.Size = new System.Drawing.Size(440, 72);
            txtStatus.TabIndex = 19;
            // 
            // div4
            // 
            div4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            div4.BackColor = System.Drawing.Color.FromArgb(228, 232, 242);
            div4.Location = new System.Drawing.Point(20, 526);
            div4.Name = "div4";
            div4.Size = new System.Drawing.Size(440, 1);
            div4.TabIndex = 20;
            // 
            // btnClose
            // 
            btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnClose.BackColor = System.Drawing.Color.FromArgb(155, 30, 30);
            btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            btnClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(155, 30, 30);
            btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnClose.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnClose.ForeColor = System.Drawing.Color.White;
            btnClose.Location = new System.Drawing.Point(20, 538);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(440, 24);
            btnClose.TabIndex = 21;
            btnClose.Text = "✕  Close Application";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += BtnClose;
            // 
            // pnlRegRight
            // 
            pnlRegRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlRegRight.BackColor = System.Drawing.Color.White;
            pnlRegRight.Controls.Add(lblRegFPHeader);
            pnlRegRight.Controls.Add(pictureBox1);
            pnlRegRight.Controls.Add(lblRegScanPrompt);
            pnlRegRight.Controls.Add(lblEnrollDots);
            pnlRegRight.Controls.Add(lblEnrollCaption);
            pnlRegRight.Controls.Add(lblStatusReg);
            pnlRegRight.Location = new System.Drawing.Point(516, 72);
            pnlRegRight.Name = "pnlRegRight";
            pnlRegRight.Size = new System.Drawing.Size(552, 598);
            pnlRegRight.TabIndex = 2;
            pnlRegRight.Paint += PnlRegRight_Paint;
            // 
            // lblRegFPHeader
            // 
            lblRegFPHeader.Dock = System.Windows.Forms.DockStyle.Top;
            lblRegFPHeader.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold);
            lblRegFPHeader.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblRegFPHeader.Location = new System.Drawing.Point(0, 0);
            lblRegFPHeader.Name = "lblRegFPHeader";
            lblRegFPHeader.Size = new System.Drawing.Size(552, 36);
            lblRegFPHeader.TabIndex = 0;
            lblRegFPHeader.Text = "FINGERPRINT PREVIEW";
            lblRegFPHeader.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pictureBox1.BackColor = System.Drawing.Color.FromArgb(13, 17, 38);
            pictureBox1.Location = new System.Drawing.Point(167, 46);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(300, 300);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;
            // 
            // lblRegScanPrompt
            // 
            lblRegScanPrompt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblRegScanPrompt.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            lblRegScanPrompt.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblRegScanPrompt.Location = new System.Drawing.Point(0, 360);
            lblRegScanPrompt.Name = "lblRegScanPrompt";
            lblRegScanPrompt.Size = new System.Drawing.Size(634, 20);
            lblRegScanPrompt.TabIndex = 2;
            lblRegScanPrompt.Text = "Press finger on scanner to preview";
            lblRegScanPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblEnrollDots
            // 
            lblEnrollDots.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblEnrollDots.Font = new System.Drawing.Font("Segoe UI", 18F);
            lblEnrollDots.ForeColor = System.Drawing.Color.FromArgb(200, 210, 228);
            lblEnrollDots.Location = new System.Drawing.Point(0, 390);
            lblEnrollDots.Name = "lblEnrollDots";
            lblEnrollDots.Size = new System.Drawing.Size(634, 36);
            lblEnrollDots.TabIndex = 3;
            lblEnrollDots.Text = "○  ○  ○  ○  ○";
            lblEnrollDots.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblEnrollCaption
            // 
            lblEnrollCaption.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblEnrollCaption.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            lblEnrollCaption.ForeColor = System.Drawing.Color.FromArgb(160, 168, 188);
            lblEnrollCaption.Location = new System.Drawing.Point(0, 432);
            lblEnrollCaption.Name = "lblEnrollCaption";
            lblEnrollCaption.Size = new System.Drawing.Size(634, 18);
            lblEnrollCaption.TabIndex = 4;
            lblEnrollCaption.Text = "Scan finger 5 times to complete enrollment";
            lblEnrollCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStatusReg
            // 
            lblStatusReg.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblStatusReg.BackColor = System.Drawing.Color.FromArgb(233, 240, 255);
            lblStatusReg.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblStatusReg.ForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            lblStatusReg.Location = new System.Drawing.Point(0, 460);
            lblStatusReg.Name = "lblStatusReg";
            lblStatusReg.Padding = new System.Windows.Forms.Padding(8);
            lblStatusReg.Size = new System.Drawing.Size(634, 36);
            lblStatusReg.TabIndex = 13;
            lblStatusReg.Text = "Status messages will appear here.";
            // 
            // lblSecStatus
            // 
            lblSecStatus.AutoSize = true;
            lblSecStatus.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold);
            lblSecStatus.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblSecStatus.Location = new System.Drawing.Point(20, 290);
            lblSecStatus.Name = "lblSecStatus";
            lblSecStatus.Size = new System.Drawing.Size(41, 12);
            lblSecStatus.TabIndex = 12;
            lblSecStatus.Text = "STATUS";
            // 
            // pnlBioManagerContent
            // 
            pnlBioManagerContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlBioManagerContent.BackColor = System.Drawing.Color.FromArgb(240, 243, 250);
            pnlBioManagerContent.Controls.Add(pnlBioHeader);
            pnlBioManagerContent.Controls.Add(pnlLocal);
            pnlBioManagerContent.Controls.Add(pnlServer);
            pnlBioManagerContent.Location = new System.Drawing.Point(200, 52);
            pnlBioManagerContent.Name = "pnlBioManagerContent";
            pnlBioManagerContent.Size = new System.Drawing.Size(1080, 668);
            pnlBioManagerContent.TabIndex = 22;
            pnlBioManagerContent.Visible = false;
            // 
            // pnlBioHeader
            // 
            pnlBioHeader.BackColor = System.Drawing.Color.White;
            pnlBioHeader.Controls.Add(lblBioPageTitle);
            pnlBioHeader.Controls.Add(btnBioRefresh);
            pnlBioHeader.Controls.Add(lblDeptFilter);
            pnlBioHeader.Controls.Add(cmbDeptFilter);
            pnlBioHeader.Controls.Add(lblLocFilter);
            pnlBioHeader.Controls.Add(cmbLocFilter);
            pnlBioHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlBioHeader.Location = new System.Drawing.Point(0, 0);
            pnlBioHeader.Name = "pnlBioHeader";
            pnlBioHeader.Size = new System.Drawing.Size(1080, 58);
            pnlBioHeader.TabIndex = 0;
            pnlBioHeader.Paint += PnlBioHeader_Paint;
            // 
            // lblBioPageTitle
            // 
            lblBioPageTitle.AutoSize = true;
            lblBioPageTitle.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold);
            lblBioPageTitle.ForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            lblBioPageTitle.Location = new System.Drawing.Point(18, 14);
            lblBioPageTitle.Name = "lblBioPageTitle";
            lblBioPageTitle.Size = new System.Drawing.Size(155, 25);
            lblBioPageTitle.TabIndex = 0;
            lblBioPageTitle.Text = "Bio File Manager";
            // 
            // btnBioRefresh
            // 
            btnBioRefresh.BackColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btnBioRefresh.Cursor = System.Windows.Forms.Cursors.Hand;
            btnBioRefresh.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btnBioRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBioRefresh.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnBioRefresh.ForeColor = System.Drawing.Color.White;
            btnBioRefresh.Location = new System.Drawing.Point(230, 12);
            btnBioRefresh.Name = "btnBioRefresh";
            btnBioRefresh.Size = new System.Drawing.Size(118, 34);
            btnBioRefresh.TabIndex = 1;
            btnBioRefresh.Text = "↻  Refresh";
            btnBioRefresh.UseVisualStyleBackColor = false;
            btnBioRefresh.Click += BtnBioRefresh_Click;
            // 
            // lblDeptFilter
            // 
            lblDeptFilter.AutoSize = true;
            lblDeptFilter.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            lblDeptFilter.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblDeptFilter.Location = new System.Drawing.Point(362, 18);
            lblDeptFilter.Name = "lblDeptFilter";
            lblDeptFilter.Size = new System.Drawing.Size(37, 13);
            lblDeptFilter.TabIndex = 3;
            lblDeptFilter.Text = "DEPT:";
            // 
            // cmbDeptFilter
            // 
            cmbDeptFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbDeptFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            cmbDeptFilter.Location = new System.Drawing.Point(405, 14);
            cmbDeptFilter.Name = "cmbDeptFilter";
            cmbDeptFilter.Size = new System.Drawing.Size(180, 23);
            cmbDeptFilter.TabIndex = 4;
            cmbDeptFilter.SelectedIndexChanged += CmbDeptFilter_SelectedIndexChanged;
            // 
            // lblLocFilter
            // 
            lblLocFilter.AutoSize = true;
            lblLocFilter.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            lblLocFilter.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblLocFilter.Location = new System.Drawing.Point(600, 18);
            lblLocFilter.Name = "lblLocFilter";
            lblLocFilter.Size = new System.Drawing.Size(31, 13);
            lblLocFilter.TabIndex = 5;
            lblLocFilter.Text = "LOC:";
            // 
            // cmbLocFilter
            // 
            cmbLocFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbLocFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            cmbLocFilter.Location = new System.Drawing.Point(643, 14);
            cmbLocFilter.Name = "cmbLocFilter";
            cmbLocFilter.Size = new System.Drawing.Size(160, 23);
            cmbLocFilter.TabIndex = 6;
            cmbLocFilter.SelectedIndexChanged += CmbLocFilter_SelectedIndexChanged;
            // 
            // pnlLocal
            // 
            pnlLocal.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            pnlLocal.BackColor = System.Drawing.Color.White;
            pnlLocal.Controls.Add(lblLocalTitle);
            pnlLocal.Controls.Add(lblLocalCount);
            pnlLocal.Controls.Add(dgvLocalBio);
            pnlLocal.Controls.Add(btnBioDeleteLocal);
            pnlLocal.Controls.Add(btnBioSyncToServer);
            pnlLocal.Controls.Add(btnBioOpenFolder);
            pnlLocal.Controls.Add(lblLocalHint);
            pnlLocal.Controls.Add(btnBioUploadAll);
            pnlLocal.Controls.Add(txtLocalSearch);
            pnlLocal.Controls.Add(chkSelectAllLocal);
            pnlLocal.Controls.Add(lblLocalStatus);
            pnlLocal.Location = new System.Drawing.Point(12, 72);
            pnlLocal.Name = "pnlLocal";
            pnlLocal.Size = new System.Drawing.Size(528, 598);
            pnlLocal.TabIndex = 1;
            pnlLocal.Paint += PnlLocal_Paint;
            // 
            // lblLocalTitle
            // 
            lblLocalTitle.AutoSize = true;
            lblLocalTitle.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold);
            lblLocalTitle.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblLocalTitle.Location = new System.Drawing.Point(14, 14);
            lblLocalTitle.Name = "lblLocalTitle";
            lblLocalTitle.Size = new System.Drawing.Size(104, 12);
            lblLocalTitle.TabIndex = 0;
            lblLocalTitle.Text = "LOCAL  /bio  FOLDER";
            // 
            // lblLocalCount
            // 
            lblLocalCount.AutoSize = true;
            lblLocalCount.Font = new System.Drawing.Font("Segoe UI", 8F);
            lblLocalCount.ForeColor = System.Drawing.Color.FromArgb(160, 168, 190);
            lblLocalCount.Location = new System.Drawing.Point(14, 34);
            lblLocalCount.Name = "lblLocalCount";
            lblLocalCount.Size = new System.Drawing.Size(42, 13);
            lblLocalCount.TabIndex = 1;
            lblLocalCount.Text = "— files";
            // 
            // dgvLocalBio
            // 
            dgvLocalBio.AllowUserToAddRows = false;
            dgvLocalBio.AllowUserToDeleteRows = false;
            dgvLocalBio.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgvLocalBio.BackgroundColor = System.Drawing.Color.White;
            dgvLocalBio.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(13, 17, 38);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dgvLocalBio.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvLocalBio.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(210, 222, 255);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dgvLocalBio.DefaultCellStyle = dataGridViewCellStyle4;
            dgvLocalBio.EnableHeadersVisualStyles = false;
            dgvLocalBio.GridColor = System.Drawing.Color.FromArgb(228, 232, 242);
            dgvLocalBio.Location = new System.Drawing.Point(14, 84);
            dgvLocalBio.Name = "dgvLocalBio";
            dgvLocalBio.ReadOnly = true;
            dgvLocalBio.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgvLocalBio.Size = new System.Drawing.Size(500, 440);
            dgvLocalBio.TabIndex = 2;
            // 
            // btnBioDeleteLocal
            // 
            btnBioDeleteLocal.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnBioDeleteLocal.BackColor = System.Drawing.Color.FromArgb(205, 50, 50);
            btnBioDeleteLocal.Cursor = System.Windows.Forms.Cursors.Hand;
            btnBioDeleteLocal.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(205, 50, 50);
            btnBioDeleteLocal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBioDeleteLocal.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            btnBioDeleteLocal.ForeColor = System.Drawing.Color.White;
            btnBioDeleteLocal.Location = new System.Drawing.Point(0, 0);
            btnBioDeleteLocal.Name = "btnBioDeleteLocal";
            btnBioDeleteLocal.Size = new System.Drawing.Size(168, 34);
            btnBioDeleteLocal.TabIndex = 3;
            btnBioDeleteLocal.Text = "🗑  Delete Local";
            btnBioDeleteLocal.UseVisualStyleBackColor = false;
            btnBioDeleteLocal.Click += BtnBioDeleteLocal_Click;
            // 
            // btnBioSyncToServer
            // 
            btnBioSyncToServer.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnBioSyncToServer.BackColor = System.Drawing.Color.FromArgb(40, 165, 88);
            btnBioSyncToServer.Cursor = System.Windows.Forms.Cursors.Hand;
            btnBioSyncToServer.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(40, 165, 88);
            btnBioSyncToServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBioSyncToServer.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            btnBioSyncToServer.ForeColor = System.Drawing.Color.White;
            btnBioSyncToServer.Location = new System.Drawing.Point(0, 0);
            btnBioSyncToServer.Name = "btnBioSyncToServer";
            btnBioSyncToServer.Size = new System.Drawing.Size(168, 34);
            btnBioSyncToServer.TabIndex = 4;
            btnBioSyncToServer.Text = "⬆  Upload to Server";
            btnBioSyncToServer.UseVisualStyleBackColor = false;
            btnBioSyncToServer.Click += BtnBioSyncToServer_Click;
            // 
            // btnBioOpenFolder
            // 
            btnBioOpenFolder.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnBioOpenFolder.BackColor = System.Drawing.Color.FromArgb(84, 92, 172);
            btnBioOpenFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            btnBioOpenFolder.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(84, 92, 172);
            btnBioOpenFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBioOpenFolder.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            btnBioOpenFolder.ForeColor = System.Drawing.Color.White;
            btnBioOpenFolder.Location = new System.Drawing.Point(0, 0);
            btnBioOpenFolder.Name = "btnBioOpenFolder";
            btnBioOpenFolder.Size = new System.Drawing.Size(174, 34);
            btnBioOpenFolder.TabIndex = 5;
            btnBioOpenFolder.Text = "📂  Open Folder";
            btnBioOpenFolder.UseVisualStyleBackColor = false;
            btnBioOpenFolder.Click += BtnBioOpenFolder_Click;
            // 
            // lblLocalHint
            // 
            lblLocalHint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            lblLocalHint.AutoSize = true;
            lblLocalHint.Font = new System.Drawing.Font("Segoe UI", 7.5F);
            lblLocalHint.ForeColor = System.Drawing.Color.FromArgb(160, 168, 188);
            lblLocalHint.Location = new System.Drawing.Point(0, 0);
            lblLocalHint.Name = "lblLocalHint";
            lblLocalHint.Size = new System.Drawing.Size(191, 12);
            lblLocalHint.TabIndex = 6;
            lblLocalHint.Text = "Select a row then choose an action above.";
            // 
            // btnBioUploadAll
            // 
            btnBioUploadAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnBioUploadAll.BackColor = System.Drawing.Color.FromArgb(40, 165, 88);
            btnBioUploadAll.Cursor = System.Windows.Forms.Cursors.Hand;
            btnBioUploadAll.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(40, 165, 88);
            btnBioUploadAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBioUploadAll.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            btnBioUploadAll.ForeColor = System.Drawing.Color.White;
            btnBioUploadAll.Location = new System.Drawing.Point(0, 0);
            btnBioUploadAll.Name = "btnBioUploadAll";
            btnBioUploadAll.Size = new System.Drawing.Size(526, 34);
            btnBioUploadAll.TabIndex = 7;
            btnBioUploadAll.Text = "⬆⬆  Upload ALL Local Files to Server";
            btnBioUploadAll.UseVisualStyleBackColor = false;
            btnBioUploadAll.Click += BtnBioUploadAll_Click;
            // 
            // txtLocalSearch
            // 
            txtLocalSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtLocalSearch.BackColor = System.Drawing.Color.FromArgb(240, 243, 250);
            txtLocalSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtLocalSearch.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtLocalSearch.ForeColor = System.Drawing.Color.FromArgb(160, 168, 188);
            txtLocalSearch.Location = new System.Drawing.Point(90, 54);
            txtLocalSearch.Name = "txtLocalSearch";
            txtLocalSearch.Size = new System.Drawing.Size(526, 23);
            txtLocalSearch.TabIndex = 8;
            txtLocalSearch.Text = "🔍  Search local files...";
            txtLocalSearch.TextChanged += TxtLocalSearch_TextChanged;
            txtLocalSearch.Enter += TxtLocalSearch_Enter;
            txtLocalSearch.Leave += TxtLocalSearch_Leave;
            // 
            // chkSelectAllLocal
            // 
            chkSelectAllLocal.AutoSize = true;
            chkSelectAllLocal.Font = new System.Drawing.Font("Segoe UI", 8F);
            chkSelectAllLocal.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            chkSelectAllLocal.Location = new System.Drawing.Point(14, 57);
            chkSelectAllLocal.Name = "chkSelectAllLocal";
            chkSelectAllLocal.Size = new System.Drawing.Size(72, 17);
            chkSelectAllLocal.TabIndex = 9;
            chkSelectAllLocal.Text = "Select All";
            chkSelectAllLocal.CheckedChanged += ChkSelectAllLocal_CheckedChanged;
            // 
            // lblLocalStatus
            // 
            lblLocalStatus.AutoSize = true;
            lblLocalStatus.Font = new System.Drawing.Font("Segoe UI", 8F);
            lblLocalStatus.ForeColor = System.Drawing.Color.FromArgb(82, 130, 255);
            lblLocalStatus.Location = new System.Drawing.Point(14, 34);
            lblLocalStatus.Name = "lblLocalStatus";
            lblLocalStatus.Size = new System.Drawing.Size(0, 13);
            lblLocalStatus.TabIndex = 10;
            lblLocalStatus.Visible = false;
            // 
            // pnlServer
            // 
            pnlServer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlServer.BackColor = System.Drawing.Color.White;
            pnlServer.Controls.Add(lblServerTitle);
            pnlServer.Controls.Add(pnlLiveDot);
            pnlServer.Controls.Add(lblServerCount);
            pnlServer.Controls.Add(dgvServerBio);
            pnlServer.Controls.Add(btnBioDeleteServer);
            pnlServer.Controls.Add(btnBioDownloadFromServer);
            pnlServer.Controls.Add(lblServerHint);
            pnlServer.Controls.Add(btnBioDownloadAll);
            pnlServer.Controls.Add(txtServerSearch);
            pnlServer.Controls.Add(chkSelectAllServer);
            pnlServer.Controls.Add(lblServerStatus);
            pnlServer.Location = new System.Drawing.Point(552, 72);
            pnlServer.Name = "pnlServer";
            pnlServer.Size = new System.Drawing.Size(528, 598);
            pnlServer.TabIndex = 2;
            pnlServer.Paint += PnlServer_Paint;
            // 
            // lblServerTitle
            // 
            lblServerTitle.AutoSize = true;
            lblServerTitle.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold);
            lblServerTitle.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            lblServerTitle.Location = new System.Drawing.Point(14, 14);
            lblServerTitle.Name = "lblServerTitle";
            lblServerTitle.Size = new System.Drawing.Size(121, 12);
            lblServerTitle.TabIndex = 0;
            lblServerTitle.Text = "WEB SERVER  /bio  FILES";
            // 
            // pnlLiveDot
            // 
            pnlLiveDot.BackColor = System.Drawing.Color.FromArgb(40, 165, 88);
            pnlLiveDot.Location = new System.Drawing.Point(192, 19);
            pnlLiveDot.Name = "pnlLiveDot";
            pnlLiveDot.Size = new System.Drawing.Size(8, 8);
            pnlLiveDot.TabIndex = 1;
            // 
            // lblServerCount
            // 
            lblServerCount.AutoSize = true;
            lblServerCount.Font = new System.Drawing.Font("Segoe UI", 8F);
            lblServerCount.ForeColor = System.Drawing.Color.FromArgb(160, 168, 190);
            lblServerCount.Location = new System.Drawing.Point(14, 34);
            lblServerCount.Name = "lblServerCount";
            lblServerCount.Size = new System.Drawing.Size(42, 13);
            lblServerCount.TabIndex = 2;
            lblServerCount.Text = "— files";
            // 
            // dgvServerBio
            // 
            dgvServerBio.AllowUserToAddRows = false;
            dgvServerBio.AllowUserToDeleteRows = false;
            dgvServerBio.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgvServerBio.BackgroundColor = System.Drawing.Color.White;
            dgvServerBio.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(13, 17, 38);
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.White;
            dgvServerBio.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            dgvServerBio.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.FromArgb(210, 222, 255);
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dgvServerBio.DefaultCellStyle = dataGridViewCellStyle6;
            dgvServerBio.EnableHeadersVisualStyles = false;
            dgvServerBio.GridColor = System.Drawing.Color.FromArgb(228, 232, 242);
            dgvServerBio.Location = new System.Drawing.Point(14, 84);
            dgvServerBio.Name = "dgvServerBio";
            dgvServerBio.ReadOnly = true;
            dgvServerBio.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgvServerBio.Size = new System.Drawing.Size(500, 440);
            dgvServerBio.TabIndex = 3;
            // 
            // btnBioDeleteServer
            // 
            btnBioDeleteServer.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnBioDeleteServer.BackColor = System.Drawing.Color.FromArgb(205, 50, 50);
            btnBioDeleteServer.Cursor = System.Windows.Forms.Cursors.Hand;
            btnBioDeleteServer.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(205, 50, 50);
            btnBioDeleteServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBioDeleteServer.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            btnBioDeleteServer.ForeColor = System.Drawing.Color.White;
            btnBioDeleteServer.Location = new System.Drawing.Point(0, 0);
            btnBioDeleteServer.Name = "btnBioDeleteServer";
            btnBioDeleteServer.Size = new System.Drawing.Size(168, 34);
            btnBioDeleteServer.TabIndex = 4;
            btnBioDeleteServer.Text = "🗑  Delete on Server";
            btnBioDeleteServer.UseVisualStyleBackColor = false;
            btnBioDeleteServer.Click += BtnBioDeleteServer_Click;
            // 
            // btnBioDownloadFromServer
            // 
            btnBioDownloadFromServer.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnBioDownloadFromServer.BackColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btnBioDownloadFromServer.Cursor = System.Windows.Forms.Cursors.Hand;
            btnBioDownloadFromServer.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btnBioDownloadFromServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBioDownloadFromServer.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            btnBioDownloadFromServer.ForeColor = System.Drawing.Color.White;
            btnBioDownloadFromServer.Location = new System.Drawing.Point(0, 0);
            btnBioDownloadFromServer.Name = "btnBioDownloadFromServer";
            btnBioDownloadFromServer.Size = new System.Drawing.Size(180, 34);
            btnBioDownloadFromServer.TabIndex = 5;
            btnBioDownloadFromServer.Text = "⬇  Download to Local";
            btnBioDownloadFromServer.UseVisualStyleBackColor = false;
            btnBioDownloadFromServer.Click += BtnBioDownloadFromServer_Click;
            // 
            // lblServerHint
            // 
            lblServerHint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            lblServerHint.AutoSize = true;
            lblServerHint.Font = new System.Drawing.Font("Segoe UI", 7.5F);
            lblServerHint.ForeColor = System.Drawing.Color.FromArgb(160, 168, 188);
            lblServerHint.Location = new System.Drawing.Point(0, 0);
            lblServerHint.Name = "lblServerHint";
            lblServerHint.Size = new System.Drawing.Size(191, 12);
            lblServerHint.TabIndex = 6;
            lblServerHint.Text = "Select a row then choose an action above.";
            // 
            // btnBioDownloadAll
            // 
            btnBioDownloadAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnBioDownloadAll.BackColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btnBioDownloadAll.Cursor = System.Windows.Forms.Cursors.Hand;
            btnBioDownloadAll.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(82, 130, 255);
            btnBioDownloadAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBioDownloadAll.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            btnBioDownloadAll.ForeColor = System.Drawing.Color.White;
            btnBioDownloadAll.Location = new System.Drawing.Point(0, 0);
            btnBioDownloadAll.Name = "btnBioDownloadAll";
            btnBioDownloadAll.Size = new System.Drawing.Size(532, 34);
            btnBioDownloadAll.TabIndex = 7;
            btnBioDownloadAll.Text = "⬇⬇  Download ALL Server Files to Local";
            btnBioDownloadAll.UseVisualStyleBackColor = false;
            btnBioDownloadAll.Click += BtnBioDownloadAll_Click;
            // 
            // txtServerSearch
            // 
            txtServerSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtServerSearch.BackColor = System.Drawing.Color.FromArgb(240, 243, 250);
            txtServerSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtServerSearch.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtServerSearch.ForeColor = System.Drawing.Color.FromArgb(160, 168, 188);
            txtServerSearch.Location = new System.Drawing.Point(90, 54);
            txtServerSearch.Name = "txtServerSearch";
            txtServerSearch.Size = new System.Drawing.Size(532, 23);
            txtServerSearch.TabIndex = 8;
            txtServerSearch.Text = "🔍  Search server files...";
            txtServerSearch.TextChanged += TxtServerSearch_TextChanged;
            txtServerSearch.Enter += TxtServerSearch_Enter;
            txtServerSearch.Leave += TxtServerSearch_Leave;
            // 
            // chkSelectAllServer
            // 
            chkSelectAllServer.AutoSize = true;
            chkSelectAllServer.Font = new System.Drawing.Font("Segoe UI", 8F);
            chkSelectAllServer.ForeColor = System.Drawing.Color.FromArgb(120, 130, 160);
            chkSelectAllServer.Location = new System.Drawing.Point(14, 57);
            chkSelectAllServer.Name = "chkSelectAllServer";
            chkSelectAllServer.Size = new System.Drawing.Size(72, 17);
            chkSelectAllServer.TabIndex = 9;
            chkSelectAllServer.Text = "Select All";
            chkSelectAllServer.CheckedChanged += ChkSelectAllServer_CheckedChanged;
            // 
            // lblServerStatus
            // 
            lblServerStatus.AutoSize = true;
            lblServerStatus.Font = new System.Drawing.Font("Segoe UI", 8F);
            lblServerStatus.ForeColor = System.Drawing.Color.FromArgb(82, 130, 255);
            lblServerStatus.Location = new System.Drawing.Point(14, 34);
            lblServerStatus.Name = "lblServerStatus";
            lblServerStatus.Size = new System.Drawing.Size(0, 13);
            lblServerStatus.TabIndex = 10;
            lblServerStatus.Visible = false;
            // 
            // lblBioStatus
            // 
            lblBioStatus.BackColor = System.Drawing.Color.FromArgb(233, 240, 255);
            lblBioStatus.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblBioStatus.ForeColor = System.Drawing.Color.FromArgb(13, 17, 38);
            lblBioStatus.Location = new System.Drawing.Point(362, 12);
            lblBioStatus.Name = "lblBioStatus";
            lblBioStatus.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            lblBioStatus.Size = new System.Drawing.Size(300, 34);
            lblBioStatus.TabIndex = 2;
            lblBioStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            panel3.Location = new System.Drawing.Point(-800, 0);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(1, 1);
            panel3.TabIndex = 23;
            // 
            // panel4
            // 
            panel4.Location = new System.Drawing.Point(-800, 0);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(1, 1);
            panel4.TabIndex = 24;
            // 
            // pictureBox2
            // 
            pictureBox2.Location = new System.Drawing.Point(-800, 0);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(1, 1);
            pictureBox2.TabIndex = 27;
            pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            pictureBox3.Location = new System.Drawing.Point(-800, 0);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new System.Drawing.Size(1, 1);
            pictureBox3.TabIndex = 28;
            pictureBox3.TabStop = false;
            pictureBox3.Click += pictureBox3_Click;
            // 
            // LabelTimeKeeping
            // 
            LabelTimeKeeping.Location = new System.Drawing.Point(-800, 0);
            LabelTimeKeeping.Name = "LabelTimeKeeping";
            LabelTimeKeeping.Size = new System.Drawing.Size(1, 1);
            LabelTimeKeeping.TabIndex = 25;
            LabelTimeKeeping.Text = "Time Keeping";
            // 
            // LabelRegistration
            // 
            LabelRegistration.Location = new System.Drawing.Point(-800, 0);
            LabelRegistration.Name = "LabelRegistration";
            LabelRegistration.Size = new System.Drawing.Size(1, 1);
            LabelRegistration.TabIndex = 26;
            LabelRegistration.Text = "Registration";
            // 
            // MainForm
            // 
            BackColor = System.Drawing.Color.FromArgb(240, 243, 250);
            ClientSize = new System.Drawing.Size(1280, 720);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(pnlTimekeepingContent);
            Controls.Add(pnlRegistrationContent);
            Controls.Add(pnlBioManagerContent);
            Controls.Add(panel3);
            Controls.Add(panel4);
            Controls.Add(LabelTimeKeeping);
            Controls.Add(LabelRegistration);
            Controls.Add(pictureBox2);
            Controls.Add(pictureBox3);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "MainForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "EVVOLIX - Fingerprint Scanner";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            Load += MainForm_Load;
            Resize += MainForm_Resize;
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            pnlTimekeepingContent.ResumeLayout(false);
            pnlTKHeader.ResumeLayout(false);
            pnlTKHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            pnlLoading.ResumeLayout(false);
            pnlTKRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBoxTK).EndInit();
            pnlRegistrationContent.ResumeLayout(false);
            pnlRegHeader.ResumeLayout(false);
            pnlRegHeader.PerformLayout();
            pnlRegLeft.ResumeLayout(false);
            pnlRegLeft.PerformLayout();
            pnlRegRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            pnlBioManagerContent.ResumeLayout(false);
            pnlBioHeader.ResumeLayout(false);
            pnlBioHeader.PerformLayout();
            pnlLocal.ResumeLayout(false);
            pnlLocal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvLocalBio).EndInit();
            pnlServer.ResumeLayout(false);
            pnlServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvServerBio).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
            ResumeLayout(false);
        }
    }
}
