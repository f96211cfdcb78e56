/*
 * Holds the validation, event, import and tree-handling parts of the project window, centred on
 * the product tree. CheckData runs before the project is accepted: it warns about missing
 * responsibles, may open the idea recalculation dialog, and requires reject reasons. Window_Loaded
 * hides or disables controls according to licensed modules and user rights, and takes the project
 * lock. A DFA import unpacks the chosen archive to a temp folder, lets the user pick one analysis,
 * and rebuilds the tree recursively through AddProduct, reusing a running sort key. Search
 * results, the match index and the deferred tree selection are shared in fields between handlers.
 */
using TalriVel;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex;
using QualeMex.ViewModel;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml;


namespace TordeBex
{
    public partial class winProject : Window, INotifyPropertyChanged
    {
        #region Validation

        /// <summary>
        /// Returns whether the project may proceed; only the recalculation dialog's answer or a
        /// missing reject reason can make it false, while the manager and responsible checks only
        /// show warnings.
        /// </summary>
        private bool CheckData()
        {
            var bSuccessful = true;
            var stComponentType = string.Empty;
            var stGroup = string.Empty;

            // A missing project manager only produces a message and does not change the result.
            if (!_ctrlProject.CheckProjectManager(Project))
                CommonMsg.EnterProjectManagerMessage();

            // Stops at the first idea without a task responsible; stComponentType and stGroup are
            // filled by reference so the message can name the component type and group involved.
            foreach (var oIdea in Project.Ideas)
            {
                bSuccessful = _ctrlIdea.CheckTaskResponsible(oIdea, ref stComponentType, ref stGroup);
                if (!bSuccessful)
                    break;
            }

            if (!bSuccessful)
                CommonMsg.MissingTaskResponsible(stComponentType, stGroup);

            // When a recalculation is hinted, the dialog's answer alone decides the result, and
            // the reject-reason check below is skipped.
            if (Project.HintIdeaRecalc)
            {
                Common.CursorWait();
                var w = new winIdeaRecalc { Owner = this, DB = _db };
                w.WindowState = UserToken.Settings.Fullscreen_IdeaRecalc ? WindowState.Maximized : WindowState.Normal;
                w.Ideas = Ideas.ToList();
                Common.CursorDefault();
                // ShowDialog returns a nullable bool, and its Value is read directly; on true the
                // grid, totals and ideas are refreshed before returning.
                var ideaRes = w.ShowDialog();
                if (ideaRes.Value)
                {
                    RefreshGrid();
                    UpdateIdeaTotals();
                    RecalcIdeas(true);
                }
                return ideaRes.Value;
            }
            else
                foreach (var idea in Project.Ideas.Where(i => i.Status != null && i.Status.Short == "R"))
                    if (string.IsNullOrWhiteSpace(idea.RejectReason))
                    {
                        CommonMsg.IdeaStatusRejectReason();
                        return false;
                    }

            return true;
        }

        #endregion

        #region Events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var CanEdit = false;

                // Module checks only hide controls here; data is left as it is.
                if (!UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.BurnDown))
                    cmdBurnDownAuto.Visibility = Visibility.Collapsed;

