/*
 * Shows the About dialog and, once it loads, runs a licence check on a background thread that
 * decides whether the Register button appears or the application exits. CheckSystem first tries
 * the file named by msgFilePath in the startup folder, decrypted with a key from the hardware ID.
 * If that fails, it falls back to a file in the system folder, guarded by a registry checksum and
 * a stored expiry date, and creates a fresh seven-day record when none exists. Every outcome
 * reaches the UI thread through Invoke on FxnCheckRet, which tells outcomes apart by message
 * length. RegProduct writes a new file from the serial entered in frmRegister and reruns
 * CheckSystem.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using CYBEVIO.UtilityLibrary.General.Tools;
using CYBEVIO.Data;
using CYBEVIO.Cryptography;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Microsoft.Win32;

namespace CYBEVIO.Screenspy.GUI
{
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblWarning;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblCopyRight;
		private System.Windows.Forms.LinkLabel lnkLblWebSite;
		private System.Windows.Forms.Button btnRegister;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set to 16 bytes by each successful branch of CheckSystem as MD5(keySeed) XOR
		/// MD5(CreateSignature(key)); it is written from the background thread.
		/// </summary>
		byte[] cryptArr;

		/// <summary>
		/// Letters of the key sequence matched so far by btnOK_KeyPress; its length selects which
		/// letter is expected next.
		/// </summary>
		private string eEgg="";
		/// <summary>
		/// Both messages are filled by UpdateLanguage and shown by btnRegister_Click; they stay
		/// empty if loading the resources fails.
		/// </summary>
		private string errorRegister="";
		private string invalidData="";

		public frmAbout()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must run after InitializeComponent because it writes to btnRegister, which
			// InitializeComponent creates.
			UpdateLanguage();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (frmAbout));
			this.lblWarning = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblCopyRight = new System.Windows.Forms.Label();
			this.lnkLblWebSite = new System.Windows.Forms.LinkLabel();
			this.btnRegister = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblWarning
			// 
			this.lblWarning.Location = new System.Drawing.Point(16, 168);
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Size = new System.Drawing.Size(368, 80);
			this.lblWarning.TabIndex = 0;
			this.lblWarning.Text = "Warning: this computer program is protected by copyright law and internaltional t" +
				"reaties. Unauthorized reproduction or distribution of this program, or any porti" +
				"on of it, may result in severe  civil and criminal penalties, and will be prosec" +
				"uted to the maximum extent possible under the law.";
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.btnOK.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnOK.Location = new System.Drawing.Point(288, 264);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 18;
			this.btnOK.Text = "OK";
			this.btnOK.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnOK_KeyPress);
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(90, 90);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 19;
			this.pictureBox1.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(120, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(232, 40);
			this.lblTitle.TabIndex = 20;
			this.lblTitle.Text = "Virtual Screen Spy® 1.2.2";
			// 
			// lblCopyRight
			// 
			this.lblCopyRight.Location = new System.Drawing.Point(112, 72);
			this.lblCopyRight.Name = "lblCopyRight";
			this.lblCopyRight.Size = new System.Drawing.Size(248, 40);
			this.lblCopyRight.TabIndex = 21;
			this.lblCopyRight.Text = "Copyright© Contoso Labs 2005-2006. All rights reserved.";
			// 
			// lnkLblWebSite
			// 
			this.lnkLblWebSite.Location = new System.Drawing.Point(16, 128);
			this.lnkLblWebSite.Name = "lnkLblWebSite";
			this.lnkLblWebSite.Size = new System.Drawing.Size(360, 16);
			this.lnkLblWebSite.TabIndex = 23;
			this.lnkLblWebSite.TabStop = true;
			this.lnkLblWebSite.Text = "http://www.contosolabs.example";
			this.lnkLblWebSite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lnkLblWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLblWebSite_LinkClicked);
			// 
			// btnRegister
			// 
			this.btnRegister.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnRegister.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.btnRegister.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnRegister.Location = new System.Drawing.Point(192, 264);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Size = new System.Drawing.Size(80, 24);
			this.btnRegister.TabIndex = 18;
			this.btnRegister.Text = "Register";
			this.btnRegister.Visible = false;
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(394, 296);
			this.Controls.Add(this.lnkLblWebSite);
			this.Controls.Add(this.lblCopyRight);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblWarning);
			this.Controls.Add(this.btnRegister);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.Load += new System.EventHandler(this.frmAbout_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmAbout_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reads localized texts from the ScreenSpyString resource in this assembly; any failure is
		/// swallowed, so the designer texts remain and the two message fields keep their previous
		/// values.
		/// </summary>
		public void UpdateLanguage()
		{
			try
			{
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager("CYBEVIO.Screenspy.GUI.ScreenSpyString", typeof (frmAbout).Assembly);
				this.Text=resources.GetString("frmAbout.Text");
				this.btnRegister.Text=resources.GetString("frmAbout.btnRegister");
				errorRegister=resources.GetString("frmAbout.errorRegister");
				invalidData=resources.GetString("frmAbout.invalidData");
				resources.ReleaseAllResources();
			}
			catch
			{
			}
		}

		private void frmAbout_Load(object sender, System.EventArgs e)
		{
			// The check runs off the UI thread so the dialog appears without waiting on file,
			// registry and crypto work; IsBackground keeps the thread from holding the process
			// open when the application closes.
			Thread thrdCheck=new Thread(this.CheckSystem);
			thrdCheck.IsBackground=true;
			thrdCheck.Start();
		}

		private void frmAbout_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws a 3-pixel light grey line at y 200 on every paint, through a Graphics taken
			// from the window handle rather than e.Graphics, and disposes both pen and Graphics
			// each time.
			Graphics g=Graphics.FromHwnd(this.Handle);
			Pen pen=new Pen(Color.LightGray,3);
			g.DrawLine(pen,10,200,370,200);
			pen.Dispose();
			g.Dispose();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Carries the outcome message bytes and an optional day count from CheckSystem to
		/// FxnCheckRet on the UI thread.
		/// </summary>
		private delegate void delResult(byte[] res,object val);
		

		private void lnkLblWebSite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Process.Start with a URL opens the default browser; a Win32Exception means the
				// shell found no handler, and any other failure gets the general message.
				System.Diagnostics.Process.Start("http://www.contosolabs.example");
			}
			catch (System.ComponentModel.Win32Exception)
			{
				MessageBox.Show("No Registered Browser is found","Virtual Screen Spy",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			catch (System.Exception)
			{
				MessageBox.Show("An error Occurred while launching the browser","Virtual Screen Spy",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		private void btnOK_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// A small state machine over a fixed five-letter sequence, compared in lower case:
			// each correct key appends to eEgg and any other key clears it. A wrong key never
			// starts a new match even if it is the first letter. After the fifth letter the
			// message box is shown and the state resets.
			switch (eEgg.Length)
			{
				case 0:
					if (e.KeyChar.ToString().ToLower()=="j")
					{
						eEgg+=e.KeyChar.ToString().ToLower();
					}
					else
					{
						eEgg="";
					}
					break;
				case 1:
					if (e.KeyChar.ToString().ToLower()=="i")
					{
						eEgg+=e.KeyChar.ToString().ToLower();
					}
					else
					{
						eEgg="";
					}
					break;
				case 2:
					if (e.KeyChar.ToString().ToLower()=="m")
					{
						eEgg+=e.KeyChar.ToString().ToLower();
					}
					else
					{
						eEgg="";
					}
					break;
				case 3:
					if (e.KeyChar.ToString().ToLower()=="m")
					{
						eEgg+=e.KeyChar.ToString().ToLower();
					}
					else
					{
						eEgg="";
					}
					break;
				case 4:
					if (e.KeyChar.ToString().ToLower()=="y")
					{
						MessageBox.Show("Robin has Launched an Egg\nThe Egg says Hello.","Robin");
						eEgg="";
					}
					else
					{
						eEgg="";
					}
					break;
				default:
					eEgg="";
					break;
			}
		}

		/// <summary>
		/// Turns any input into 32 bytes. It hashes the input with MD5, then runs eight rounds,
		/// each XORing the 16 bytes with one trans array, ORing with the next, and hashing again
		/// before the following round. The value after round eight becomes bytes 0-15. The same
		/// eight rounds, continued from that value, give bytes 16-31. The result depends only on
		/// the input, so the same key always yields the same signature.
		/// </summary>
		private byte[] CreateSignature(byte[] baseTrans)
		{
			int cnt=0;
			byte[] trans1=new byte[16];
			byte[] trans2=new byte[16];
			byte[] trans3=new byte[16];
			byte[] trans11=new byte[16];
			byte[] trans12=new byte[16];
			byte[] trans13=new byte[16];
			byte[] trans21=new byte[16];
			byte[] trans22=new byte[16];
			byte[] trans23=new byte[16];
			byte[] trans31=new byte[16];
			byte[] trans32=new byte[16];
			byte[] trans33=new byte[16];
			byte[] trans41=new byte[16];
			byte[] trans42=new byte[16];
			byte[] trans43=new byte[16];
			byte[] trans51=new byte[16];
			byte[] temp=new byte[16];
			byte[] Sum=new byte[16];
			byte[] MD5Res=new byte[16];
			byte[] FinalSum=new byte[32];
			MD5CryptoServiceProvider md5=new MD5CryptoServiceProvider();
			temp=md5.ComputeHash(baseTrans);
			// add trans 1
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans1[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans2[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans3[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans11[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans12[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans13[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans21[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans22[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans23[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans31[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans32[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans33[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans41[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans42[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans43[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans51[cnt]);
			}

			// The first half of the result is the state after the eighth round.
			for (cnt=0;cnt<16;cnt++)
			{
				FinalSum[cnt]=MD5Res[cnt];
			}

			// The second pass starts again at trans1 and reuses the same array order as the first.
			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans1[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans2[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans3[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans11[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans12[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans13[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans21[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans22[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans23[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans31[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans32[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans33[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans41[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans42[cnt]);
			}

			temp=md5.ComputeHash(MD5Res);
			for (cnt=0;cnt<16;cnt++)
			{
				Sum[cnt]=(byte)(temp[cnt]^trans43[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				MD5Res[cnt]=(byte)(Sum[cnt]|trans51[cnt]);
			}
			for (cnt=0;cnt<16;cnt++)
			{
				FinalSum[cnt+16]=MD5Res[cnt];
			}
			md5.Clear();

			return FinalSum;
		}

		/// <summary>
		/// Decides the licence state and always ends by invoking FxnCheckRet with one of four
		/// message arrays, except when an exception escapes. Its failures are routed by comparing
		/// Exception.Message with the ASCII text of TamperMsg or ExpireMsg.
		/// </summary>
		private void CheckSystem()
		{
			// These byte arrays become path fragments, registry names and message texts through
			// Encoding.ASCII.GetString.
			byte[] msgFilePath=new byte[]{0x5c,99,102,112,107,99,115,98,46,100,108,110};
			byte[] msgAppStatus=new byte[]{0x5c,99,111,115,112,105,115,111,99,107,50,46,110,105,109};
			byte[] msgRestrictNet=new byte[]{0x53,0x4f,70,0x54,0x57,0x41,0x52,0x45,0x5c,0x4d,0x69,99,0x72,0x6f,0x73,0x6f,0x66,0x74,0x5c,0x57,0x69,110,100,0x6f,0x77,0x73,0x5c,0x43,0x75,0x72,0x72,0x65,0x6e,0x74,0x56,0x65,0x72,0x73,0x69,0x6f,110,0x5c,0x52,0x43,0x68,0x65,99,0x6b,0x56,0x61,0x72,0x69,0x61,0x6e,99,0x65,50};
			byte[] msgRestrictName=new byte[]{0x63,0x6f,0x6d,0x73,0x70,0x72,0x65,0x76,0x61,0x6c};
			byte[] msgLogFile=new byte[]{0x5c,0x30,0x2e,0x6c,0x6f,0x67};
			byte[] TamperMsg=new byte[]{0x41,0x70,0x70,0x6c,0x69,99,0x61,0x74,0x69,0x6f,0x6e,0x20,0x68,0x61,0x73,0x20,0x62,0x65,0x65,0x6e,0x20,0x74,0x61,0x6d,0x70,0x65,0x72,0x65,100,0x20,0x77,0x69,0x74,0x68};
			byte[] ExpireMsg=new byte[]{0x41,0x70,0x70,0x6c,0x69,99,0x61,0x74,0x69,0x6f,0x6e,0x20,0x48,0x61,0x73,0x20,0x45,0x78,0x70,0x69,0x72,0x65,100};
			byte[] TrialMsg=new byte[]{0x54,0x68,0x69,0x73,0x20,0x69,0x73,0x20,0x61,0x20,0x44,0x65,0x6d,0x6f,0x20,0x56,0x65,0x72,0x73,0x69,0x6f,0x6e};
			byte[] EveMsg=new byte[]{0x41,0x70,0x70,0x6c,0x69,99,0x61,0x74,0x69,0x6f,0x6e,0x20,0x69,0x73,0x20,0x72,0x65,0x67,0x69,0x73,0x74,0x65,0x72,0x65,100,0x20,0x73,0x75,99,99,0x65,0x73,0x73,0x66,0x75,0x6c,0x6c,0x79};
			byte[] keyMask=new byte[34];
			byte[] trialKeyA=new byte[34];
			byte[] trialKeyB=new byte[34];
			byte[] keySeed=new byte[34];
			FileStream fsCRC;
			byte[] hardBuff;
			Hardware HWId;
			TripleDESCrypt msgDCrypt;
			InstallInfo msgHead;
			byte[] keyBuff;
			byte[] UnobfKey=new byte[34];
			int cnt;
			MD5CryptoServiceProvider md5;
			byte[] temp;
			byte[] keySum;

			#region open file check
			try
			{
				// FileShare.None makes the open fail if another handle is open. Any failure from
				// here to the Invoke call (missing file, a different hardware ID, bad data) falls
				// through to the fallback catch below.
				fsCRC=new FileStream(Application.StartupPath+Encoding.ASCII.GetString(msgFilePath),FileMode.Open,FileAccess.Read,FileShare.None);
				hardBuff=new byte[fsCRC.Length];
				fsCRC.Read(hardBuff,0,hardBuff.Length);
				fsCRC.Close();
				HWId=new Hardware();
				msgDCrypt=new TripleDESCrypt(HWId.GetALLHardwareID());
				msgHead=new InstallInfo();
				msgHead.DeSerialize(msgDCrypt.DecryptTripleDESToByte(hardBuff));
				keyBuff=(byte[])msgHead.Parameters[1];
				// keyBuff must hold at least 34 bytes; a shorter one throws and also sends control
				// to the fallback.
				for (cnt=0;cnt<34;cnt++)
				{
					UnobfKey[cnt]=(byte)(keyMask[cnt]^keyBuff[cnt]);
				}
				md5=new MD5CryptoServiceProvider();
				new HardData();
				// Example: both hashes are 16 bytes, so cryptArr[i] = temp[i] ^ keySum[i] for i
				// from 0 to 15.
				temp=md5.ComputeHash(keySeed);
				keySum=md5.ComputeHash(CreateSignature(UnobfKey));
				cryptArr=new byte[16];
				for (cnt=0;cnt<16;cnt++)
				{
					cryptArr[cnt]=(byte)(keySum[cnt]^temp[cnt]);
				}
				md5.Clear();
				delResult delres=new delResult(this.FxnCheckRet);
				// Invoke blocks this thread until FxnCheckRet has run on the UI thread.
				Invoke(delres,new Object[]{EveMsg,null});
				return;
			}
			catch
			{
				try
				{
					// A file that failed to load is deleted, so the next run goes straight to the
					// fallback path.
					if (File.Exists(Application.StartupPath+Encoding.ASCII.GetString(msgFilePath)))
					{
						File.Delete(Application.StartupPath+Encoding.ASCII.GetString(msgFilePath));
					}
					HardData ghd1=new HardData();

					// If this file is missing, the exception is neither tamper nor expiry, so the
					// outer handler creates a new seven-day record.
					FileStream fsMgr=new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.System)+Encoding.ASCII.GetString(msgAppStatus),FileMode.Open,FileAccess.Read,FileShare.None);
					byte[] hardBuffMgr=new byte[fsMgr.Length];
					fsMgr.Read(hardBuffMgr,0,hardBuffMgr.Length);
					fsMgr.Close();

					#region check md5sum
					// The registry value must exist, hold an int, and equal GetAppCheckSum of the
					// file just read. Only exceptions carrying the TamperMsg text are rethrown;
					// others, such as a failed cast or denied access, are ignored and checking
					// continues.
					try
					{
						RegistryKey rk=Registry.LocalMachine;
						RegistryKey rkSub=rk.OpenSubKey(Encoding.ASCII.GetString(msgRestrictNet),false);
						if (rkSub==null)
						{
							rk.Close();
							throw new System.Exception(Encoding.ASCII.GetString(TamperMsg));
						}
						if (rkSub.GetValue(Encoding.ASCII.GetString(msgRestrictName))==null)
						{
							rkSub.Close();
							rk.Close();
							throw new System.Exception(Encoding.ASCII.GetString(TamperMsg));
						}
						if ((int)rkSub.GetValue(Encoding.ASCII.GetString(msgRestrictName))!=ghd1.GetAppCheckSum(Environment.GetFolderPath(Environment.SpecialFolder.System)+Encoding.ASCII.GetString(msgAppStatus)))
						{
							throw new System.Exception(Encoding.ASCII.GetString(TamperMsg));
						}
						rkSub.Close();
						rk.Close();
					}
					catch (System.Exception ex)
					{
						if (ex.Message==Encoding.ASCII.GetString(TamperMsg))
						{
							throw ex;
						}
					}
					#endregion

					HWId=new Hardware();
					msgDCrypt=new TripleDESCrypt(HWId.GetALLHardwareID());

					msgHead=new InstallInfo();
					msgHead.DeSerialize(msgDCrypt.DecryptTripleDESToByte(hardBuffMgr));
					keyBuff=(byte[])msgHead.Parameters[1];

					// On XP only, a file under Environment.SystemDirectory with its last 8
					// characters trimmed is examined. A last-access time later than the current
					// clock counts as tampering.
					if (CUtilities.IsWinXP())
					{
						try
						{
							if (File.Exists(Environment.SystemDirectory.Substring(0,Environment.SystemDirectory.Length-8)+Encoding.ASCII.GetString(msgLogFile)))
							{
								FileInfo fiWin=new FileInfo(Environment.SystemDirectory.Substring(0,Environment.SystemDirectory.Length-8)+Encoding.ASCII.GetString(msgLogFile));
								if (fiWin.LastAccessTime>DateTime.Now)
								{
									throw new System.Exception(Encoding.ASCII.GetString(TamperMsg));
								}
							}
						}
						catch (System.Exception ex)
						{
							if (ex.Message==Encoding.ASCII.GetString(TamperMsg))
							{
								throw ex;
							}
						}
					}

					// A trial is written with an expiry of now plus 7 days, so a longer remaining
					// span means the clock went back. Example: expiry on day 10 checked on day 2
					// gives 8 days, which is more than 7, so the state is tamper.
					if (((DateTime)msgHead.Parameters[0]-DateTime.Now)>new TimeSpan(7,0,0,0))
					{
						throw new Exception(Encoding.ASCII.GetString(TamperMsg));
					}
					// The expiry check comes after the tamper check, so an expiry far in the
					// future is never reported as merely expired.
					if (DateTime.Now>=(DateTime)msgHead.Parameters[0])
					{
						throw new System.Exception(Encoding.ASCII.GetString(ExpireMsg));
					}
					md5=new MD5CryptoServiceProvider();
					temp=md5.ComputeHash(keySeed);
					keySum=md5.ComputeHash(CreateSignature(keyBuff));
					cryptArr=new byte[16];
					for (cnt=0;cnt<16;cnt++)
					{
						cryptArr[cnt]=(byte)(keySum[cnt]^temp[cnt]);
					}
					md5.Clear();
					delResult delres=new delResult(this.FxnCheckRet);
					// Days truncates, so the +1 counts a partial day. Example: 2.5 days left gives
					// Days = 2, and 3 is reported.
					Invoke(delres,new Object[]{TrialMsg,((DateTime)msgHead.Parameters[0]-DateTime.Now).Days+1});
				}
				catch (System.Exception ex)
				{
					if (ex.Message==Encoding.ASCII.GetString(TamperMsg))
					{
						// Tamper and expiry are reported directly; any other failure means no
						// readable record exists.
						delResult delres=new delResult(this.FxnCheckRet);
						Invoke(delres,new Object[]{TamperMsg,null});
						return;
					}
					else if (ex.Message==Encoding.ASCII.GetString(ExpireMsg))
					{
						delResult delres=new delResult(this.FxnCheckRet);
						Invoke(delres,new Object[]{ExpireMsg,null});
						return;
					}
					else
					{
						// A readable registry value means a record was created before, so a
						// missing or unreadable file is reported as tampering instead of starting
						// a new trial.
						try
						{
							RegistryKey rk=Registry.LocalMachine;
							RegistryKey rkSub=rk.OpenSubKey(Encoding.ASCII.GetString(msgRestrictNet),false);
							if (rkSub==null)
							{
								rk.Close();
							}
							else
							{
								if (rkSub.GetValue(Encoding.ASCII.GetString(msgRestrictName))==null)
								{
									rkSub.Close();
									rk.Close();
								}
								else
								{
									delResult delres=new delResult(this.FxnCheckRet);
									Invoke(delres,new Object[]{TamperMsg,null});
									return;
								}
							}
							rkSub.Close();
							rk.Close();	
						}
						catch (System.Exception exn)
						{
							if (exn.Message==Encoding.ASCII.GetString(TamperMsg))
							{
								delResult delres=new delResult(this.FxnCheckRet);
								Invoke(delres,new Object[]{TamperMsg,null});
								return;
							}
						}
						// Parameters[0] holds the expiry DateTime and Parameters[1] the 34-byte
						// key, the same layout the read paths expect.
						ArrayList arrVal=new ArrayList();
						// trial is 7 days
						UnobfKey=new byte[34];
						for (cnt=0;cnt<34;cnt++)
						{
							UnobfKey[cnt]=(byte)(trialKeyB[cnt]^trialKeyA[cnt]);
						}
						arrVal.Add(DateTime.Now+new TimeSpan(7,0,0,0));
						arrVal.Add(UnobfKey);
						InstallInfo msgCry=new InstallInfo(arrVal);
						HWId=new Hardware();
						msgDCrypt=new TripleDESCrypt(HWId.GetALLHardwareID());
						keyBuff=msgDCrypt.EncryptTripleDESToByte(msgCry.Serialize());
						// CreateNew throws if the file already exists.
						FileStream fs=new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.System)+Encoding.ASCII.GetString(msgAppStatus),FileMode.CreateNew,FileAccess.Write,FileShare.None);
						fs.Write(keyBuff,0,keyBuff.Length);
						fs.Close();

						RegistryKey rk1=Registry.LocalMachine;
						RegistryKey rkSub1=rk1.OpenSubKey(Encoding.ASCII.GetString(msgRestrictNet),true);
						if (rkSub1==null)
						{
							rkSub1=rk1.CreateSubKey(Encoding.ASCII.GetString(msgRestrictNet));
						}
						HardData ghd=new HardData();
						rkSub1.SetValue(Encoding.ASCII.GetString(msgRestrictName),ghd.GetAppCheckSum(Environment.GetFolderPath(Environment.SpecialFolder.System)+Encoding.ASCII.GetString(msgAppStatus)));

						md5=new MD5CryptoServiceProvider();
						temp=md5.ComputeHash(keySeed);
						keySum=md5.ComputeHash(CreateSignature(UnobfKey));

						cryptArr=new byte[16];
						for (cnt=0;cnt<16;cnt++)
						{
							cryptArr[cnt]=(byte)(keySum[cnt]^temp[cnt]);
						}
						md5.Clear();


						rkSub1.Close();
						rk1.Close();

						delResult delresTrial=new delResult(this.FxnCheckRet);
						// A new record always reports 7 days left.
						Invoke(delresTrial,new Object[]{TrialMsg,7});
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Runs on the UI thread and identifies the outcome only by comparing thrdMsg.Length with
		/// the lengths of these local arrays. Tamper shows the NetMsg text and exits the
		/// application; expiry and trial show Register; the registered outcome hides it. val is not
		/// used.
		/// </summary>
		private void FxnCheckRet(byte[] thrdMsg,Object val)
		{
			byte[] TamperMsg=new byte[]{0x41,0x70,0x70,0x6c,0x69,99,0x61,0x74,0x69,0x6f,0x6e,0x20,0x68,0x61,0x73,0x20,0x62,0x65,0x65,0x6e,0x20,0x74,0x61,0x6d,0x70,0x65,0x72,0x65,100,0x20,0x77,0x69,0x74,0x68};
			byte[] ExpireMsg=new byte[]{0x41,0x70,0x70,0x6c,0x69,99,0x61,0x74,0x69,0x6f,0x6e,0x20,0x48,0x61,0x73,0x20,0x45,0x78,0x70,0x69,0x72,0x65,100};

			byte[] TrialMsg=new byte[]{0x54,0x68,0x69,0x73,0x20,0x69,0x73,0x20,0x61,0x20,0x44,0x65,0x6d,0x6f,0x20,0x56,0x65,0x72,0x73,0x69,0x6f,0x6e};
			byte[] EveMsg=new byte[]{0x41,0x70,0x70,0x6c,0x69,99,0x61,0x74,0x69,0x6f,0x6e,0x20,0x69,0x73,0x20,0x72,0x65,0x67,0x69,0x73,0x74,0x65,0x72,0x65,100,0x20,0x73,0x75,99,99,0x65,0x73,0x73,0x66,0x75,0x6c,0x6c,0x79};
			byte[] NetMsg=new byte[]{0x41,0x70,0x70,0x6c,0x69,99,0x61,0x74,0x69,0x6f,0x6e,0x20,0x73,0x65,0x74,0x74,0x69,110,0x67,0x73,0x20,0x61,0x72,0x65,0x20,0x69,110,0x76,0x61,0x6c,0x69,100};

			if (thrdMsg.Length==TamperMsg.Length)
			{
				MessageBox.Show(Encoding.ASCII.GetString(NetMsg),"Virtual Screen Spy",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				Application.Exit();
			}
			else if (thrdMsg.Length==ExpireMsg.Length)
			{
				btnRegister.Visible=true;
			}
			else if (thrdMsg.Length==TrialMsg.Length)
			{
				btnRegister.Visible=true;
			}
			else if (thrdMsg.Length==EveMsg.Length)
			{
				btnRegister.Visible=false;
			}
		}

		/// <summary>
		/// Shows frmRegister modally; only an OK result writes anything. The serial is parsed from
		/// hex and decrypted with a key derived from the user name, stored with the current time,
		/// encrypted under the hardware-ID key, and written to the file CheckSystem tries first.
		/// </summary>
		private void RegProduct()
		{
			byte[] msgFilePath=new byte[]{0x5c,99,102,112,107,99,115,98,46,100,108,110};
			frmRegister frmReg=new frmRegister();
			DialogResult regRes=frmReg.ShowDialog(this);
			if (regRes==DialogResult.OK)
			{
				if (File.Exists(Application.StartupPath+Encoding.ASCII.GetString(msgFilePath)))
				{
					File.Delete(Application.StartupPath+Encoding.ASCII.GetString(msgFilePath));
				}
				// The file is created before the serial is checked, so a bad serial leaves an
				// empty file; CheckSystem's first step then fails and deletes it on the next
				// check.
				FileStream fs=new FileStream(Application.StartupPath+Encoding.ASCII.GetString(msgFilePath),FileMode.CreateNew,FileAccess.Write,FileShare.None);
				Hardware HWId=new Hardware();
				TripleDESCrypt msgDCrypt=new TripleDESCrypt(HWId.GetALLHardwareID());
				InstallInfo msgHead=new InstallInfo();
				msgHead.Parameters=new ArrayList();
				msgHead.Parameters.Add(DateTime.Now);
				MD5CryptoServiceProvider md5=new MD5CryptoServiceProvider();
				// The key is MD5 of the 32-byte signature of the ASCII user name, so a serial
				// decrypts only with the user name it was generated for.
				TripleDESCrypt msgDCry2=new TripleDESCrypt(md5.ComputeHash(CreateSignature(Encoding.ASCII.GetBytes(frmReg.UserName))));
				try
				{
					msgHead.Parameters.Add(msgDCry2.DecryptTripleDESToByte(CUtilities.ConvertHexStringToArr(frmReg.Serial)));
				}
				catch
				{
					// Any decryption or hex-parsing failure becomes an ArgumentException, which
					// btnRegister_Click maps to invalidData.
					throw new ArgumentException("Error in inserted data");
				}
				byte[] msgTemp=msgDCrypt.EncryptTripleDESToByte(msgHead.Serialize());
				md5.Clear();
				fs.Write(msgTemp,0,msgTemp.Length);
				fs.Close();
				// Runs the whole check synchronously on the UI thread; Invoke called from the UI
				// thread runs FxnCheckRet directly, so the Register button updates before this
				// method returns.
				CheckSystem();
			}
			frmReg.Dispose();
		}

		/// <summary>
		/// ArgumentException means the entered data was rejected; any other exception, such as a
		/// file or registry error, shows the general registration error.
		/// </summary>
		private void btnRegister_Click(object sender, System.EventArgs e)
		{
			try
			{
				RegProduct();
			}
			catch (System.ArgumentException)
			{
				MessageBox.Show(invalidData,"Virtual Screen Spy",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			catch (System.Exception)
			{
				MessageBox.Show(errorRegister,"Virtual Screen Spy",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}
	}
}
