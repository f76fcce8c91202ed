/*
 * Borderless form with three buttons that each replace the main window's firewall configuration.
 * Blank creates an empty Firewall, Wizard creates one, fills it from this machine's devices and
 * then opens the service wizard, and Load reads one from a .FwBOX file picked by the user. Every
 * handler writes through the frmMain reference given to the constructor: it sets THEFirewall,
 * CurrentFileName and the window caption, calls options(true), and logs one line to the main
 * window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace IpT3
{
	public class frmNewFirewall : System.Windows.Forms.Form
	{
		/// <summary>
		/// Main window that owns the current configuration; each button handler reads and writes
		/// its state only through this reference.
		/// </summary>
		private frmMain _refMain;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;

		/// <summary>
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmNewFirewall(frmMain refMAIN)
		{
			//
			// Necessario per il supporto di Progettazione Windows Form
			//
			InitializeComponent();
			_refMain=refMAIN;
		}

		private void frmNewFirewall_Load(object sender, System.EventArgs e)
		{
		
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			_refMain.THEFirewall=new IpTableFrontEnd.Firewall();
			_refMain.Text = "blank";
			// An empty CurrentFileName marks the configuration as never saved, which makes the
			// Save button in frmSave go to Save As instead.
			_refMain.CurrentFileName="";
			_refMain.options(true);
			_refMain.LogToScreen("New config generated");
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			_refMain.THEFirewall=new IpTableFrontEnd.Firewall();
			_refMain.Text = "blank";
			_refMain.CurrentFileName="";
			// Runs after the new Firewall is assigned, so the devices land in the fresh
			// configuration and not the one it replaced.
			Wizard.RetrieveDevices(_refMain.THEFirewall);
			_refMain.options(true);
			_refMain.LogToScreen("New config generated from this machine's devices");
			_refMain.ShowServiceWizard();
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog  ofdFireWallOpen    = new OpenFileDialog();
			ofdFireWallOpen.InitialDirectory   = Application.StartupPath;
			ofdFireWallOpen.Filter             = "Firewall files (*.FwBOX)|*.FwBOX|All files (*.*)|*.*";
			ofdFireWallOpen.FilterIndex        = 1;
			ofdFireWallOpen.RestoreDirectory   = true;

			if(ofdFireWallOpen.ShowDialog()== DialogResult.OK)
			{
				System.Runtime.Serialization.IFormatter ObjSerializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				// The binder is set before Deserialize is called, so type resolution for the
				// stored object graph goes through FirewallBinder.
				ObjSerializer.Binder = new FirewallBinder();
				System.IO.Stream Reader = new System.IO.FileStream(ofdFireWallOpen.FileName,System.IO.FileMode.Open,System.IO.FileAccess.Read, System.IO.FileShare.Read);
				// If Deserialize throws, the finally still releases the file and the exception
				// propagates before THEFirewall, the caption or the file name change.
				try
				{
					_refMain.THEFirewall = (IpTableFrontEnd.Firewall)ObjSerializer.Deserialize(Reader);
				}
				finally
				{
					Reader.Close();
				}
				// File name, caption and options are updated only after a successful load.
				_refMain.CurrentFileName=ofdFireWallOpen.FileName;
				_refMain.Text = ofdFireWallOpen.FileName;
				_refMain.options(true);
				_refMain.LogToScreen("Config loaded at " +_refMain.CurrentFileName);
			}
			else
			{
				_refMain.LogToScreen("Load cancelled");
			}
			ofdFireWallOpen=null;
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
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(43, 46);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(331, 41);
			this.button1.TabIndex = 0;
			this.button1.Text = "Blank";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(42, 156);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(331, 41);
			this.button2.TabIndex = 1;
			this.button2.Text = "Wizard";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(42, 265);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(331, 41);
			this.button3.TabIndex = 2;
			this.button3.Text = "Load";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// frmNewFirewall
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(409, 365);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmNewFirewall";
			this.Text = "frmNewFirewall";
			this.Load += new System.EventHandler(this.frmNewFirewall_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
