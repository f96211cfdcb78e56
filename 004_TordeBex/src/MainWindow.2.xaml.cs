/*
 * Builds the main dashboard window: after construction, Load must be called to create the
 * long-lived data context and controllers, bind the project list, fill the header labels and pick
 * the greeting. Menu clicks and grid double-clicks open modal dialogs owned by this window, and
 * refresh the project grid or the Client binding afterwards. RefreshGrid reloads the tracked
 * projects from the shared context, requeries the released projects and then calls BuildChart.
 * BuildChart works on its own short-lived context and stacks yearly idea costs per project into
 * one column chart, which the idea-status checkboxes filter. Closing the window logs the session
 * out of the login journal and deletes temporary files.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace TordeBex
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        public Client Client
        {
            get => _client;
            // Raises PropertyChanged on every assignment, even when the same client is set again,
            // so bindings always re-read it.
            set
            {
                _client = value;
                OnPropertyChanged("Client");
            }
        }

        /// <summary>
        /// Context created in Load and kept for the window's lifetime; the project grid entities
        /// and the login journal are tracked by it, which is why they can be reloaded through it
        /// later.
        /// </summary>
        private TordeBexContext _db;

        private ProjectController _ctrlProject;

        /// <summary>
        /// Maps a function ID to the text shown in lstFunctions; clicks on plain string items are
        /// resolved back to their ID through this map.
        /// </summary>
        private Dictionary<int, string> _dicFunctions;
        private LoginJournal _logJournal;
        private LoginJournalController _ctrlLogJournal;
        private Client _client;
        private List<Project> _projects;
        private string _licence;

        public List<Project> Projects
        {
            get { return _projects; }
            set
            {
                // Compares by reference only, so assigning the same list instance again raises no
                // notification; RefreshGrid sets null first to get around this.
                if (_projects != value)
                {
                    _projects = value;
                    OnPropertyChanged("Projects");
                }
            }
        }

        public string License
        {
            get => _licence;
            set
            {
                // Holds the same user-count and expiry text that Load writes into cmdLicense.
                _licence = value;
                OnPropertyChanged("License");
            }
        }

        /// <summary>
        /// Only builds the XAML tree; fields such as _db and _ctrlProject stay null until Load
        /// runs.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }

        public void Load()
        {
            //create short key
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));   //short key for print
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, ShowManual));         //short key for manual

            // Every controller created here shares this one context, so entities they return stay
            // tracked by it.
            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlLogJournal = new LoginJournalController(_db);
            _logJournal = UserToken.LoginJournal;
            // Reloading refreshes the journal entry from the database before it is used again at
            // logout.
            if (_logJournal != null)
            {
                _db.Entry(_logJournal).Reload();
            }
            _ctrlProject = new ProjectController(_db);

            Client = UserToken.Client;
            // Passing false to GetList is the only filter applied to the state list shown in the
            // combo box.
            cboProjectState.ItemsSource = new ProjectStateController(_db).GetList(false);

            RefreshGrid();

            Title = UserToken.FileVersionInfo.ProductName + " by " + UserToken.FileVersionInfo.CompanyName + " " + UserToken.FileVersionInfo.FileVersion;

            // Header labels and license text are only filled when a client is present; otherwise
            // they keep their XAML defaults.
            if (UserToken.Client != null)
            {
                // Demo clients get a suffix in red so the mode is visible at a glance.
                if (UserToken.Client.Demo)
                {
                    lblClient.Content = UserToken.Client.Name + " - [" + Properties.Resources.LBL_DEMO + "]";
                    lblClient.Foreground = Brushes.Red;
                }
                else
                {
                    lblClient.Content = UserToken.Client.Name;
                }
                lblWinUser.Content = UserToken.UserName;

                cmdLicense.Content = UserToken.LicenseTerms.NumberOfUsers.ToString() + " " + Properties.Resources.USERS_VALID + " " + UserToken.LicenseTerms.LicenseExpiry.ToShortDateString();
                License = UserToken.LicenseTerms.NumberOfUsers.ToString() + " " + Properties.Resources.USERS_VALID + " " + UserToken.LicenseTerms.LicenseExpiry.ToShortDateString();
            }

            //bind functions to listview
            _dicFunctions = new Dictionary<int, string>();
            // The settings entry with ID 4 is only added for one hard-coded user name; for every
            // other user the dictionary stays empty and no extra items appear.
            if (UserToken.UserName == "Jordan")
            {
                _dicFunctions.Add(4, Properties.Resources.LBL_SETTINGS);
            }

            foreach (var func in _dicFunctions)
            {
                lstFunctions.Items.Add(func.Value);
            }

            // An empty employee name shows a message naming the admin in place of %1 rather than a
            // greeting.
            if (UserToken.EmployeeName == string.Empty)
            {
                txtHello.Text = Properties.Resources.MSG_USER_INCOMPLETE.Replace("%1", UserToken.AdminName);
            }
            else
            {
                // Greeting follows the local hour: 10:59 gives morning, 11:00 through 16:59 gives
                // good day, and 17:00 onward gives evening.
                if (DateTime.Now.Hour < 11)
                {
                    txtHello.Text = Properties.Resources.LBL_GOOD_MORNING + " " + UserToken.EmployeeName;
                }
                else if (DateTime.Now.Hour >= 17)
                {
                    txtHello.Text = Properties.Resources.LBL_GOOD_EVENING + " " + UserToken.EmployeeName;
                }
                else
                {
                    txtHello.Text = Properties.Resources.LBL_GOOD_DAY + " " + UserToken.EmployeeName;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name, but the property setters here pass the name
        /// explicitly.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void lstFunctions_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Items defined in XAML are ListViewItems and are told apart by their Name; items
                // added in Load are plain strings handled in the else branch.
                if (lstFunctions.SelectedItem is ListViewItem) //MainMenu
                {
                    string name = ((ListViewItem)lstFunctions.SelectedItem).Name;
                    if (name == lvItemOrg.Name)
                    {
                        // The wait cursor covers only the dialog's construction and is reset
                        // before ShowDialog, so the modal window is not shown with a busy cursor.
                        Common.CursorWait();
                        winOrganisation win = new winOrganisation
                        {
                            Owner = this
                        };

                        Common.CursorDefault();
                        win.ShowDialog();

                        // The organisation dialog may have changed the client, so Client bindings
                        // are told to re-read it.
                        OnPropertyChanged("Client");
                    }
                    else if (name == lvItemProjectList.Name)
                    {
                        Common.CursorWait();
                        winProjectOverview win = new winProjectOverview
                        {
                            Owner = this
                        };

                        Common.CursorDefault();
                        win.ShowDialog();

                        // The overview dialog can change projects, so the grid and chart are
                        // rebuilt after it closes.
                        RefreshGrid();

                    }
                    else if (name == lvItemIdeaList.Name)
                    {
                        Common.CursorWait();
                        winIdeaList win = new winIdeaList
                        {
                            Owner = this
                        };

                        Common.CursorDefault();
                        win.ShowDialog();

                    }
                    else if (name == lvItemTaskList.Name)
                    {
                        Common.CursorWait();
                        winActionList win = new winActionList
                        {
                            Owner = this
                        };

                        Common.CursorDefault();
                        win.ShowDialog();
                    }
                    else if (name == lvItemManual.Name)
                    {
                        ShowManual(this, null);
                    }
                    else if (name == lvItemMasterData.Name)
                    {
                        //MasterData 
                        if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.MasterData))
                        {
                            Common.CursorWait();
                            winMasterData win = new winMasterData
                            {
                                Owner = this
                            };

                            Common.CursorDefault();
                            win.ShowDialog();
                        }
                        else
                        {
                            CommonMsg.LicenseMissing();
                        }
                    }
                }
                else if (lstFunctions.SelectedItem != null)
                {
                    // Looks the selected text up by value; when no entry matches, FirstOrDefault
                    // returns a default pair whose Key is 0, so nothing runs.
                    if (_dicFunctions.FirstOrDefault(f => f.Value == lstFunctions.SelectedItem.ToString()).Key == 4)
                    {
                        ManageSettings();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Serves both the F1 command binding and the manual menu item, which passes null event
        /// args.
        /// </summary>
        private void ShowManual(object sender, RoutedEventArgs e)
        {
            Common.ShowManual(this.ToString());
        }

        private void dgProject_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dgProject.SelectedItem != null)
                {
                    Common.CursorWait();
                    winProject win = new winProject
                    {
                        Owner = this,
                        Project = (Project)dgProject.SelectedItem
                    };

                    Common.CursorDefault();
                    // The grid is refreshed only when the dialog returns true; canceling leaves
                    // the grid as is.
                    if (win.ShowDialog() == true)
                    {
                        RefreshGrid(win.Project);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// With no argument every listed project is reloaded; with a project only the matching
        /// instance in Projects, found by ID, is reloaded, because the dialog's object may be a
        /// different instance from the one the grid holds.
        /// </summary>
        private void RefreshGrid(Project prj = null)
        {
            //reload specified project
            if (prj == null)
            {
                if (Projects != null)
                {
                    foreach (var project in Projects)
                    {
                        _db.Entry(project).Reload();
                    }
                }
            }
            else
            {
                prj = Projects.FirstOrDefault(p => p.ID == prj.ID);
                _db.Entry(prj).Reload();

            }

            // Clearing first makes the Projects setter see a change and notify the grid, even if
            // the controller returns the same list instance.
            Projects = null;
            if (chkActiveProjects.IsChecked == true)
            {
                // With the checkbox ticked only projects whose IsActive is true are kept;
                // otherwise all released projects are shown.
                Projects = _ctrlProject.GetReleased().FindAll(p => p.IsActive == true);
            }
            else
            {
                Projects = _ctrlProject.GetReleased();
            }

            // Runs after every refresh, so the chart follows the latest data.
            BuildChart();
        }

        private void chkActiveProjects_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RefreshGrid();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Exceptions are shown but the close is never canceled, so the window still closes if
        /// logout or cleanup fails.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Without a journal entry from the login, no logout is recorded, but temporary
                // files are still deleted.
                if (_logJournal != null)
                {
                    _ctrlLogJournal.LogOut(_logJournal);
                    _ctrlLogJournal.Save();
                }

                //remove the temporary created files
                Common.DeleteFiles();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void Idea_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checkbox events can fire before Load has created the controller; this guard
                // skips the chart until then.
                if (_ctrlProject != null)
                {
                    // Checking D clears A, B and C, but only when D itself raised the event;
                    // checking A, B or C does not clear D.
                    if (chkIdeaD.IsChecked == true && (sender as CheckBox).Name == chkIdeaD.Name)
                    {
                        chkIdeaA.IsChecked = false;
                        chkIdeaB.IsChecked = false;
                        chkIdeaC.IsChecked = false;
                    }
                    BuildChart();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Fills the stacked column chart.
        /// </summary>
        public void BuildChart()
        {
            // dicSumByCust holds each project series with its summed value and is used to pick at
            // most ten series; dicUpperLimit holds the series still shown, keyed to the project's
            // SOP year, and sets their order.
            List<ChartData> lstChartData;
            TordeBexContext db = null;
            CurrencyRateController ctrlCurRate = null;
            Dictionary<int, decimal> dicMinData = new Dictionary<int, decimal>();
            Dictionary<int, decimal> dicMaxData = new Dictionary<int, decimal>();
            StackedColumnSeries m = new StackedColumnSeries();
            decimal save;
            int i = 0;
            Dictionary<SeriesDefinition, decimal> dicSumByCust = new Dictionary<SeriesDefinition, decimal>();
            Dictionary<SeriesDefinition, int> dicUpperLimit = new Dictionary<SeriesDefinition, int>(); //customer and first year they get effort

            try
            {
                // A separate context is created for each chart build and disposed in the finally
                // block, so the chart does not touch entities tracked by _db.
                db = new TordeBexContext(UserToken.ConnectionString);
                var ctrlProject = new ProjectController(db);
                ctrlCurRate = new CurrencyRateController(db);

                // Only released projects whose state ID is 4 or lower are charted; projects
                // without a state are skipped.
                foreach (Project prj in ctrlProject.GetReleased().FindAll(p => (p.ProjectState != null && p.ProjectState.ID <= 4))) //only active or idle projects
                {
                    decimal curRate = ctrlCurRate.GetLatestRate(prj.ProjectCurrency, prj.Client.DefaultCurrencyID);
                    // A missing rate shows a warning and falls back to 1, so that project's
                    // amounts enter the chart unconverted.
                    if (curRate == 0)
                    {
                        CommonMsg.ExchangeRateMissing(prj.ProjectCurrency, prj.Client.DefaultCurrencyID);
                        curRate = 1;
                    }
                    db.Entry(prj).Collection(pr => pr.Ideas).Load();
                    if (prj.ProjectState != null && prj.ProjectState.ID != 9) //9=terminated
                    {
                        lstChartData = new List<ChartData>();
                        save = 0;
                        // When no stored timeline exists it is computed; its years set the columns
                        // this project contributes, each starting at zero cost.
                        var timeline = ctrlProject.GetTimeline(prj);
                        if (timeline == null || timeline.Count == 0)
                        {
                            ctrlProject.ComputeTimeline(prj, ref timeline);
                        }

                        //initial chart data
                        foreach (ProjectTimeline t in timeline)
                        {
                            lstChartData.Add(new ChartData() { Year = t.Year, Customer = prj.Customer, Costs = 0 });
                        }

                        //fill the chart
                        foreach (Idea idea in prj.Ideas)
                        {
                            db.Entry(idea).Reference(i => i.Status).Load();
                            // Ideas with no status or with status Z are skipped; the rest are kept
                            // only when the checkbox for their status letter is ticked.
                            if (idea.Status != null && idea.Status.Short != "Z") //exclude terminated ideas
                            {
                                if (!((chkIdeaA.IsChecked == true && idea.Status.Short == "A") ||
                                    (chkIdeaB.IsChecked == true && idea.Status.Short == "B") ||
                                    (chkIdeaC.IsChecked == true && idea.Status.Short == "C") ||
                                    (chkIdeaD.IsChecked == true && idea.Status.Short == "D")))
                                    continue;

                                // year is the number of years the idea counts for: with
                                // LifeCycleDuration 6 and ImplementYear equal to the SOP year it
                                // is 6, and with ImplementYear two years before SOP it is 6 - 2 =
                                // 4.
                                int year = prj.LifeCycleDuration - (prj.SOP.Year - (int)idea.ImplementYear);
                                // Integer math truncates: with LifeCycleManuQuant 1000, year 4 and
                                // duration 6, man = 4000 / 6 = 666.
                                int man = (int)prj.LifeCycleManuQuant * year / (int)prj.LifeCycleDuration;
                                // Spreads direct costs for man units plus investment and
                                // development costs evenly over year, then converts by the
                                // currency rate.
                                decimal costs = (idea.DirectCosts * (decimal)man + idea.InvestmentCosts + idea.DevCostsEst) / (decimal)year * curRate;

                                foreach (var chart in lstChartData)
                                {
                                    // The yearly amount goes into every timeline year from the
                                    // implementation year onward; save grows by the idea's
                                    // amortized total once per such year.
                                    if (chart.Year >= (int)idea.ImplementYear)
                                    {
                                        chart.Costs += Math.Round(costs, 2, MidpointRounding.AwayFromZero);
                                        save += idea.TotalCostsAmortByTime_Variants_Buff * curRate;
                                    }
                                }
                            }
                        }

                        //CHART 1 starts here
                        SeriesDefinition sd = new SeriesDefinition
                        {
                            Title = prj.Customer,
                            IndependentValuePath = "Year",
                            DependentValuePath = "Costs",
                            ItemsSource = lstChartData
                        };
                        // One series per project, titled with the customer; Add throws if the same
                        // key is added twice, but every key here is a new SeriesDefinition.
                        dicSumByCust.Add(sd, save);
                        dicUpperLimit.Add(sd, (int)prj.SOP.Year);

                    } //end of fill projects
                }

                i = 0;
                // Sorted by save ascending, the first ten series are kept and every later one is
                // dropped from dicUpperLimit, so with ten or fewer projects nothing is removed.
                foreach (var kvpSum in dicSumByCust.OrderBy(key => key.Value))
                {
                    if (i < 10)
                    {
                        i++;
                    }
                    else
                    {
                        dicUpperLimit.Remove(kvpSum.Key);
                    }
                }

                // Series are added in SOP-year order, and each color comes from the current series
                // count, so colors follow that order: index 0, 1, 2 and so on.
                foreach (var kvpUpper in dicUpperLimit.OrderBy(key => key.Value))
                {
                    //add to chart
                    Style styleCol = new Style(typeof(ColumnDataPoint));
                    styleCol.Setters.Add(new Setter(BackgroundProperty, Common.GetChartColor(m.SeriesDefinitions.Count)));
                    kvpUpper.Key.DataPointStyle = styleCol;
                    m.SeriesDefinitions.Add(kvpUpper.Key);

                    foreach (ChartData item in (List<ChartData>)kvpUpper.Key.ItemsSource)
                    {
                        //used to find the chart axis min / max
                        if (item.Costs < 0)
                        {
                            if (!dicMinData.ContainsKey(item.Year))
                            {
                                dicMinData.Add(item.Year, 0);
                            }
                            dicMinData[item.Year] += item.Costs;
                        }
                        else if (item.Costs > 0)
                        {
                            if (!dicMaxData.ContainsKey(item.Year))
                            {
                                dicMaxData.Add(item.Year, 0);
                            }
                            dicMaxData[item.Year] += item.Costs;
                        }
                    }
                }

                //chart 1
                chartEffects.Title = Properties.Resources.LBL_EFFECTOVERYEARS;
                // Old series and axes are cleared so each build replaces the chart rather than
                // adding to it.
                chartEffects.Series.Clear();
                chartEffects.Series.Add(m);

                //create axis
                var ax = new LinearAxis
                {
                    Orientation = AxisOrientation.Y,
                    Minimum = 0,
                    Maximum = 0,
                    ShowGridLines = true
                };
                Style styleBin = new Style(typeof(AxisLabel));
                // The comma before K scales by 1000 in .NET custom formats, so 13579.5 shows as
                // 14K.
                styleBin.Setters.Add(new Setter(AxisLabel.StringFormatProperty, "{0:#,##0,K}"));
                ax.AxisLabelStyle = styleBin;
                // Minimum and maximum start at 0 and are widened only when data exists, so zero is
                // always on the axis.
                if (dicMinData.Count != 0)
                {
                    ax.Minimum = (int)dicMinData.Select(c => c.Value).Min() * 1.1;
                }
                if (dicMaxData.Count != 0)
                {
                    // The cast truncates before scaling: a largest column of 12345.67 gives 12345
                    // * 1.1 = 13579.5 as the maximum.
                    ax.Maximum = (int)dicMaxData.Select(c => c.Value).Max() * 1.1;
                }

                chartEffects.Axes.Clear();
                chartEffects.Axes.Add(ax);
            }
            finally
            {
                if (db != null)
                {
                    db.Dispose();
                }
            }
        }

        private void ManageSettings()
        {
        }

        /// <summary>
        /// The button shows the license text; clicking it opens the active users dialog, and
        /// nothing is refreshed afterwards.
        /// </summary>
        private void cmdLicense_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winActiveUsers win = new winActiveUsers
                {
                    Owner = this
                };
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Opens the error log modally; like the other handlers, any exception goes to
        /// Common.ShowException.
        /// </summary>
        private void cmdErrorLog_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winErrorLog win = new winErrorLog
                {
                    Owner = this
                };
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }
    }
}
