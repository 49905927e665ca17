/*
 * Asks for a pass phrase, hashes it with MD5 and compares the result with the stored PassValue of
 * the AppSettings the caller passes in. Either outcome closes the form, so the caller shows it,
 * waits for it to close and then reads Authenticated to decide whether to continue. UpdateLanguage
 * replaces the designer's captions and the failure message with strings from the CopDadString
 * resources.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;

namespace CYBEVIO.CopDad
{
	/// <summary>
	/// Summary description for frmLogOn.
	/// </summary>
	public class frmLogOn : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblPassPhrase;
		private System.Windows.Forms.TextBox txtPassPhrase;
		private System.Windows.Forms.Button btnLogOn;
		
		//Reference to the AppSettings file
		private AppSettings appSet;
		
		//Does the user enter the right password?
		private bool authenticated;
		
		/// <summary>
		/// Warning text shown on a wrong pass phrase; it is filled only by UpdateLanguage.
		/// </summary>
		private string notAuthenticated;
		
		public frmLogOn(AppSettings appSet)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Starts false, so closing the form any way other than with a matching pass phrase
			// reads as a failed log on.
			authenticated = false;
			this.appSet = appSet;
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
			this.lblPassPhrase = new System.Windows.Forms.Label();
			this.txtPassPhrase = new System.Windows.Forms.TextBox();
			this.btnLogOn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPassPhrase
			// 
			this.lblPassPhrase.Location = new System.Drawing.Point(8, 8);
			this.lblPassPhrase.Name = "lblPassPhrase";
			this.lblPassPhrase.Size = new System.Drawing.Size(232, 16);
			this.lblPassPhrase.TabIndex = 0;
			this.lblPassPhrase.Text = "Pass Phrase";
			// 
			// txtPassPhrase
			// 
			this.txtPassPhrase.Location = new System.Drawing.Point(8, 26);
			this.txtPassPhrase.Name = "txtPassPhrase";
			this.txtPassPhrase.PasswordChar = '*';
			this.txtPassPhrase.Size = new System.Drawing.Size(232, 20);
			this.txtPassPhrase.TabIndex = 1;
			this.txtPassPhrase.Text = "";
			// 
			// btnLogOn
			// 
			this.btnLogOn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLogOn.Location = new System.Drawing.Point(80, 56);
			this.btnLogOn.Name = "btnLogOn";
			this.btnLogOn.Size = new System.Drawing.Size(88, 23);
			this.btnLogOn.TabIndex = 2;
			this.btnLogOn.Text = "Log On";
			this.btnLogOn.Click += new System.EventHandler(this.btnLogOn_Click);
			// 
			// frmLogOn
			// 
			this.AcceptButton = this.btnLogOn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(250, 88);
			this.Controls.Add(this.btnLogOn);
			this.Controls.Add(this.txtPassPhrase);
			this.Controls.Add(this.lblPassPhrase);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "frmLogOn";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "CopDad Log On";
			this.ResumeLayout(false);

		}
		#endregion

		public void UpdateLanguage()
		{
			try
			{
				System.Resources.ResourceManager resManager = 
				
					new System.Resources.ResourceManager("CYBEVIO.CopDad.CopDadString",
					
						typeof(frmLogOn).Assembly);
						
				this.Text = resManager.GetString("frmLogOn.Text");
				notAuthenticated = resManager.GetString("frmLogOn.notAuthenticated");
				this.lblPassPhrase.Text = resManager.GetString("frmLogOn.lblPassPhrase");
				this.btnLogOn.Text = resManager.GetString("frmLogOn.btnLogOn");
				
				resManager.ReleaseAllResources();
			}
			catch
			{}
		}

		private void btnLogOn_Click(object sender, System.EventArgs e)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();  // create the instance
			// The 16 hash bytes are turned into a string by ASCII decoding, the same conversion
			// frmPasswordSet uses when it stores PassValue, so both sides must keep it identical
			// for the comparison to match.
			string hashed = System.Text.Encoding.ASCII.GetString(
				md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(txtPassPhrase.Text)));

			if(hashed == appSet.PassValue)
			{
				authenticated = true; 
				this.Close();
			}
			else
			{
				// A wrong phrase gives no second try: the form closes and Authenticated stays
				// false.
				MessageBox.Show(notAuthenticated, "CopDad", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				authenticated = false;
				this.Close();
			}
			
			md5.Clear();
		}


		public bool Authenticated
		{
			get
			{
				return authenticated;
			}
		}
		
	}
}
