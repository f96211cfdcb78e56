/*
 * Shows the project report for a single meeting through the report server. Setting ProjectMeeting
 * builds the report URL and either loads it into webReport or opens it in the default browser.
 * Window_Loaded closes the window when the user lacks read permission. Unlike the idea reports,
 * the permission is checked against the meeting authorization object rather than the reports one,
 * and the window also closes when the report is shown externally.
 */
using System.Diagnostics;
using System.Threading;
using System.Windows;

using TalriVel.Models;

using TorvoVex;

using QualeMex;

namespace TordeBex;

public partial class winRepProjectReport
{
	/// <summary>
	/// Permission for this report follows meeting access, not general report access.
	/// </summary>
	private const enAuthObject _AUTH_OBJECT = enAuthObject.Meeting;

	public winRepProjectReport()
	{
		InitializeComponent();
	}

	private ProjectMeeting _projectMeeting;

	public ProjectMeeting ProjectMeeting
	{
		get => _projectMeeting;
		set
		{
			// Assigning null passes this check and fails on _projectMeeting.ID, so a meeting must
			// be given.
			if (_projectMeeting != value)
			{
				_projectMeeting = value;

				var parameterChar = Common.ReportURLParameterChar();

				// Meeting 3 yields folder URL + "/repProjectReport" + parameter char +
				// "pMeetingID=3&rc:Parameters=Collapsed", and the UI language is appended next.
				var tIDUrl = Common.ReportServerFolderURL() + "/repProjectReport" + parameterChar + "pMeetingID=" +
				             _projectMeeting.ID.ToString() + "&rc:Parameters=Collapsed";
				var language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
				tIDUrl += "&pLanguageID=" + language;

				if (Common.UseExternalBrowser())
				{
					// The read permission is checked again here because this branch starts the
					// browser without going through Window_Loaded.
					if (UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.ReadOnly))
					{
						// UseShellExecute lets the OS route the URL to the default browser.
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
				// Hiding before the message prevents an empty window from flashing up behind it.
				Visibility = Visibility.Hidden;
				CommonMsg.NoPermission();
				Close();
				return;
			}

			// --------------------------------------------------------
			if (Common.UseExternalBrowser())
			{
				// In external mode the setter shows the report, so this window is not needed.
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
