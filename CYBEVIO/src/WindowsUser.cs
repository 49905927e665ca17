using System.Drawing;

namespace CYBEVIO
{
	/// <summary>
	/// This class contains a representation of windows user.
	/// </summary>
	public class WindowsUser
	{
		#region Initialization
		/// <summary>
		/// Initializes a WindowsUser instance.
		/// </summary>
		/// <param name="name">User name</param>
		/// <param name="fullName">User's full name.</param>
		/// <param name="sid">User's SID</param>
		/// <param name="description">Description for the user.</param>
		/// <param name="isSpecialUser">Flag that indicates whether this is a special user (hide/show from list).</param>
		public WindowsUser(string name,string fullName,string sid,string description,bool isSpecialUser)
		{
			this.name = name;
			this.fullName = fullName;
			this.sid = sid;
			this.description = description;
			// A null image means the account has no picture.
			this.userImage = null;
			this.isSpecialUser = isSpecialUser;
			// These constructors leave the welcome-screen flag false unless it is passed in
			// explicitly.
			this.isWelcomeScreenUser = false;
		}

		/// <summary>
		/// Initializes a <see cref="WindowsUser"/> class.
		/// </summary>
		/// <param name="name">User name</param>
		/// <param name="fullName">User's full name.</param>
		/// <param name="sid">User's SID</param>
		/// <param name="description">Description for the user.</param>
		/// <param name="isSpecialUser">Flag that indicates whether this is a special user (hide/show from list).</param>
		public WindowsUser(string name,string fullName,string sid,string description,bool isSpecialUser,Image userImage)
		{
			this.name = name;
			this.fullName = fullName;
			this.sid = sid;
			this.description = description;
			this.userImage = userImage;
			this.isSpecialUser = isSpecialUser;
			this.isWelcomeScreenUser = false;
		}

		/// <summary>
		/// Initializes a <see cref="WindowsUser"/> class.
		/// </summary>
		/// <param name="name">User name</param>
		/// <param name="fullName">User's full name.</param>
		/// <param name="sid">User's SID</param>
		/// <param name="description">Description for the user.</param>
		/// <param name="isSpecialUser">Flag that indicates whether this is a special user (hide/show from list).</param>
		/// <param name="isWelcomeScreenUser">Flag that indicates whether this is a user that is displayed with the welcome screen.</param>
		public WindowsUser(string name,string fullName,string sid,string description,bool isSpecialUser,bool isWelcomeScreenUser)
		{
			this.name = name;
			this.fullName = fullName;
			this.sid = sid;
			this.description = description;
			this.userImage = null;
			this.isSpecialUser = isSpecialUser;
			this.isWelcomeScreenUser = isWelcomeScreenUser;
		}

		/// <summary>
		/// Initializes a <see cref="WindowsUser"/> class.
		/// </summary>
		/// <param name="name">User name</param>
		/// <param name="fullName">User's full name.</param>
		/// <param name="sid">User's SID</param>
		/// <param name="description">Description for the user.</param>
		/// <param name="isSpecialUser">Flag that indicates whether this is a special user (hide/show from list).</param>
		/// <param name="isWelcomeScreenUser">Flag that indicates whether this is a user that is displayed with the welcome screen.</param>
		public WindowsUser(string name,string fullName,string sid,string description,bool isSpecialUser,bool isWelcomeScreenUser,Image userImage)
		{
			this.name = name;
			this.fullName = fullName;
			this.sid = sid;
			this.description = description;
			this.userImage = userImage;
			this.isSpecialUser = isSpecialUser;
			this.isWelcomeScreenUser = isWelcomeScreenUser;
		}

		#endregion Initialization

		#region Properties
		/// <summary>
		/// User name.
		/// </summary>
		/// <value></value>
		public string Name
		{
			get{return this.name;}
			set{this.name = value;}
		}

		/// <summary>
		/// User's full name.
		/// </summary>
		/// <value></value>
		public string FullName
		{
			get{return this.fullName;}
			set{this.fullName = value;}
		}

		/// <summary>
		/// User's SID
		/// </summary>
		/// <value></value>
		public string SID
		{
			get{return this.sid;}
			set{this.sid = value;}
		}

		/// <summary>
		/// User's Description.
		/// </summary>
		/// <value></value>
		public string Description
		{
			get{return this.description;}
			set{this.description = value;}
		}

		/// <summary>
		/// The image is stored by reference; whoever disposes it affects every holder of that
		/// reference.
		/// </summary>
		public Image UserImage
		{
			get {return this.userImage;}
			set {this.userImage = value;}
		}

		/// <summary>
		/// Flag that indicates whether this user is a special user.
		/// This flag is used when hiding/showing users from the user list.
		/// </summary>
		/// <value></value>
		public bool IsSpecialUser
		{
			get{return this.isSpecialUser;}
			set{this.isSpecialUser = value;}
		}

		/// <summary>
		/// Flag that indicates whether thise user is a user that is displayed in the welcome screen.
		/// </summary>
		/// <value></value>
		public bool IsWelcomeScreenUser
		{
			get{return this.isWelcomeScreenUser;}
			set{isWelcomeScreenUser = value;}
		}
		#endregion Properties

		#region variables
		private string name;
		private string fullName;
		private string sid;
		private string description;
		private Image userImage;
		private bool isSpecialUser;
		private bool isWelcomeScreenUser;
		#endregion variables
	}
}
