using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IpT3
{
	public class frmMain : System.Windows.Forms.Form
	{
		public IpTableFrontEnd.Firewall THEFirewall;
		public string CurrentFileName = "";
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.TextBox txtLog;
		/// <summary>
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmMain()
		{
			//
			// Necessario per il supporto di Progettazione Windows Form
			//
			InitializeComponent();
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			btnNew_Click(sender, e);
			options(false);
		}

		public void LogToScreen(string Message)
		{
			txtLog.AppendText(Message + Environment.NewLine);
		}

		/// <summary>
		/// Enables the controls that need a firewall; enabling also shows THEFirewall again.
		/// </summary>
		public void options(bool Enabled)
		{
			btnSave.Enabled = Enabled;
		}

		private void ShowPanel(Form PanelForm)
		{
			if (pnlMain.Controls.Count > 0)
			{
				pnlMain.Controls[0].Dispose();
			}
			PanelForm.TopLevel = false;
			pnlMain.Controls.Add(PanelForm);
			PanelForm.Show();
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			ShowPanel(new frmNewFirewall(this));
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			ShowPanel(new frmSave(this));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione Windows Form
		/// <summary>
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnNew = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.txtLog = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(12, 12);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(120, 41);
			this.btnNew.TabIndex = 0;
			this.btnNew.Text = "New";
			this.btnNew.UseVisualStyleBackColor = true;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(12, 59);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(120, 41);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// pnlMain
			// 
			this.pnlMain.Location = new System.Drawing.Point(138, 12);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(409, 365);
			this.pnlMain.TabIndex = 4;
			// 
			// txtLog
			// 
			this.txtLog.Location = new System.Drawing.Point(12, 383);
			this.txtLog.Multiline = true;
			this.txtLog.Name = "txtLog";
			this.txtLog.ReadOnly = true;
			this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtLog.Size = new System.Drawing.Size(741, 110);
			this.txtLog.TabIndex = 6;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(765, 505);
			this.Controls.Add(this.txtLog);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnNew);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.Text = "IpT3";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
