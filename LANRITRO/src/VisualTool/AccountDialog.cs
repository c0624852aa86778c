/*
 * Asks for an access level and its password, then checks the password against the Base64 AES text
 * stored in the settings for that level. On a match, or when no text is stored, it sets the
 * program's access level and sets DialogResult to true. The list starts at Maintenance.
 */
namespace LANRITRO.VisualTool
{
	using System.Windows;
	using System.Windows.Controls;
	using LANRITRO.Configuration;
	using SettingsManager = LANRITRO.VisualTool.Properties.Settings;

	/// <summary>
	/// The account of the title bar: the access level (role) to work with, given with its password
	/// where the settings hold one (LanritroUmUserAccessLevel*, as SetPasswords stored it).
	/// </summary>
	public class AccountDialog : Window
	{
		private readonly ComboBox roles = new ComboBox { ItemsSource = new[] { "Engineer", "Maintenance", "Operator", "Observer" }, SelectedIndex = 1, Margin = new Thickness(4) };
		private readonly PasswordBox password = new PasswordBox { Margin = new Thickness(4) };
		private readonly TextBlock message = new TextBlock { Margin = new Thickness(4) };

		public AccountDialog()
		{
			Title = "Account";
			SizeToContent = SizeToContent.WidthAndHeight;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			Button okay = new Button { Content = "OK", IsDefault = true, MinWidth = 80, Margin = new Thickness(4) };
			okay.Click += (sender, e) => Login();
			Content = new StackPanel { Margin = new Thickness(8), MinWidth = 260, Children = { new TextBlock { Text = "Access level" }, roles, new TextBlock { Text = "Password" }, password, message, okay } };
		}

		private void Login()
		{
			string role = (string)roles.SelectedItem;
			// Observer, and any unknown text, gets an empty stored value, so it is never asked for
			// a password; the same holds for a level whose setting is empty.
			string stored = role switch
			{
				"Engineer" => SettingsManager.Default.LanritroUmUserAccessLevelEngineer,
				"Maintenance" => SettingsManager.Default.LanritroUmUserAccessLevelMaintenance,
				"Operator" => SettingsManager.Default.LanritroUmUserAccessLevelOperator,
				_ => "",
			};
			// The typed password is encrypted and compared with the stored text, so nothing is
			// ever decrypted; Encrypt throws ArgumentException while
			// AesCrypt.ExecuteWithRequiredWildcardMask is set and the password does not match that
			// mask.
			if (!string.IsNullOrEmpty(stored) && AesCrypt.Encrypt(password.Password) != stored)
			{
				message.Text = "Wrong password";
				return;
			}
			switch (role)
			{
				case "Engineer": AccessLevel.SetEngineer(); break;
				case "Maintenance": AccessLevel.SetMaintenance(); break;
				case "Operator": AccessLevel.SetOperator(); break;
				default: AccessLevel.SetObserver(); break;
			}
			// Closes a window opened with ShowDialog, which then returns true; after a wrong
			// password the window stays open with the message shown.
			DialogResult = true;
		}
	}
}
