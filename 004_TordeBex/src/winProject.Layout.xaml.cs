/*
 * Builds the project window's whole interface in code: a three-row grid with a header button bar,
 * the main tab control and a footer bar. InitializeComponent creates each control, hooks its
 * events to handlers in the rest of the partial class, and binds it to properties of the window,
 * which is its own DataContext. The small helpers below cut the repetition. NewTab adds each tab
 * to tabMain, so tabMain has to exist before any tab is made. The last steps bind the enabled and
 * read-only states to the window's edit-mode properties, so all editing follows that mode.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Controls.DataVisualization.Charting;
using TordeBexLocal;

namespace TordeBex
{
    public partial class winProject : Window, INotifyPropertyChanged
    {
        #region LAYOUT
        /// <summary>
        /// Registered by name in the window's own name scope; its rows hold the header, tabMain and
        /// the footer, in that order.
        /// </summary>
        internal Grid grMain;
        internal TextBlock txtHints;
        internal Button cmdReset;
        internal Button cmdPrint;
        internal Button cmdEditMode;
        internal Button cmdSave;
        internal TabControl tabMain;

        internal TabItem tabIndustryData;
        /// <summary>
        /// Bound to Project.DFAFile; read-only whenever ReadOnly is true.
        /// </summary>
        internal TextBox txtDFAFile;
        internal Button cmdDFAFile;
        internal ComboBox cboStakeholder;
        internal ComboBox cboState;
        internal TextBlock lblJiraProject;
        internal ComboBox cboJiraProject;
        internal Button cmdReadJiraProjects;
        internal TextBlock lblJiraLabel;
        internal TextBox txtJiraLabel;
        internal TextBlock lblPlannerTeam;
        internal ComboBox cboPlannerTeams;
        internal Button cmdReadPlannerTeams;
        internal TextBlock lblPlannerPlan;
        internal ComboBox cboPlannerPlans;
        internal Button cmdReadPlannerPlans;
        internal Button cmdChangeIdeaInfluences;
        internal TextBox txtManuQuantYears;
        internal TextBox txtAmortYears;
        internal TextBox txtLifeCycleDuration;
        internal DatePicker dpSOP;
        internal TextBox txtAmortManuQuant;
        internal TextBox txtLifeCycleManuQuant;
        internal TextBox txtHourlyRateDev;
        internal TextBlock lblFrameEfficiency;
        internal TextBox txtEfficiency;
        internal TextBox txtScrap;
        internal DataGrid dgProductVariant;
        internal ComboBox cboShiftModel;
        internal TextBox txtHourlyRate;
        /// <summary>
        /// Holds cmdUpdate and cmdGraph, stacked vertically.
        /// </summary>
        internal Border fraQuality;
        internal Button cmdUpdate;
        internal Button cmdGraph;
        internal DataGrid dgTimetable;
        internal Border fraCycleTime;
        /// <summary>
        /// The three takt-time options have no GroupName and share one StackPanel parent, so
        /// checking one unchecks the others. Each change raises RadioButton_Changed on both the
        /// newly checked and the unchecked button.
        /// </summary>
        internal RadioButton optTaktTimeMin;
        internal RadioButton optTaktTimeMax;
        internal RadioButton optTaktTimeMan;
        internal TextBox txtTaktTime;

        internal TabItem tabTeamGates;
        internal DataGrid dgEmployees;
        /// <summary>
        /// A column, not a control; each combo box it creates for editing gets
        /// Team_ComboBox_SelectionChanged through its editing style.
        /// </summary>
        internal DataGridComboBoxColumn cboEmployee;
        internal DataGridComboBoxColumn cboProjectRole;
        internal DataGrid dgMeetings;
        internal Button cmdOrga;
        internal Button cmdWSReport;

        internal TabItem tabTrendAnalyse;
        internal TabItem tabConcept;
        internal TabItem tabProduct;
        internal QualeMex.Controls.ctrProductTree ctrProductTree;
        internal TabItem tabPurchase;
        internal TabItem tabAssembly;

        internal TabItem tabIdea;
        internal DataGrid dgIdeas;
        internal DataGridTemplateColumn dgcIdeaHint;
        internal DataGridComboBoxColumn cboCategory;
        internal DataGridComboBoxColumn cboIdeaStatus;
        internal ContextMenu cmDGIdea;
        internal MenuItem cmuCopyAsVariant;
        internal MenuItem cmuCopyToProject;
        internal MenuItem cmuExportToXML;
        internal MenuItem cmuImportFromXML;
        /// <summary>
        /// Holds a placeholder child from the start, so the submenu can open and its handler can
        /// fill it.
        /// </summary>
        internal MenuItem cmuGridColumns;
        internal Button cmdStateAll;
        internal Button cmdStateNone;
        /// <summary>
        /// Each item shows as a check box bound to the item's IsChecked; toggling it calls
        /// chkStateFilter_Checked.
        /// </summary>
        internal ListBox lvStateFilter;
        internal Button cmdCategoryAll;
        internal Button cmdCategoryNone;
        internal ListBox lvCategory;
        /// <summary>
        /// This box and the eleven after it show IdeaTotals members through bindings and get no
        /// event handlers.
        /// </summary>
        internal TextBox txtIdeasTotal;
        internal TextBox txtIdeasRated;
        internal TextBox txtIdeasA;
        internal TextBox txtTotalCostsLifeCycleA;
        internal TextBox txtIdeasB;
        internal TextBox txtTotalCostsLifeCycleB;
        internal TextBox txtIdeasC;
        internal TextBox txtTotalCostsLifeCycleC;
        internal TextBox txtIdeasD;
        internal TextBox txtTotalCostsLifeCycleD;
        internal TextBox txtIdeasAll;
        internal TextBox txtTotalCostsAll;
        internal Button cmdIdeaList;
        internal Button cmdIdeaDetails;
        internal Button cmdIdeaDetailsAll;
        internal TextBox txtIdea;
        internal ProgressBar pbIdeas;

        internal TabItem tabIdeaPackage;
        internal QualeMex.Controls.ctrIdeaPackage ctrIdeaPackage;
        internal TabItem tabRisk;

        internal TabItem tabState;
        /// <summary>
        /// Each of the four idea check boxes carries its field name as Name, and all of them share
        /// Idea_Checked for both checking and unchecking.
        /// </summary>
        internal CheckBox chkIdeaD;
        internal CheckBox chkIdeaA;
        internal CheckBox chkIdeaB;
        internal CheckBox chkIdeaC;
        internal Chart chartCosts;
        internal Button cmdBurnDown;
        internal Button cmdBurnDownAuto;
        internal Button cmdBurnDownReset;
        internal Chart chartBurndown;

        internal TabItem tabProductOld;
        internal TextBox txtSearch;
        internal Button cmdPrevious;
        internal Button cmdNext;
        internal TreeView tvProduct;
        internal ContextMenu cmTree;
        internal MenuItem cmuInsert;
        internal MenuItem cmuInsertPart;
        internal MenuItem cmuInsertAssembly;
        internal MenuItem cmuInsertProcess;
        internal MenuItem cmuInsertCheck;
        internal Separator cmuSeparator1;
        internal MenuItem cmuProdImport;
        internal Separator cmuSeparator2;
        internal MenuItem cmuProdDelete;
        internal Button cmdImportDFA;
        /// <summary>
        /// Enabled only in edit mode, as a whole, so every product detail control inside it follows
        /// EditMode.
        /// </summary>
        internal Grid grProductDetails;
        internal ComboBox cboProcurementType;
        internal TextBox txtPartsProduct;
        internal TextBox txtTotalCostsWithTool;
        internal TextBlock lblWeightPart;
        internal TextBlock lblItemCO2;
        internal TextBlock lblEstimationLevel;
        internal ComboBox cboEstimationLevel;
        internal ComboBox cboFunctionGroup;
        internal TextBlock lblManualWorkTime;
        internal TextBlock lblProcessTimePart;
        internal TextBox txtProcessTimePart;
        internal TextBlock lblProcessTimeProduct;
        internal TextBox txtProcessTimeProduct;
        internal TextBox txtProdHourlyRate;
        internal TextBlock lblEfficiency;
        internal TextBox txtProdEfficiency;
        internal TextBox txtProcessCostProd;
        internal TextBlock lblProcessCO2;
        /// <summary>
        /// Besides its own tab switches, tabElement_SelectionChanged also receives SelectionChanged
        /// events bubbling up from selectors inside its tabs, such as dgProductIdeas.
        /// </summary>
        internal TabControl tabElement;
        internal TabItem tabElementIdeas;
        internal DataGrid dgProductIdeas;
        internal ContextMenu cmDGProductIdeas;
        internal MenuItem cmuGridColumnsP;
        internal TabItem tabElementManu;
        internal QualeMex.Controls.ctrProductManu ctrProductManu;

        internal TabItem tabAdmin;
        internal Button cmdClose;
        internal Button cmdNextTab;
        internal Button cmdPrevTab;
        internal Button cmdManual;

        /// <summary>
        /// Adds the children in argument order to a vertical panel; the header and footer set
        /// Horizontal afterwards. With no arguments, it returns an empty panel.
        /// </summary>
        private static StackPanel Stack(params UIElement[] children)
        {
            StackPanel panel = new StackPanel();
            foreach (UIElement child in children)
            {
                panel.Children.Add(child);
            }
            return panel;
        }

        /// <summary>
        /// Tabs appear in the order of the calls. A null content leaves the tab empty. Every tab
        /// gets tab_GotFocus.
        /// </summary>
        private TabItem NewTab(string header, object content = null)
        {
            TabItem tab = new TabItem { Header = header, Content = content };
            tab.GotFocus += tab_GotFocus;
            tabMain.Items.Add(tab);
            return tab;
        }

        /// <summary>
        /// A check box per item, bound to the item's IsChecked and showing its text; checking or
        /// unchecking it calls the filter handler.
        /// </summary>
        private static DataTemplate CheckBoxTemplate(string textPath, RoutedEventHandler handler)
        {
            // The IsChecked path is taken from CategoryItem but is resolved by name on each item
            // at run time, so state items need an IsChecked member too. Binding updates from the
            // item also raise Checked and Unchecked, which calls the handler.
            FrameworkElementFactory chk = new FrameworkElementFactory(typeof(CheckBox));
            chk.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(CategoryItem.IsChecked)));
            chk.SetBinding(ContentControl.ContentProperty, new Binding(textPath));
            chk.AddHandler(ToggleButton.CheckedEvent, handler);
            chk.AddHandler(ToggleButton.UncheckedEvent, handler);
            return new DataTemplate { VisualTree = chk };
        }

        /// <summary>
        /// The editing combo box of a grid column, with its selection handler.
        /// </summary>
        private static Style ComboBoxStyle(SelectionChangedEventHandler handler)
        {
            // Returns a new style on each call; the EventSetter adds the handler to every editing
            // combo box the column generates.
            Style style = new Style(typeof(ComboBox));
            style.Setters.Add(new EventSetter(Selector.SelectionChangedEvent, handler));
            return style;
        }

        /// <summary>
        /// One element of a cell or item template, its property bound to a member of the row's item.
        /// </summary>
        private static FrameworkElementFactory BoundElement(Type type, DependencyProperty property, string path)
        {
            // The binding has no source, so it resolves against the generated element's data
            // context, which is the row's or node's item.
            FrameworkElementFactory element = new FrameworkElementFactory(type);
            element.SetBinding(property, new Binding(path));
            return element;
        }

        /// <summary>
        /// Binds the same property of each element to one member of the window.
        /// </summary>
        private static void Bind(DependencyProperty property, string path, params FrameworkElement[] elements)
        {
            // The string overload binds against each element's inherited DataContext, here the
            // window, so one path serves every element.
            foreach (FrameworkElement element in elements)
            {
                element.SetBinding(property, path);
            }
        }

        /// <summary>
        /// The five unnamed product-data text boxes come from here, each reporting source updates
        /// to ProductData_Updated.
        /// </summary>
        private TextBox NewProductDataTextBox()
        {
            TextBox textBox = new TextBox();
            textBox.SourceUpdated += ProductData_Updated;
            return textBox;
        }

        /// <summary>
        /// TextChanged also fires when a binding pushes a new value. Copying a shift model into the
        /// project therefore calls ShiftModel_Changed once for each of the three boxes whose value
        /// changes.
        /// </summary>
        private TextBox NewShiftModelTextBox()
        {
            TextBox textBox = new TextBox();
            textBox.TextChanged += ShiftModel_Changed;
            return textBox;
        }

        /// <summary>
        /// The order of steps matters. The name scope is set before grMain is registered, tabMain
        /// exists before the first NewTab, and combo column styles are set before the columns are
        /// added. The Bind calls come last, when every control they list exists; tabs appear in the
        /// order they are created.
        /// </summary>
        private void InitializeComponent()
        {
            Closing += Window_Closing;
            Loaded += Window_Loaded;
            // The bindings below read the window's own properties (Project, Ideas, IdeaTotals, ...).
            DataContext = this;

            grMain = new Grid();
            grMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grMain.RowDefinitions.Add(new RowDefinition());
            grMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Content = grMain;
            // Common.PrintGrid finds grMain by name, so the code-built grid is registered.
            NameScope.SetNameScope(this, new NameScope());
            RegisterName(nameof(grMain), grMain);

            // header
            txtHints = new TextBlock();
            cmdReset = new Button { Content = Texts.CMD_RESET };
            cmdReset.Click += cmdReset_Click;
            cmdPrint = new Button { Content = Texts.CMD_PREVIEW };
            cmdPrint.Click += cmdPrint_Click;
            cmdEditMode = new Button { Content = Texts.CMD_EDITMODE };
            cmdEditMode.Click += cmdEditMode_Click;
            cmdEditMode.SetBinding(Control.ForegroundProperty, "EditButton");
            cmdSave = new Button { Content = Texts.CMD_SAVE };
            cmdSave.Click += cmdSave_Click;
            cmdSave.SetBinding(Control.ForegroundProperty, "SaveButton");
            StackPanel pnlHeader = Stack(txtHints, cmdReset, cmdPrint, cmdEditMode, cmdSave);
            pnlHeader.Orientation = Orientation.Horizontal;
            Grid.SetRow(pnlHeader, 0);
            grMain.Children.Add(pnlHeader);

            tabMain = new TabControl();
            Grid.SetRow(tabMain, 1);
            grMain.Children.Add(tabMain);

            #region industry data
            txtDFAFile = new TextBox();
            txtDFAFile.MouseDoubleClick += txtDFAFile_MouseDoubleClick;
            txtDFAFile.SetBinding(TextBox.TextProperty, "Project.DFAFile");
            cmdDFAFile = new Button { Content = Texts.CMD_SELECTFILE };
            cmdDFAFile.Click += cmdDFAFile_Click;
            cboStakeholder = new ComboBox { DisplayMemberPath = "Description" };
            cboStakeholder.SetBinding(Selector.SelectedItemProperty, "Project.StakeHolder_OrgUnit");
            cboState = new ComboBox { DisplayMemberPath = "Name" };
            cboState.SelectionChanged += cboState_SelectionChanged;
            cboState.SetBinding(Selector.SelectedItemProperty, "Project.ProjectState");
            lblJiraProject = new TextBlock { Text = Texts.LBL_JIRAPROJECT };
            // JiraProject, PlannerTeam and PlannerPlan show their Name; the project keeps the key.
            cboJiraProject = new ComboBox { SelectedValuePath = "Key" };
            cboJiraProject.SetBinding(Selector.SelectedValueProperty, "Project.JiraProjektKey");
            cmdReadJiraProjects = new Button { Content = Texts.CMD_REFRESH };
            cmdReadJiraProjects.Click += cmdReadJiraProjects_Click;
            lblJiraLabel = new TextBlock { Text = Texts.LBL_JIRALABEL };
            txtJiraLabel = new TextBox();
            txtJiraLabel.SetBinding(TextBox.TextProperty, "Project.JiraTaskLabel");
            lblPlannerTeam = new TextBlock { Text = Texts.LBL_PLANNER_TEAM };
            cboPlannerTeams = new ComboBox { SelectedValuePath = "ID" };
            cboPlannerTeams.SelectionChanged += cboPlannerTeams_SelectionChanged;
            cboPlannerTeams.SetBinding(Selector.SelectedValueProperty, "Project.PlannerTeam");
            cmdReadPlannerTeams = new Button { Content = Texts.CMD_REFRESH };
            cmdReadPlannerTeams.Click += cmdReadPlannerTeams_Click;
            lblPlannerPlan = new TextBlock { Text = Texts.LBL_PLANNER_PLAN };
            cboPlannerPlans = new ComboBox { SelectedValuePath = "ID" };
            // Bound after the team, whose selection handler reloads the plans and clears the plan.
            cboPlannerPlans.SetBinding(Selector.SelectedValueProperty, "Project.PlannerPlan");
            cmdReadPlannerPlans = new Button { Content = Texts.CMD_REFRESH };
            cmdReadPlannerPlans.Click += cmdReadPlannerPlans_Click;
            cmdChangeIdeaInfluences = new Button { Content = Texts.CMD_CHANGEIDEAINFLUENCES };
            cmdChangeIdeaInfluences.Click += cmdChangeIdeaInfluences_Click;
            txtManuQuantYears = new TextBox();
            txtManuQuantYears.TextChanged += txtManuQuantYears_TextChanged;
            txtManuQuantYears.SetBinding(TextBox.TextProperty, "Project.ManuQuantYears");
            txtAmortYears = new TextBox();
            txtAmortYears.TextChanged += txtAmortYears_TextChanged;
            txtAmortYears.SetBinding(TextBox.TextProperty, "Project.AmortYears");
            txtLifeCycleDuration = new TextBox();
            txtLifeCycleDuration.TextChanged += txtLifeCycleDuration_TextChanged;
            txtLifeCycleDuration.SetBinding(TextBox.TextProperty, "Project.LifeCycleDuration");
            dpSOP = new DatePicker();
            dpSOP.SelectedDateChanged += dpSOP_SelectedDateChanged;
            dpSOP.SetBinding(DatePicker.SelectedDateProperty, "Project.SOP");
            txtAmortManuQuant = new TextBox();
            txtAmortManuQuant.SetBinding(TextBox.TextProperty, "Project.AmortManuQuant");
            txtLifeCycleManuQuant = new TextBox();
            txtLifeCycleManuQuant.SetBinding(TextBox.TextProperty, "Project.LifeCycleManuQuant");
            txtHourlyRateDev = new TextBox();
            txtHourlyRateDev.TextChanged += txtHourlyRateDev_TextChanged;
            txtHourlyRateDev.SetBinding(TextBox.TextProperty, "Project.HourlyRateDev");
            lblFrameEfficiency = new TextBlock { Text = Texts.LBL_EFFICIENCY };
            txtEfficiency = new TextBox();
            txtEfficiency.TextChanged += txtEfficiency_TextChanged;
            txtEfficiency.SetBinding(TextBox.TextProperty, "Project.Efficiency");
            txtScrap = new TextBox();
            txtScrap.TextChanged += txtScrap_TextChanged;
            txtScrap.SetBinding(TextBox.TextProperty, "Project.Scrap");
            dgProductVariant = new DataGrid();
            dgProductVariant.LoadingRow += dgProductVariant_LoadingRow;
            dgProductVariant.RowEditEnding += DataGrid_RowEditEnding;
            dgProductVariant.PreviewKeyDown += dgProductVariant_PreviewKeyDown;
            dgProductVariant.SetBinding(ItemsControl.ItemsSourceProperty, "Project.ProductVariants");
            cboShiftModel = new ComboBox { DisplayMemberPath = "Name" };
            cboShiftModel.SelectionChanged += cboShiftModel_SelectionChanged;
            cboShiftModel.SetBinding(Selector.SelectedItemProperty, "Project.ShiftModel");
            // In the order cboShiftModel_SelectionChanged copies the shift model's values.
            TextBox txtShift1 = NewShiftModelTextBox();
            txtShift1.SetBinding(TextBox.TextProperty, "Project.NoOfShifts");
            TextBox txtShift2 = NewShiftModelTextBox();
            txtShift2.SetBinding(TextBox.TextProperty, "Project.ShiftDurationMin");
            TextBox txtShift3 = NewShiftModelTextBox();
            txtShift3.SetBinding(TextBox.TextProperty, "Project.WorkdaysPerYear");
            txtHourlyRate = new TextBox();
            txtHourlyRate.SetBinding(TextBox.TextProperty, "Project.HourlyRate");
            cmdUpdate = new Button { Content = Texts.CMD_UPDATE };
            cmdUpdate.Click += cmdUpdate_Click;
            cmdGraph = new Button { Content = Texts.CMD_GRAPH };
            cmdGraph.Click += cmdGraph_Click;
            fraQuality = new Border { Child = Stack(cmdUpdate, cmdGraph) };
            dgTimetable = new DataGrid();
            dgTimetable.RowEditEnding += DataGrid_RowEditEnding;
            dgTimetable.PreviewKeyDown += dgTimetable_PreviewKeyDown;
            dgTimetable.SetBinding(ItemsControl.ItemsSourceProperty, "ProjectTimeline");
            // The options show the Project flags that LoadTaktTime sets; SetTaktTimeSelection reads them.
            optTaktTimeMin = new RadioButton { Content = Texts.LBL_TAKT_MIN };
            optTaktTimeMin.Checked += RadioButton_Changed;
            optTaktTimeMin.Unchecked += RadioButton_Changed;
            optTaktTimeMin.SetBinding(ToggleButton.IsCheckedProperty, "Project.TaktTimeMin");
            optTaktTimeMax = new RadioButton { Content = Texts.LBL_TAKT_MAX };
            optTaktTimeMax.Checked += RadioButton_Changed;
            optTaktTimeMax.Unchecked += RadioButton_Changed;
            optTaktTimeMax.SetBinding(ToggleButton.IsCheckedProperty, "Project.TaktTimeMax");
            optTaktTimeMan = new RadioButton { Content = Texts.LBL_TAKT_MAN };
            optTaktTimeMan.Checked += RadioButton_Changed;
            optTaktTimeMan.Unchecked += RadioButton_Changed;
            optTaktTimeMan.SetBinding(ToggleButton.IsCheckedProperty, "Project.TaktTimeMan");
            txtTaktTime = new TextBox();
            txtTaktTime.SetBinding(TextBox.TextProperty, "Project.TaktTime");
            fraCycleTime = new Border { Child = Stack(optTaktTimeMin, optTaktTimeMax, optTaktTimeMan, txtTaktTime) };

            tabIndustryData = NewTab(Texts.TAB_INDUSTRYDATA, new ScrollViewer
            {
                Content = Stack(
                    txtDFAFile, cmdDFAFile, cboStakeholder, cboState,
                    lblJiraProject, cboJiraProject, cmdReadJiraProjects,
                    lblJiraLabel, txtJiraLabel,
                    lblPlannerTeam, cboPlannerTeams, cmdReadPlannerTeams,
                    lblPlannerPlan, cboPlannerPlans, cmdReadPlannerPlans,
                    cmdChangeIdeaInfluences,
                    txtManuQuantYears, txtAmortYears, txtLifeCycleDuration, dpSOP,
                    txtAmortManuQuant, txtLifeCycleManuQuant, txtHourlyRateDev,
                    lblFrameEfficiency, txtEfficiency, txtScrap,
                    dgProductVariant,
                    cboShiftModel, txtShift1, txtShift2, txtShift3, txtHourlyRate,
                    fraQuality, dgTimetable, fraCycleTime)
            });
            #endregion industry data

            #region team and gates
            dgEmployees = new DataGrid();
            dgEmployees.LoadingRow += dgEmployees_LoadingRow;
            dgEmployees.PreviewKeyDown += dgEmployees_PreviewKeyDown;
            dgEmployees.RowEditEnding += DataGrid_RowEditEnding;
            dgEmployees.SetBinding(ItemsControl.ItemsSourceProperty, "Project.ProjectEmployees");
            cboEmployee = new DataGridComboBoxColumn
            {
                Header = Texts.LBL_EMPLOYEE, DisplayMemberPath = "Lastname", SelectedItemBinding = new Binding("Employee")
            };
            cboProjectRole = new DataGridComboBoxColumn
            {
                Header = Texts.LBL_PROJECTROLE, DisplayMemberPath = "RoleName", SelectedItemBinding = new Binding("ProjectRole")
            };
            cboEmployee.EditingElementStyle = ComboBoxStyle(Team_ComboBox_SelectionChanged);
            cboProjectRole.EditingElementStyle = ComboBoxStyle(Team_ComboBox_SelectionChanged);
            dgEmployees.Columns.Add(cboEmployee);
            dgEmployees.Columns.Add(cboProjectRole);
            dgMeetings = new DataGrid();
            dgMeetings.LoadingRow += dgMeetings_LoadingRow;
            dgMeetings.MouseDoubleClick += dgMeetings_MouseDoubleClick;
            dgMeetings.PreviewKeyDown += dgMeetings_PreviewKeyDown;
            dgMeetings.RowEditEnding += DataGrid_RowEditEnding;
            dgMeetings.BeginningEdit += DataGrid_BeginningEdit;
            // RefreshGrid updates this binding; the list is the project's own ProjectMeetings.
            dgMeetings.SetBinding(ItemsControl.ItemsSourceProperty, "ProjectMeetings");
            cmdOrga = new Button { Content = Texts.LBL_ORGANIZATION };
            cmdOrga.Click += cmdOrga_Click;
            cmdWSReport = new Button { Content = Texts.CMD_WSREPORT };
            cmdWSReport.Click += cmdWSReport_Click;

            tabTeamGates = NewTab(Texts.TAB_TEAMGATES, Stack(dgEmployees, dgMeetings, cmdOrga, cmdWSReport));
            #endregion team and gates

            tabTrendAnalyse = NewTab(Texts.TAB_TRENDANALYSE);
            tabConcept = NewTab(Texts.TAB_CONCEPT);

            ctrProductTree = new QualeMex.Controls.ctrProductTree();
            tabProduct = NewTab(Texts.TAB_PRODUCT, ctrProductTree);

            tabPurchase = NewTab(Texts.TAB_PURCHASE);
            tabAssembly = NewTab(Texts.TAB_ASSEMBLY);

            #region ideas
            // The name keys the grid's stored column layout.
            dgIdeas = new DataGrid { Name = nameof(dgIdeas) };
            dgIdeas.LoadingRow += dgIdeas_LoadingRow;
            dgIdeas.MouseDoubleClick += dgIdeas_MouseDoubleClick;
            dgIdeas.CellEditEnding += dgIdeas_CellEditEnding;
            dgIdeas.CurrentCellChanged += dgIdeas_CurrentCellChanged;
            dgIdeas.PreviewKeyDown += dgIdeas_PreviewKeyDown;
            dgIdeas.ContextMenuOpening += dgIdeas_ContextMenuOpening;
            dgIdeas.RowEditEnding += DataGrid_RowEditEnding;
            dgIdeas.BeginningEdit += DataGrid_BeginningEdit;
            dgIdeas.PreviewMouseLeftButtonDown += dgIdeas_PreviewMouseLeftButtonDown;
            dgIdeas.Loaded += Grid_LoadedAsync;
            dgIdeas.SetBinding(ItemsControl.ItemsSourceProperty, "Ideas");
            // The stored column layout keys each column by its SortMemberPath or binding path.
            dgcIdeaHint = new DataGridTemplateColumn
            {
                Header = Texts.LBL_PRODUCTELEMENTCONFLICT, SortMemberPath = "ProductElementConflict",
                CellTemplate = new DataTemplate { VisualTree = BoundElement(typeof(TextBlock), TextBlock.TextProperty, "ProductElementConflict") }
            };
            cboCategory = new DataGridComboBoxColumn
            {
                Header = Texts.LBL_CATEGORY, SortMemberPath = "Category", SelectedItemBinding = new Binding("Category")
            };
            cboIdeaStatus = new DataGridComboBoxColumn
            {
                Header = Texts.LBL_STATUS, DisplayMemberPath = "Name", SortMemberPath = "Status.Name", SelectedItemBinding = new Binding("Status")
            };
            dgIdeas.Columns.Add(dgcIdeaHint);
            dgIdeas.Columns.Add(cboCategory);
            dgIdeas.Columns.Add(cboIdeaStatus);
            // SetUnits finds the weight column and dgIdeas_PreviewMouseLeftButtonDown the sketch
            // column by these headers.
            dgIdeas.Columns.Add(new DataGridTextColumn { Header = Texts.LBL_WEIGHT, Binding = new Binding("Weight") });
            dgIdeas.Columns.Add(new DataGridTemplateColumn
            {
                Header = Texts.LBL_SKETCH, SortMemberPath = "Sketch_Post_Thumbnail", CanUserSort = false,
                CellTemplate = new DataTemplate { VisualTree = BoundElement(typeof(Image), Image.SourceProperty, "Sketch_Post_Thumbnail") }
            });

            cmuCopyAsVariant = new MenuItem { Header = Texts.CM_COPYASVARIANT };
            cmuCopyAsVariant.Click += cmuCopyAsVariant_Click;
            cmuCopyToProject = new MenuItem { Header = Texts.CM_COPY2PROJECT };
            cmuCopyToProject.Click += cmuCopyToProject_Click;
            cmuExportToXML = new MenuItem { Header = Texts.CM_EXPORT };
            cmuExportToXML.Click += cmuExportToXML_Click;
            cmuImportFromXML = new MenuItem { Header = Texts.CM_IMPORT };
            cmuImportFromXML.Click += cmuImportFromXML_Click;
            cmuGridColumns = new MenuItem { Header = Texts.CM_COLUMNS };
            cmuGridColumns.SubmenuOpened += cmuGridColumns_SubmenuOpened;
            // SubmenuOpened fires only on an item with a child; BuildColumnsMenu replaces it.
            cmuGridColumns.Items.Add(new MenuItem());
            cmDGIdea = new ContextMenu();
            cmDGIdea.Items.Add(cmuCopyAsVariant);
            cmDGIdea.Items.Add(cmuCopyToProject);
            cmDGIdea.Items.Add(cmuExportToXML);
            cmDGIdea.Items.Add(cmuImportFromXML);
            cmDGIdea.Items.Add(cmuGridColumns);
            dgIdeas.ContextMenu = cmDGIdea;

            cmdStateAll = new Button { Content = Texts.CMD_SELECT_ALL };
            cmdStateAll.Click += cmdStateAll_Click;
            cmdStateNone = new Button { Content = Texts.CMD_SELECT_NONE };
            cmdStateNone.Click += cmdStateNone_Click;
            lvStateFilter = new ListBox { ItemTemplate = CheckBoxTemplate(nameof(IdeaStateItem.IdeaState), chkStateFilter_Checked) };
            cmdCategoryAll = new Button { Content = Texts.CMD_SELECT_ALL };
            cmdCategoryAll.Click += cmdCategoryAll_Click;
            cmdCategoryNone = new Button { Content = Texts.CMD_SELECT_NONE };
            cmdCategoryNone.Click += cmdCategoryNone_Click;
            lvCategory = new ListBox { ItemTemplate = CheckBoxTemplate(nameof(CategoryItem.Category), chkCategory_Checked) };

            txtIdeasTotal = new TextBox();
            txtIdeasRated = new TextBox();
            txtIdeasA = new TextBox();
            txtTotalCostsLifeCycleA = new TextBox();
            txtIdeasB = new TextBox();
            txtTotalCostsLifeCycleB = new TextBox();
            txtIdeasC = new TextBox();
            txtTotalCostsLifeCycleC = new TextBox();
            txtIdeasD = new TextBox();
            txtTotalCostsLifeCycleD = new TextBox();
            txtIdeasAll = new TextBox();
            txtTotalCostsAll = new TextBox();
            // UpdateIdeaTotals raises IdeaTotals.
            txtIdeasTotal.SetBinding(TextBox.TextProperty, "IdeaTotals.IdeasTotal");
            txtIdeasRated.SetBinding(TextBox.TextProperty, "IdeaTotals.IdeasRated");
            txtIdeasA.SetBinding(TextBox.TextProperty, "IdeaTotals.IdeasA");
            txtTotalCostsLifeCycleA.SetBinding(TextBox.TextProperty, "IdeaTotals.TotalCostsLifeCycleA");
            txtIdeasB.SetBinding(TextBox.TextProperty, "IdeaTotals.IdeasB");
            txtTotalCostsLifeCycleB.SetBinding(TextBox.TextProperty, "IdeaTotals.TotalCostsLifeCycleB");
            txtIdeasC.SetBinding(TextBox.TextProperty, "IdeaTotals.IdeasC");
            txtTotalCostsLifeCycleC.SetBinding(TextBox.TextProperty, "IdeaTotals.TotalCostsLifeCycleC");
            txtIdeasD.SetBinding(TextBox.TextProperty, "IdeaTotals.IdeasD");
            txtTotalCostsLifeCycleD.SetBinding(TextBox.TextProperty, "IdeaTotals.TotalCostsLifeCycleD");
            txtIdeasAll.SetBinding(TextBox.TextProperty, "IdeaTotals.IdeasAll");
            txtTotalCostsAll.SetBinding(TextBox.TextProperty, "IdeaTotals.TotalCostsLifeCycleAll");

            cmdIdeaList = new Button { Content = Texts.CMD_IDEALIST };
            cmdIdeaList.Click += cmdIdeaList_Click;
            cmdIdeaDetails = new Button { Content = Texts.CMD_IDEADETAILS };
            cmdIdeaDetails.Click += cmdIdeaDetails_Click;
            cmdIdeaDetailsAll = new Button { Content = Texts.CMD_IDEADETAILSALL };
            cmdIdeaDetailsAll.Click += cmdIdeaDetailsAll_Click;
            txtIdea = new TextBox();
            txtIdea.TextChanged += txtIdea_TextChanged;
            pbIdeas = new ProgressBar();

            tabIdea = NewTab(Texts.TAB_IDEA, Stack(
                dgIdeas,
                cmdStateAll, cmdStateNone, lvStateFilter,
                cmdCategoryAll, cmdCategoryNone, lvCategory,
                txtIdeasTotal, txtIdeasRated,
                txtIdeasA, txtTotalCostsLifeCycleA,
                txtIdeasB, txtTotalCostsLifeCycleB,
                txtIdeasC, txtTotalCostsLifeCycleC,
                txtIdeasD, txtTotalCostsLifeCycleD,
                txtIdeasAll, txtTotalCostsAll,
                cmdIdeaList, cmdIdeaDetails, cmdIdeaDetailsAll,
                txtIdea, pbIdeas));
            #endregion ideas

            ctrIdeaPackage = new QualeMex.Controls.ctrIdeaPackage();
            tabIdeaPackage = NewTab(Texts.TAB_IDEAPACKAGE, ctrIdeaPackage);

            tabRisk = NewTab(Texts.TAB_RISK);

            #region state
            // Idea_Checked tells chkIdeaD by its name; the contents are the idea status letters.
            chkIdeaD = new CheckBox { Name = nameof(chkIdeaD), Content = "D" };
            chkIdeaD.Checked += Idea_Checked;
            chkIdeaD.Unchecked += Idea_Checked;
            chkIdeaA = new CheckBox { Name = nameof(chkIdeaA), Content = "A" };
            chkIdeaA.Checked += Idea_Checked;
            chkIdeaA.Unchecked += Idea_Checked;
            chkIdeaB = new CheckBox { Name = nameof(chkIdeaB), Content = "B" };
            chkIdeaB.Checked += Idea_Checked;
            chkIdeaB.Unchecked += Idea_Checked;
            chkIdeaC = new CheckBox { Name = nameof(chkIdeaC), Content = "C" };
            chkIdeaC.Checked += Idea_Checked;
            chkIdeaC.Unchecked += Idea_Checked;
            chartCosts = new Chart();
            cmdBurnDown = new Button { Content = Texts.CMD_BURNDOWN };
            cmdBurnDown.Click += cmdBurnDown_Click;
            cmdBurnDownAuto = new Button { Content = Texts.LBL_BURNDOWNJOB };
            cmdBurnDownAuto.Click += cmdBurnDownAuto_Click;
            cmdBurnDownReset = new Button { Content = Texts.CMD_RESET };
            cmdBurnDownReset.Click += cmdBurnDownReset_Click;
            chartBurndown = new Chart();

            tabState = NewTab(Texts.TAB_STATE, Stack(
                chkIdeaD, chkIdeaA, chkIdeaB, chkIdeaC, chartCosts,
                cmdBurnDown, cmdBurnDownAuto, cmdBurnDownReset, chartBurndown));
            #endregion state

            #region product (old)
            txtSearch = new TextBox();
            txtSearch.TextChanged += txtSearch_TextChanged;
            cmdPrevious = new Button { Content = Texts.CMD_PREVIOUS };
            cmdPrevious.Click += cmdPrevious_Click;
            cmdNext = new Button { Content = Texts.CMD_NEXT };
            cmdNext.Click += cmdNext_Click;

            tvProduct = new TreeView();
            tvProduct.ContextMenuOpening += tvProduct_ContextMenuOpening;
            tvProduct.SelectedItemChanged += tvProduct_SelectedItemChanged;
            // The nodes are the products, each with its Products below it.
            tvProduct.SetBinding(ItemsControl.ItemsSourceProperty, "ProductList");
            tvProduct.ItemTemplate = new HierarchicalDataTemplate
            {
                ItemsSource = new Binding("Products"),
                VisualTree = BoundElement(typeof(TextBlock), TextBlock.TextProperty, "DisplayName")
            };
            cmuInsertPart = new MenuItem { Header = Texts.CM_CREATE_PART };
            cmuInsertPart.Click += cmuInsertPart_Click;
            cmuInsertAssembly = new MenuItem { Header = Texts.CM_CREATE_ASSEMBLY };
            cmuInsertAssembly.Click += cmuInsertAssembly_Click;
            cmuInsertProcess = new MenuItem { Header = Texts.CM_CREATE_OPERATION };
            cmuInsertProcess.Click += cmuInsertProcess_Click;
            cmuInsertCheck = new MenuItem { Header = Texts.CM_CREATE_CHECK };
            cmuInsertCheck.Click += cmuInsertCheck_Click;
            cmuInsert = new MenuItem { Header = Texts.CM_CREATE };
            cmuInsert.Items.Add(cmuInsertPart);
            cmuInsert.Items.Add(cmuInsertAssembly);
            cmuInsert.Items.Add(cmuInsertProcess);
            cmuInsert.Items.Add(cmuInsertCheck);
            cmuSeparator1 = new Separator();
            cmuProdImport = new MenuItem { Header = Texts.CM_IMPORT_HERE };
            cmuProdImport.Click += cmuProdImport_Click;
            cmuSeparator2 = new Separator();
            cmuProdDelete = new MenuItem { Header = Texts.CM_DELETE };
            cmuProdDelete.Click += cmuProdDelete_Click;
            cmTree = new ContextMenu();
            cmTree.Items.Add(cmuInsert);
            cmTree.Items.Add(cmuSeparator1);
            cmTree.Items.Add(cmuProdImport);
            cmTree.Items.Add(cmuSeparator2);
            cmTree.Items.Add(cmuProdDelete);
            tvProduct.ContextMenu = cmTree;

            cmdImportDFA = new Button { Content = Texts.CMD_IMPORT_DFA };
            cmdImportDFA.Click += cmdImportDFA_Click;

            // The details show the selected Product; UpdateProductData refreshes the computed ones
            // (read-only members, so bound one way).
            cboProcurementType = new ComboBox { DisplayMemberPath = "Name" };
            cboProcurementType.SelectionChanged += cboProcurementType_SelectionChanged;
            cboProcurementType.SetBinding(Selector.SelectedItemProperty, "Product.ProcurementType");
            TextBox txtProductData1 = NewProductDataTextBox();
            txtPartsProduct = new TextBox();
            txtPartsProduct.SetBinding(TextBox.TextProperty, new Binding("Product.PartsProduct") { Mode = BindingMode.OneWay });
            TextBox txtProductData2 = NewProductDataTextBox();
            TextBox txtProductData3 = NewProductDataTextBox();
            txtTotalCostsWithTool = new TextBox();
            txtTotalCostsWithTool.SetBinding(TextBox.TextProperty, new Binding("Product.TotalCostsWithToolsTotal") { Mode = BindingMode.OneWay });
            lblWeightPart = new TextBlock { Text = Texts.LBL_WEIGHTPART };
            lblItemCO2 = new TextBlock { Text = Texts.LBL_ITEMCO2 };
            lblEstimationLevel = new TextBlock { Text = Texts.LBL_ESTIMATIONLEVEL };
            cboEstimationLevel = new ComboBox { DisplayMemberPath = "Name", SelectedValuePath = "ID" };
            cboEstimationLevel.SetBinding(Selector.SelectedValueProperty, "Product.EstimationLevel");
            // Editable, so that a new function group can be typed in.
            cboFunctionGroup = new ComboBox { IsEditable = true };
            cboFunctionGroup.LostFocus += cboFunctionGroup_LostFocus;
            cboFunctionGroup.SetBinding(ComboBox.TextProperty, "Product.FunctionGroup");
            lblManualWorkTime = new TextBlock { Text = Texts.LBL_MANUALWORKTIME };
            TextBox txtProductData4 = NewProductDataTextBox();
            lblProcessTimePart = new TextBlock { Text = Texts.LBL_PROCESSTIMEPART };
            txtProcessTimePart = new TextBox();
            txtProcessTimePart.SetBinding(TextBox.TextProperty, new Binding("Product.ProcessTimePart") { Mode = BindingMode.OneWay });
            lblProcessTimeProduct = new TextBlock { Text = Texts.LBL_PROCESSTIMEPRODUCT };
            txtProcessTimeProduct = new TextBox();
            txtProcessTimeProduct.SetBinding(TextBox.TextProperty, new Binding("Product.ProcessTimeProduct") { Mode = BindingMode.OneWay });
            txtProdHourlyRate = new TextBox();
            txtProdHourlyRate.SourceUpdated += HourlyRateEfficiency_Updated;
            txtProdHourlyRate.SetBinding(TextBox.TextProperty, new Binding("Product.HourlyRate") { NotifyOnSourceUpdated = true });
            lblEfficiency = new TextBlock { Text = Texts.LBL_EFFICIENCY };
            txtProdEfficiency = new TextBox();
            txtProdEfficiency.SourceUpdated += HourlyRateEfficiency_Updated;
            txtProdEfficiency.SetBinding(TextBox.TextProperty, new Binding("Product.Efficiency") { NotifyOnSourceUpdated = true });
            txtProcessCostProd = new TextBox();
            txtProcessCostProd.SetBinding(TextBox.TextProperty, new Binding("Product.ProcessCostProd") { Mode = BindingMode.OneWay });
            TextBox txtProductData5 = NewProductDataTextBox();
            lblProcessCO2 = new TextBlock { Text = Texts.LBL_PROCESSCO2 };

            grProductDetails = new Grid();
            grProductDetails.Children.Add(Stack(
                cboProcurementType, txtProductData1, txtPartsProduct,
                txtProductData2, txtProductData3, txtTotalCostsWithTool,
                lblWeightPart, lblItemCO2, lblEstimationLevel, cboEstimationLevel,
                cboFunctionGroup, lblManualWorkTime, txtProductData4,
                lblProcessTimePart, txtProcessTimePart,
                lblProcessTimeProduct, txtProcessTimeProduct,
                txtProdHourlyRate, lblEfficiency, txtProdEfficiency,
                txtProcessCostProd, txtProductData5, lblProcessCO2));

            dgProductIdeas = new DataGrid { Name = nameof(dgProductIdeas) };
            dgProductIdeas.MouseDoubleClick += dgProductIdeas_MouseDoubleClick;
            dgProductIdeas.Loaded += Grid_LoadedAsync;
            dgProductIdeas.SetBinding(ItemsControl.ItemsSourceProperty, "Product.LinkedIdeas");
            cmuGridColumnsP = new MenuItem { Header = Texts.CM_COLUMNS };
            cmuGridColumnsP.SubmenuOpened += cmuGridColumns_SubmenuOpened;
            cmuGridColumnsP.Items.Add(new MenuItem());
            cmDGProductIdeas = new ContextMenu();
            cmDGProductIdeas.Items.Add(cmuGridColumnsP);
            dgProductIdeas.ContextMenu = cmDGProductIdeas;
            tabElementIdeas = new TabItem { Header = Texts.TAB_IDEA, Content = dgProductIdeas };

            ctrProductManu = new QualeMex.Controls.ctrProductManu();
            tabElementManu = new TabItem { Header = Texts.TAB_MANUFACTURING, Content = ctrProductManu };

            tabElement = new TabControl();
            tabElement.SelectionChanged += tabElement_SelectionChanged;
            tabElement.Items.Add(tabElementIdeas);
            tabElement.Items.Add(tabElementManu);

            tabProductOld = NewTab(Texts.LBL_PRODUCT_TREE, Stack(
                txtSearch, cmdPrevious, cmdNext, tvProduct, cmdImportDFA,
                grProductDetails, tabElement));
            #endregion product (old)

            tabAdmin = NewTab(Texts.TAB_ADMIN);

            // footer
            cmdClose = new Button { Content = Texts.LBL_CLOSE };
            cmdClose.Click += cmdClose_Click;
            cmdNextTab = new Button { Content = Texts.CMD_NEXT };
            cmdNextTab.Click += cmdNextTab_Click;
            cmdPrevTab = new Button { Content = Texts.CMD_PREVIOUS };
            cmdPrevTab.Click += cmdPrevTab_Click;
            cmdManual = new Button { Content = Texts.LBL_MANUAL };
            cmdManual.Click += cmdManual_Click;
            StackPanel pnlFooter = Stack(cmdClose, cmdNextTab, cmdPrevTab, cmdManual);
            pnlFooter.Orientation = Orientation.Horizontal;
            Grid.SetRow(pnlFooter, 2);
            grMain.Children.Add(pnlFooter);

            // Out of edit mode nothing can be changed or saved. The fields whose edit recalculates
            // the ideas or the timeline follow EditModeIdeaRel, which with ideas in the project
            // opens only through cmdChangeIdeaInfluences.
            Bind(IsEnabledProperty, "EditMode", cmdSave, cmdDFAFile, cboStakeholder, cboState, cboJiraProject,
                cmdReadJiraProjects, cboPlannerTeams, cmdReadPlannerTeams, cboPlannerPlans, cmdReadPlannerPlans,
                grProductDetails, cmdImportDFA);
            Bind(TextBoxBase.IsReadOnlyProperty, "ReadOnly", txtDFAFile, txtJiraLabel, txtHourlyRate);
            Bind(DataGrid.IsReadOnlyProperty, "ReadOnly", dgEmployees, dgMeetings, dgIdeas);
            Bind(IsEnabledProperty, "EditModeIdeaRel", dpSOP, cboShiftModel, optTaktTimeMin, optTaktTimeMax, optTaktTimeMan);
            // txtTaktTime's IsEnabled is set by SetTaktTimeSelection.
            Bind(TextBoxBase.IsReadOnlyProperty, "ReadOnlyIdeaRel", txtManuQuantYears, txtAmortYears, txtLifeCycleDuration,
                txtHourlyRateDev, txtEfficiency, txtScrap, txtShift1, txtShift2, txtShift3, txtTaktTime);
            Bind(DataGrid.IsReadOnlyProperty, "ReadOnlyIdeaRel", dgProductVariant, dgTimetable);
        }
        #endregion LAYOUT
    }
}
