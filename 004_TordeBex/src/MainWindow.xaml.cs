/*
 * Main application window: once Load has run it opens a database context, shows client, licence
 * and greeting text, and fills a grid of released projects. Selecting a project draws a pie chart
 * of its idea costs for statuses A, B and C, converted into the client's default currency.
 * BuildChart draws a stacked column chart of yearly effects per project, using its own short-lived
 * context and filtered by the idea-status checkboxes. Entries in the function list open modal
 * child windows, and some of them refresh the grid or the pie chart afterwards. Closing is
 * two-pass: the first Closing event is cancelled while logout, lock clearing, grid layout saving
 * and file cleanup run, then the window closes itself again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using TordeBexLocal;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using System.Windows.Controls;
using QualeMex;
using System.ComponentModel;
using System.Data;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls.DataVisualization.Charting;
using System.Threading.Tasks;
using QualeMex.Shared;

namespace TordeBex
{
	public partial class MainWindow : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Created in Load and shared by the controllers, the grid reloads and the pie chart;
		/// handlers that run before Load would find it null.
		/// </summary>
		private TordeBexContext _db;

		private ProjectController _ctrlProject;

		/// <summary>
		/// Taken from UserToken in Load, reloaded there, and logged out in Window_Closing when not
		/// null.
		/// </summary>
		private LoginJournal? _logJournal;
		private LoginJournalController _ctrlLogJournal;

		private Client? _client;
		/// <summary>
		/// The setter raises the change even when the same client is assigned again; the
		/// organisation branch also raises "Client" directly so bindings re-read it after that
		/// dialog.
		/// </summary>
		public Client? Client
		{
			get { return _client; }
			set
			{
				_client = value;
				OnPropertyChanged("Client");
			}
		}

		private List<Project> _projects;
		/// <summary>
		/// Notifies only when the reference changes, which is why RefreshGrid first sets null
		/// before assigning the new list.
		/// </summary>
		public List<Project> Projects
		{
			get { return _projects; }
			set
			{
				if (_projects != value)
				{
					_projects = value;
					OnPropertyChanged("Projects");
				}
			}
		}

		private string _licence;
		/// <summary>
		/// Holds the same "users valid until expiry date" text that Load writes into the licence
		/// button.
		/// </summary>
		public string License
		{
			get { return _licence; }
			set
			{
				_licence = value;
				OnPropertyChanged("License");
			}
		}

		public MainWindow()
		{
			InitializeComponent();
			// Registers the grid with the layout tracker so Window_Closing can ask GetDirty
			// whether the column layout needs saving.
			QualeMex.Shared.DataGridLayoutTracker.Attach(dgProject);
		}

		/// <summary>
		/// Initially loading window member
		/// </summary>
		public void Load()
		{

			// Add keyboards shortcuts
			this.CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
			// F1 opens the manual through the same handler used by the manual entry of the
			// function list, and Ctrl+P prints the grid.
			this.CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, ShowManual));

			// Get instance of DB context
			this._db = new TordeBexContext(UserToken.ConnectionString);


			// The controllers receive the context created just above, so they must be built after
			// it.
			this._ctrlLogJournal = new LoginJournalController(this._db);
			this._logJournal = UserToken.LoginJournal;
			if (this._logJournal != null)
			{
				// Refreshes the journal's values from the database through this context before
				// LogOut uses it on closing.
				this._db.Entry(_logJournal).Reload();
			}

			this._ctrlProject = new ProjectController(this._db);

			this.Client = UserToken.Client;

			ProjectStateController ctrlProjectState = new(this._db);
			cboProjectState.ItemsSource = ctrlProjectState.GetList(false);

			// Fill project list
			RefreshGrid();
			// When the "my projects" filter yields nothing, the checkbox is cleared and the grid
			// reloaded with the released projects of all users, so a user with no own projects
			// still sees a list.
			if (Projects == null || Projects.Count == 0)
			{
				chkMyProjects.IsChecked = false;
				RefreshGrid();
			}

			this.Title = UserToken.FileVersionInfo.ProductName + " by " + UserToken.FileVersionInfo.CompanyName +
				" " + UserToken.FileVersionInfo.FileVersion + " " + UserToken.IsBeta;

			// Without a client the client label, user text and licence button keep their designed
			// content.
			if (UserToken.Client != null)
			{
				if (UserToken.Client.Demo)
				{
					this.lblClient.Content = UserToken.Client.Name + " - [" + Texts.LBL_DEMO + "]";
					this.lblClient.Foreground = Brushes.Red;
				}
				else
				{
					this.lblClient.Content = UserToken.Client.Name;
				}
				this.txtWinUser.Text = UserToken.UserName;
				this.cmdLicense.Content = UserToken.LicenseTerms.NumberOfUsers + " " + Texts.USERS_VALID + " " + UserToken.LicenseTerms.LicenseExpiry.ToShortDateString();
				this.License = UserToken.LicenseTerms.NumberOfUsers + " " + Texts.USERS_VALID + " " + UserToken.LicenseTerms.LicenseExpiry.ToShortDateString();
			}

			// Set welcome hello
			if (UserToken.EmployeeName == string.Empty)
			{
				// An empty employee name shows the incomplete-user message with the admin name put
				// in place of "%1".
				this.txtHello.Text = Texts.MSG_USER_INCOMPLETE.Replace("%1", UserToken.AdminName);
			}
			else
			{
				// Hours 0–10 give the morning greeting, 17–23 the evening one, and 11–16 the day
				// one; for example 10:59 is morning and 17:00 is evening.
				if (DateTime.Now.Hour < 11)
				{
					this.txtHello.Text = Texts.LBL_GOOD_MORNING + " " + UserToken.EmployeeName;
				}
				else if (DateTime.Now.Hour >= 17)
				{
					this.txtHello.Text = Texts.LBL_GOOD_EVENING + " " + UserToken.EmployeeName;
				}
				else
				{
					this.txtHello.Text = Texts.LBL_GOOD_DAY + " " + UserToken.EmployeeName;
				}
			}

			// Organisation
			if (!UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.LANSAVEX_INNO))
			{
				// Without the LANSAVEX_INNO module the entry is removed, so its branch in the selection
				// handler cannot be reached.
				this.lstFunctions.Items.Remove(this.lvItemInno);
			}
		}

		public event PropertyChangedEventHandler? PropertyChanged;
		private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Dispatches on the Name of the selected ListViewItem; a selection that is not a
		/// ListViewItem does nothing. Each dialog branch shows the wait cursor only while the
		/// window is built and restores it before the blocking ShowDialog.
		/// </summary>
		private void lstFunctions_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (this.lstFunctions.SelectedItem is ListViewItem)
				{
					bool? bRefresh;
					string sName = ((ListViewItem)this.lstFunctions.SelectedItem).Name;
					//
					if (sName == this.lvItemOrg.Name)
					{					// Call organization view
						Common.CursorWait();
						winOrganisation win = new winOrganisation
						{
							Owner = this
						};
						win.WindowState = UserToken.Settings.Fullscreen_Organization ? WindowState.Maximized : WindowState.Normal;
						Common.CursorDefault();
						bRefresh = win.ShowDialog();
						this.OnPropertyChanged("Client");
					}
					else if (sName == this.lvItemProjectList.Name)
					{     // Project list
						Common.CursorWait();
						winProjectOverview win = new winProjectOverview
						{
							Owner = this
						};
						win.WindowState = UserToken.Settings.Fullscreen_ProjectOverview ? WindowState.Maximized : WindowState.Normal;
						Common.CursorDefault();
						win.ShowDialog();
						// The grid is refreshed after the project overview whatever the dialog
						// returned.
						RefreshGrid();
					}
					else if (sName == this.lvItemIdeaList.Name)
					{     // Idea list
						Common.CursorWait();
						winIdeaList win = new winIdeaList
						{
							Owner = this
						};
						win.WindowState = UserToken.Settings.Fullscreen_IdeaList ? WindowState.Maximized : WindowState.Normal;
						Common.CursorDefault();
						bRefresh = win.ShowDialog();
					}
					else if (sName == this.lvItemTaskList.Name)
					{     // Task list
						Common.CursorWait();
						winActionList win = new winActionList
						{
							Owner = this
						};
						win.WindowState = UserToken.Settings.Fullscreen_ActionList ? WindowState.Maximized : WindowState.Normal;
						Common.CursorDefault();
						bRefresh = win.ShowDialog();
					}
					else if (sName == this.lvItemInno.Name)
					{     // LANSAVEX-Inno
						Common.CursorWait();
						winInno win = new winInno
						{
							Owner = this
						};
						win.WindowState = UserToken.Settings.Fullscreen_LansavexInno ? WindowState.Maximized : WindowState.Normal;
						Common.CursorDefault();
						bRefresh = win.ShowDialog();
					}
					else if (sName == this.lvItemMasterData.Name)
					{ // Master data list
						// Master data opens only when that licence module is active; otherwise the
						// missing-licence message is shown.
						if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.MasterData))
						{
							Common.CursorWait();
							winMasterData win = new winMasterData
							{
								Owner = this
							};
							win.WindowState = UserToken.Settings.Fullscreen_MasterData ? WindowState.Maximized : WindowState.Normal;
							Common.CursorDefault();
							bRefresh = win.ShowDialog();
						}
						else
						{
							CommonMsg.LicenseMissing();
						}
					}
					else if (sName == this.lvItemSettings.Name)
					{ // Settings
						Common.CursorWait();
						winSettings win = new winSettings
						{
							Owner = this
						};
						win.WindowState = UserToken.Settings.Fullscreen_Settings ? WindowState.Maximized : WindowState.Normal;
						Common.CursorDefault();
						bRefresh = win.ShowDialog();
						// Only a true result rebuilds the pie chart, which reads the
						// PotentialChartCostsLC setting each time it is built.
						if (bRefresh.Value)
						{
							BuildPotentialChart();
						}
					}
					else if (sName == this.lvItemManual.Name)
					{ // User manual
						this.ShowManual(this, null);
					}
					else if (sName == this.lvItemRelease.Name)
					{ // Release notes
						Common.ShowReleaseNotes();
					}
				}
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}

		/// <summary>
		/// Show the user manual
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ShowManual(object sender, RoutedEventArgs e)
		{
			try
			{
				// The window's ToString value is passed to select what Common.ShowManual opens.
				Common.ShowManual(this.ToString());
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}

		/// <summary>
		/// Edit project data
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dgProject_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// A double-click with no selected row is ignored.
				if (this.dgProject.SelectedItem != null)
				{
					Common.CursorWait();
					winProject win = new winProject
					{
						Owner = this,
						WindowState = UserToken.Settings.Fullscreen_ProjectDetails ? WindowState.Maximized : WindowState.Normal
					};
					win.Project = (Project)this.dgProject.SelectedItem;
					Common.CursorDefault();
					// Only a true result refreshes the grid, passing the edited project so that
					// only that entity is reloaded before the list is requeried.
					if (win.ShowDialog().GetValueOrDefault())
					{
						RefreshGrid(win.Project);
					}
				}
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}

		private void dgProject_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				// Rebuilt on every selection change; with nothing selected BuildPotentialChart
				// does nothing and the previous pie stays.
				this.BuildPotentialChart();
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}

		private async void Grid_LoadedAsync(object sender, RoutedEventArgs e)
		{
			try
			{
				// Restores the saved column layout of the grid that raised the event.
				await QualeMex.Common.RestoreGridLayoutAsync(sender as DataGrid);
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, Dispatcher);
			}
		}

		/// <summary>
		/// Builds the pie for the selected project: Ideas and each idea's Status are loaded through
		/// _db only if not yet loaded, then amounts are summed per status. Only statuses A, B and C
		/// count; any other or missing status is left out. Each idea contributes its amortised
		/// total, or its lifecycle total when PotentialChartCostsLC is set, multiplied by the rate;
		/// e.g. rate 1.1 and an A idea of 1000 adds 1100 to A.
		/// </summary>
		private void BuildPotentialChart()
		{
			if (this.dgProject.SelectedItem != null)
			{
				Common.CursorWait();
				Project project = (Project)this.dgProject.SelectedItem;
				if (!this._db.Entry(project).Collection(p => p.Ideas).IsLoaded)
				{
					this._db.Entry(project).Collection(p => p.Ideas).Load();
				}

				CurrencyController ctrlCurrency = new CurrencyController(this._db);
				Currency? prjCur = ctrlCurrency.GetSingle(project.ProjectCurrency);

				CurrencyRateController ctrlCurRate = new CurrencyRateController(this._db);
				decimal rateFromPrj2Def = ctrlCurRate.GetLatestRate(project.ProjectCurrency, project.Client.DefaultCurrencyID);
				// A zero rate is treated as missing: the user is warned and 1 is used, so amounts
				// stay unconverted.
				if (rateFromPrj2Def == decimal.Zero)
				{
					CommonMsg.ExchangeRateMissing(project.ProjectCurrency, project.Client.DefaultCurrencyID);
					rateFromPrj2Def = 1;
				}

				// Fixed keys guarantee all three slices exist, even at zero, and restrict which
				// statuses are summed.
				Dictionary<string, decimal> dict = new Dictionary<string, decimal>
				{
					{ "A", 0 }, { "B", 0 }, { "C", 0 }
				};
				foreach (Idea idea in project.Ideas)
				{
					if (!this._db.Entry(idea).Reference(i => i.Status).IsLoaded)
					{
						this._db.Entry(idea).Reference(i => i.Status).Load();
					}
					if (idea.Status != null && dict.ContainsKey(idea.Status.Short))
					{
						var tmp = idea.TotalCostsAmortByTime_Variants_Buff * rateFromPrj2Def;
						if (UserToken.Settings.PotentialChartCostsLC)
						{
							tmp = idea.TotalCostsLifeCycleByTime_Variants_Buff * rateFromPrj2Def;
						}
						dict[idea.Status.Short] = dict[idea.Status.Short] + tmp;
					}
				}

				// The format #,##0 drops decimals, so 1234.6 shows as "A: 1,235" plus the currency
				// symbol, with the current culture's separators.
				var data = dict.Select((kv, idx) => new
				{
					Label = kv.Key,
					Costs = kv.Value,
					Description = $"{kv.Key}: {kv.Value:#,##0} {prjCur.Symbol}",
					Color = IdeaStatusController.GetStatusColorAsBrush(kv.Key)
				}).ToList();

				// Each slice's Background binds to the item's Color property, so slices take the
				// status colours.
				Style st = new Style(typeof(PieDataPoint));
				st.Setters.Add(new Setter(BackgroundProperty, new Binding("Color")));

				PieSeries ps = new PieSeries()	{
					IndependentValuePath = "Label",
					DependentValuePath = "Costs",
					ItemsSource = data,
					DataPointStyle = st
				};

				// The title uses the total of the three slices with two decimals and the label
				// matching the chosen cost type.
				decimal sum = data.Sum(d => d.Costs);
				this.chartPotential.Title = $"{Texts.LBL_POTENTIAL} {Texts.LBL_AMORT_SHORT}: {sum:#,##0.00} {prjCur.Symbol}";
				if (UserToken.Settings.PotentialChartCostsLC)
				{
					this.chartPotential.Title = $"{Texts.LBL_POTENTIAL} {Texts.LBL_LIFECYCLE_SHORT}: {sum:#,##0.00} {prjCur.Symbol}";
				}
				// The old series is removed so the chart always shows exactly one pie.
				this.chartPotential.Series.Clear();
				this.chartPotential.Series.Add(ps);

				Common.CursorDefault();
			}
		}

		/// <summary>
		/// Reloads tracked projects from the database before requerying, so edits saved elsewhere
		/// show up: all current projects when prj is null, otherwise only the matching one.
		/// bBuildChart false skips the effect chart, which does not depend on the grid filters.
		/// </summary>
		private void RefreshGrid(Project? prj = null, bool bBuildChart = true)
		{
			if (prj == null)
			{
				if (Projects != null)
				{
					foreach (Project p in Projects)
					{
						this._db.Entry(p).Reload();
					}
				}
			}
			else
			{
				// Looks up the grid's own instance with the same ID, so the reload applies to the
				// object the grid shows.
				prj = Projects.FirstOrDefault(p => p.ID == prj.ID);
				this._db.Entry(prj).Reload();
			}
			// Setting null first guarantees a change notification even if the controller returns
			// the same list reference.
			this.Projects = null;
			if (this.chkMyProjects.IsChecked.GetValueOrDefault())
			{
				// "My projects" filters by the current user name; otherwise an empty name is
				// passed for all users.
				this.Projects = this._ctrlProject.GetReleased(this.chkActiveProjects.IsChecked.Value, UserToken.UserName);
			}
			else
			{
				this.Projects = this._ctrlProject.GetReleased(this.chkActiveProjects.IsChecked.Value, "");
			}

			if (bBuildChart)
			{
				this.BuildChart();
			}
		}

		private void chkActiveProjects_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.RefreshGrid(null, false);
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}

		private void chkMyProjects_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.RefreshGrid(null, false);
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}

		/// <summary>
		/// False on the first Closing event; set in the finally block so the second Close call
		/// passes through.
		/// </summary>
		private bool _isClosing = false;
		private async void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!this._isClosing)
			{
				// The close is cancelled because cleanup awaits the layout save; the finally block
				// then sets the flag and calls Close again, so the window closes even if cleanup
				// throws.
				e.Cancel = true;
				try
				{
					if (this._logJournal != null)
					{
						this._ctrlLogJournal.LogOut(this._logJournal);
						this._ctrlLogJournal.Save();
					}

					// Locks are cleared only once Load has created the context.
					if (UserToken.UserName != null && this._db != null)
					{
						Locking.Instance.ClearLocks(UserToken.UserName);
					}

					if (DataGridLayoutTracker.GetDirty(dgProject))
					{
						await QualeMex.Common.SaveGridColumnsLayout(dgProject);
					}

					Common.DeleteFiles();
				}
				catch (Exception ex)
				{
					Common.ShowException(ex, this.Dispatcher);
				}
				finally
				{
					this._isClosing = true;
					await this.Dispatcher.InvokeAsync(this.Close);
				}
			}
		}

		/// <summary>
		/// Checking D clears A, B and C with _buildChart off, so their events do not each rebuild
		/// the chart; one rebuild follows. The _ctrlProject check ignores events raised before
		/// Load.
		/// </summary>
		private void Idea_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (this._ctrlProject != null)
				{
					if (this.chkIdeaD.IsChecked.GetValueOrDefault() && (sender as CheckBox).Name == this.chkIdeaD.Name)
					{
						this._buildChart = false;
						this.chkIdeaA.IsChecked = false;
						this.chkIdeaB.IsChecked = false;
						this.chkIdeaC.IsChecked = false;
						this._buildChart = true;
					}
					this.BuildChart();
				}
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}

		/// <summary>
		/// Suppresses BuildChart while Idea_Checked changes several checkboxes at once.
		/// </summary>
		private bool _buildChart = true;

		/// <summary>
		/// Build the annual effects as chart
		/// </summary>
		public void BuildChart()
		{
			// Builds the effect chart in its own context: for each released project whose state is
			// not ID 9, one ChartData per timeline year is created, and each idea with a checked
			// status (never Z) adds its yearly effect from its implement year onward. Projects are
			// ranked by lEffectSum, up to ten are kept, and the kept series are stacked in
			// SOP-year order.
			List<ChartData> lChd;
			CurrencyRateController ctrlCurRate = null;
			Dictionary<int, decimal> effectpos = new Dictionary<int, decimal>();
			Dictionary<int, decimal> effectneg = new Dictionary<int, decimal>();
			StackedColumnSeries ss = new StackedColumnSeries();
			decimal lEffectSum;
			int count = 0;
			Dictionary<SeriesDefinition, decimal> costs = new Dictionary<SeriesDefinition, decimal>();
			Dictionary<SeriesDefinition, int> years = new Dictionary<SeriesDefinition, int>();
			bool bMissingIdeaLC = false;

			if (this._buildChart)
			{
				try
				{
					Common.CursorWait();
					using (TordeBexContext ctx = new TordeBexContext(UserToken.ConnectionString))
					{
						ProjectController ctrlPrj = new ProjectController(ctx);

						ctrlCurRate = new CurrencyRateController(ctx);
						foreach (Project prj in ctrlPrj.GetReleased().FindAll(p => p.ProjectState != null && p.ProjectState.ID != 9))
						{
							// Get potential amortisation for project currency
							decimal rateFromPrj2Def = ctrlCurRate.GetLatestRate(prj.ProjectCurrency, prj.Client.DefaultCurrencyID);
							if (rateFromPrj2Def == decimal.Zero)
							{
								CommonMsg.ExchangeRateMissing(prj.ProjectCurrency, prj.Client.DefaultCurrencyID);
								rateFromPrj2Def = 1;
							}

							// Load all ideas of this project
							ctx.Entry(prj).Collection(pr => pr.Ideas).Load();

							// Get project lifecycle
							if (prj.ProjectState != null)
							{
								lChd = new List<ChartData>();

								// Initialize with 0 the savings for the project lifecycle
								lEffectSum = default;

								// Get timeline of project or compute it
								ObservableCollection<ProjectTimeline> collTimeline = ctrlPrj.GetTimeline(prj);
								// A project without a stored timeline gets one computed into
								// collTimeline.
								if (collTimeline == null || collTimeline.Count == 0)
								{
									ctrlPrj.ComputeTimeline(prj, ref collTimeline);
								}
								foreach (ProjectTimeline timeline in collTimeline)
								{
									lChd.Add(new ChartData() { Year = timeline.Year, Customer = prj.Customer, Costs = decimal.Zero });
								}

								foreach (Idea idea in prj.Ideas)
								{
									ctx.Entry(idea).Reference(i => i.Status).Load();
									if (idea.Status != null && idea.Status.Short != "Z")
									{
										if ((this.chkIdeaA.IsChecked.GetValueOrDefault() && idea.Status.Short == "A") ||
											(this.chkIdeaB.IsChecked.GetValueOrDefault() && idea.Status.Short == "B") ||
											(this.chkIdeaC.IsChecked.GetValueOrDefault() && idea.Status.Short == "C") ||
											(this.chkIdeaD.IsChecked.GetValueOrDefault() && idea.Status.Short == "D"))
										{
											// Remaining lifecycle years; e.g. duration 6, SOP
											// 2024, implement year 2026 gives 6 - 2 = 4. Quantity
											// scales by integer division: 12000 * 4 / 6 = 8000,
											// and the effect per year is (DirectCosts * 8000 +
											// InvestmentCosts + DevCostsEst) / 4, times the rate.
											int lifeCycleDuration = prj.LifeCycleDuration - (prj.SOP.Year - idea.ImplementYear.Value);
											// Zero would divide by zero below, so the flag is set
											// and scanning this project's ideas stops.
											if (lifeCycleDuration == 0 || prj.LifeCycleDuration == 0)
											{
												bMissingIdeaLC = true;
												break;
											}
											int manuQuant = prj.LifeCycleManuQuant * lifeCycleDuration / prj.LifeCycleDuration;
											decimal effectperyear = ((idea.DirectCosts * manuQuant) + idea.InvestmentCosts + idea.DevCostsEst) / lifeCycleDuration * rateFromPrj2Def;

											foreach (ChartData cd in lChd)
											{
												if (cd.Year >= idea.ImplementYear.Value)
												{
													// Each year is rounded to two decimals; lEffectSum
													// grows by the idea's amortised total once per year
													// it is added to, and is used only for ranking.
													cd.Costs += Math.Round(effectperyear, 2, MidpointRounding.AwayFromZero);
													// Remeber lifecycle effect of project (prj currency)
													lEffectSum += idea.TotalCostsAmortByTime_Variants_Buff * rateFromPrj2Def;
												}
											}
										}
									}
								}

								// Ideas without a lifecycle for effect display
								if (bMissingIdeaLC)
								{
									// The flag is reset so the next project starts clean; this
									// project gets a message and no series.
									bMissingIdeaLC = false;
									CommonMsg.IdeaNoDuration(prj.Name);
									continue;
								}

								// Store project lifecycle effect amount and SOP
								SeriesDefinition sd = new SeriesDefinition() { Title = prj.Customer, IndependentValuePath = "Year", DependentValuePath = "Costs" };
								sd.ItemsSource = lChd;
								costs.Add(sd, lEffectSum);
								years.Add(sd, prj.SOP.Year);
							}
						}
						// Costs are walked in ascending order, so the first ten, the lowest sums,
						// stay in years and the rest are removed.
						count = 0; // show only ten projects
						foreach (KeyValuePair<SeriesDefinition, decimal> pair in costs.OrderBy(key => key.Value))
						{
							if (count < 10)
							{
								count += 1;
							}
							else
							{
								years.Remove(pair.Key);
							}
						}
						foreach (var pair in years.OrderBy(key => key.Value))
						{
							Style ds = new Style(typeof(ColumnDataPoint));
							// The colour index is the series' position, so colours follow SOP-year
							// order.
							ds.Setters.Add(new Setter(BackgroundProperty, Common.GetChartColor(ss.SeriesDefinitions.Count)));
							pair.Key.DataPointStyle = ds;
							ss.SeriesDefinitions.Add(pair.Key);
							// Positive and negative yearly totals are summed separately across the
							// kept series to size the Y axis; zero values are ignored.
							foreach (ChartData cd in (List<ChartData>)pair.Key.ItemsSource)
							{
								if (cd.Costs < 0)
								{
									if (!effectneg.ContainsKey(cd.Year))
									{
										effectneg.Add(cd.Year, 0);
									}
									effectneg[cd.Year] += cd.Costs;
								}
								else if (cd.Costs > 0)
								{
									if (!effectpos.ContainsKey(cd.Year))
									{
										effectpos.Add(cd.Year, 0);
									}
									effectpos[cd.Year] += cd.Costs;
								}
							}
						}
						this.chartEffects.Title = Texts.LBL_EFFECTOVERYEARS;
						this.chartEffects.Series.Clear();
						this.chartEffects.Series.Add(ss);
						// Add Y axis settings for stacked series
						LinearAxis labelAxes2 = new LinearAxis
						{
							Orientation = AxisOrientation.Y,
							Minimum = 0,
							Maximum = 0,
							ShowGridLines = true,
						};
						Style ay = new Style(typeof(AxisLabel));
						// The trailing comma scales by 1000, so 12345 shows as "12K".
						ay.Setters.Add(new Setter(AxisLabel.StringFormatProperty, "{0:#,##0,K}"));
						labelAxes2.AxisLabelStyle = ay;
						// The minimum stays 0 without negative totals; otherwise the lowest yearly
						// total is widened by 10%, e.g. -50000 becomes -55000, and clamped to the
						// int range.
						if (effectneg.Count != 0)
						{
							decimal min = effectneg.Select(c => c.Value).Min() * 1.1m;
							int newmin = min > int.MinValue ? (int)min : int.MinValue;
							labelAxes2.Minimum = newmin;
						}
						// The maximum is set the same way from the highest positive total, e.g.
						// 80000 becomes 88000.
						if (effectpos.Count != 0)
						{
							decimal max = effectpos.Select(c => c.Value).Max() * 1.1m;
							int newmax = max < int.MaxValue ? (int)max : int.MaxValue;
							labelAxes2.Maximum = newmax;
						}
						this.chartEffects.Axes.Clear();
						this.chartEffects.Axes.Add(labelAxes2);
					}
				}
				catch (Exception)
				{
					// Errors propagate to the caller's handler; the finally block still restores
					// the cursor.
					throw;
				}
				finally
				{
					Common.CursorDefault();
				}
			}
		}

		private void cmdLicense_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Opens the active-users dialog from the licence button.
				winActiveUsers win = new winActiveUsers() { Owner = this, WindowState = UserToken.Settings.Fullscreen_ActiveUsers ? WindowState.Maximized : WindowState.Normal };
				win.ShowDialog();
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}

		private void cmdErrorLog_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				winErrorLog win = new winErrorLog() { Owner = this, WindowState = UserToken.Settings.Fullscreen_ErrorLog ? WindowState.Maximized : WindowState.Normal };
				win.ShowDialog();
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}

		private void cmuGridColumns_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			try
			{
				// Fills the grid's column submenu when it opens.
				QualeMex.Common.BuildColumnsMenu(sender);
			}
			catch (Exception ex)
			{
				Common.ShowException(ex, this.Dispatcher);
			}
		}
	}
}
