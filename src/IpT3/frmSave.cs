/*
 * Borderless form whose two buttons write the main window's THEFirewall to disk with
 * BinaryFormatter, producing the .FwBOX files that frmNewFirewall loads. Save As (button2_Click)
 * asks for a path, records it as CurrentFileName and puts it in the caption. Save (button1_Click)
 * reuses CurrentFileName and falls back to Save As when it is empty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IpT3
{
	public class frmSave : System.Windows.Forms.Form
	{
		private frmMain _refMain;
		private System.Windows.Forms.Button btnSaveAS;
		private System.Windows.Forms.Button btnSave;
		/// <summary>
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmSave(frmMain refMAIN)
		{
			//
			// Necessario per il supporto di Progettazione Windows Form
			//
			InitializeComponent();
			_refMain=refMAIN;
		}

		private void frmSave_Load(object sender, System.EventArgs e)
		{
		
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog ofdFireWallOpen     = new SaveFileDialog();
			ofdFireWallOpen.InitialDirectory   = Application.StartupPath;
			// Only the .FwBOX filter is offered here, while the load dialog also allows all files.
			ofdFireWallOpen.Filter             = "Firewall files (*.FwBOX)|*.FwBOX";
			ofdFireWallOpen.FilterIndex        = 1;
			ofdFireWallOpen.RestoreDirectory   = true;

			if(ofdFireWallOpen.ShowDialog()== DialogResult.OK)
			{
				System.Runtime.Serialization.IFormatter ObjSerializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				_refMain.CurrentFileName=ofdFireWallOpen.FileName;
				// FileMode.Create truncates an existing file, so saving over a previous config
				// replaces it completely; FileShare.None stops other opens while writing.
				System.IO.Stream Writer = new System.IO.FileStream(ofdFireWallOpen.FileName, System.IO.FileMode.Create,System.IO.FileAccess.Write, System.IO.FileShare.None);
				ObjSerializer.Serialize(Writer, _refMain.THEFirewall );
				Writer.Close();
				_refMain.CurrentFileName=ofdFireWallOpen.FileName;
				_refMain.Text = ofdFireWallOpen.FileName;
				_refMain.LogToScreen("Config saved at " +_refMain.CurrentFileName);
			}
			else
			{
				_refMain.LogToScreen("Save cancelled");
			}
			ofdFireWallOpen=null;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// An empty name, as set by Blank and Wizard in frmNewFirewall, means no file exists
			// yet, so the user is sent to Save As.
			if (_refMain.CurrentFileName == "")
			{
				button2_Click(sender,e);
			}
			else
			{
					System.Runtime.Serialization.IFormatter ObjSerializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					// Overwrites the last loaded or saved file without prompting; the caption and
					// CurrentFileName stay as they are.
					System.IO.Stream Writer = new System.IO.FileStream(_refMain.CurrentFileName, System.IO.FileMode.Create,System.IO.FileAccess.Write, System.IO.FileShare.None);
					ObjSerializer.Serialize(Writer, _refMain.THEFirewall );
					Writer.Close();
					_refMain.LogToScreen("Config saved");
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
			this.btnSaveAS = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnSaveAS
			// 
			this.btnSaveAS.Location = new System.Drawing.Point(38, 217);
			this.btnSaveAS.Name = "btnSaveAS";
			this.btnSaveAS.Size = new System.Drawing.Size(331, 41);
			this.btnSaveAS.TabIndex = 3;
			this.btnSaveAS.Text = "Save As . . .";
			this.btnSaveAS.UseVisualStyleBackColor = true;
			this.btnSaveAS.Click += new System.EventHandler(this.button2_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(39, 107);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(331, 41);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.button1_Click);
			// 
			// frmSave
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(409, 365);
			this.Controls.Add(this.btnSaveAS);
			this.Controls.Add(this.btnSave);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmSave";
			this.Text = "frmSave";
			this.Load += new System.EventHandler(this.frmSave_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
