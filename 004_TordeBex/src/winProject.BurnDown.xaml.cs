/*
 * Builds a project's burn-down chart and records daily burn-down snapshots. It also handles row
 * removal, context menu state, tab stepping and reassignment warnings for the ideas, employees and
 * meetings grids. SaveBurnDownData asks for confirmation, replaces or creates today's snapshot
 * (adding a review meeting only for a new one), saves through _ctrlProject, and then calls
 * BuildBurnDown to redraw the chart. The handlers share _db, Project, EditMode and the
 * gridNewLineOnCommit flag, which they switch off around grid commits and tab moves and always set
 * back to true. Every event handler passes exceptions to Common.ShowException instead of letting
 * them escape.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using Window = System.Windows.Window;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Net.Http;
using System.Windows.Threading;

namespace TordeBex
{
    /// <summary>
    /// Interaktionslogik für winProject.xaml
    /// </summary>
    public partial class winProject : Window, INotifyPropertyChanged
    {
        # region BurnDown
        /// <summary>
        /// Rebuilds chartBurndown from scratch. Entries of every status except "D" become stacked
        /// columns, one column series per status. "D" entries become a separate line series. The Y
        /// axis is sized from the per-date sums of negative and positive costs.
        /// </summary>
        public void BuildBurnDown()
        {

            List<ChartCostsData> srcData;
            List<KeyValuePair<String, Decimal>> lsData = new List<KeyValuePair<String, Decimal>>();

            StackedColumnSeries series = new StackedColumnSeries();
            LineSeries lineseries = new LineSeries();

            String BarTitle = String.Empty;

            var BD = new BurnDownController(_db);
            // Loads the BurnDowns collection of _project from the database before the pivot reads
            // Project.BurnDowns.
            _db.Entry(_project).Collection(p => p.BurnDowns).Load();

            var BurnDowns = BD.GetPivotList(Project.BurnDowns);

            // Takes the distinct short status codes in the order they are first seen in the pivot
            // list; this order decides the order of the stacked column series.
            List<String> distinctStatus = BurnDowns.GroupBy(b => b.Status.Short)
                               .Select(group => group.First())
                               .Select(b => b.Status.Short)
                               .ToList();

            foreach (String status in distinctStatus) // create BarSeries
            {
                // "D" is left out of the stacked columns because those entries are drawn as the
                // line series further down.
                if (status != "D")
                {
                    srcData = new List<ChartCostsData>();
                    foreach (var item in BurnDowns.Where(b => b.Status.Short == status))
                    {
                        srcData.Add(new ChartCostsData { CostLabel = item.Date.ToString("d"), IdeaStatus = item.Status.Short, Costs = item.Costs });
                        // BarTitle is overwritten for each item, but every item here has the same
                        // status, so the title ends up as that status's short code and name.
                        BarTitle = item.Status.Short + " " + item.Status.Name;
                    }

                    // Each point binds its X label to CostLabel (the short date string) and its
                    // height to Costs.
                    SeriesDefinition newSerie = new SeriesDefinition()
                    {
                        Title = BarTitle,
                        IndependentValuePath = "CostLabel",
                        DependentValuePath = "Costs",
                    };

                    Style s1 = new Style(typeof(ColumnDataPoint));
                    // Each status gets its own fixed column colour from Common.GetStatusColor, so
                    // a status keeps the same colour whatever its position in the stack.
                    s1.Setters.Add(new Setter(BackgroundProperty, Common.GetStatusColor(status)));
                    newSerie.DataPointStyle = s1;

                    newSerie.ItemsSource = srcData;
                    series.SeriesDefinitions.Add(newSerie);
                }
            }
            // The "D" points use KeyValuePair, so the line series binds Key as the date label and
            // Value as the cost.
            foreach (var item in BurnDowns.Where(b => b.Status.Short == "D")) // create LineSerie
            {
                lsData.Add(new KeyValuePair<String, Decimal>(item.Date.ToString("d"), item.Costs));
                BarTitle = item.Status.Short + " " + item.Status.Name;
            }
            // If there are no "D" entries, BarTitle still holds the last column title; this
            // doesn't matter because the line series is then not added to the chart.
            lineseries.Title = BarTitle;
            lineseries.DependentValuePath = "Value";
            lineseries.IndependentValuePath = "Key";
            lineseries.ItemsSource = lsData;

            Style s2 = new Style(typeof(DataPoint));
            // The line colour is taken from the chart palette at index distinctStatus.Count()+1.
            // For example, with three statuses including "D" it uses colour 4.
            s2.Setters.Add(new Setter(BackgroundProperty, Common.GetChartColor(distinctStatus.Count() + 1)));
            lineseries.DataPointStyle = s2;

            // Clearing first keeps repeated calls, such as the one after each save, from stacking
            // duplicate series on the chart.
            chartBurndown.Series.Clear(); // add all series to Chart Control
            chartBurndown.Series.Add(series);
            if (lsData.Count > 0)
            {
                chartBurndown.Series.Add(lineseries);
            }

            // Collects the distinct dates that have at least one column entry; the axis range is
            // computed only for these dates.
            List<DateTime> lsDates = BurnDowns.Where(b => b.Status.Short != "D").Select(b => b.Date).GroupBy(b => b)
                               .Select(group => group.First())
                               .ToList();

            List<decimal> lsMinY = new List<decimal>();
            List<decimal> lsMaxY = new List<decimal>();

            // Seeding both lists with zero keeps the axis anchored at zero, and keeps Min and Max
            // from failing when there are no dates at all.
            lsMinY.Add(decimal.Zero);
            lsMaxY.Add(decimal.Zero);

            foreach (DateTime dDate in lsDates) // build Min and Max values for Y-Axis
            {
                // Negative costs are summed per date because stacked columns add up. For example,
                // -5 and -8 on the same day reach -13, not -8. Column and "D" values are summed
                // separately because the line is not stacked onto the columns.
                lsMinY.Add(BurnDowns.Where(b => b.Date == dDate && b.Status.Short != "D" && b.Costs < decimal.Zero).Sum(b => b.Costs)); // minimum cost
                lsMinY.Add(BurnDowns.Where(b => b.Date == dDate && b.Status.Short == "D" && b.Costs < decimal.Zero).Sum(b => b.Costs)); // minimum done

                lsMaxY.Add(BurnDowns.Where(b => b.Date == dDate && b.Status.Short != "D" && b.Costs > decimal.Zero).Sum(b => b.Costs)); // max cost
                lsMaxY.Add(BurnDowns.Where(b => b.Date == dDate && b.Status.Short == "D" && b.Costs > decimal.Zero).Sum(b => b.Costs)); // max done  
            }

            // Minimum and Maximum start at 0 and are replaced below once the extremes are known.
            var YAxis = new LinearAxis() // compose Y-Axis
            {
                Orientation = System.Windows.Controls.DataVisualization.Charting.AxisOrientation.Y,
                Minimum = 0,
                Maximum = 0,
                ShowGridLines = true,
                Title = Texts.LBL_AXIS_COST_PP,
                FontSize = 16
            };

            Style s3 = new Style(typeof(AxisLabel));
            // Axis labels show one decimal place, for example 1234.5 or 0.0.
            s3.Setters.Add(new Setter(AxisLabel.StringFormatProperty, "{0:##0.0}"));
            YAxis.AxisLabelStyle = s3;

            decimal decMinYAxis = lsMinY.Min();
            decimal decMaxYAxis = lsMaxY.Max();

            // The 10% margin is cast to int, which truncates toward zero, so the following step
            // pushes each bound one unit further out. For example, a max of 452.3 gives 497.53,
            // then 497, then 498, and a min of -20 gives -22, then -23. A bound of exactly zero
            // stays at zero.
            YAxis.Minimum = (int)(decMinYAxis * 1.1m);
            YAxis.Maximum = (int)(decMaxYAxis * 1.1m);

            if (decMinYAxis < decimal.Zero) { YAxis.Minimum--; }
            if (decMaxYAxis > decimal.Zero) { YAxis.Maximum++; }

            // Only the Y axis is replaced; the X axis is left to the chart.
            chartBurndown.Axes.Clear();
            chartBurndown.Axes.Add(YAxis);
        }

        /// <summary>
        /// Button handler for taking a burn-down snapshot; any failure in saving or redrawing is
        /// shown through Common.ShowException.
        /// </summary>
        private void cmdBurnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveBurnDownData();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Records today's burn-down snapshot. The user can back out at either confirmation without
        /// anything being changed.
        /// </summary>
        private void SaveBurnDownData()
        {
            // Uses the date part only, so all snapshots taken on the same day share one key and
            // can be matched against existing entries.
            DateTime dBurnDown = DateTime.Now.Date;
            bool IsNew = true;

            if (CommonMsg.CreateBurnDown(true) != MessageBoxResult.Yes)
            {
                return;
            }
            else
            {
                // An existing entry for today means this is a re-snapshot. Confirming the
                // overwrite deletes the old data first, and IsNew = false keeps a second review
                // meeting from being created for the same day.
                if (Project.BurnDowns.Where(b => b.Date == dBurnDown).Count() > 0)
                {
                    if (CommonMsg.OverwriteBurnDown() != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    else
                    {
                        IsNew = false;
                        _ctrlProject.DeleteBurnDownData(Project, dBurnDown);
                    }
                }
                if (IsNew)
                {
                    // Only the first snapshot of a day creates a review meeting dated that day.
                    // The meeting is added both to the project's collection and to the context, so
                    // the following Save persists it.
                    var newMeeting = new ProjectMeeting // create a project meeting
                    {
                        Client = Project.Client,
                        Name = Texts.LBL_BRIEFREVIEW,
                        Date = dBurnDown
                    };
                    Project.ProjectMeetings.Add(newMeeting);
                    _db.Add(newMeeting);
                }
                // Data is created after any deletion above and saved before BuildBurnDown, which
                // reloads BurnDowns from the database.
                _ctrlProject.CreateBurnDownData(Project, dBurnDown);
                _ctrlProject.Save();

                BuildBurnDown();
                CommonMsg.SavedInfo(Texts.MSG_BURNDOWN_TITLE);
            }
        }
        #endregion

        # region DataGrid

        /// <summary>
        /// Raises PropertyChanged for "Ideas" when a cell edit ends, so bindings on that property
        /// refresh.
        /// </summary>
        private void dgIdeas_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            OnPropertyChanged("Ideas");
        }

        /// <summary>
        /// Recomputes the idea totals each time the current cell moves, so they follow edits as the
        /// user leaves a cell.
        /// </summary>
        private void dgIdeas_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateIdeaTotals();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// In edit mode, Space on a selected employee row that is neither being edited nor the
        /// new-item placeholder starts removal checks. Setting e.Handled to true cancels the key's
        /// further handling.
        /// </summary>
        private void dgEmployees_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid grid = (sender as DataGrid);
                if (EditMode && grid != null && grid.SelectedIndex >= 0)
                {
                    DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);

                    if (e.Key == Key.Space && !row.IsEditing && !Common.IsNewItemPlaceholder(row))
                    {
                        var emp = (ProjectEmployee)row.Item;
                        if (emp != null)
                        {
                            // The first check blocks removal when the employee still has actions
                            // in this project. The second check below blocks it when the employee
                            // is assigned to meetings. Both checks run, so both messages can
                            // appear.
                            if (emp.Employee != null && new ActionController(_db).GetByProjectEmployee(emp.ProjectID, emp.Employee.ID).Count > 0)
                            {
                                CommonMsg.DependencyMessage1();
                                e.Handled = true;
                            }
                            if (new MeetingParticipantController(_db).GetAssignedMeetings(Project, (row.Item as ProjectEmployee).Employee).Count > 0)
                            {
                                CommonMsg.DependencyMessage2();
                                e.Handled = true;
                            }
                            // The delete prompt appears only when neither dependency blocked the
                            // key. Answering No or Cancel marks it handled; Yes leaves it to the
                            // grid.
                            if (!e.Handled)
                            {
                                MessageBoxResult res = CommonMsg.DeleteQuery();
                                e.Handled = (res == MessageBoxResult.No || res == MessageBoxResult.Cancel);
                            }
                        }
                    }
                    // gridNewLineOnCommit is false only while Common.DataGrid_NextRowOnTab runs
                    // and is then set back to true, whatever its earlier value. The helper
                    // receives e, so it sees whether the key was handled.
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(grid, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Same Space-key removal pattern for meetings. A meeting that has assigned tasks can't be
        /// removed.
        /// </summary>
        private void dgMeetings_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ProjectMeeting row = null;
            try
            {
                DataGrid grid = (sender as DataGrid);
                if (EditMode && grid != null && grid.SelectedIndex >= 0)
                {
                    DataGridRow gridRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);

                    if (e.Key == Key.Space && !gridRow.IsEditing && !Common.IsNewItemPlaceholder(gridRow))
                    {
                        MeetingController mc = new MeetingController(_db);
                        row = gridRow.Item as ProjectMeeting;

                        if (mc.GetAssignedTasks(row, true).Count > 0)
                        {
                            CommonMsg.MeetingInUse();
                            e.Handled = true;
                        }
                        else
                        {
                            if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                            {
                                // Three-way answer about the meeting's burn-down data. No keeps
                                // the data and lets the removal go ahead, Yes deletes the
                                // burn-down data for the meeting's date, and Cancel stops the
                                // removal.
                                switch (CommonMsg.DeleteMeetingBurnDown())
                                {
                                    case MessageBoxResult.No:
                                        break;
                                    case MessageBoxResult.Yes:
                                        _ctrlProject.DeleteBurnDownData(Project, row.Date);
                                        break;
                                    case MessageBoxResult.Cancel:
                                        e.Handled = true;
                                        break;

                                }
                            }
                            else
                            {
                                // Declining the delete prompt marks the key handled so the row
                                // stays.
                                e.Handled = true;
                            }

                        }

                    }
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(grid, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// For ideas, confirming the Space-key prompt removes the idea from Project.Ideas and
        /// deletes it through _ctrlIdea right away. The key is left unhandled so the grid continues
        /// its own processing.
        /// </summary>
        private void dgIdeas_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid grid = (sender as DataGrid);
                if (EditMode && grid != null && grid.SelectedIndex >= 0)
                {
                    DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);

                    if (e.Key == Key.Space && !row.IsEditing && !Common.IsNewItemPlaceholder(row))
                    {
                        if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                        {
                            Idea Idea = row.Item as Idea;

                            Project.Ideas.Remove(Idea);
                            _ctrlIdea.Delete(Idea);
                            e.Handled = false;
                        }
                        else
                        {
                            e.Handled = true;
                        }

                    }
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(grid, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        #endregion

        /// <summary>
        /// Moves one tab back from the current index via Common.SetNextTab, then loads the data of
        /// the newly selected tab.
        /// </summary>
        private void cmdPrevTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), -1);
                LoadTabData();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Moves one tab forward, then loads that tab's data.
        /// </summary>
        private void cmdNextTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), 1);
                LoadTabData();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Sets the context menu items before it opens. Copying needs a real selected idea and edit
        /// mode, XML export needs only a real selected idea, and XML import needs only edit mode.
        /// </summary>
        private void dgIdeas_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if (dgIdeas.SelectedItem != null && !Common.IsNewItemPlaceholder(dgIdeas.SelectedItem) && EditMode)
                {
                    cmuCopyToProject.IsEnabled = true;
                    cmuCopyAsVariant.IsEnabled = true;
                }
                else
                {
                    cmuCopyToProject.IsEnabled = false;
                    cmuCopyAsVariant.IsEnabled = false;
                }

                if (dgIdeas.SelectedItem != null && !Common.IsNewItemPlaceholder(dgIdeas.SelectedItem))
                {
                    cmuExportToXML.IsEnabled = true;
                }
                else
                {
                    cmuExportToXML.IsEnabled = false;
                }

                if (EditMode)
                {
                    cmuImportFromXML.IsEnabled = true;
                }
                else
                {
                    cmuImportFromXML.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Copies the selected idea as a variant. Pending edits are committed and saved first, so
        /// the copy is made from stored data.
        /// </summary>
        private void cmuCopyAsVariant_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gridNewLineOnCommit = false;
                // Commits the pending row edit while gridNewLineOnCommit is off, so the commit
                // runs without that flag set.
                dgIdeas.CommitEdit(DataGridEditingUnit.Row, true);
                gridNewLineOnCommit = true;

                if (EditMode && _db.ChangeTracker.HasChanges())
                {
                    // If validation or the project save fails, the copy is abandoned. SaveChanges
                    // is called only when the selected idea's ID isn't in the database yet, such
                    // as a newly added row.
                    if (!CheckData()) { return; };
                    if (!_ctrlProject.Save()) { return; }
                    if (!_db.Idea.Any(m => m.ID == ((Idea)dgIdeas.SelectedItem).ID))
                    {
                        SaveChanges();
                    }
                }

                Idea idea = (Idea)dgIdeas.SelectedItem;
                _ctrlIdea.CopyIdeaAsVariant(idea.ID);

                // Reloads the project's ideas and refreshes the grid so the new variant shows up.
                GetIdeasForProject();
                RefreshGrid(null);

                CommonMsg.IdeaCopiedAsVariant(idea.Description);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Shows the project list as a modal dialog owned by this window. A null SelectedItem
        /// afterwards means no target project was chosen, and nothing is copied.
        /// </summary>
        private void cmuCopyToProject_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winProjectList winProjectList = new winProjectList(_db, Project) { Owner = this };
                winProjectList.ShowDialog();

                Project selectedProject = winProjectList.SelectedItem;

                if (selectedProject != null)
                {
                    Idea idea = (Idea)dgIdeas.SelectedItem;
                    // The copy is made by idea ID and target project ID, so it works from the
                    // stored idea.
                    _ctrlIdea.CopyIdeaToProject(idea.ID, selectedProject.ID);
                    CommonMsg.IdeaCopiedInProject(idea.Description, selectedProject.Name);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Warns when a team row's employee or role changes while actions still depend on it. The
        /// code treats SelectionBoxItem as the previous choice and SelectedItem as the new one, and
        /// it only warns; it never blocks the change.
        /// </summary>
        private void Team_ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cbo = (ComboBox)sender;

                if (cbo.SelectionBoxItem is Employee && cbo.SelectedItem is Employee)
                {
                    Employee old = (Employee)cbo.SelectionBoxItem;
                    if (((Employee)cbo.SelectedItem).ID != old.ID)
                    {
                        // For an employee change, the actions looked up belong to the previous
                        // employee in this project, since those would be left assigned to someone
                        // no longer in that row.
                        List<TalriVel.Models.Action> aActions = new ActionController(_db).GetByProjectEmployee(Project.ID, old.ID);
                        if (aActions.Count() > 0)
                        {
                            Common.ReassignWarning(aActions);
                        }
                    }
                }

                if (cbo.SelectionBoxItem is ProjectRole && cbo.SelectedItem is ProjectRole)
                {
                    ProjectRole old = (ProjectRole)cbo.SelectionBoxItem;
                    if (((ProjectRole)cbo.SelectedItem).ID != old.ID)
                    {
                        // For a role change, the employee stays the same, so the actions are
                        // looked up for the row's current employee. A row without an employee
                        // produces no warning.
                        Employee currentEmp = ((ProjectEmployee)dgEmployees.SelectedItem).Employee;
                        if (currentEmp != null)
                        {
                            List<TalriVel.Models.Action> aActions = new ActionController(_db).GetByProjectEmployee(Project.ID, currentEmp.ID);
                            if (aActions.Count() > 0)
                            {
                                Common.ReassignWarning(aActions);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }
    }
}
