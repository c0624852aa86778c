/*
 * Holds the login details and prompt texts for a scripted login, exposed as designer-editable
 * properties. Telnet.Login reads every property and passes them to its prompt-driven login
 * sequence, which waits for each prompt before sending the matching username or password. The
 * constructors only set fields, and nothing here checks the values.
 */
using Briderix.Internal;
using System;
using System.ComponentModel;
using System.IO.Compression;
using System.Drawing.Imaging;
using System.Net.Sockets;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.Win32.SafeHandles;

namespace Briderix.Emulation
{
	/// <summary>
	/// ExpandableObjectConverter lets a property grid show these settings as expandable
	/// sub-properties of the component that owns them.
	/// </summary>
	[Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
	public class Credentials : object
	{
		/// <summary>
		/// Starts empty; Telnet login sends it followed by a carriage return and line feed once the
		/// username prompt has been read.
		/// </summary>
		private string username = "";
		private string password = "";
		/// <summary>
		/// When left empty, Telnet login returns right after sending the password instead of
		/// waiting for a command prompt.
		/// </summary>
		private string commandPrompt = "";

		/// <summary>
		/// Passed as the delimiter that Telnet login reads up to before it sends the username.
		/// </summary>
		private string usernamePrompt = "gin:";

		private string passwordPrompt = "word:";

		/// <summary>
		/// Set as the socket ReceiveTimeout for the whole Telnet login and restored afterward, even
		/// when the login throws.
		/// </summary>
		private int promptTimeout = 6000;

		public Credentials()
		{
		}

		public Credentials(string username, string password, string commandPrompt)
		{
			this.username = username;
			this.password = password;
			this.commandPrompt = commandPrompt;
		}

		[Category("Design"), Description("Defines the username used during login."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string Username
		{
			get
			{
				return this.username;
			}
			set
			{
				this.username = value;
			}
		}

		[Category("Design"), Description("Defines the password used during login."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = value;
			}
		}

		[Category("Design"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Defines the command prompt to look for after login.")]
		public string CommandPrompt
		{
			get
			{
				return this.commandPrompt;
			}
			set
			{
				this.commandPrompt = value;
			}
		}

		[Category("Design"), Description("Defines the username prompt to look for during login."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string UsernamePrompt
		{
			get
			{
				return this.usernamePrompt;
			}
			set
			{
				this.usernamePrompt = value;
			}
		}

		[Category("Design"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Defines the password prompt to look for during login.")]
		public string PasswordPrompt
		{
			get
			{
				return this.passwordPrompt;
			}
			set
			{
				this.passwordPrompt = value;
			}
		}

		[Description("Defines the timeout period while waiting for prompts to be read."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Design")]
		public int PromptTimeout
		{
			get
			{
				return this.promptTimeout;
			}
			set
			{
				this.promptTimeout = value;
			}
		}
	}
}
