/*
 * Hosts a set of plug-in controls, one per tab page, with the list of plug-ins read from the
 * registry under HKEY_LOCAL_MACHINE and each control created by reflection from its assembly path
 * and type name. Each constructor sets the thread culture, either from AppSettings or fixed to
 * en-US, and then runs InitializeApplication, which builds the language menu, loads the plug-ins,
 * builds their tabs and Help entries, and localizes the form's text. Hashtables keyed by MenuItem
 * map each language item to its CultureInfo and each Help or About item to its PlugIn, and the
 * click handlers look up their sender in them. Choosing a language writes the culture to the
 * settings file and calls UpdateLanguage on every plug-in control and on the form. When a password
 * is required, a failed log-on only clears doStart, and the Load handler then exits the
 * application.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;

using CYBEVIO.UtilityLibrary.General.Tools;
using CYBEVIO.UtilityLibrary.Win32;
using CYBEVIO.UtilityLibrary.Win32.UI;

namespace CYBEVIO.CopDad
{
	public class frmConsole : System.Windows.Forms.Form
	{
		/// <summary>
		/// Registry subkey under HKEY_LOCAL_MACHINE that RegPlugInManager reads to list the
		/// plug-ins.
		/// </summary>
		const string appRegPath = @"Software\BranoTor\CopDad\10\";
		private string selectedProduct = null;
		/// <summary>
		/// A relative path, so File.Exists and the deserializer resolve it against the process's
		/// current directory.
		/// </summary>
		const string langFileName = @"langs.bin";
		/// <summary>
		/// Cleared by the password constructors when log-on fails, and read in frmConsole_Load.
		/// </summary>
		private bool doStart = true;

		private string settingsPath = "";
		System.Windows.Forms.MainMenu mainMenu;
		System.Windows.Forms.MenuItem mnuFile;
		System.Windows.Forms.MenuItem mnuExit;
		System.Windows.Forms.MenuItem mnuEnglish;
		System.Windows.Forms.MenuItem mnuFrench;

		/// <summary>
		/// hashLanguage maps each language MenuItem to its CultureInfo. hashHelp and hashAbout map
		/// Help and About items to the PlugIn they belong to.
		/// </summary>
		System.Collections.Hashtable hashLanguage = new System.Collections.Hashtable();
		System.Collections.Hashtable hashHelp = new System.Collections.Hashtable();
		System.Collections.Hashtable hashAbout = new System.Collections.Hashtable();

		string[] availableLanguages;
		System.Windows.Forms.MenuItem mnuHelp;
		System.Windows.Forms.MenuItem mnuLanguage;
		System.Windows.Forms.MenuItem mnuPasswordSet;
		System.Windows.Forms.MenuItem mnuFileSeparator;
		System.Windows.Forms.TabControl tabCtrl;
		System.Windows.Forms.TabPage tabPage1;
		System.Windows.Forms.TabPage tabPage2;

		/// <summary>
		/// Held as object and driven only through reflection. A plug-in type needs a parameterless
		/// constructor, must derive from Control, and needs settable BackColor, Location, Name,
		/// Size, TabIndex and Anchor properties and a parameterless UpdateLanguage method.
		/// </summary>
		object[] plugInControls;

		System.Windows.Forms.TabPage[] tabPageArr;
		string plugInsNotFound;
		string noHelp;
		string noHelpFile;
		string errorHelpFile;
		PlugInCollection plugInColl;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The culture from settings is applied before InitializeApplication so that the language
		/// check mark and the resource lookups follow it. The log-on dialog is modal and runs
		/// inside the constructor.
		/// </summary>
		public frmConsole(string settingsPath, AppSettings settings)
		{
			this.settingsPath = settingsPath;
			InitializeComponent();
			System.Threading.Thread.CurrentThread.CurrentCulture = settings.Culture;
			InitializeApplication();
			if (settings.UsePassword)
			{
				frmLogOn f = new frmLogOn(settings);
				f.ShowDialog(this);
				if (f.Authenticated == false)
				{
					doStart = false;
				}
				f.Dispose();
			}
		}

		/// <summary>
		/// Uses en-US and shows no log-on dialog.
		/// </summary>
		public frmConsole(string settingsPath)
		{
			this.settingsPath = settingsPath;
			InitializeComponent();
			System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			InitializeApplication();
		}

		/// <summary>
		/// Same as the settings constructor, and also preselects the tab whose plug-in name matches
		/// selectedProduct.
		/// </summary>
		public frmConsole(string settingsPath, string selectedProduct, AppSettings settings)
		{
			this.selectedProduct = selectedProduct;
			this.settingsPath = settingsPath;
			InitializeComponent();
			System.Threading.Thread.CurrentThread.CurrentCulture = settings.Culture;
			InitializeApplication();
			if (settings.UsePassword)
			{
				frmLogOn f = new frmLogOn(settings);
				f.ShowDialog(this);
				if (f.Authenticated == false)
				{
					doStart = false;
				}
				f.Dispose();
			}
		}

		public frmConsole(string settingsPath, string selectedProduct)
		{
			this.selectedProduct = selectedProduct;
			this.settingsPath = settingsPath;
			InitializeComponent();
			System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			InitializeApplication();
		}


		/// <summary>
		/// Order matters here: InitializeMenu must fill hashLanguage before the check-mark loop,
		/// and UpdateLanguage runs last so the Help and About items it renames already exist.
		/// </summary>
		private void InitializeApplication()
		{
			
			InitializeMenu();

			// Resource lookups use CurrentUICulture, so it is kept equal to the formatting
			// culture.
			System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

			// Removes the designer placeholder pages tabPage1 and tabPage2.
			tabCtrl.TabPages.Clear();
			IPlugInManager mgr = new RegPlugInManager(Registry.LocalMachine, appRegPath);

			plugInColl = mgr.RetrievePlugIns();
			
			if (plugInColl.Count == 0)
			{
				// Loads the localized strings first, because plugInsNotFound is only set by
				// UpdateLanguage.
				UpdateLanguage();
				MessageBox.Show(plugInsNotFound, "CopDad", MessageBoxButtons.OK, MessageBoxIcon.Information);
				Application.Exit();
			}


			// Checks the language item whose culture equals the current culture and unchecks the
			// others. If no culture matches, no item is checked.
			foreach (System.Collections.DictionaryEntry i in hashLanguage)
			{
				if (((CultureInfo)hashLanguage[i.Key]).Equals(System.Threading.Thread.CurrentThread.CurrentCulture))
				{
					((MenuItem)i.Key).Checked = true;
					foreach (MenuItem j in mnuLanguage.MenuItems)
					{
						if (j != (MenuItem)i.Key)
						{
							j.Checked = false;
						}
					}
					break;
				}
			}

			InitializeControl();

			UpdateLanguage();
			
		}

		/// <summary>
		/// Replaces the designer items with items from the serialized language collection. Each
		/// item's shortcut, text and CultureInfo come from one Language entry.
		/// </summary>
		private void InitializeMenu()
		{
			mnuLanguage.MenuItems.Clear();

			LanguageCollection col = new LanguageCollection();

			if (File.Exists(langFileName))
			{
				col.DeSerializeFromFile(langFileName);
			}
			else
			{
				// Fallback when the language file is absent: a single English item with Ctrl+E.
				col.Add(new Language("English", "en-US", (int)(Shortcut.CtrlE)));
			}

			MenuItem[] items = new MenuItem[col.Count];
			availableLanguages = new string[col.Count];
			int i = 0;
			foreach (Language objLang in col)
			{
				items[i] = new MenuItem();
				items[i].Index = i;
				items[i].Shortcut = (Shortcut)objLang.ShortCutValue;
				items[i].Text = objLang.LanguageName;
				// availableLanguages keeps each raw language name for UpdateLanguage, which
				// replaces the item text with its localized form.
				availableLanguages[i] = objLang.LanguageName;
				items[i].Click += new System.EventHandler(this.mnuLanguageSelect_Click);
				// new CultureInfo throws for a culture name the platform does not recognise.
				hashLanguage.Add(items[i], new CultureInfo(objLang.LanguageCulture));
				i++;
			}
			mnuLanguage.MenuItems.AddRange(items);
		}

		/// <summary>
		/// Suspends layout on the tab control, each new page and the form until all plug-ins are
		/// added, then resumes them all without an immediate layout pass.
		/// </summary>
		private void InitializeControl()
		{
			
			// One counter numbers pages first and then controls. With 3 plug-ins the pages get
			// TabIndex 0, 1, 2 and the plug-in controls get 3, 4, 5.
			int cnt = 0;

			tabCtrl.SuspendLayout();

			// tabPageArr and plugInControls share the index k, one slot per plug-in.
			this.tabPageArr = new TabPage[plugInColl.Count];
			this.plugInControls = new object[plugInColl.Count];

			for(int i=0;i<tabPageArr.Length;i++)
			{
				this.tabPageArr[i] = new TabPage();
				this.tabPageArr[i].SuspendLayout();
			}

			this.SuspendLayout();
			for(int i=0;i<tabPageArr.Length;i++)
			{
				this.tabCtrl.Controls.Add(this.tabPageArr[i]);
				this.tabPageArr[i].Location = new System.Drawing.Point(4, 22);
				this.tabPageArr[i].Name = "tabPage" + i.ToString();
				this.tabPageArr[i].Size = new System.Drawing.Size(450, 390);
				try
				{
					// Uses the visual-style tab fill color. On any exception the page falls back
					// to the system Control color.
					this.tabPageArr[i].BackColor = CWindowsTheme.GetThemeColors(this.Handle, ControlTypes.TAB, ColorRenderingFlags.FILLCOLORHINT, 1, 1);
				}
				catch
				{
					this.tabPageArr[i].BackColor = System.Drawing.SystemColors.Control;
				}
				this.tabPageArr[i].TabIndex = cnt++;
			}

			int k = 0;
			foreach (PlugIn i in plugInColl)
			{
				// AssemblyName is used as a file path. If the type is not found, GetType returns
				// null and CreateInstance throws.
				Assembly newAssembly = Assembly.LoadFrom(i.AssemblyName);
				Type newType = newAssembly.GetType(i.TypeName);
				plugInControls[k] = Activator.CreateInstance(newType);
				this.tabPageArr[k].Controls.Add((Control)plugInControls[k]);
				this.tabPageArr[k].Text = i.Name;
				// Gives the control the same background color as its page.
				plugInControls[k].GetType().InvokeMember("BackColor", System.Reflection.BindingFlags.SetProperty, null, plugInControls[k], new object[]{this.tabPageArr[k].BackColor});
				plugInControls[k].GetType().InvokeMember("Location", System.Reflection.BindingFlags.SetProperty, null, plugInControls[k], new object[]{new System.Drawing.Point(10,10)});
				plugInControls[k].GetType().InvokeMember("Name", System.Reflection.BindingFlags.SetProperty, null, plugInControls[k], new object[]{i.Name});
				plugInControls[k].GetType().InvokeMember("Size", System.Reflection.BindingFlags.SetProperty, null, plugInControls[k], new object[]{new System.Drawing.Size(420, 370)});				
				plugInControls[k].GetType().InvokeMember("TabIndex", System.Reflection.BindingFlags.SetProperty, null, plugInControls[k], new object[]{cnt++});
				plugInControls[k].GetType().InvokeMember("Anchor", System.Reflection.BindingFlags.SetProperty, null, plugInControls[k], new object[]{AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom});
				// Localizes the control to the current UI culture as soon as it is created.
				plugInControls[k].GetType().InvokeMember("UpdateLanguage", System.Reflection.BindingFlags.InvokeMethod, null, plugInControls[k], null);
				// A case-insensitive name match. If several plug-ins match, the last one's tab
				// stays selected.
				if (selectedProduct != null && selectedProduct.ToLower() == i.Name.ToLower())
				{
					tabCtrl.SelectedIndex = k;
				}
				k++;
			}

			System.Windows.Forms.MenuItem nItem;
			// Help items come first, then a separator, then About items. UpdateLanguage finds them
			// through the hashtables, not by position.
			foreach (PlugIn i in plugInColl)
			{
				nItem = new MenuItem("Help " + i.Name, new System.EventHandler(this.mnuHelp_Click));
				mnuHelp.MenuItems.Add(nItem);
				hashHelp.Add(nItem, i);
			}

			mnuHelp.MenuItems.Add(new MenuItem("-"));
			
			foreach (PlugIn i in plugInColl)
			{
				nItem = new MenuItem("About " + i.Name, new System.EventHandler(this.mnuAbout_Click));
				mnuHelp.MenuItems.Add(nItem);
				hashAbout.Add(nItem, i);
			}

			this.tabCtrl.ResumeLayout(false);
			for(int i=0;i<tabPageArr.Length;i++)
			{
				this.tabPageArr[i].ResumeLayout(false);
			}
			this.ResumeLayout(false);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (frmConsole));
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuPasswordSet = new System.Windows.Forms.MenuItem();
			this.mnuFileSeparator = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuLanguage = new System.Windows.Forms.MenuItem();
			this.mnuEnglish = new System.Windows.Forms.MenuItem();
			this.mnuFrench = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.tabCtrl.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabCtrl
			// 
			this.tabCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.tabCtrl.Controls.Add(this.tabPage1);
			this.tabCtrl.Controls.Add(this.tabPage2);
			this.tabCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabCtrl.Location = new System.Drawing.Point(8, 16);
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(446, 420);
			this.tabCtrl.TabIndex = 0;
			this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(438, 394);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "tabPage1";
			// 
			// tabPage2
			// 
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(438, 394);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "tabPage2";
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuFile,
																					this.mnuLanguage,
																					this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.mnuPasswordSet,
																				   this.mnuFileSeparator,
																				   this.mnuExit});
			this.mnuFile.Text = "File";
			// 
			// mnuPasswordSet
			// 
			this.mnuPasswordSet.Index = 0;
			this.mnuPasswordSet.Text = "Password Settings";
			this.mnuPasswordSet.Click += new System.EventHandler(this.mnuPasswordSet_Click);
			// 
			// mnuFileSeparator
			// 
			this.mnuFileSeparator.Index = 1;
			this.mnuFileSeparator.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 2;
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuLanguage
			// 
			this.mnuLanguage.Index = 1;
			this.mnuLanguage.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mnuEnglish,
																					   this.mnuFrench});
			this.mnuLanguage.Text = "Languages";
			// 
			// mnuEnglish
			// 
			this.mnuEnglish.Index = 0;
			this.mnuEnglish.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.mnuEnglish.Text = "English";
			this.mnuEnglish.Click += new System.EventHandler(this.mnuLanguageSelect_Click);
			// 
			// mnuFrench
			// 
			this.mnuFrench.Index = 1;
			this.mnuFrench.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.mnuFrench.Text = "French";
			this.mnuFrench.Click += new System.EventHandler(this.mnuLanguageSelect_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 2;
			this.mnuHelp.Text = "Help";
			// 
			// frmConsole
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(464, 447);
			this.Controls.Add(this.tabCtrl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.Name = "frmConsole";
			this.Text = "CopDad";
			this.Load += new System.EventHandler(this.frmConsole_Load);
			this.tabCtrl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Finds the About form by taking the plug-in's namespace and adding frmAbout. For TypeName
		/// "A.B.MyControl" the last segment "MyControl" is 9 characters, so Substring(0, 13 - 9)
		/// gives "A.B." and the type looked up is "A.B.frmAbout".
		/// </summary>
		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			Assembly tempAssembly;
			object about;
			Type objType;
			PlugIn p = (PlugIn)hashAbout[sender];

			tempAssembly = Assembly.LoadFrom(p.AssemblyName);

			objType = tempAssembly.GetType(p.TypeName.Substring(0, p.TypeName.Length - p.TypeName.Split('.')[p.TypeName.Split('.').Length - 1].Length) + "frmAbout");
			about = Activator.CreateInstance(objType);

			// ShowDialog and Dispose are called through reflection, so the About type must expose
			// both, taking the owner as the only argument of ShowDialog.
			about.GetType().InvokeMember("ShowDialog", System.Reflection.BindingFlags.InvokeMethod, null, about, new object[]{this});
			about.GetType().InvokeMember("Dispose", System.Reflection.BindingFlags.InvokeMethod, null, about, null);
			// Under Mono, an Application.Exit in the dialog closes the console but leaves its
			// message loop running with no window: the program ends here.
			if (IsDisposed)
				Environment.Exit(0);
		}

		private void mnuHelp_Click(object sender, System.EventArgs e)
		{
			PlugIn p = (PlugIn)hashHelp[sender];
			LaunchHelpFile (p.HelpFile);
		}

		private void mnuPasswordSet_Click(object sender, System.EventArgs e)
		{
			// The dialog receives the settings file path.
			frmPasswordSet objPasswordSet = new frmPasswordSet(settingsPath);
			objPasswordSet.ShowDialog(this);
			objPasswordSet.Dispose();
		}

		/// <summary>
		/// Any exception while applying or saving the chosen culture sets the culture back to
		/// en-US. The plug-ins and the form are relocalized either way.
		/// </summary>
		private void mnuLanguageSelect_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = (CultureInfo)hashLanguage[sender];
				((System.Windows.Forms.MenuItem)sender).Checked = true;
				foreach (System.Windows.Forms.MenuItem i in mnuLanguage.MenuItems)
				{
					if (i != (System.Windows.Forms.MenuItem)sender)
					{
						i.Checked = false;
					}
				}
				// Saves the new culture so that it can be restored from AppSettings later.
				UpdateSettings();
			}
			catch (Exception ex)
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			}

			System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			
			// Each plug-in control must provide a parameterless UpdateLanguage method, or
			// InvokeMember throws.
			foreach (object i in plugInControls)
			{
				i.GetType().InvokeMember("UpdateLanguage", System.Reflection.BindingFlags.InvokeMethod, null, i, null);
			}
			
			UpdateLanguage();
		}

		/// <summary>
		/// Reads every menu caption and message string for the current UI culture. The empty catch
		/// means a failed lookup leaves the remaining text as it was.
		/// </summary>
		public void UpdateLanguage()
		{
			try
			{
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager("CYBEVIO.CopDad.CopDadString", typeof (frmConsole).Assembly);

				mnuLanguage.Text = resources.GetString("frmConsole.mnuLanguage");
				for (int i = 0; i < mnuLanguage.MenuItems.Count; i++)
				{
					// availableLanguages lines up with mnuLanguage.MenuItems by index because
					// InitializeMenu fills both from the same collection in the same order. Each
					// language name is also the resource key for its localized text.
					mnuLanguage.MenuItems[i].Text = resources.GetString(availableLanguages[i]);
				}
				mnuExit.Text = resources.GetString("frmConsole.mnuExit");
				mnuPasswordSet.Text = resources.GetString("frmConsole.mnuPasswordSet");
				mnuFile.Text = resources.GetString("frmConsole.mnuFile");
				mnuHelp.Text = resources.GetString("frmConsole.mnuHelp");

				bool found = false;
				// Each Help menu entry is renamed from hashAbout first and otherwise from
				// hashHelp. The separator matches neither table and keeps its "-" text.
				foreach (System.Windows.Forms.MenuItem i in mnuHelp.MenuItems)
				{
					found = false;
					foreach (System.Collections.DictionaryEntry j in hashAbout)
					{
						if (i == (System.Windows.Forms.MenuItem)j.Key)
						{
							i.Text = resources.GetString("frmConsole.mnuAbout") + " " + ((PlugIn)hashAbout[j.Key]).Name;
							found = true;
							break;
						}
					}
					if (!found)
					{
						foreach (System.Collections.DictionaryEntry j in hashHelp)
						{
							if (i == (System.Windows.Forms.MenuItem)j.Key)
							{
								i.Text = resources.GetString("frmConsole.mnuHelp") + " " + ((PlugIn)hashHelp[j.Key]).Name;
								break;
							}
						}
					}
				}

				// These strings are kept for message boxes shown later by InitializeApplication
				// and LaunchHelpFile.
				plugInsNotFound = resources.GetString("frmConsole.plugInsNotFound");
				noHelp = resources.GetString("frmConsole.noHelp");
				noHelpFile = resources.GetString("frmConsole.noHelpFile");
				errorHelpFile = resources.GetString("frmConsole.errorHelpFile");
				resources.ReleaseAllResources();
			}
			catch
			{}
		}

		/// <summary>
		/// Loads the existing settings first, when the file exists, so that only Culture changes
		/// and the other fields are written back as they were. Without a file, the defaults of a
		/// new AppSettings are saved.
		/// </summary>
		private void UpdateSettings()
		{
			AppSettings settings = new AppSettings();

			if (File.Exists(settingsPath))
			{
				settings.DeSerializeFromFile(settingsPath);
			}
			settings.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			settings.SerializeIntoFile(settingsPath);
		}

		/// <summary>
		/// Opens the help file's table of contents and then the /HTML/Overview.htm topic inside it.
		/// A missing file shows noHelpFile, and any exception shows errorHelpFile.
		/// </summary>
		private void LaunchHelpFile(string FilePath)
		{
			try
			{
				string DefaultFile = @"/HTML/Overview.htm";
				if (File.Exists(FilePath))
				{
					System.Windows.Forms.Help.ShowHelp(this, FilePath, System.Windows.Forms.HelpNavigator.TableOfContents);
					System.Windows.Forms.Help.ShowHelp(this, FilePath, System.Windows.Forms.HelpNavigator.Topic, DefaultFile);
				}
				else
				{
					MessageBox.Show(noHelpFile, "CopDad", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(errorHelpFile, "CopDad", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

		}

		private void tabCtrl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Calls the base handler first. On a theme change each plug-in page gets the new tab fill
		/// color. Exceptions are ignored, so the pages then keep their previous color.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			base.WndProc(ref m);
			switch(m.Msg)
			{
				case ((int)CM_Constants.WM_THEMECHANGED):
					try
					{
						foreach (TabPage pg in this.tabPageArr)
						{
							pg.BackColor = CWindowsTheme.GetThemeColors(this.Handle, ControlTypes.TAB, ColorRenderingFlags.FILLCOLORHINT, 1, 1);
						}
					}
					catch
					{
					}
					break;
			}
		}

		private void frmConsole_Load(object sender, System.EventArgs e)
		{
			// The constructor only records the failed log-on. The exit happens here, once the form
			// loads.
			if (doStart == false)
			{
				Application.Exit();
			}
		}
	}
}
