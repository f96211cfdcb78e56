/*
 * Part of the project window that exports each idea's detail report to PDF on a background worker,
 * recalculates ideas and the production timeline when planning inputs change, draws the cost and
 * weight chart per idea status, and filters the idea grid and sums its totals. Input handlers
 * mostly set the shared _updateTimeline flag or call RecalcIdeas, and UpdateProjectTimeline later
 * recomputes the timeline only while EditMode is on. The grid filter is rebuilt from the current
 * check boxes and search text on every change, and the category check boxes also drive
 * UpdateIdeaTotals. BuildChart reads Project.Ideas and the status check boxes and replaces every
 * axis and series of chartCosts on each call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;
using System.Windows.Input;
using Cursors  = System.Windows.Input.Cursors;
using Style    = System.Windows.Style;
using Clipboard = System.Windows.Clipboard;
using Button   = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using Orientation = System.Windows.Controls.Orientation;
using TextBox  = System.Windows.Controls.TextBox;   
using TalriVel;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using TorvoVex;
using TordeBexLocal;
using MessageBox = System.Windows.MessageBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using RadioButton = System.Windows.Controls.RadioButton;
using Cursor = System.Windows.Input.Cursor;
using System.Data;
using System.Windows.Shapes;
using QualeMex.ViewModel;
using QualeMex;
using DataGrid = System.Windows.Controls.DataGrid;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridRow = System.Windows.Controls.DataGridRow;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;


namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winProject.xaml
    /// </summary>
    public partial class winProject : Window 
    {
        #region Background Report Printing
        /// <summary>
        /// Runs on the worker thread and writes one PDF per idea in _lstIdeas into the folder of
        /// _exportPath. Each file name is built from the chosen base name, the idea number, its
        /// version if set, and its description. Example: "Report.pdf" with idea 12 "A/B" and no
        /// version gives "Report_12_A/B.pdf", which becomes "Report_12_A_B.pdf". Any exception ends
        /// the loop, so later ideas are not exported. The exception is shown through the window's
        /// Dispatcher because this method does not run on the UI thread.
        /// </summary>
        private void bgWorkProgress_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                int iProgress = 0;
                string fileExt = System.IO.Path.GetExtension(_exportPath);
                string fileName = System.IO.Path.GetFileNameWithoutExtension(_exportPath);
                string fileDir = System.IO.Path.GetDirectoryName(_exportPath);

                // Starts the progress bar at zero before the first file, so a stale value from an
                // earlier run is not left showing.
                bgWorkProgress.ReportProgress(0);
                foreach (var idea in _lstIdeas)
                {
                    String fileItem = String.Empty;
                    if (String.IsNullOrEmpty(idea.Version))
                        fileItem = String.Concat(fileName, "_", idea.Number, "_", idea.Description, fileExt);
                    else
                        fileItem = String.Concat(fileName, "_", idea.Number, "_", idea.Version, "_", idea.Description, fileExt);
                       
                    // Splitting on invalid file name characters with RemoveEmptyEntries and
                    // joining with "_" turns each run of such characters into one underscore.
                    // Trailing dots are trimmed because Windows does not keep them on file names.
                    fileItem = String.Join("_", fileItem.Split(System.IO.Path.GetInvalidFileNameChars(), StringSplitOptions.RemoveEmptyEntries)).TrimEnd('.');
                    string fileExport = System.IO.Path.Combine(fileDir, fileItem);
                    // Chooses between the built-in report engine and a call to the report server.
                    // Both produce the same repIdeaDetails report for this idea's ID.
                    if (UserToken.Settings.UseIntegradedReports)
                    {
                        var vRepIdeaDetails = new vmReportViewer();
                        vRepIdeaDetails.Param1 = idea.ID.ToString();
                        vRepIdeaDetails.ReportName = "repIdeaDetails.repx";
                        vRepIdeaDetails.ExportToPdf(fileExport);
                    }
                    else
                    {
                        // The handler sends the current Windows user's credentials, so the report
                        // server authenticates the logged-on user.
                        HttpClientHandler handler = new HttpClientHandler();
                        handler.Credentials = System.Net.CredentialCache.DefaultCredentials;
                        using (HttpClientHandler myHttpClientHandler = handler)
                        using (HttpClient myHttpClient = new HttpClient(myHttpClientHandler))
                        {
                            myHttpClient.DefaultRequestHeaders.Add("User-Agent",
                                "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

                            // The query asks for the idea's report as PDF with the parameter pane
                            // collapsed. It passes the UI culture's two-letter language code, so
                            // the report comes out in the user's language.
                            String strURL = Common.ReportServerFolderURL() + "/repIdeaDetails";
                            strURL += "&pIdeaID=" + idea.ID.ToString();
                            strURL += "&rc:Parameters=Collapsed&rs:Format=PDF";
                            strURL += "&pLanguageID=" + System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                            var repTask = myHttpClient.GetByteArrayAsync(strURL);
                            // Blocking on Result is acceptable here because this method already
                            // runs off the UI thread. The bytes are written to disk only after the
                            // whole download has finished.
                            Byte[] repByte = repTask.Result;
                            File.WriteAllBytes(fileExport, repByte);
                        }
                    }

                    iProgress++;
                    // Integer percentage of ideas done. With 3 ideas the bar steps 33, 66, 100.
                    // The loop body never runs for an empty list, so the division by Count cannot
                    // see zero.
                    bgWorkProgress.ReportProgress((iProgress * 100) / _lstIdeas.Count);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, false, true);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this event on the thread that started the worker, so the
        /// progress bar can be set directly.
        /// </summary>
        private void bgWorkProgress_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                pbIdeas.Value = e.ProgressPercentage;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// DoWork catches its own exceptions, so this handler runs the same way after a failed
        /// export. It hides the progress bar, restores the cursor and shows the finished message.
        /// </summary>
        private void bgWorkProgress_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                pbIdeas.Visibility = Visibility.Hidden;
                Common.CursorDefault();
                CommonMsg.ExportFinished();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }
        #endregion

        #region Project State

        /// <summary>
        /// Warns when the user picks a finished state while the project still has active actions.
        /// It does not undo the selection. It does nothing while _setProject is true. If AddedItems
        /// is empty, indexing it throws, and the catch below shows that error.
        /// </summary>
        private void cboState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_setProject == false)
                {
                    ProjectState cs = e.AddedItems[0] as ProjectState;
                    if (cs != null && cs.IsFinished == true)
                    {
                        ActionController acCtrl = new ActionController(_db);
                        if (acCtrl.GetActiveByProject(Project.ID).Count > 0)
                            CommonMsg.ProjectFinishedOpenTasks();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }
        #endregion

        #region Ideas
        /// <summary>
        /// Toggles the edit mode for idea relations. When that mode is on, it is left only if the
        /// general EditMode is off. It cannot be entered while the database context has unsaved
        /// changes, because the user is told to save first. Entering it needs a Yes to the
        /// confirmation. A project with manual ramp-up characteristic also gets an extra notice.
        /// </summary>
        private void cmdChangeIdeaInfluences_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditModeIdeaRel)
                {
                    if (EditMode == false)
                    {
                        EditModeIdeaRel = false;
                    }
                }
                else if (_db.ChangeTracker.HasChanges())
                {
                    CommonMsg.ChangeIdeaInfluencesSaveChanges();
                }
                else
                {
                    if (EditModeIdeaRel == false)
                    {
                        if (CommonMsg.ChangeIdeaInfluences() == MessageBoxResult.Yes)
                        {
                            if (Project.ManuRateCharacteristic_Manual)
                                CommonMsg.RampUpManual();

                            EditModeIdeaRel = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }
        /// <summary>
        /// Called from the input handlers with bReset false, and with true to clear the hint. The
        /// recalculation hint is shown only once, guarded by Project.HintIdeaRecalc, and only in
        /// edit mode when the project has ideas. CalcROI runs on every call, whichever branch was
        /// taken.
        /// </summary>
        private void RecalcIdeas(bool bReset =false)
        {
            try
            {
                if (bReset)
                {
                    if (Project.HintIdeaRecalc)
                    {
                        txtHints.Text = String.Empty;
                        txtHints.ToolTip = String.Empty;
                        Project.HintIdeaRecalc = false;
                    }
                }
                else
                {
                    if (EditMode && Project.Ideas.Count > 0 && Project.HintIdeaRecalc == false)
                    {
                        txtHints.Text = Texts.HINT_IDEA_RECALC;
                        txtHints.ToolTip = Texts.HINT_IDEA_RECALC_TT;
                        Project.HintIdeaRecalc = true;
                    }
                }
                CalcROI();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void txtHourlyRateDev_TextChanged(object sender, TextChangedEventArgs e)
        {
            RecalcIdeas();
        }

        /// <summary>
        /// Changes that affect the production timeline only mark it as stale. The timeline is
        /// rebuilt later by UpdateProjectTimeline, for example from cmdUpdate_Click.
        /// </summary>
        private void txtManuQuantYears_TextChanged(object sender, TextChangedEventArgs e)
        {
            _updateTimeline = true;
            RecalcIdeas();
        }
        /// <summary>
        /// The amortisation and lifecycle year fields mark the timeline stale and recalculate only
        /// when CheckYears accepts the pair. Otherwise the user sees the warning and nothing is
        /// recalculated.
        /// </summary>
        private void txtAmortYears_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (CheckYears())
            {
                _updateTimeline = true;
                RecalcIdeas();
            }
        }
        private void txtLifeCycleDuration_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (CheckYears())
            {
                _updateTimeline = true;
                RecalcIdeas();
            }
        }
        private void dpSOP_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            _updateTimeline = true;
        }

        private void ShiftModel_Changed(object sender, TextChangedEventArgs e)
        {
            _updateTimeline = true;
        }

        private void txtEfficiency_TextChanged(object sender, TextChangedEventArgs e)
        {
            _updateTimeline = true;
        }

        private void txtScrap_TextChanged(object sender, TextChangedEventArgs e)
        {
            _updateTimeline = true;
        }

        /// <summary>
        /// Rejects a lifecycle shorter than the amortisation period. Example: lifecycle 5,
        /// amortisation 7 shows the warning and returns false. Empty or unparsable fields parse as
        /// 0 and are not compared, so they pass. An exception also returns false, so callers skip
        /// the recalculation.
        /// </summary>
        private Boolean CheckYears()
        {
            try
            {
                int iYear = Common.ParseInt(txtLifeCycleDuration.Text, 0);
                int iAmort = Common.ParseInt(txtAmortYears.Text, 0);
                if (iYear != 0 && iAmort != 0 && iYear < iAmort)
                {
                    CommonMsg.LifecycleAmortisation();
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
                return false;
            }
        }

        /// <summary>
        /// Recalculates first and then forces a timeline rebuild even if no input marked it stale.
        /// UpdateProjectTimeline still does nothing outside edit mode.
        /// </summary>
        private void cmdUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RecalcIdeas();
                UpdateProjectTimeline(true);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// The condition reads EditMode &amp;&amp; (_updateTimeline | bForce), because | binds
        /// tighter than &amp;&amp;. ComputeTimeline receives the current ProjectTimeline by ref and
        /// may replace it. The result is then stored back into the property.
        /// </summary>
        private void UpdateProjectTimeline(Boolean bForce)
        {
            ObservableCollection<ProjectTimeline> lstProjectTimeline = new ObservableCollection<ProjectTimeline>();
            if (EditMode && _updateTimeline | bForce)
            {
                lstProjectTimeline = ProjectTimeline;

                _ctrlProject.ComputeTimeline(Project, ref lstProjectTimeline);

                ProjectTimeline = lstProjectTimeline;

                if (Project.ManuRateCharacteristic_Manual)
                {
                    // With a manual rate characteristic, the quantities are sums over the first
                    // AmortYears and LifeCycleDuration timeline entries. Example: yearly 1000,
                    // 2000, 3000 with AmortYears 2 gives 3000, and with LifeCycleDuration 3 gives
                    // 6000. Take stops at the list's end if the count is larger.
                    Project.AmortManuQuant_Timeline = lstProjectTimeline.Take(Project.AmortYears).Sum(t => t.ManuQuant); 
                    Project.LifeCycleManuQuant_Timeline = lstProjectTimeline.Take(Project.LifeCycleDuration).Sum(t => t.ManuQuant);
                }
                else
                {
                    Project.AmortManuQuant_Timeline = 0;
                    Project.LifeCycleManuQuant_Timeline = 0;
                }

                // Clears the stale flag only after the rebuild. The two bound text boxes are then
                // pushed from their sources explicitly, so they show the new sums.
                _updateTimeline = false;
                SetTaktTimeSelection();

                txtAmortManuQuant.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                txtLifeCycleManuQuant.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
        }
        /// <summary>
        /// Copies the selected shift model's name, shift count, shift length and workdays into the
        /// project, but only in edit mode. It then raises PropertyChanged for Project so bindings
        /// on the whole object refresh.
        /// </summary>
        private void cboShiftModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ShiftModel sm = cboShiftModel.SelectedItem as ShiftModel;
                if (sm != null && EditMode == true)
                {
                    Project.ShiftModelName =  sm.Name;
                    Project.NoOfShifts = sm.NoOfShifts;
                    Project.ShiftDurationMin = sm.ShiftDurationMin;
                    Project.WorkdaysPerYear = sm.WorkdaysPerYear;
                    OnPropertyChanged("Project");
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }

        }
        #endregion

        #region Charts
        /// <summary>
        /// Ignored until _ctrlProject exists. Checking D clears A, B and C, so D is shown on its
        /// own. Then the chart is rebuilt.
        /// </summary>
        private void Idea_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_ctrlProject != null)
                {
                    CheckBox _chk = sender as CheckBox;
                    if (chkIdeaD.IsChecked == true && _chk.Name == "chkIdeaD")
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
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }
        /// <summary>
        /// Builds two stacked column series with one series definition per shown status. The left,
        /// cost axis carries the lifecycle potential, the amortisation potential and the investment
        /// plus development costs. The right axis carries weight and CO2. Both series share
        /// chartCosts, whose axes and series are cleared first, so repeated calls do not pile up.
        /// </summary>
        public void BuildChart()
        {
            List<ChartCostsData> li;
            List<ChartCostsData> lo;
            
            var value1Series = new StackedColumnSeries();
            var value9Series = new StackedColumnSeries();
            Dictionary<string, IdeaValues> lstIdeaValues = new Dictionary<string, IdeaValues>();
            IdeaValues iVal;
            int iRank = 0;
            decimal min = 0;
            decimal max = 0;
            

            // Number of ideas per status short code, leaving out status "Z" and ideas without a
            // status. It is used both for the legend label and for the total in the title.
            var statusCount = Project.Ideas.Where(i => i.Status != null && i.Status.Short != "Z")
                .GroupBy(i => i.Status.Short)
                .Select(group => new { Status = group.Key, Count = group.Count() })
                .ToList();


            // Each idea of a checked status is summed into an IdeaValues entry keyed by its status
            // and count. For example, three A ideas give the key "A (3)". Single cannot fail here,
            // because every idea reaching it passed the same filter that built statusCount.
            foreach (var idea in Project.Ideas.Where(i => i.Status != null && i.Status.Short != "Z"))
            {
                if (chkIdeaA.IsChecked == true && idea.Status.Short == "A" ||
                        chkIdeaB.IsChecked == true && idea.Status.Short == "B" ||
                        chkIdeaC.IsChecked == true && idea.Status.Short == "C" ||
                        chkIdeaD.IsChecked == true && idea.Status.Short == "D")
                {
                    int iCount = statusCount.Single(s => s.Status == idea.Status.Short).Count;
                    String stStatusCount = String.Concat(idea.Status.Short, " (", iCount, ")");
                    if (lstIdeaValues.ContainsKey(stStatusCount))
                    {
                        IdeaValues tmp = lstIdeaValues[stStatusCount];
                        tmp.DirectCosts += idea.DirectCosts;
                        tmp.InvestCosts += idea.InvestmentCosts;
                        tmp.DevCosts += idea.DevCostsEst;
                        tmp.Weight += (decimal)idea.Weight;
                        tmp.CO2 += (decimal)idea.CO2;
                    }
                    else
                    {
                        iVal = new IdeaValues();
                        iVal.DirectCosts = idea.DirectCosts;
                        iVal.InvestCosts = idea.InvestmentCosts;
                        iVal.DevCosts = idea.DevCostsEst;
                        iVal.Weight = (decimal)idea.Weight;
                        iVal.CO2 = (decimal)idea.CO2;
                        lstIdeaValues.Add(stStatusCount, iVal);
                        // iRank grows once per new status key, by that status's full count. With A
                        // (3) and B (2) shown, the title reads "...: 5".
                        iRank += iCount;
                    }
                }
            }

            foreach (var kp in lstIdeaValues)
            {
                li = new List<ChartCostsData>();
                // Savings potentials scale the summed direct costs by the project's lifecycle and
                // amortisation production quantities. Investment is a one-off sum of investment
                // and development costs.
                li.Add(new ChartCostsData() { CostLabel = Texts.LBL_CHART_POT_LC + " " + _stCurrencySymbol, IdeaStatus = kp.Key, Costs = kp.Value.DirectCosts * Project.LifeCycleManuQuant });
                li.Add(new ChartCostsData() { CostLabel = Texts.LBL_CHART_POT_AMRT + " " + _stCurrencySymbol, IdeaStatus = kp.Key, Costs = kp.Value.DirectCosts * Project.AmortManuQuant });
                li.Add(new ChartCostsData() { CostLabel = Texts.LBL_CHART_POT_INV + " " + _stCurrencySymbol, IdeaStatus = kp.Key, Costs = kp.Value.InvestCosts + kp.Value.DevCosts });

                lo = new List<ChartCostsData>();
                lo.Add(new ChartCostsData() { CostLabel = QualeMex.Common.AddUnit2Label(Texts.LBL_CHART_POT_WGHT, _project.ProjectWeightUnit), IdeaStatus = kp.Key, Costs = kp.Value.Weight });
                lo.Add(new ChartCostsData() { CostLabel = QualeMex.Common.AddUnit2Label(Texts.LBL_CO2, _project.ProjectWeightUnit), IdeaStatus = kp.Key, Costs = kp.Value.CO2 });



                var data1Series = new SeriesDefinition()
                {
                    Title = kp.Key,
                    IndependentValuePath = "CostLabel",
                    DependentValuePath = "Costs"
                };

                var data9Series = new SeriesDefinition()
                {
                    Title = kp.Key,
                    IndependentValuePath = "CostLabel",
                    DependentValuePath = "Costs"
                };
                Style s = new Style(typeof(ColumnDataPoint));
                // The column colour comes from the first character of the key, which is the status
                // letter.
                s.Setters.Add(new Setter(BackgroundProperty, Common.GetStatusColor(kp.Key.Substring(0,1))));
                data1Series.DataPointStyle = s;

                Style s1 = new Style(typeof(ColumnDataPoint));
                s1.Setters.Add(new Setter(BackgroundProperty, Common.GetStatusColor(kp.Key.Substring(0, 1))));
                data9Series.DataPointStyle = s1;
  
                data1Series.ItemsSource = li;
                value1Series.SeriesDefinitions.Add(data1Series);


                data9Series.ItemsSource = lo;
                value9Series.SeriesDefinitions.Add(data9Series);

                
                // Both running values start at 0, so the right axis always includes zero. The axis
                // bounds add 10 % headroom. Example: weights -2 and 5 give -2.2 and 5.5.
                min = Decimal.Min(min, Decimal.Min(kp.Value.Weight, kp.Value.CO2));
                max = Decimal.Max(max, Decimal.Max(kp.Value.Weight, kp.Value.CO2)); 
            }
            chartCosts.Axes.Clear();
            var valueAxis = new LinearAxis
            {
                Orientation = AxisOrientation.Y,
                Location = AxisLocation.Left,
                Title = TordeBexLocal.Texts.LBL_AXIS_COST,
                FontSize = 16
            };
            Style style = new Style(typeof(AxisLabel));
            // The comma just before the literal "K" scales the value down by 1000. For example,
            // 1,234,567 is shown as "1,235K".
            style.Setters.Add(new Setter(AxisLabel.StringFormatProperty, "{0:#,##0,K}"));
            valueAxis.AxisLabelStyle = style;


            chartCosts.Axes.Add(valueAxis);
            value1Series.DependentAxis = valueAxis;

            var valueAxis9 = new LinearAxis
            {
                Orientation = AxisOrientation.Y,
                Location = AxisLocation.Right,
                Minimum =Convert.ToDouble(min * (decimal)1.1),
                Maximum= Convert.ToDouble(max * (decimal)1.1),
                Title = TordeBexLocal.Texts.LBL_AXIS_WEIGHT_PP,
                FontSize = 16
            };

            chartCosts.Axes.Add(valueAxis9);
            value9Series.DependentAxis = valueAxis9;

            // Collapses to zero size any legend entries the weight and CO2 series holds at this
            // point. Those statuses' colours appear in the legend through the cost series.
            foreach (FrameworkElement legendItem in value9Series.LegendItems)
            {
                legendItem.Width = 0;
                legendItem.Height = 0;
            }

            chartCosts.Title = TordeBexLocal.Texts.LBL_IDEAS_TOTAL + ": " + iRank;
            chartCosts.Series.Clear();
            chartCosts.Series.Add(value1Series);
            chartCosts.Series.Add(value9Series);


        }
        
        #endregion

        #region Filter
        /// <summary>
        /// Category changes also recompute the totals, because UpdateIdeaTotals counts only ideas
        /// in checked categories.
        /// </summary>
        private void chkCategory_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateIdeaTotals();
                FilterIdeas();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }
        private void chkStateFilter_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                FilterIdeas();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void txtIdea_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                FilterIdeas();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }
        /// <summary>
        /// Clearing the text box can already raise txtIdea_TextChanged and filter with the old
        /// lists. The final FilterIdeas call applies the reloaded state and category lists.
        /// </summary>
        private void cmdReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtIdea.Clear();
                LoadIdeaStateFilter();
                LoadIdeaCategories();
                FilterIdeas();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// The three predicates capture the check box states and search text at build time, so this
        /// method must be called again after every filter change. A new view over Ideas replaces
        /// the grid's source. The previously selected idea is selected again and scrolled into view
        /// if it still exists.
        /// </summary>
        private void FilterIdeas()
        {
            Predicate<object> viewStateFilter = GetStateIDFilter();
            Predicate<object> viewCatFilter = GetCategoryFilter();
            Predicate<object> viewTextFilter = GetIdeaTextFilter();

            Predicate<object> vFilter = (f) =>
            {
                return (f != null && viewStateFilter(f) && viewCatFilter(f) && viewTextFilter(f));
            };

            ICollectionView _iView = new CollectionViewSource { Source = Ideas }.View;
            if (vFilter != null)
            {
                _iView.Filter = vFilter;

                Idea idea = dgIdeas.SelectedItem as Idea;

                dgIdeas.ItemsSource = _iView;
                dgIdeas.SelectedItem = idea;
                if (idea != null)
                    dgIdeas.ScrollIntoView(idea);

            }
        }
        /// <summary>
        /// Collects the checked category names. Ideas that have no category always pass.
        /// </summary>
        Predicate<object> GetCategoryFilter()
        {
            string stItem = String.Empty;
            List<string> lstCats = new List<string>();
            foreach (CategoryItem ci in lvCategory.Items)
                if (ci.IsChecked)
                {
                    stItem = ci.Category;
                    lstCats.Add(ci.Category);
                }

            // Pads the list to 20 entries by repeating the last checked name. When at least one
            // category is checked, this leaves the Contains result unchanged.
            while (lstCats.Count <20)
            {
                lstCats.Add(stItem);;
            }

            return new Predicate<object>(
                (f) =>
                {
                    Idea idea = f as Idea;
                    if (idea == null)
                        return true;

                    if (idea.Category == null)
                        return true;

                    return lstCats.Contains(idea.Category);
                });
        }

        /// <summary>
        /// Same pattern as the category filter, but it matches the idea status ID. Ideas without a
        /// status always pass. With no state checked, the list holds only the initial iID value.
        /// </summary>
        Predicate<object> GetStateIDFilter()
        {
            int iID = 0;
            List<int> lstIDs = new List<int>();
            foreach (IdeaStateItem isi in lvStateFilter.Items)
                if (isi.IsChecked)
                {
                    iID = isi.ID;
                    lstIDs.Add(isi.ID);
                }

            while (lstIDs.Count < 20)
            {
                lstIDs.Add(iID);
            }

            return new Predicate<object>(
                (f) =>
                {
                    Idea idea = f as Idea;
                    if (idea == null)
                        return true;

                    if (idea.Status == null)
                        return true;
            
                    return lstIDs.Contains(idea.Status.ID);
                });
        }

        /// <summary>
        /// Case-insensitive search in the description or post-condition. An empty search text
        /// matches every idea, since String.Contains returns true for an empty value. An idea with
        /// either field null passes whatever the text.
        /// </summary>
        Predicate<object> GetIdeaTextFilter()
        {
            string filterText = txtIdea.Text;
            return new Predicate<object>(
                (f) => 
                {
                    Idea idea = f as Idea;
                    if (idea == null)
                        return true;

                    if (idea.Description == null)
                        return true;

                    if (idea.PostCondition == null)
                        return true;

                    return (idea.Description.Contains(filterText, StringComparison.OrdinalIgnoreCase) ||
                            idea.PostCondition.Contains(filterText, StringComparison.OrdinalIgnoreCase));
                });

        }
        #endregion

        #region Cost totals
        /// <summary>
        /// Counts only ideas whose category is set and checked, so ideas without a category are
        /// left out here even though the grid filter shows them. IdeasTotal counts every such idea.
        /// IdeasRated counts those not in status "Z" that have a nonzero buffered lifecycle cost.
        /// Example: A costing 100, B costing 50 and one Z idea give IdeasTotal 3, IdeasAll 2 and
        /// TotalCostsLifeCycleAll 150.
        /// </summary>
        private void UpdateIdeaTotals()
        {
             List<String> lstCategory = new List<String>();
             foreach (CategoryItem ci in lvCategory.Items)
             {
                 if (ci.IsChecked)
                     lstCategory.Add(ci.Category);
             }

            // A fresh IdeaTotals replaces the old one each time, so nothing accumulates across
            // calls. The PropertyChanged at the end tells bindings about the new instance.
            _IdeaTotals = new IdeaTotals();

            foreach (var idea in Ideas.Where(i => i.Category != null && lstCategory.Contains(i.Category)))
            {
                _IdeaTotals.IdeasTotal++;

                if (idea.Status == null || idea.Status.Short != "Z")
                {
                    if (idea.TotalCostsLifeCyclePerProduct_Variants_Buff != 0)
                        _IdeaTotals.IdeasRated++;
                }

                if (idea.Status != null)
                {
                    // Only statuses A to D add to the per-status and "All" counts and costs. Other
                    // status codes count only toward IdeasTotal and IdeasRated.
                    switch (idea.Status.Short)
                    {
                        case "A":
                            _IdeaTotals.IdeasA++;
                            _IdeaTotals.IdeasAll++;
                            _IdeaTotals.TotalCostsLifeCycleA += idea.TotalCostsLifeCyclePerProduct_Variants_Buff;
                            _IdeaTotals.TotalCostsLifeCycleAll += idea.TotalCostsLifeCyclePerProduct_Variants_Buff;
                            break;
                        case "B":
                            _IdeaTotals.IdeasB++;
                            _IdeaTotals.IdeasAll++;
                            _IdeaTotals.TotalCostsLifeCycleB += idea.TotalCostsLifeCyclePerProduct_Variants_Buff;
                            _IdeaTotals.TotalCostsLifeCycleAll += idea.TotalCostsLifeCyclePerProduct_Variants_Buff;
                            break;
                        case "C":
                            _IdeaTotals.IdeasC++;
                            _IdeaTotals.IdeasAll++;
                            _IdeaTotals.TotalCostsLifeCycleC += idea.TotalCostsLifeCyclePerProduct_Variants_Buff;
                            _IdeaTotals.TotalCostsLifeCycleAll += idea.TotalCostsLifeCyclePerProduct_Variants_Buff;
                            break;
                        case "D":
                            _IdeaTotals.IdeasD++;
                            _IdeaTotals.IdeasAll++;
                            _IdeaTotals.TotalCostsLifeCycleD += idea.TotalCostsLifeCyclePerProduct_Variants_Buff;
                            _IdeaTotals.TotalCostsLifeCycleAll += idea.TotalCostsLifeCyclePerProduct_Variants_Buff;
                            break;

                    }
                }
            }
            OnPropertyChanged("IdeaTotals");
        }

        #endregion
    }
}
