/*
 * Builds a list of local Windows accounts from the WMI Win32_UserAccount class, adding details
 * from the registry and disk. RetrieveWindowsUsers chooses one of two private passes by OS
 * version. Both passes check each account's SID under ProfileList to set a welcome-screen flag,
 * and load a bitmap named after the account when one exists. The XP pass also reads the Winlogon
 * UserList to mark special accounts and keeps only local accounts. The other pass marks no account
 * special and adds every named account.
 */
using System;
using Microsoft.Win32;
using System.Management;
using System.Drawing;

namespace CYBEVIO
{
	/// <summary>
	/// WindowsUsersManager retrieves information about windows users.
	/// </summary>
	public class WindowsUsersManager
	{
		#region Initialization
		/// <summary>
		/// Initializes a WindowsUsersManager instance.
		/// </summary>
		public WindowsUsersManager()
		{
		}
		#endregion Initialization

		#region Methods
		/// <summary>
		/// Retrieve the Windows user based on the NT version.
		/// </summary>
		public WindowsUserCollection RetrieveWindowsUsers()
		{
			// Only an NT platform reporting version 5.1 takes the XP pass; every other version,
			// for example 5.0 or 6.0, uses the Win2000 pass.
			if(this.IsWinXP() )
				return this.RetrieveWinXPUsers();
			return this.RetrieveWin2000Users();
		}

