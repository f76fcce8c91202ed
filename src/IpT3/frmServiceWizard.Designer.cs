namespace IpT3
{
    partial class frmServiceWizard
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.grp1 = new System.Windows.Forms.GroupBox();
            this.btnNext1 = new System.Windows.Forms.Button();
            this.cmbServices = new System.Windows.Forms.ComboBox();
            this.grp2 = new System.Windows.Forms.GroupBox();
            this.btnNext2 = new System.Windows.Forms.Button();
            this.radioExternal = new System.Windows.Forms.RadioButton();
            this.radioDmz = new System.Windows.Forms.RadioButton();
            this.radioLan = new System.Windows.Forms.RadioButton();
            this.radioLocal = new System.Windows.Forms.RadioButton();
            this.grp3 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chkListBoxClientsOUTSIDE = new System.Windows.Forms.CheckedListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkListBoxClientsDMZ = new System.Windows.Forms.CheckedListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.chkListBoxClientsLocal = new System.Windows.Forms.CheckedListBox();
            this.btnNext3 = new System.Windows.Forms.Button();
            this.chkListBoxClientsLan = new System.Windows.Forms.CheckedListBox();
            this.radioProtected = new System.Windows.Forms.RadioButton();
            this.radioPrivate = new System.Windows.Forms.RadioButton();
            this.radioPublic = new System.Windows.Forms.RadioButton();
            this.btnCreate = new System.Windows.Forms.Button();
            this.grp4 = new System.Windows.Forms.GroupBox();
            this.btnNext4 = new System.Windows.Forms.Button();
            this.cmbProvider = new System.Windows.Forms.ComboBox();
            this.grp1.SuspendLayout();
            this.grp2.SuspendLayout();
            this.grp3.SuspendLayout();
            this.grp4.SuspendLayout();
            this.SuspendLayout();
            // 
            // grp1
            // 
            this.grp1.Controls.Add(this.btnNext1);
            this.grp1.Controls.Add(this.cmbServices);
            this.grp1.Location = new System.Drawing.Point(12, 22);
            this.grp1.Name = "grp1";
            this.grp1.Size = new System.Drawing.Size(300, 91);
            this.grp1.TabIndex = 0;
            this.grp1.TabStop = false;
            this.grp1.Text = "1 - Choose service from list";
            // 
            // btnNext1
            // 
            this.btnNext1.Location = new System.Drawing.Point(219, 62);
            this.btnNext1.Name = "btnNext1";
            this.btnNext1.Size = new System.Drawing.Size(75, 23);
            this.btnNext1.TabIndex = 1;
            this.btnNext1.Text = "Next";
            this.btnNext1.UseVisualStyleBackColor = true;
            this.btnNext1.Click += new System.EventHandler(this.btnNext1_Click);
            // 
            // cmbServices
            // 
            this.cmbServices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbServices.FormattingEnabled = true;
            this.cmbServices.Location = new System.Drawing.Point(6, 29);
            this.cmbServices.Name = "cmbServices";
            this.cmbServices.Size = new System.Drawing.Size(240, 21);
            this.cmbServices.TabIndex = 0;
            // 
            // grp2
            // 
            this.grp2.Controls.Add(this.btnNext2);
            this.grp2.Controls.Add(this.radioExternal);
            this.grp2.Controls.Add(this.radioDmz);
            this.grp2.Controls.Add(this.radioLan);
            this.grp2.Controls.Add(this.radioLocal);
            this.grp2.Location = new System.Drawing.Point(345, 22);
            this.grp2.Name = "grp2";
            this.grp2.Size = new System.Drawing.Size(240, 91);
            this.grp2.TabIndex = 1;
            this.grp2.TabStop = false;
            this.grp2.Text = "2 - Place the service on your network layout";
            this.grp2.Visible = false;
            // 
            // btnNext2
            // 
            this.btnNext2.Location = new System.Drawing.Point(159, 62);
            this.btnNext2.Name = "btnNext2";
            this.btnNext2.Size = new System.Drawing.Size(75, 23);
            this.btnNext2.TabIndex = 4;
            this.btnNext2.Text = "Next";
            this.btnNext2.UseVisualStyleBackColor = true;
            this.btnNext2.Click += new System.EventHandler(this.button1_Click);
            // 
            // radioExternal
            // 
            this.radioExternal.AutoSize = true;
            this.radioExternal.Location = new System.Drawing.Point(92, 52);
            this.radioExternal.Name = "radioExternal";
            this.radioExternal.Size = new System.Drawing.Size(63, 17);
            this.radioExternal.TabIndex = 3;
            this.radioExternal.Text = "External";
            this.radioExternal.UseVisualStyleBackColor = true;
            // 
            // radioDmz
            // 
            this.radioDmz.AutoSize = true;
            this.radioDmz.Location = new System.Drawing.Point(15, 52);
            this.radioDmz.Name = "radioDmz";
            this.radioDmz.Size = new System.Drawing.Size(46, 17);
            this.radioDmz.TabIndex = 2;
            this.radioDmz.Text = "Dmz";
            this.radioDmz.UseVisualStyleBackColor = true;
            // 
            // radioLan
            // 
            this.radioLan.AutoSize = true;
            this.radioLan.Location = new System.Drawing.Point(92, 29);
            this.radioLan.Name = "radioLan";
            this.radioLan.Size = new System.Drawing.Size(43, 17);
            this.radioLan.TabIndex = 1;
            this.radioLan.Text = "Lan";
            this.radioLan.UseVisualStyleBackColor = true;
            // 
            // radioLocal
            // 
            this.radioLocal.AutoSize = true;
            this.radioLocal.Checked = true;
            this.radioLocal.Location = new System.Drawing.Point(15, 29);
            this.radioLocal.Name = "radioLocal";
            this.radioLocal.Size = new System.Drawing.Size(51, 17);
            this.radioLocal.TabIndex = 0;
            this.radioLocal.TabStop = true;
            this.radioLocal.Text = "Local";
            this.radioLocal.UseVisualStyleBackColor = true;
            // 
            // grp3
            // 
            this.grp3.Controls.Add(this.label4);
            this.grp3.Controls.Add(this.chkListBoxClientsOUTSIDE);
            this.grp3.Controls.Add(this.label3);
            this.grp3.Controls.Add(this.chkListBoxClientsDMZ);
            this.grp3.Controls.Add(this.label2);
            this.grp3.Controls.Add(this.label1);
            this.grp3.Controls.Add(this.chkListBoxClientsLocal);
            this.grp3.Controls.Add(this.btnNext3);
            this.grp3.Controls.Add(this.chkListBoxClientsLan);
            this.grp3.Controls.Add(this.radioProtected);
            this.grp3.Controls.Add(this.radioPrivate);
            this.grp3.Controls.Add(this.radioPublic);
            this.grp3.Location = new System.Drawing.Point(12, 132);
            this.grp3.Name = "grp3";
            this.grp3.Size = new System.Drawing.Size(573, 223);
            this.grp3.TabIndex = 2;
            this.grp3.TabStop = false;
            this.grp3.Text = "3 - Choose service securiti profile";
            this.grp3.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(402, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(140, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Hosts placed OUTSIDE";
            // 
            // chkListBoxClientsOUTSIDE
            // 
            this.chkListBoxClientsOUTSIDE.Enabled = false;
            this.chkListBoxClientsOUTSIDE.FormattingEnabled = true;
            this.chkListBoxClientsOUTSIDE.Location = new System.Drawing.Point(405, 134);
            this.chkListBoxClientsOUTSIDE.Name = "chkListBoxClientsOUTSIDE";
            this.chkListBoxClientsOUTSIDE.Size = new System.Drawing.Size(145, 79);
            this.chkListBoxClientsOUTSIDE.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(187, 120);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(130, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Hosts placed on DMZ";
            // 
            // chkListBoxClientsDMZ
            // 
            this.chkListBoxClientsDMZ.Enabled = false;
            this.chkListBoxClientsDMZ.FormattingEnabled = true;
            this.chkListBoxClientsDMZ.Location = new System.Drawing.Point(190, 134);
            this.chkListBoxClientsDMZ.Name = "chkListBoxClientsDMZ";
            this.chkListBoxClientsDMZ.Size = new System.Drawing.Size(145, 79);
            this.chkListBoxClientsDMZ.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(402, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Hosts placed Locally";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(187, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(127, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Hosts placed on LAN";
            // 
            // chkListBoxClientsLocal
            // 
            this.chkListBoxClientsLocal.Enabled = false;
            this.chkListBoxClientsLocal.FormattingEnabled = true;
            this.chkListBoxClientsLocal.Location = new System.Drawing.Point(405, 30);
            this.chkListBoxClientsLocal.Name = "chkListBoxClientsLocal";
            this.chkListBoxClientsLocal.Size = new System.Drawing.Size(145, 79);
            this.chkListBoxClientsLocal.TabIndex = 6;
            // 
            // btnNext3
            // 
            this.btnNext3.Location = new System.Drawing.Point(45, 120);
            this.btnNext3.Name = "btnNext3";
            this.btnNext3.Size = new System.Drawing.Size(75, 23);
            this.btnNext3.TabIndex = 5;
            this.btnNext3.Text = "Next";
            this.btnNext3.UseVisualStyleBackColor = true;
            this.btnNext3.Click += new System.EventHandler(this.btnNext3_Click);
            // 
            // chkListBoxClientsLan
            // 
            this.chkListBoxClientsLan.Enabled = false;
            this.chkListBoxClientsLan.FormattingEnabled = true;
            this.chkListBoxClientsLan.Location = new System.Drawing.Point(190, 30);
            this.chkListBoxClientsLan.Name = "chkListBoxClientsLan";
            this.chkListBoxClientsLan.Size = new System.Drawing.Size(145, 79);
            this.chkListBoxClientsLan.TabIndex = 3;
            // 
            // radioProtected
            // 
            this.radioProtected.AutoSize = true;
            this.radioProtected.Location = new System.Drawing.Point(83, 30);
            this.radioProtected.Name = "radioProtected";
            this.radioProtected.Size = new System.Drawing.Size(71, 17);
            this.radioProtected.TabIndex = 2;
            this.radioProtected.Text = "Protected";
            this.radioProtected.UseVisualStyleBackColor = true;
            this.radioProtected.CheckedChanged += new System.EventHandler(this.radioProtected_CheckedChanged);
            // 
            // radioPrivate
            // 
            this.radioPrivate.AutoSize = true;
            this.radioPrivate.Location = new System.Drawing.Point(6, 63);
            this.radioPrivate.Name = "radioPrivate";
            this.radioPrivate.Size = new System.Drawing.Size(58, 17);
            this.radioPrivate.TabIndex = 1;
            this.radioPrivate.Text = "Private";
            this.radioPrivate.UseVisualStyleBackColor = true;
            // 
            // radioPublic
            // 
            this.radioPublic.AutoSize = true;
            this.radioPublic.Checked = true;
            this.radioPublic.Location = new System.Drawing.Point(6, 30);
            this.radioPublic.Name = "radioPublic";
            this.radioPublic.Size = new System.Drawing.Size(54, 17);
            this.radioPublic.TabIndex = 0;
            this.radioPublic.TabStop = true;
            this.radioPublic.Text = "Public";
            this.radioPublic.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(345, 384);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(240, 64);
            this.btnCreate.TabIndex = 3;
            this.btnCreate.Text = "Go!";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Visible = false;
            this.btnCreate.Click += new System.EventHandler(this.button2_Click);
            // 
            // grp4
            // 
            this.grp4.Controls.Add(this.btnNext4);
            this.grp4.Controls.Add(this.cmbProvider);
            this.grp4.Location = new System.Drawing.Point(12, 361);
            this.grp4.Name = "grp4";
            this.grp4.Size = new System.Drawing.Size(246, 87);
            this.grp4.TabIndex = 4;
            this.grp4.TabStop = false;
            this.grp4.Text = "4 - Choose service provider";
            this.grp4.Visible = false;
            // 
            // btnNext4
            // 
            this.btnNext4.Location = new System.Drawing.Point(159, 57);
            this.btnNext4.Name = "btnNext4";
            this.btnNext4.Size = new System.Drawing.Size(75, 23);
            this.btnNext4.TabIndex = 6;
            this.btnNext4.Text = "Next";
            this.btnNext4.UseVisualStyleBackColor = true;
            this.btnNext4.Click += new System.EventHandler(this.btnNext4_Click);
            // 
            // cmbProvider
            // 
            this.cmbProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProvider.FormattingEnabled = true;
            this.cmbProvider.Location = new System.Drawing.Point(15, 24);
            this.cmbProvider.Name = "cmbProvider";
            this.cmbProvider.Size = new System.Drawing.Size(188, 21);
            this.cmbProvider.TabIndex = 1;
            // 
            // frmServiceWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 461);
            this.Controls.Add(this.grp4);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.grp3);
            this.Controls.Add(this.grp2);
            this.Controls.Add(this.grp1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmServiceWizard";
            this.Text = "Service Wizard";
            this.Load += new System.EventHandler(this.frmServiceWizard_Load);
            this.grp1.ResumeLayout(false);
            this.grp2.ResumeLayout(false);
            this.grp2.PerformLayout();
            this.grp3.ResumeLayout(false);
            this.grp3.PerformLayout();
            this.grp4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grp1;
        private System.Windows.Forms.ComboBox cmbServices;
        private System.Windows.Forms.Button btnNext1;
        private System.Windows.Forms.GroupBox grp2;
        private System.Windows.Forms.Button btnNext2;
        private System.Windows.Forms.RadioButton radioExternal;
        private System.Windows.Forms.RadioButton radioDmz;
        private System.Windows.Forms.RadioButton radioLan;
        private System.Windows.Forms.RadioButton radioLocal;
        private System.Windows.Forms.GroupBox grp3;
        private System.Windows.Forms.RadioButton radioProtected;
        private System.Windows.Forms.RadioButton radioPrivate;
        private System.Windows.Forms.RadioButton radioPublic;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.GroupBox grp4;
        private System.Windows.Forms.CheckedListBox chkListBoxClientsLan;
        private System.Windows.Forms.Button btnNext3;
        private System.Windows.Forms.ComboBox cmbProvider;
        private System.Windows.Forms.Button btnNext4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox chkListBoxClientsLocal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckedListBox chkListBoxClientsOUTSIDE;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckedListBox chkListBoxClientsDMZ;
    }
}
