/*
 * Shows the report that lists a project's ideas, either in the embedded webReport control or in
 * the default browser. Setting Project builds the URL from the project ID, a collapsed parameter
 * pane and the two-letter UI language, then navigates or opens it. On load, the window checks read
 * permission for reports and closes itself when access is denied or when the report is shown
 * externally.
 */
using System.Diagnostics;
using System.Threading;
using System.Windows;

using TalriVel.Models;

using TorvoVex;

using QualeMex;

namespace TordeBex;

public partial class winRepIdeaList
{
	private const enAuthObject _AUTH_OBJECT = enAuthObject.Reports;

	public winRepIdeaList()
	{
		InitializeComponent();
	}

	private Project _project;

	public Project Project
	{
		get => _project;
		set
		{
			// A null project is stored and then dereferenced for its ID, so only non-null projects
			// may be assigned.
			if (_project != value)
			{
				_project = value;

				var parameterChar = Common.ReportURLParameterChar();

				// Example: project 12 gives folder URL + "/repIdeaList" + parameter char +
				// "pProjectID=12&rc:Parameters=Collapsed", followed by the language parameter.
				var tIDUrl = Common.ReportServerFolderURL() + "/repIdeaList" + parameterChar + "pProjectID=" +
				             _project.ID.ToString() + "&rc:Parameters=Collapsed";
				var language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
				tIDUrl += "&pLanguageID=" + language;

				if (Common.UseExternalBrowser())
				{
					// The permission check is repeated because this launch does not depend on
					// Window_Loaded having run.
					if (UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.ReadOnly))
					{
						// Shell execution hands the URL to the default browser.
						Process.Start(new ProcessStartInfo(tIDUrl) { UseShellExecute = true });
					}
				}
				else
				{
					webReport.Navigate(tIDUrl);
				}
			}
		}
	}

	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
		try
		{
			// --------------------------------------------------------
			// Authentification must be the first command in each form!
			if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.ReadOnly))
			{
				Visibility = Visibility.Hidden;
				CommonMsg.NoPermission();
				Close();
				return;
			}

			// --------------------------------------------------------
			if (Common.UseExternalBrowser())
			{
				// The report is opened by the Project setter, so this window only informs the user
				// and closes.
				Visibility = Visibility.Hidden;
				CommonMsg.ShowReportExtern();
				Close();
			}
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}
}
