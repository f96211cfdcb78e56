/*
 * Shows the idea-details report from the report server, either inside the embedded webReport
 * control or in the system's default browser. Assigning Idea builds the report URL and immediately
 * navigates or launches it. Window_Loaded checks read permission and hides and closes the window
 * when access is denied or when an external browser is configured, because in that mode the window
 * has nothing to display.
 */
using System.Diagnostics;
using System.Threading;
using System.Windows;

using TalriVel.Models;

using TorvoVex;

using QualeMex;

namespace TordeBex;

public partial class winRepIdeaDetails
{
	private const enAuthObject _AUTH_OBJECT = enAuthObject.Reports;

	public winRepIdeaDetails()
	{
		InitializeComponent();
	}

	private Idea _idea;

	public Idea Idea
	{
		get => _idea;
		set
		{
			// A null value passes this check and is then read through _idea.ID below, so callers
			// assign a non-null idea.
			if (_idea != value)
			{
				_idea = value;

				var parameterChar = Common.ReportURLParameterChar();

				// For idea 7 the result is the report folder URL, then "/repIdeaDetails", then the
				// parameter char, then "pIdeaID=7&rc:Parameters=Collapsed".
				var tIDUrl = Common.ReportServerFolderURL() + "/repIdeaDetails" +
				             parameterChar + "pIdeaID=" + _idea.ID.ToString() + "&rc:Parameters=Collapsed";
				// For a de-DE UI culture this yields "de", so the report renders in the user's UI
				// language.
				var language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
				tIDUrl += "&pLanguageID=" + language;

				if (Common.UseExternalBrowser())
				{
					// The setter can launch the browser on its own, so the read permission is
					// checked here as well as in Window_Loaded.
					if (UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.ReadOnly))
					{
						// UseShellExecute = true makes the OS open the URL with its default
						// handler instead of treating it as an executable path.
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
				// Hiding first keeps the empty window from showing behind the message box.
				Visibility = Visibility.Hidden;
				CommonMsg.NoPermission();
				Close();
				return;
			}

			// --------------------------------------------------------
			if (Common.UseExternalBrowser())
			{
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