		/// <summary>
		/// Retrieve Windows users list
		/// </summary>
		/// <returns>Windows Users List</returns>
		private WindowsUserCollection RetrieveWinXPUsers()
		{
			// These flags and the image are declared once outside the loop; every branch below
			// reassigns them for each account, so no value carries over to the next user.
			bool isSpecialUser = false;
			bool isWelcomeScreenUser = false;
			Image userImage = null;

			string specialAccountRegistryPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon\SpecialAccounts\UserList";
			string sidRegistryPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
			string userImagePath = @"C:\Documents and Settings\All Users\Application Data\Microsoft\User Account Pictures";

			RegistryKey hklm = Registry.LocalMachine;
			RegistryKey specialAccountKey = hklm.OpenSubKey(specialAccountRegistryPath,false);
			RegistryKey sidListKey = hklm.OpenSubKey(sidRegistryPath,false);
			RegistryKey sidKey;

			WindowsUserCollection winUsers = new WindowsUserCollection();

			//Look for local window users.
			ManagementObjectSearcher managementSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_UserAccount");
			// The searcher is disposed once Get has returned, and the results are then enumerated
			// from the collection; each object is disposed after its turn, the collection after the loop.
			ManagementObjectCollection collection = managementSearcher.Get();
			managementSearcher.Dispose();
			foreach (ManagementObject ob in collection)
			{
				// Accounts with a null Name are skipped but still disposed.
				if (ob["Name"] != null)
				{
					ob["SID"].ToString();
				
					sidListKey.GetValueNames(); 
				
					// The profile lookup uses a ProfileList subkey named exactly by the account's
					// SID.
					sidKey = sidListKey.OpenSubKey(ob["SID"].ToString());
					if (sidKey == null)
					{
						isWelcomeScreenUser = false;
					}
					else
					{
						// A RunLogonScriptSync value under the profile marks a welcome-screen user
						// that is never special, and the UserList check below is then skipped.
						if(sidKey.GetValue("RunLogonScriptSync") == null)
						{
							isWelcomeScreenUser = false;
						}
						else
						{
							isWelcomeScreenUser = true;
							isSpecialUser = false;
						}
						sidKey.Close();
					}


					if (!isWelcomeScreenUser)
					{
						try
						{
							// A name absent from UserList leaves both flags false; a listed name
							// is special. If the UserList key is missing or the value is not an
							// integer, the exception lands in the catch, which clears both flags.
							if (specialAccountKey.GetValue(ob["Name"].ToString()) == null)
							{
								isSpecialUser = false;
								isWelcomeScreenUser = false;
							}
							else
							{
								isSpecialUser = true;
								// For example, a DWORD of 1 makes the account special and
								// welcome-screen, while 0 makes it special only.
								if((int)specialAccountKey.GetValue(ob["Name"].ToString()) == 1)
								{
									isWelcomeScreenUser = true;
								}
								else
								{
									isWelcomeScreenUser = false;
								}
							}
						}
						catch
						{
							isSpecialUser = false;
							isWelcomeScreenUser = false;
						}
					}

					//Get user image
						if(!System.IO.File.Exists(userImagePath + @"\" + ob["Name"].ToString() + ".bmp"))
						{
							// The picture is looked up as the account name plus .bmp in the fixed
							// folder, e.g. Guest.bmp for Guest; without that file the user gets no
							// image.
							userImage = null;					
						}
						else 
							userImage = Image.FromFile(userImagePath + @"\" + ob["Name"].ToString() + ".bmp");
					

					//Add user.
					if (ob["Name"]!=null && ob["Name"].ToString()!="" && ob["LocalAccount"] != null && Convert.ToBoolean(ob["LocalAccount"].ToString().ToLower()))
					{
						// Only named local accounts reach here; LocalAccount text is lowercased
						// and parsed as a boolean, and text other than true or false throws out of
						// the method. A null Description or FullName becomes an empty string in
						// the four branches.
						if (ob["Description"] != null)
						{
							if (ob["FullName"] != null)
							{
								winUsers.Add(new WindowsUser(ob["Name"].ToString(),ob["FullName"].ToString(),ob["SID"].ToString(),ob["Description"].ToString(),isSpecialUser,isWelcomeScreenUser,userImage));
							}
							else
							{
								winUsers.Add(new WindowsUser(ob["Name"].ToString(),"",ob["SID"].ToString(),ob["Description"].ToString(),isSpecialUser,isWelcomeScreenUser,userImage));
							}
						}
						else
						{
							if (ob["FullName"] != null)
							{
								winUsers.Add(new WindowsUser(ob["Name"].ToString(),ob["FullName"].ToString(),ob["SID"].ToString(),"",isSpecialUser,isWelcomeScreenUser,userImage));
							}
							else
							{
								winUsers.Add(new WindowsUser(ob["Name"].ToString(),"",ob["SID"].ToString(),"",isSpecialUser,isWelcomeScreenUser,userImage));
							}
						}
					}
				}
				ob.Dispose();
			}
			collection.Dispose();
			sidListKey.Close();
			if (specialAccountKey != null)
				specialAccountKey.Close();
			hklm.Close();
			return winUsers;
		}

		/// <summary>
		/// Retrieve Windows users list
		/// </summary>
		/// <returns>Windows Users List</returns>
		private WindowsUserCollection RetrieveWin2000Users()
		{
			// logFxn has an empty body, so these trace calls produce no output.
			this.logFxn("Retrieve Windows 2000 Users");
			bool isSpecialUser = false;
			bool isWelcomeScreenUser = false;
			Image userImage = null;

			string sidRegistryPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
			string userImagePath = @"C:\Documents and Settings\All Users\Application Data\Microsoft\User Account Pictures";

			RegistryKey hklm = Registry.LocalMachine;
			RegistryKey sidListKey = hklm.OpenSubKey(sidRegistryPath,false);
			RegistryKey sidKey;

			WindowsUserCollection winUsers = new WindowsUserCollection();

			//Look for local window users.
			ManagementObjectSearcher managementSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_UserAccount");
			ManagementObjectCollection collection = managementSearcher.Get();
			managementSearcher.Dispose();
			foreach (ManagementObject ob in collection)
			{
				if (ob["Name"] != null)
				{
					this.logFxn("user name is " + ob["Name"].ToString());
					string userSID = ob["SID"].ToString();
					this.logFxn("user SID is " + userSID);
				
					sidListKey.GetValueNames(); 
				
					// Here any existing ProfileList subkey for the SID marks a welcome-screen
					// user, and isSpecialUser stays false for every account.
					sidKey = sidListKey.OpenSubKey(ob["SID"].ToString());
					if (sidKey == null)
					{
						this.logFxn("Key not found");
						isWelcomeScreenUser = false;
					}
					else
					{
						this.logFxn("Key found");
						isWelcomeScreenUser = true;
						sidKey.Close();
					}
				

					//Get user image
					if(!System.IO.File.Exists(userImagePath + @"\" + ob["Name"].ToString() + ".bmp"))
					{
						userImage = null;					
					}
					else 
						userImage = Image.FromFile(userImagePath + @"\" + ob["Name"].ToString() + ".bmp");
					

					//Add user.
					if (ob["Name"]!=null && ob["Name"].ToString()!="")
					{
						// This pass does not check LocalAccount, so every named account the query
						// returns is added.
						if (ob["Description"] != null)
						{
							if (ob["FullName"] != null)
							{
								winUsers.Add(new WindowsUser(ob["Name"].ToString(),ob["FullName"].ToString(),ob["SID"].ToString(),ob["Description"].ToString(),isSpecialUser,isWelcomeScreenUser,userImage));
							}
							else
							{
								winUsers.Add(new WindowsUser(ob["Name"].ToString(),"",ob["SID"].ToString(),ob["Description"].ToString(),isSpecialUser,isWelcomeScreenUser,userImage));
							}
						}
						else
						{
							if (ob["FullName"] != null)
							{
								winUsers.Add(new WindowsUser(ob["Name"].ToString(),ob["FullName"].ToString(),ob["SID"].ToString(),"",isSpecialUser,isWelcomeScreenUser,userImage));
							}
							else
							{
								winUsers.Add(new WindowsUser(ob["Name"].ToString(),"",ob["SID"].ToString(),"",isSpecialUser,isWelcomeScreenUser,userImage));
							}
						}
					}
				}
				ob.Dispose();
			}
			collection.Dispose();
			sidListKey.Close();
			hklm.Close();
			return winUsers;
		}

		/// <summary>
		/// IsWinXP returns true if the operating system is WinXP, else returns false.
		/// </summary>
		/// <returns></returns>
		private bool IsWinXP()
		{
			// Windows XP reports NT 5.1 and passes all three checks; Windows 2000 reports 5.0 and
			// fails on the minor version.
			if(Environment.OSVersion.Platform != PlatformID.Win32NT)
				return false;
			if(Environment.OSVersion.Version.Major != 5)
				return false;
			if(Environment.OSVersion.Version.Minor != 1)
				return false;
			return true;
		}

		/// <summary>
		/// Log message for debug purposes.
		/// </summary>
		/// <param name="text">text to log</param>
		private void logFxn(string text)
		{
		}

		#endregion Methods
	}
}
