/*
 * Event handlers for the project window that keep product costing fields, child products and
 * linked external lists in step with the user's choices. The procurement-type handler locks or
 * unlocks the hourly-rate and efficiency boxes and can copy those values from the parent product.
 * It shares _handleProcurementTypeChange and _Product_ProcurementTypeID with the rest of the
 * window to detect real type transitions. ProdTransferToChildren pushes rate and efficiency down
 * the product tree, and UpdateProductData re-reads the affected text boxes. The remaining handlers
 * load Jira projects and Planner teams and plans, reset burn-down data, show idea sketches and
 * open reports for the current project.
 */
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex;
using QualeMex.ViewModel;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace TordeBex
{
    public partial class winProject : Window, INotifyPropertyChanged
    {
        #region events
        /// <summary>
        /// Locks the rate and efficiency boxes for Manufacturing and unlocks them otherwise. When a
        /// child product is switched to Manufacturing, it offers to reset both values to the
        /// parent's. _Product_ProcurementTypeID holds the previous selection so the transition can
        /// be detected, and it is overwritten at the end of each successful call.
        /// </summary>
        private void cboProcurementType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cbo = sender as ComboBox;
                // This is a direct cast, so a null selection fails at procType.ID and is reported
                // by the catch block below.
                ProcurementType procType = (ProcurementType)cbo.SelectedItem;
                if (procType.ID == (int)ProcurementTypeID.Manufacturing)
                {
                    txtProdHourlyRate.IsReadOnly = txtProdEfficiency.IsReadOnly = true;
                    txtProdEfficiency.Background = txtProdHourlyRate.Background = Brushes.WhiteSmoke;
                }
                else
                {
                    txtProdHourlyRate.IsReadOnly = txtProdEfficiency.IsReadOnly = false;
                    txtProdEfficiency.Background = txtProdHourlyRate.Background = Brushes.White;
                }

                if (_handleProcurementTypeChange)//ignore wenn aus Datenbasis geladen wird
                {
                    // Only a change from a non-Manufacturing type to Manufacturing, on a product
                    // that has a parent, can prompt. Choosing Manufacturing again when it was
                    // already Manufacturing does nothing here.
                    if (_Product_ProcurementTypeID != (int)ProcurementTypeID.Manufacturing && procType.ID == (int)ProcurementTypeID.Manufacturing &&
                        Product.ParentProduct != null)//von Einkaufsteil zu Rm. oder VP:  
                    {

                        // If both values already equal the parent's, no question is asked and the
                        // new selection simply stands.
                        if (Product.HourlyRate != Product.ParentProduct.HourlyRate || Product.Efficiency != Product.ParentProduct.Efficiency)//wurde schon vom Benutzer geändert oder ohnehin gleich
                        {
                            MessageBoxResult rslt = CommonMsg.ChangeProcurementType();
                            if (rslt == MessageBoxResult.Yes)
                            {
                                // The parent's values are copied first, then the display is
                                // refreshed, then the values are pushed through the whole child
                                // tree.
                                Product.HourlyRate = Product.ParentProduct.HourlyRate;
                                Product.Efficiency = Product.ParentProduct.Efficiency;
                                UpdateProductData();

                                ProdTransferToChildren(Product);
                            }
                            else
                            {
                                // Clearing the flag before reassigning SelectedItem stops the
                                // nested SelectionChanged raised by that assignment from prompting
                                // again. procType then holds the restored type, so the last step
                                // stores the old ID once more.
                                _handleProcurementTypeChange = false;//temp abschalten, siehe erstes If
                                cbo.SelectedItem = procType = _ctrlProcType.GetList().Find(t => t.ID == _Product_ProcurementTypeID);
                                _handleProcurementTypeChange = true;
                            }
                        }
                    }
                }

                _Product_ProcurementTypeID = procType.ID;
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Stundensatz, Effizienz an die eingebetteten Produkte vererben
        /// </summary>
        /// <param name="p"></param>
        private void ProdTransferToChildren(Product p)
        {
            // Depth-first recursion: each child takes its direct parent's values, which by then
            // already equal p's, so the whole subtree ends with p's rate and efficiency. The
            // recursion stops at products with no children.
            foreach (Product t in p.Products)
            {
                t.HourlyRate = p.HourlyRate;
                t.Efficiency = p.Efficiency;

                ProdTransferToChildren(t);
            }
        }

        /// <summary>
        /// Runs after a binding has transferred a value, so the derived figures shown in the window
        /// are re-read.
        /// </summary>
        private void ProductData_Updated(object sender, DataTransferEventArgs e)
        {
            try
            {
                UpdateProductData();
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }
        }

        /// <summary>
        /// After rate or efficiency changes through a binding, the new values first go down to all
        /// child products, and then the displayed boxes are refreshed.
        /// </summary>
        private void HourlyRateEfficiency_Updated(object sender, DataTransferEventArgs e)
        {
            try
            {
                ProdTransferToChildren(Product);

                UpdateProductData();
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }
        }

        /// <summary>
        /// UpdateTarget makes each listed box re-read its value from the binding source. The boxes
        /// then show values that were changed in the source, for example by the procurement-type
        /// handler or ProdTransferToChildren, without the box itself being edited.
        /// </summary>
        private void UpdateProductData()
        {
            txtPartsProduct.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtProcessTimePart.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtProcessTimeProduct.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtProcessCostProd.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTotalCostsWithTool.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtProdHourlyRate.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtProdEfficiency.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        private void cmdReadJiraProjects_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without an API object, only the configuration message is shown and the project
                // list stays unchanged.
                if (UserToken.JiraApi == null)
                    CommonMsg.JiraConfigurationIncomplete();
                else
                    cboJiraProject.ItemsSource = UserToken.JiraApi.GetProjectList(true);
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }
        }

        private void tabElement_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The manufacturing view model gets this product as its parent only when the
                // manufacturing tab is selected and the ideas tab is not.
                if (!tabElementIdeas.IsSelected && tabElementManu.IsSelected)//Fertigung
                    vmProductManu.SelectedParent = Product;
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }
        }

        private void ChildOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Child notifications whose names begin with "Product" are raised again under the same
            // name, so bindings on this window refresh too.
            if (e.PropertyName.StartsWith("Product"))
                OnPropertyChanged(e.PropertyName);
        }

        private void cmdBurnDownReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only a Yes answer deletes the stored burn-down data and then builds it again, in
                // that order.
                MessageBoxResult rslt = CommonMsg.ResetBurnDown();
                if (rslt == MessageBoxResult.Yes)
                {
                    // clean up burndown data
                    _ctrlProject.DeleteBurnDownData(Project);

                    // new build of burndown data
                    BuildBurnDown();
                }
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }

        }

        private void dgIdeas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Walks up the visual tree from the clicked element until it reaches a
                // DataGridCell or runs out of parents (null).
                DependencyObject dep = (DependencyObject)e.OriginalSource;
                while ((dep != null) && !(dep is DataGridCell))
                    dep = VisualTreeHelper.GetParent(dep);

                if (dep is DataGridCell)
                {
                    DataGridCell cell = dep as DataGridCell;

                    // Only clicks in the column whose header equals the sketch label open the
                    // image. Clicks anywhere else in the grid pass through untouched.
                    if (cell.Column?.Header?.ToString() == Texts.LBL_SKETCH)
                    {
                        if (cell.DataContext is Idea i)
                        {
                            // The sketch reference is loaded explicitly only when it is not yet
                            // loaded, so later clicks on the same idea skip the database query.
                            if (!_db.Entry<Idea>(i).Reference(p => p.Sketch_Post).IsLoaded)
                            {
                                _db.Entry<Idea>(i).Reference(p => p.Sketch_Post).Load();
                            }

                            // The viewer opens modally only when the sketch exists and has data.
                            if (i.Sketch_Post?.Data != null)
                            {
                                winShowImage wsi = new winShowImage { Owner = this, Image = i.Sketch_Post.Data };
                                wsi.ShowDialog();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }
        }

        #endregion

        private void cboPlannerTeams_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Plans are loaded for the chosen team, and the plan selection is cleared even
                // when no team is selected.
                if (cboPlannerTeams.SelectedItem != null)
                    cboPlannerPlans.ItemsSource = UserToken.PlannerApi.GetPlanList((PlannerTeam)cboPlannerTeams.SelectedItem);
                cboPlannerPlans.SelectedItem = null;
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }
        }

        private void cmdReadPlannerTeams_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reloads the team list from the API, or shows the configuration message, then
                // clears the team selection either way.
                if (UserToken.PlannerApi == null)
                    CommonMsg.PlannerConfigurationIncomplete();
                else
                    cboPlannerTeams.ItemsSource = UserToken.PlannerApi.GetTeamList(true);
                cboPlannerTeams.SelectedItem = null;
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }
        }

        private void cmdReadPlannerPlans_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Plans are reloaded only when the API exists and a team is chosen. The plan
                // selection is cleared in every case that does not throw.
                if (UserToken.PlannerApi == null)
                    CommonMsg.PlannerConfigurationIncomplete();
                else
                    if (cboPlannerTeams.SelectedItem != null)
                    cboPlannerPlans.ItemsSource = UserToken.PlannerApi.GetPlanList((PlannerTeam)cboPlannerTeams.SelectedItem);
                cboPlannerPlans.SelectedItem = null;
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true, true);
            }
        }

        private void cmdPrint_Click(object sender, RoutedEventArgs e)
        {
            // Shows the report menu at the print button, and each entry in it is handled by
            // PrintFormMenuItem_Click.
            Reports.ShowPrintMenu(cmdPrint, Reports.ReportParam.ProjectID, PrintFormMenuItem_Click);
        }

        private void PrintFormMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                // Only menu items whose Tag is a ReportFileInfo open a report; other senders are
                // ignored.
                if (mi.Tag is ReportFileInfo rfi)
                {
                    // The report's ProjectID parameter is set to the current project's ID before
                    // the viewer opens.
                    Reports.SetParameterValue(rfi, Reports.ReportParam.ProjectID, Project.ID.ToString());

                    Window win = new winReportViewer(rfi);
                    win.Owner = this;
                    // The user setting decides whether the modal viewer opens maximized or in
                    // normal size.
                    win.WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal;
                    win.ShowDialog();
                }
            }
        }
    }
}
