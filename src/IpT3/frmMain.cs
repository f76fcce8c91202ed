/*
 * Main window that holds the one firewall being edited and the controls that act on it. Child
 * forms, the new-firewall and save panels, get this form in their constructor and are hosted one
 * at a time in pnlMain. The save, wizard and build buttons and the host group start disabled and
 * are turned on through options(true), which also redraws the host list from THEFirewall.Hosts.
 * The host list holds ZoneIpv4 objects directly, and adding or deleting goes through THEFirewall
 * before the list is rebuilt. Build writes the firewall out as a shell script through
 * Builder.BuildFirewall.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IpT3
{
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Null until something outside this class assigns it, and every handler that options(true)
		/// enables dereferences it.
		/// </summary>
		public IpTableFrontEnd.Firewall THEFirewall;
		public string CurrentFileName = "";
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnServiceWizard;
		private System.Windows.Forms.Button btnBuild;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.TextBox txtLog;
		private System.Windows.Forms.GroupBox grpHosts;
		private System.Windows.Forms.ListBox lstHosts;
		private System.Windows.Forms.Label lblHostName;
		private System.Windows.Forms.TextBox txtHostName;
		private System.Windows.Forms.Label lblHostAddress;
		private System.Windows.Forms.TextBox txtHostAddress;
		private System.Windows.Forms.Button btnAddHost;
		private System.Windows.Forms.Button btnDeleteHost;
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
			// Runs after the new-firewall panel is shown, so the save, wizard, build and host
			// controls stay off until options(true) is called.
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
			btnServiceWizard.Enabled = Enabled;
			btnBuild.Enabled = Enabled;
			grpHosts.Enabled = Enabled;
			// The list is redrawn only on enabling, because RefreshHosts reads THEFirewall.Hosts
			// and THEFirewall may still be null while the controls are disabled.
			if (Enabled)
			{
				RefreshHosts();
			}
		}

		private void RefreshHosts()
		{
			lstHosts.Items.Clear();
			// Items appear in the Hashtable's enumeration order, not in the order the hosts were
			// added.
			foreach (IpTableFrontEnd.ZoneIpv4 host in THEFirewall.Hosts.Values)
			{
				lstHosts.Items.Add(host);
			}
		}

		private void lstHosts_Format(object sender, System.Windows.Forms.ListControlConvertEventArgs e)
		{
			// Runs for each item shown, so the list keeps the ZoneIpv4 object itself, which
			// btnDeleteHost_Click reads back, while it shows the object's label.
			e.Value = ((IpTableFrontEnd.ZoneIpv4)e.ListItem).ToStringLabel();
		}

		/// <summary>
		/// The address is a.b.c.d for a single host or a.b.c.d/prefix for a network.
		/// </summary>
		private void btnAddHost_Click(object sender, System.EventArgs e)
		{
			try
			{
				string[] address = txtHostAddress.Text.Trim().Split('/');
				IpTableFrontEnd.ZoneIpv4 host = new IpTableFrontEnd.ZoneIpv4();
				host.Name = txtHostName.Text.Trim();
				host.DigitIP = Array.ConvertAll<string, int>(address[0].Split('.'), Convert.ToInt32);
				host.Prefix = address.Length > 1 ? Convert.ToInt32(address[1]) : 32;
				THEFirewall.AddHost(host);
				RefreshHosts();
				LogToScreen("Host added: " + host.ToStringLabel());
			}
			catch (Exception ex)
			{
				// An empty address, a non-numeric octet or prefix, or an exception from AddHost
				// all land here and are logged, so none of them reaches the ThreadException
				// handler.
				LogToScreen("Host not added: " + ex.Message);
			}
		}

		private void btnDeleteHost_Click(object sender, System.EventArgs e)
		{
			// Does nothing when no item is selected; the host is removed by the Name of the
			// selected object.
			if (lstHosts.SelectedItem != null)
			{
				string name = ((IpTableFrontEnd.ZoneIpv4)lstHosts.SelectedItem).Name;
				THEFirewall.DeleteHost(name);
				RefreshHosts();
				LogToScreen("Host deleted: " + name);
			}
		}

		private void ShowPanel(Form PanelForm)
		{
			// Disposing the current child also removes it from pnlMain.Controls, so the panel
			// holds at most one form and index 0 is always the one on show.
			if (pnlMain.Controls.Count > 0)
			{
				pnlMain.Controls[0].Dispose();
			}
			// A Form must stop being top-level before it can be added to another control's
			// Controls collection.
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
		/// refFirewall is set before the wizard shows; RuleBuilder adds ANY, so the hosts are listed
		/// again after it closes.
		/// </summary>
		public void ShowServiceWizard()
		{
			frmServiceWizard wizard = new frmServiceWizard();
			wizard.refFirewall = THEFirewall;
			// This call is modal and blocks until the wizard closes. ShowDialog does not dispose
			// the form, so it is disposed explicitly on the next line.
			wizard.ShowDialog(this);
			wizard.Dispose();
			RefreshHosts();
		}

		private void btnServiceWizard_Click(object sender, System.EventArgs e)
		{
			ShowServiceWizard();
		}

		private void btnBuild_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfdScript = new SaveFileDialog();
			sfdScript.Filter = "Shell scripts (*.sh)|*.sh";
			sfdScript.RestoreDirectory = true;

			// On OK the script is written to the chosen path; a cancel only logs and writes no
			// file.
			if (sfdScript.ShowDialog() == DialogResult.OK)
			{
				IpTableFrontEnd.Builder.BuildFirewall(THEFirewall, sfdScript.FileName);
				LogToScreen("Script built at " + sfdScript.FileName);
			}
			else
			{
				LogToScreen("Build cancelled");
			}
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
			this.btnServiceWizard = new System.Windows.Forms.Button();
			this.btnBuild = new System.Windows.Forms.Button();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.txtLog = new System.Windows.Forms.TextBox();
			this.grpHosts = new System.Windows.Forms.GroupBox();
			this.lstHosts = new System.Windows.Forms.ListBox();
			this.lblHostName = new System.Windows.Forms.Label();
			this.txtHostName = new System.Windows.Forms.TextBox();
			this.lblHostAddress = new System.Windows.Forms.Label();
			this.txtHostAddress = new System.Windows.Forms.TextBox();
			this.btnAddHost = new System.Windows.Forms.Button();
			this.btnDeleteHost = new System.Windows.Forms.Button();
			this.grpHosts.SuspendLayout();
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
			// btnServiceWizard
			// 
			this.btnServiceWizard.Location = new System.Drawing.Point(12, 106);
			this.btnServiceWizard.Name = "btnServiceWizard";
			this.btnServiceWizard.Size = new System.Drawing.Size(120, 41);
			this.btnServiceWizard.TabIndex = 2;
			this.btnServiceWizard.Text = "Service wizard";
			this.btnServiceWizard.UseVisualStyleBackColor = true;
			this.btnServiceWizard.Click += new System.EventHandler(this.btnServiceWizard_Click);
			// 
			// btnBuild
			// 
			this.btnBuild.Location = new System.Drawing.Point(12, 153);
			this.btnBuild.Name = "btnBuild";
			this.btnBuild.Size = new System.Drawing.Size(120, 41);
			this.btnBuild.TabIndex = 3;
			this.btnBuild.Text = "Build script";
			this.btnBuild.UseVisualStyleBackColor = true;
			this.btnBuild.Click += new System.EventHandler(this.btnBuild_Click);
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
			// grpHosts
			// 
			this.grpHosts.Controls.Add(this.btnDeleteHost);
			this.grpHosts.Controls.Add(this.btnAddHost);
			this.grpHosts.Controls.Add(this.txtHostAddress);
			this.grpHosts.Controls.Add(this.lblHostAddress);
			this.grpHosts.Controls.Add(this.txtHostName);
			this.grpHosts.Controls.Add(this.lblHostName);
			this.grpHosts.Controls.Add(this.lstHosts);
			this.grpHosts.Location = new System.Drawing.Point(553, 12);
			this.grpHosts.Name = "grpHosts";
			this.grpHosts.Size = new System.Drawing.Size(200, 365);
			this.grpHosts.TabIndex = 5;
			this.grpHosts.TabStop = false;
			this.grpHosts.Text = "Hosts";
			// 
			// lstHosts
			// 
			this.lstHosts.FormattingEnabled = true;
			this.lstHosts.Location = new System.Drawing.Point(6, 19);
			this.lstHosts.Name = "lstHosts";
			this.lstHosts.Size = new System.Drawing.Size(188, 212);
			this.lstHosts.TabIndex = 0;
			this.lstHosts.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.lstHosts_Format);
			// 
			// lblHostName
			// 
			this.lblHostName.AutoSize = true;
			this.lblHostName.Location = new System.Drawing.Point(6, 240);
			this.lblHostName.Name = "lblHostName";
			this.lblHostName.Size = new System.Drawing.Size(35, 13);
			this.lblHostName.TabIndex = 1;
			this.lblHostName.Text = "Name";
			// 
			// txtHostName
			// 
			this.txtHostName.Location = new System.Drawing.Point(6, 256);
			this.txtHostName.Name = "txtHostName";
			this.txtHostName.Size = new System.Drawing.Size(188, 20);
			this.txtHostName.TabIndex = 2;
			// 
			// lblHostAddress
			// 
			this.lblHostAddress.AutoSize = true;
			this.lblHostAddress.Location = new System.Drawing.Point(6, 282);
			this.lblHostAddress.Name = "lblHostAddress";
			this.lblHostAddress.Size = new System.Drawing.Size(130, 13);
			this.lblHostAddress.TabIndex = 3;
			this.lblHostAddress.Text = "Address (a.b.c.d/prefix)";
			// 
			// txtHostAddress
			// 
			this.txtHostAddress.Location = new System.Drawing.Point(6, 298);
			this.txtHostAddress.Name = "txtHostAddress";
			this.txtHostAddress.Size = new System.Drawing.Size(188, 20);
			this.txtHostAddress.TabIndex = 4;
			// 
			// btnAddHost
			// 
			this.btnAddHost.Location = new System.Drawing.Point(6, 330);
			this.btnAddHost.Name = "btnAddHost";
			this.btnAddHost.Size = new System.Drawing.Size(90, 27);
			this.btnAddHost.TabIndex = 5;
			this.btnAddHost.Text = "Add";
			this.btnAddHost.UseVisualStyleBackColor = true;
			this.btnAddHost.Click += new System.EventHandler(this.btnAddHost_Click);
			// 
			// btnDeleteHost
			// 
			this.btnDeleteHost.Location = new System.Drawing.Point(104, 330);
			this.btnDeleteHost.Name = "btnDeleteHost";
			this.btnDeleteHost.Size = new System.Drawing.Size(90, 27);
			this.btnDeleteHost.TabIndex = 6;
			this.btnDeleteHost.Text = "Delete";
			this.btnDeleteHost.UseVisualStyleBackColor = true;
			this.btnDeleteHost.Click += new System.EventHandler(this.btnDeleteHost_Click);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(765, 505);
			this.Controls.Add(this.grpHosts);
			this.Controls.Add(this.txtLog);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.btnBuild);
			this.Controls.Add(this.btnServiceWizard);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnNew);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.Text = "IpT3";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.grpHosts.ResumeLayout(false);
			this.grpHosts.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
