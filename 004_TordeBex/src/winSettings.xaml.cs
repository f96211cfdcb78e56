/*
 * Edits the application settings and lists the current record locks. The constructor opens one
 * context, loads settings and locks through controllers, and fills the task-management and
 * AI-provider combo boxes. Edit mode is an admin-only toggle that needs a valid license, and
 * ReadOnly and the button brushes follow it. Leaving edit mode and closing the window both go
 * through Common.CheckAndSaveChanges on the shared context. Selection handlers show or hide
 * provider-specific frames and reload the AI model list. Every closing attempt reloads
 * UserToken.Settings from the database.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using TalriVel.DAL;
using TalriVel.Models;
using Lock = TalriVel.Models.Lock;

using TorvoVex;
using TorvoVex.Controller;

using QualeMex;

namespace TordeBex;

public partial class winSettings : INotifyPropertyChanged
{
	/// <summary>
	/// One context is shared by the controller, the change check and the close handler, so all
	/// edits are tracked here.
	/// </summary>
	private TordeBexContext _db;
	/// <summary>
	/// Set after any successful save, so closing can still report DialogResult true when nothing is
	/// pending any more.
	/// </summary>
	private bool _saved;
	private SettingsController _ctrlSettings;

	public winSettings()
	{
		InitializeComponent();
		_db = new(UserToken.ConnectionString);
		Locks = Locking.Instance.GetLocks();
		_ctrlSettings = new(_db);
		// Settings is assigned before the provider list is bound, so the LoadAIModels call in its
		// setter can find no selected provider yet, and the model list is filled once the provider
		// selection changes.
		Settings = _ctrlSettings.Get();
		cboTaskManagement.ItemsSource = _ctrlSettings.GetTaskManagementSystems();
		cboAIProvider.ItemsSource = _ctrlSettings.GetAIProvider();

		// Shortcuts: Ctrl+E edit mode, Ctrl+S save, Ctrl+P print, Ctrl+PageUp/PageDown switch
		// tabs, F1 manual.
		CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click));
		CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click));
		CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
		CommandBindings.Add(Common.NewCommandBinding(Key.PageUp, ModifierKeys.Control, cmdPrevTab_Click));
		CommandBindings.Add(Common.NewCommandBinding(Key.PageDown, ModifierKeys.Control, cmdNextTab_Click));
		CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
	}

	private List<Lock> _locks;

	public List<Lock> Locks
	{
		get => _locks;
		set
		{
			if (_locks != value)
			{
				_locks = value;
				OnPropertyChanged();
			}
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	/// <summary>
	/// CallerMemberName fills in the calling property's name, so setters call this without
	/// arguments.
	/// </summary>
	private void OnPropertyChanged([CallerMemberName] string propertyName = null)
	{
		PropertyChanged?.Invoke(this, new(propertyName));
	}

	private Settings _settings;

	public Settings Settings
	{
		get => _settings;
		set
		{
			if (_settings != value)
			{
				_settings = value;
				LoadAIModels();
				OnPropertyChanged();
			}
		}
	}

	private bool _editMode;

	public bool EditMode
	{
		get => _editMode;
		set
		{
			if (_editMode != value)
			{
				_editMode = value;
				OnPropertyChanged();
			}
		}
	}

	/// <summary>
	/// The window starts read-only, and SwitchEditMode keeps ReadOnly as the inverse of EditMode.
	/// </summary>
	private bool _readOnly = true;

	public bool ReadOnly
	{
		get => _readOnly;
		set
		{
			if (_readOnly != value)
			{
				_readOnly = value;
				OnPropertyChanged();
			}
		}
	}

	private Brush _editButton = Brushes.Black;

	public Brush EditButton
	{
		get => _editButton;
		set
		{
			if (_editButton != value)
			{
				_editButton = value;
				OnPropertyChanged();
			}
		}
	}

	private Brush _saveButton = Brushes.Black;

	public Brush SaveButton
	{
		get => _saveButton;
		set
		{
			if (_saveButton != value)
			{
				_saveButton = value;
				OnPropertyChanged();
			}
		}
	}

	private void cmdEditMode_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			SwitchEditMode();
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void SwitchEditMode()
	{
		if (EditMode)
		{
			// Only an explicit false keeps edit mode active, so a true or a null result both let
			// it end.
			if (Common.CheckAndSaveChanges(_db, _ctrlSettings.Save) == false)
			{
				return;
			}
		}
		else
		{
			// Prüfen, ob die Lizenz noch gültig ist
			if (UserToken.LicenseTerms.IsExpired())
			{
				CommonMsg.LicenseExpired();

				return;
			}

			// Prüfen, ob der eingeloggte Benutzer Admin-Rechte hat
			if (!UserToken.IsAdmin())
			{
				CommonMsg.NoPermission();

				return;
			}
		}

		EditMode = !EditMode;
		// ReadOnly is derived after the flip, so the two flags never disagree.
		ReadOnly = !EditMode;

		if (EditMode)
		{
			EditButton = Brushes.Red;
		}
		else
		{
			EditButton = Brushes.Black;
			// Leaving edit mode also resets the save brush, because no edits can be pending at
			// that point.
			SaveButton = Brushes.Black;
		}
	}

	private void cmdSave_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			if (SaveChanges())
			{
				SaveButton = Brushes.Black;
			}
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private bool SaveChanges()
	{
		try
		{
			// Any exception is shown and counted as a failed save, so callers only see true or
			// false.
			var erg = _ctrlSettings.Save();

			if (erg)
			{
				_saved = true;
			}

			return erg;
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);

			return false;
		}
	}

	private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		try
		{
			// A true result closes with DialogResult true and false cancels the close. For any
			// other result DialogResult reflects _saved, so an earlier Ctrl+S save still reports
			// true.
			var erg = Common.CheckAndSaveChanges(_db, _ctrlSettings.Save);

			if (erg == true)
			{
				DialogResult = true;
			}
			else if (erg == false)
			{
				e.Cancel = true;
			}
			else
			{
				DialogResult = _saved ? _saved : false;
			}
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
		finally
		{
			// This runs in finally, so it also runs when closing is cancelled or an exception
			// occurs, and UserToken.Settings is refreshed on each attempt.
			UserToken.Settings = new SettingsController(_db).Get();
		}
	}

	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
		try
		{
			// Prüfen, ob der eingeloggte Benutzer Admin-Rechte hat
			if (!UserToken.IsAdmin())
			{
				// Non-admins keep the layout space of these buttons (Hidden), while unlicensed
				// modules drop theirs (Collapsed).
				cmdDeleteLock.Visibility = Visibility.Hidden;
				cmdReportDesigner.Visibility = Visibility.Hidden;
			}

			if (!UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.TaskManagement))
			{
				txtTaskManagement.Visibility = Visibility.Collapsed;
			}

			if (!UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.ReportDesigner))
			{
				cmdReportDesigner.Visibility = Visibility.Collapsed;
			}
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void tab_GotFocus(object sender, RoutedEventArgs e)
	{
		try
		{
			// The save button turns red whenever the shared context tracks unsaved edits.
			if (_db.ChangeTracker.HasChanges())
			{
				SaveButton = Brushes.Red;
			}
			else
			{
				SaveButton = Brushes.Black;
			}
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		try
		{
			var selectedTab = (TabItem)tabMain.SelectedItem;
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void cmdManual_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			Common.ShowManual(ToString());
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void cmdDeleteLock_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			// Abfrage, ob die Sperre gelöscht werden soll
			if (dgLocks.SelectedItem != null && CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
			{
				// The list is reloaded after deleting so the grid shows the current locks.
				Locking.Instance.Delete(dgLocks.SelectedItem as Lock);
				Locks = Locking.Instance.GetLocks();
			}
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void cmdPrevTab_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			// Passes the current index and a step of -1. The next-tab command passes +1.
			Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), -1);
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void cmdNextTab_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), 1);
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void cmdReportDesigner_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			// The report designer gets its own STA thread and dispatcher loop, so it runs
			// independently of this dialog. As a background thread, it does not keep the process
			// alive.
			var thread = new Thread(() =>
			{
				Window window = new winReportDesigner
				{
					WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal,
				};

				window.Show();
				Dispatcher.Run();
			});

			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start();
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void cboTaskManagement_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		try
		{
			// Jira and Planner each show their own frame plus the shared task settings, and any
			// other value hides all three.
			switch (Settings.TaskSystem)
			{
				case enTaskSystem.Jira:
					fraJIRA.Visibility = Visibility.Visible;
					fraPlanner.Visibility = Visibility.Collapsed;
					fraTaskManSettings.Visibility = Visibility.Visible;
					break;

				case enTaskSystem.Planner:
					fraJIRA.Visibility = Visibility.Collapsed;
					fraPlanner.Visibility = Visibility.Visible;
					fraTaskManSettings.Visibility = Visibility.Visible;
					break;

				default:
					fraJIRA.Visibility = Visibility.Collapsed;
					fraPlanner.Visibility = Visibility.Collapsed;
					fraTaskManSettings.Visibility = Visibility.Collapsed;
					break;
			}
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void cboAIProvider_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		try
		{
			// Without a provider, both the API and prompt frames are hidden and the model list is
			// left as it is.
			if (Settings.AI_Provider == enAIProvider.None)
			{
				fraAIAPI.Visibility = Visibility.Collapsed;
				fraPrompts.Visibility = Visibility.Collapsed;
			}
			else
			{
				fraAIAPI.Visibility = Visibility.Visible;
				fraPrompts.Visibility = Visibility.Visible;
				LoadAIModels();
			}
		}
		catch (Exception ex)
		{
			Common.ShowException(ex, Dispatcher);
		}
	}

	private void LoadAIModels()
	{
		// When no provider is selected, the model combo box keeps its current items.
		var provider = cboAIProvider.SelectedItem as AIProviderItem;

		if (provider != null)
		{
			var ctrlAIModel = new AIModelController(_db);
			cboAIModel.ItemsSource = ctrlAIModel.GetList(provider.ID);
		}
	}
}
