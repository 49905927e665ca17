/*
 * Lets the user turn password sign-in on or off and set a new pass phrase, reading and writing the
 * settings file whose path the caller gives. The constructor loads AppSettings from that file and
 * mirrors UsePassword into the check box and the enabled state of the password group, and the
 * check box keeps the group in step after that. On OK the choices are written back to the same
 * file, with the new phrase stored as an MD5 hash in the form frmLogOn compares against.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace CYBEVIO.CopDad
{
	/// <summary>
	/// Summary description for frmPasswordSet.
	/// </summary>
	public class frmPasswordSet : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkWithPass;
		private System.Windows.Forms.TextBox txtNewPass;
		private System.Windows.Forms.Label lblNewPass;
		private System.Windows.Forms.TextBox txtConfirmNewPass;
		private System.Windows.Forms.Label lblConfirm;
		private System.Windows.Forms.Button btnOK;

		/// <summary>
		/// Filled from resources by UpdateLanguage and shown when the two password entries differ.
		/// </summary>
		private string passwordDifferent = "";
		private AppSettings appSet;
		private System.Windows.Forms.GroupBox grpBxPass;
		private string settingsFilePath = "";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmPasswordSet(string settingsFilePath)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			appSet = new AppSettings();
			this.settingsFilePath = settingsFilePath;
			appSet.DeSerializeFromFile(settingsFilePath);
			this.chkWithPass.Checked = appSet.UsePassword;
			this.grpBxPass.Enabled = appSet.UsePassword;
			UpdateLanguage();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpBxPass = new System.Windows.Forms.GroupBox();
			this.txtConfirmNewPass = new System.Windows.Forms.TextBox();
			this.lblConfirm = new System.Windows.Forms.Label();
			this.txtNewPass = new System.Windows.Forms.TextBox();
			this.lblNewPass = new System.Windows.Forms.Label();
			this.chkWithPass = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpBxPass.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpBxPass
			// 
			this.grpBxPass.Controls.Add(this.txtConfirmNewPass);
			this.grpBxPass.Controls.Add(this.lblConfirm);
			this.grpBxPass.Controls.Add(this.txtNewPass);
			this.grpBxPass.Controls.Add(this.lblNewPass);
			this.grpBxPass.Location = new System.Drawing.Point(8, 16);
			this.grpBxPass.Name = "grpBxPass";
			this.grpBxPass.Size = new System.Drawing.Size(304, 80);
			this.grpBxPass.TabIndex = 0;
			this.grpBxPass.TabStop = false;
			// 
			// txtConfirmNewPass
			// 
			this.txtConfirmNewPass.Location = new System.Drawing.Point(152, 48);
			this.txtConfirmNewPass.Name = "txtConfirmNewPass";
			this.txtConfirmNewPass.PasswordChar = '*';
			this.txtConfirmNewPass.Size = new System.Drawing.Size(144, 20);
			this.txtConfirmNewPass.TabIndex = 5;
			this.txtConfirmNewPass.Text = "";
			// 
			// lblConfirm
			// 
			this.lblConfirm.Location = new System.Drawing.Point(8, 50);
			this.lblConfirm.Name = "lblConfirm";
			this.lblConfirm.Size = new System.Drawing.Size(136, 16);
			this.lblConfirm.TabIndex = 4;
			this.lblConfirm.Text = "Confirm Password";
			// 
			// txtNewPass
			// 
			this.txtNewPass.Location = new System.Drawing.Point(152, 24);
			this.txtNewPass.Name = "txtNewPass";
			this.txtNewPass.PasswordChar = '*';
			this.txtNewPass.Size = new System.Drawing.Size(144, 20);
			this.txtNewPass.TabIndex = 3;
			this.txtNewPass.Text = "";
			// 
			// lblNewPass
			// 
			this.lblNewPass.Location = new System.Drawing.Point(8, 26);
			this.lblNewPass.Name = "lblNewPass";
			this.lblNewPass.Size = new System.Drawing.Size(136, 16);
			this.lblNewPass.TabIndex = 2;
			this.lblNewPass.Text = "New Password";
			// 
			// chkWithPass
			// 
			this.chkWithPass.Location = new System.Drawing.Point(16, 8);
			this.chkWithPass.Name = "chkWithPass";
			this.chkWithPass.Size = new System.Drawing.Size(184, 24);
			this.chkWithPass.TabIndex = 1;
			this.chkWithPass.Text = "Sign in with password";
			this.chkWithPass.CheckedChanged += new System.EventHandler(this.chkWithPass_CheckedChanged);
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(120, 104);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmPasswordSet
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(314, 136);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkWithPass);
			this.Controls.Add(this.grpBxPass);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "frmPasswordSet";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Password Settings";
			this.grpBxPass.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void UpdateLanguage()
		{
			try
			{
				System.Resources.ResourceManager resManager =
					new System.Resources.ResourceManager("CYBEVIO.CopDad.CopDadString",
					typeof(frmPasswordSet).Assembly);

				this.Text = resManager.GetString("frmPasswordSet.Text");
				passwordDifferent = resManager.GetString("frmPasswordSet.passwordDifferent");
				this.lblConfirm.Text = resManager.GetString("frmPasswordSet.lblConfirm");
				this.lblNewPass.Text = resManager.GetString("frmPasswordSet.lblNewPass");
				this.chkWithPass.Text = resManager.GetString("frmPasswordSet.chkWithPass");
				this.btnOK.Text = resManager.GetString("frmPasswordSet.btnOK");

				resManager.ReleaseAllResources();
			}
			catch
			{}
		}

		private void chkWithPass_CheckedChanged(object sender, System.EventArgs e)
		{
			this.grpBxPass.Enabled = chkWithPass.Checked;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			appSet.UsePassword = chkWithPass.Checked;
			// The current thread's culture is saved with the settings on every OK, even when no
			// password changes.
			this.appSet.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			
			// An empty new password keeps the stored PassValue unchanged, so the check box alone
			// can be toggled without entering the phrase again.
			if(this.txtNewPass.Text != "")
			{
				if(this.txtNewPass.Text != this.txtConfirmNewPass.Text)
				{
					//Passwords are different, don't continue
					MessageBox.Show(this.passwordDifferent, "CopDad", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Returns before saving and before Close, so the form stays open for
					// correction; UsePassword and Culture are already changed in memory but not
					// yet written.
					return;
				}
				MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();  // create the instance
				// Uses the same UTF-8, MD5 and ASCII-decoding chain as frmLogOn does at log on;
				// changing one side alone makes every stored phrase fail to match.
				appSet.PassValue = System.Text.Encoding.ASCII.GetString(
					md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(this.txtNewPass.Text)));

				md5.Clear();
			}

			appSet.SerializeIntoFile(this.settingsFilePath);
			this.Close();
		}
	}
}