                if (!UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.AssemblyLine) &&
                    !UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.AssemblyLinePro))
                {
                    tabProductOld.Visibility = Visibility.Hidden;
                    tabProduct.Visibility = Visibility.Hidden;
                    dgcIdeaHint.Visibility = Visibility.Hidden;
                }

                // With AssemblyLinePro licensed but not AssemblyLine, the insert and delete menu
                // entries are hidden and, further down, the product detail text boxes are
                // disabled, so the tree is read-only for that license.
                if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.AssemblyLinePro) &&
                    !UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.AssemblyLine))
                {
                    cmuInsert.Visibility = Visibility.Hidden;
                    cmuSeparator1.Visibility = Visibility.Hidden;
                    cmuSeparator2.Visibility = Visibility.Hidden;
                    cmuProdDelete.Visibility = Visibility.Hidden;
                }

                // Jira and Planner controls appear only with the Administration module, and then
                // only for the task system configured in the settings; with any other setting both
                // groups stay hidden.
                bool showTask = false, showPlanner = false;
                if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.Administration))
                {
                    switch (UserToken.Settings.TaskSystem)
                    {
                        case enTaskSystem.Jira:
                            showTask = true;
                            break;
                        case enTaskSystem.Planner:
                            showPlanner = true;
                            break;
                    }
                }
                lblJiraProject.Visibility = cboJiraProject.Visibility = lblJiraLabel.Visibility = txtJiraLabel.Visibility = cmdReadJiraProjects.Visibility = showTask ? Visibility.Visible : Visibility.Hidden;

                lblPlannerTeam.Visibility = cboPlannerTeams.Visibility = lblPlannerPlan.Visibility = cboPlannerPlans.Visibility = cmdReadPlannerTeams.Visibility = cmdReadPlannerPlans.Visibility = showPlanner? Visibility.Visible : Visibility.Hidden;

                if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.AssemblyLinePro) &&
                    !UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.AssemblyLine))
                {
                    foreach (UIElement control in grProductDetails.Children)
                    {
                        // The exact type is compared, so only direct children of grProductDetails
                        // that are plain TextBox instances are disabled, not derived controls or
                        // nested ones.
                        if (control.GetType() == typeof(TextBox)) ((TextBox)control).IsEnabled = false;
                    }
                }

                // In edit mode a user without Edit right but with Display right is moved out of
                // edit mode via SwitchEditMode; without either right the window is hidden, a
                // message shown and the window closed.
                if (EditMode)
                {
                    CanEdit = UserToken.CheckAuth(enAuthObject.Project, enAuthActivity.Edit);
                    if (!CanEdit)
                    {
                        CanEdit = UserToken.CheckAuth(enAuthObject.Project, enAuthActivity.Display);
                        if (CanEdit)
                            SwitchEditMode();
                    }
                }
                else
                    CanEdit = UserToken.CheckAuth(enAuthObject.Project, enAuthActivity.Display);

                if (!CanEdit)
                {
                    Visibility = Visibility.Collapsed;
                    CommonMsg.NoPermission();
                    Close();
                    return;
                }

                // If the project lock cannot be taken, the window also leaves edit mode, so two
                // editors do not hold the same project.
                if (EditMode && !Locking.Instance.Lock(Project)) SwitchEditMode();

            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Search is case-insensitive because both the text and the product fields are
                // lowered before comparing.
                var txt = txtSearch.Text.ToLower();

                // Fewer than 3 characters clears the matches without searching and forgets the last
                // text, so typing the same text again searches anew.
                if (string.IsNullOrEmpty(txt) || txt.Length < 3)
                {
                    _productMatches.Clear();
                    _lastSearchText = null;
                    return;
                }
                // The tree is searched again only when the text differs from the last search, so
                // repeated change events with the same text keep the current match position.
                if (_lastSearchText != txt)
                {
                    _productMatches.Clear();
                    _lastSearchText = txt;
                    _lastProductIndex = 0;

                    // Top-level items are searched recursively, and the first match is selected
                    // right away.
                    foreach (var prod in tvProduct.Items)
                        SearchProducts(txt, (Product)prod);

                    if (_productMatches.Count > 0)
                        Common.SelectTviFromObject(tvProduct, _productMatches[_lastProductIndex]);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Walks the product and all its descendants depth-first, adding the parent before its
        /// children, so match order follows the tree from top to bottom; a product matches when its
        /// name or part number contains the text.
        /// </summary>
        private void SearchProducts(string searchText, Product product)
        {
            if (product != null)
            {
                if (product.Name.ToLower().Contains(searchText) || product.PartNumber.ToLower().Contains(searchText))
                    _productMatches.Add(product);

                foreach (var prod in product.Products)
                    SearchProducts(searchText, prod);
            }
        }

        private void cmdPrevious_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_productMatches.Count > 0)
                {
                    // Moving back stops at the first match instead of wrapping.
                    _lastProductIndex--;
                    if (_lastProductIndex < 0) _lastProductIndex = 0;
                    Common.SelectTviFromObject(tvProduct, _productMatches[_lastProductIndex]);
                    tvProduct.Focus();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdNext_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_productMatches.Count > 0)
                {
                    // Moving forward stops at the last match; with 3 matches at index 2, Next
                    // keeps index 2.
                    _lastProductIndex++;
                    if (_lastProductIndex >= _productMatches.Count) _lastProductIndex = _productMatches.Count - 1;
                    Common.SelectTviFromObject(tvProduct,
                        _productMatches[_lastProductIndex]);
                    tvProduct.Focus();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdImportDFA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty tree imports at once; an existing tree is only replaced after the user
                // confirms the re-import.
                if (ProductList.Count() == 0)
                    ImportDFMAFile();
                else
                    if (CommonMsg.ReImportDFAQuery() == MessageBoxResult.Yes) ImportDFMAFile();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// With parent null, the import replaces the whole tree; with a parent, the file's
        /// components are added beneath that product.
        /// </summary>
        private void ImportDFMAFile(Product parent = null)
        {
            int iSortKey = 0;

            var ofd = Common.SelectFile("DFA file|*.dfax|All files (*.*)|*.*");
            if (ofd.ShowDialog() == true)
            {
                // Create temp folder
                var di = new DirectoryInfo(Path.GetTempPath());
                // Each import unpacks into its own new GUID-named folder under the temp path,
                // which is deleted recursively once processing ends.
                var diTemp = di.CreateSubdirectory(Guid.NewGuid().ToString());

                ZipFile.ExtractToDirectory(ofd.FileName, diTemp.FullName);
                // The file path is stored in the project even if the import is later cancelled,
                // and the text box binding is pushed so the field shows it.
                Project.DFAFile = ofd.FileName;

                txtDFAFile.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();

                // Only the first XML file in the archive is read; if there is none, a
                // file-not-found message is shown.
                var fi = diTemp.GetFiles("*.xml").FirstOrDefault();

                if (fi != null)
                {
                    try
                    {
                        var xdDoc = new XmlDocument();
                        xdDoc.Load(fi.FullName);
                        var xmlDFA = xdDoc.SelectSingleNode("DfaFile");

                        var Analysis = new ObservableCollection<DFAAnalysis>();
                        DFAAnalysis da;

                        // Each Analysis node is kept together with its XML node, so the chosen
                        // analysis can be read again after the selection dialog.
                        foreach (XmlNode xn in xmlDFA.SelectNodes("Analysis"))
                        {
                            da = new DFAAnalysis
                            {
                                xmlAnalysis = xn
                            };
                            da.Name = xn.SelectSingleNode("Name").InnerText;
                            da.Manufacturer = XMLController.GetNodeTextOrDefault(xn, "ManufacturerName");
                            da.ManLocation = XMLController.GetNodeTextOrDefault(xn, "ManufacturerLocation");
                            da.OperatingMode = XMLController.GetNodeTextOrDefault(xn, "OperatingMode");
                            Analysis.Add(da);
                        }

                        var wnd = new winDFAImport(_db, Analysis)
                        {
                            Owner = this
                        };
                        wnd.ShowDialog();

                        // A null selection means the dialog was closed without choosing an
                        // analysis, and nothing is changed beyond the stored file path.
                        if (wnd.SelectedItem != null) // Import performed
                        {
                            Project.DFAAnalysis = wnd.SelectedItem.Name;
                            // For a top-level import the existing tree is removed before the new
                            // one is built, so the old tree is gone even if a later prompt is
                            // cancelled.
                            if (ProductList.Count() != 0 && parent == null)
                                RemoveProductComponent(ProductList[0], true); // Delete old tree
                            // Read default options
                            var xnDefOptions = xmlDFA.SelectSingleNode("DefaultOptions");
                            _stProgramUnits = XMLController.GetNodeTextOrDefault(xnDefOptions, "ProgramUnits");
                            _stCostUnit = XMLController.GetNodeTextOrDefault(xnDefOptions, "CostUnit");
                            _stDimensionUnit = XMLController.GetNodeTextOrDefault(xnDefOptions, "DimensionUnit");
                            _stWeightUnit = XMLController.GetNodeTextOrDefault(xnDefOptions, "WeightUnit");
                            _stTimeUnit = XMLController.GetNodeTextOrDefault(xnDefOptions, "TimeUnit");
                            // The program unit system wins over mismatching units: under Metric a
                            // weight unit of Pounds becomes Kilograms, under English Millimeters
                            // becomes Inches; other combinations stay as read.
                            if (_stProgramUnits == "Metric")
                            {
                                if (_stDimensionUnit == "Inches") _stDimensionUnit = "Millimeters";
                                if (_stDimensionUnit == "Feet") _stDimensionUnit = "Centimeters";

                                if (_stWeightUnit == "Ounces") _stWeightUnit = "Grams";
                                if (_stWeightUnit == "Pounds") _stWeightUnit = "Kilograms";
                            }
                            else if (_stProgramUnits == "English")
                            {
                                if (_stDimensionUnit == "Millimeters") _stDimensionUnit = "Inches";
                                if (_stDimensionUnit == "Centimeters") _stDimensionUnit = "Feet";

                                if (_stWeightUnit == "Grams") _stWeightUnit = "Ounces";
                                if (_stWeightUnit == "Kilograms") _stWeightUnit = "Pounds";
                            }

                            // A currency that is unknown or differs from the project currency only
                            // triggers a warning, and the import continues.
                            var curDFM = new CurrencyController(_db).Find(_stCostUnit);
                            if (curDFM == null)
                                CommonMsg.ImportDFMACurrencyDifferent(Project.ProjectCurrency, _stCostUnit);
                            else if (curDFM.ID != Project.ProjectCurrency)
                                CommonMsg.ImportDFMACurrencyDifferent(Project.ProjectCurrency, curDFM.ID);

                            var xn = wnd.SelectedItem.xmlAnalysis;
                            // Labor rate and efficiency are parsed with the invariant culture, so
                            // a decimal point is expected whatever the user's locale; a missing
                            // node counts as 0.
                            var dHr = (decimal)Convert.ToDouble(XMLController.GetNodeTextOrDefault(xn, "LaborRate", "0"), System.Globalization.CultureInfo.InvariantCulture);
                            var fEff = (float)Convert.ToDouble(XMLController.GetNodeTextOrDefault(xn, "OverallPlantEfficiency", "0"), System.Globalization.CultureInfo.InvariantCulture);
                            var stOMode = XMLController.GetNodeTextOrDefault(xn, "OperatingMode");
                            // The life volume is parsed with the current culture; a difference
                            // from the project's life cycle quantity is only reported.
                            var iLife = Convert.ToInt32(XMLController.GetNodeTextOrDefault(xn, "LifeVolume", "0"));
                            if (Project.LifeCycleManuQuant != iLife)
                                CommonMsg.ImportDFMALifeVolumeDifferent(Project.LifeCycleManuQuant, iLife);
                            if (stOMode == "DFA")
                                CommonMsg.ImportDFAOperatingMode();

                            // Yes writes the file's rate into the project, No keeps the project
                            // rate for the imported products, and any other answer ends the import
                            // here before the tree is built and saved.
                            if (Project.HourlyRate != dHr)
                            {
                                var res = CommonMsg.ImportDFMAHourlyRate(dHr, Project.HourlyRate);
                                switch (res)
                                {
                                    case MessageBoxResult.Yes:
                                        Project.HourlyRate = dHr;
                                        txtHourlyRate.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                                        break;
                                    case MessageBoxResult.No:
                                        dHr = Project.HourlyRate;
                                        break;
                                    default:
                                        return;
                                }
                            }
                            // Efficiency follows the same three-way choice as the hourly rate.
                            if (Project.Efficiency != fEff)
                            {
                                var res = CommonMsg.ImportDFMAEfficiency(fEff, Project.Efficiency);
                                switch (res)
                                {
                                    case MessageBoxResult.Yes:
                                        Project.Efficiency = fEff;
                                        txtEfficiency.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                                        break;
                                    case MessageBoxResult.No:
                                        fEff = Project.Efficiency;
                                        break;
                                    default:
                                        return;
                                }
                            }

                            Common.CursorWait();
                            // The tree is built from the analysis's MainAssemblyEntry; the sort
                            // key starts at 0 and is shared through all recursive calls.
                            var Component = xn.SelectSingleNode("MainAssemblyEntry");
                            AddProduct(Component, dHr, fEff, ref iSortKey, parent);

                            // The project is saved before the tree is reloaded, so the reload sees
                            // the imported products.
                            _ctrlProject.Save();
                            LoadProductTree(true);
                            RefreshTree();
                            OnPropertyChanged(nameof(Project));

                            CheckChanges(string.Empty);
                            Common.CursorDefault();
                            CommonMsg.ImportFinished();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while reading or importing resets the cursor and shows the
                        // error; the temp folder is still removed afterward.
                        Common.CursorDefault();
                        Common.ShowException(ex, Dispatcher);
                    }
                }
                else
                    CommonMsg.FileNotFound();

                diTemp.Delete(true);
            }
        }

        /// <summary>
        /// Creates a product for one XML entry, recurses into its ComponentEntry children, and
        /// returns the product that the children were attached to.
        /// </summary>
        private Product AddProduct(XmlNode xnComponent, decimal dLaborRate, float fEfficiency, ref int iSortKey, Product parent)
        {
            Product Prod = new()
            {
                Client = Project.Client,
                ParentProduct = parent
            };

            // The XML entry type decides the product entry type; MainAssembly becomes the head
            // only at the top, otherwise an assembly, and parts and excluded subassemblies get no
            // procurement type.
            switch (xnComponent.SelectSingleNode("EntryType").InnerText)
            {
                case "MainAssembly":
                    if (parent == null)
                    {
                        Prod.ProductEntryType = _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Head); // Output
                        Prod.ProcurementType = _ctrlProcType.GetList().Find(t => t.ID == UserToken.Defaults.Procurement_Type_ID);
                    }
                    else
                    {
                        Prod.ProductEntryType = _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Assembly);
                        Prod.ProcurementType = _ctrlProcType.GetList().Find(t => t.ID == UserToken.Defaults.Procurement_Type_ID);
                    }
                    break;
                case "Part":
                    Prod.ProductEntryType = _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Part);
                    Prod.ProcurementType = null;
                    break;
                case "ExcludedSubassembly":
                    Prod.ProductEntryType = _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.AssemblyExcl); // Purchased part
                    Prod.ProcurementType = null;
                    break;
                case "Operation":
                    Prod.ProductEntryType = _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Process);
                    Prod.ProcurementType = _ctrlProcType.GetList().Find(t => t.ID == UserToken.Defaults.Procurement_Type_ID);
                    break;
                default:
                    Prod.ProductEntryType = _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Assembly);
                    Prod.ProcurementType = _ctrlProcType.GetList().Find(t => t.ID == UserToken.Defaults.Procurement_Type_ID);
                    break;
            }

            var operation = xnComponent.SelectSingleNode("Operation");
            // The procurement type ID starts at 3 and is set to 2 when an operation variable shown
            // Always overrides the labor rate or efficiency.
            int? iProcType = 3;

            Prod.Name = xnComponent.SelectSingleNode("Name").InnerText;
            Prod.PartNumber = xnComponent.SelectSingleNode("PartNumber").InnerText;
            // The root always needs 1 piece; other entries take RepeatCount, which is 0 when
            // missing.
            if (parent == null)
                Prod.PartsRequired = 1;
            else
                Prod.PartsRequired = Convert.ToInt32(XMLController.GetNodeTextOrDefault(xnComponent, "RepeatCount", "0"));

            Prod.ManualWorkTime = Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnComponent, "ProcessTimePerEntry", "0"));
            // Time is scaled to seconds when the file uses hours or minutes: 0.5 with unit Hours
            // gives 1800, 2 with Minutes gives 120.
            if (_stTimeUnit == "Hours") Prod.ManualWorkTime *= 3600;
            if (_stTimeUnit == "Minutes") Prod.ManualWorkTime *= 60;
            Prod.PartCosts = Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnComponent, "PiecePartCostPerItem", "0"));
            Prod.AssemblyToolCosts = Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnComponent, "AssemblyToolOrFixtureCost", "0"));
            Prod.ToolInvestCosts = Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnComponent, "ManufacturingToolingInvestment", "0"));

            Prod.WeightPart = float.Parse(XMLController.GetNodeTextOrDefault(xnComponent, "WeightPerItem", "0"), CultureInfo.InvariantCulture);
            // Weight is converted from the file's weight unit, possibly adjusted above, into the
            // project's weight unit.
            Prod.WeightPart = (float)WeightConverter.Dynamic(Prod.WeightPart, _stWeightUnit, Project.ProjectWeightUnit);
            Prod.Memo = XMLController.GetNodeTextOrDefault(xnComponent, "Notes");
            Prod.FunctionGroup = XMLController.GetNodeTextOrDefault(xnComponent, "FunctionGroup");
            Prod.HourlyRate = dLaborRate;
            Prod.Efficiency = fEfficiency;

            Prod.ProcurementTypeID = iProcType;

            // The sort key is incremented before each entry is handled, giving pre-order numbering
            // across the whole import: root 1, first child 2, that child's first child 3, then the
            // next sibling.
            ++iSortKey;
            Prod.SortKey = iSortKey;

            // Only variables marked to be shown Always are read; later matching variables
            // overwrite earlier ones.
            if (operation != null)
                foreach (XmlNode xnOperVar in operation.SelectNodes("Variable"))
                    if (XMLController.GetNodeTextOrDefault(xnOperVar, "ShowToUser") == "Always")
                    {
                        var name = XMLController.GetNodeTextOrDefault(xnOperVar, "Name");
                        if (name == "Assembly_labor_rate")
                        {
                            Prod.HourlyRate = decimal.Parse(XMLController.GetNodeTextOrDefault(xnOperVar, "VariableValue", "0"), CultureInfo.InvariantCulture);
                            Prod.ProcurementTypeID = 2;
                        }
                        else if (name == "Plant_efficiency")
                        {
                            Prod.Efficiency = float.Parse(XMLController.GetNodeTextOrDefault(xnOperVar, "VariableValue", "0"), CultureInfo.InvariantCulture);
                            Prod.ProcurementTypeID = 2;
                        }
                    }

            Prod.TimeType = new TimeTypeController(_db).GetList().Find(t => t.ID == UserToken.Defaults.Time_Type_ID);

            // When importing under an existing product, the file's main assembly entry is not
            // added itself; its children are attached directly to the parent, and the sort key it
            // used is skipped.
            if (parent != null && xnComponent.Name == "MainAssemblyEntry")
                Prod = parent;
            else
            {
                var pt = Prod.ProcurementTypeID;    // keep the procurement type ID across adding the product to the context
                Project.Products.Add(Prod);
                _db.Add(Prod);
                Prod.ProcurementTypeID = pt;
            }

            var xnl = xnComponent.SelectNodes("ComponentEntry");
            // Children always receive the import-level rate and efficiency, not the values this
            // entry may have taken from its operation variables.
            foreach (XmlNode xn in xnl)
                AddProduct(xn, dLaborRate, fEfficiency, ref iSortKey, Prod);

            return Prod;
        }

        private void tvProduct_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                // Linked ideas are loaded fresh from the controller each time a product is
                // selected.
                var prod = (Product)tvProduct.SelectedItem;
                if (prod != null)
                {
                    Common.CursorWait();
                    prod.LinkedIdeas = _ctrlProd.GetLinkedIdeas(prod.ID);
                    // The flag is false only while Product is reassigned from the selection, and
                    // is set true again right after.
                    _handleProcurementTypeChange = false;
                    Product = prod;
                    _handleProcurementTypeChange = true;
                    dgProductIdeas.Items.Refresh();
                    LoadFunctionGroups();
                    // The manufacturing view model follows the selection only while its tab is the
                    // selected one.
                    if (tabElementManu.IsSelected) vmProductManu.SelectedParent = prod;
                    Common.CursorDefault();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void tvProduct_Expanded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region TreeView

        /// <summary>
        /// Rebuilds the tree and restores a selection, by default the product selected before the
        /// rebuild.
        /// </summary>
        private void RefreshTree(Product selProd = null)
        {
            if (selProd == null)
                selProd = (Product)tvProduct.SelectedItem;

            // Clearing ItemsSource before setting it again forces the tree to regenerate its items
            // from ProductList.
            tvProduct.ItemsSource = null;
            tvProduct.ItemsSource = ProductList;

            // If a deferred selection is already pending, the product is selected at once;
            // otherwise it is stored and selected by the worker's progress callback.
            if (bgWorkUpdateTree.IsBusy)
                Common.SelectTviFromObject(tvProduct, selProd);
            else
            {
                oNewTvProduct = selProd;
                bgWorkUpdateTree.RunWorkerAsync();
            }

            CheckChanges(string.Empty);
        }

        private void bgWorkUpdateTree_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The worker only waits about 100 ms and then reports progress, so the selection
                // runs afterward in ProgressChanged.
                Thread.Sleep(100);
                bgWorkUpdateTree.ReportProgress(0, 1);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void bgWorkUpdateTree_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // The pending product is cleared once selected, so a later refresh does not
                // reselect it.
                Common.SelectTviFromObject(tvProduct, oNewTvProduct);
                oNewTvProduct = null;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Selects the tree item bound to the given model object, searching nested items; it
        /// returns null and changes nothing when no item is found.
        /// </summary>
        public static TreeViewItem SelectTviFromObject(ItemsControl ic, object oModel)
        {
            var tvi = Common.FindTviFromObjectRecursive(ic, oModel);
            if (tvi != null)
                tvi.IsSelected = true;

            return tvi;
        }

        private void cmuInsertPart_Click(object sender, RoutedEventArgs e)
        {
            // Each insert command looks up its entry type by enum ID and passes it with a default
            // name text to InsertComponent.
            InsertComponent(Texts.OBJ_NEW_PART, _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Part));
        }

        private void cmuInsertAssembly_Click(object sender, RoutedEventArgs e)
        {
            InsertComponent(Texts.OBJ_NEW_ASSEMBLY, _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Assembly));
        }

        private void cmuInsertProcess_Click(object sender, RoutedEventArgs e)
        {
            InsertComponent(Texts.OBJ_NEW_PROCESS, _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Process));
        }

        private void cmuInsertCheck_Click(object sender, RoutedEventArgs e)
        {
            InsertComponent(Texts.OBJ_NEW_CHECK, _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Check));
        }
        #endregion
    }
}
