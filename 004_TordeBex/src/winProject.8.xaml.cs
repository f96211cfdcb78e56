using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Controls.DataVisualization.Charting;

namespace TordeBex
{
    public partial class winProject : Window, INotifyPropertyChanged
    {
        #region LAYOUT
        internal Grid grMain;
        internal TextBlock txtHints;
        internal Button cmdReset;
        internal Button cmdPrint;
        internal Button cmdEditMode;
        internal Button cmdSave;
        internal TabControl tabMain;

        internal TabItem tabIndustryData;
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
        /// <summary>
        /// The three shift text boxes next to this are locals, reachable only through their
        /// TextChanged sender.
        /// </summary>
        internal ComboBox cboShiftModel;
        internal TextBox txtHourlyRate;
        internal Border fraQuality;
        internal Button cmdUpdate;
        internal Button cmdGraph;
        internal DataGrid dgTimetable;
        internal Border fraCycleTime;
        /// <summary>
        /// These three share one parent panel, so they act as one group. The same handler is bound
        /// to Checked and Unchecked, so one switch raises it twice.
        /// </summary>
        internal RadioButton optTaktTimeMin;
        internal RadioButton optTaktTimeMax;
        internal RadioButton optTaktTimeMan;
        internal TextBox txtTaktTime;

        internal TabItem tabTeamGates;
        internal DataGrid dgEmployees;
        /// <summary>
        /// This is a grid column, not a standalone control; the grid shows it first, then
        /// cboProjectRole.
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
        /// Shares its SubmenuOpened handler with cmuGridColumnsP, so the handler must tell the two
        /// apart by sender.
        /// </summary>
        internal MenuItem cmuGridColumns;
        internal Button cmdStateAll;
        internal Button cmdStateNone;
        internal ListBox lvStateFilter;
        internal Button cmdCategoryAll;
        internal Button cmdCategoryNone;
        internal ListBox lvCategory;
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
        /// The handler runs on both check and uncheck of any of the four boxes.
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
        /// Children are added in argument order, so the order of the call is the on-screen order
        /// (top to bottom, as a new StackPanel is vertical). A WPF element can have only one
        /// parent, so an element already placed in another panel makes Add throw.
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
        /// Tabs appear in the order this is called, and each one gets the shared GotFocus handler.
        /// tabMain must already exist before the first call.
        /// </summary>
        private TabItem NewTab(object content = null)
        {
            TabItem tab = new TabItem { Content = content };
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
            Style style = new Style(typeof(ComboBox));
            style.Setters.Add(new EventSetter(Selector.SelectionChangedEvent, handler));
            return style;
        }

        /// <summary>
        /// SourceUpdated only fires for bindings that set NotifyOnSourceUpdated. These boxes are
        /// not kept in fields, so the handler can only reach them through its sender.
        /// </summary>
        private TextBox NewProductDataTextBox()
        {
            TextBox textBox = new TextBox();
            textBox.SourceUpdated += ProductData_Updated;
            return textBox;
        }

        /// <summary>
        /// TextChanged fires on every keystroke and also when the text is set from code, so the
        /// handler runs during loading as well as on user edits.
        /// </summary>
        private TextBox NewShiftModelTextBox()
        {
            TextBox textBox = new TextBox();
            textBox.TextChanged += ShiftModel_Changed;
            return textBox;
        }

        /// <summary>
        /// All fields are created here. The grid rows are header (auto), body (fills the rest) and
        /// footer (auto). Reordering the NewTab calls changes the tab sequence.
        /// </summary>
        private void InitializeComponent()
        {
            Closing += Window_Closing;
            Loaded += Window_Loaded;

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
            cmdReset = new Button();
            cmdReset.Click += cmdReset_Click;
            cmdPrint = new Button();
            cmdPrint.Click += cmdPrint_Click;
            cmdEditMode = new Button();
            cmdEditMode.Click += cmdEditMode_Click;
            cmdSave = new Button();
            cmdSave.Click += cmdSave_Click;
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
            cmdDFAFile = new Button();
            cmdDFAFile.Click += cmdDFAFile_Click;
            cboStakeholder = new ComboBox();
            cboState = new ComboBox();
            cboState.SelectionChanged += cboState_SelectionChanged;
            lblJiraProject = new TextBlock();
            cboJiraProject = new ComboBox();
            cmdReadJiraProjects = new Button();
            cmdReadJiraProjects.Click += cmdReadJiraProjects_Click;
            lblJiraLabel = new TextBlock();
            txtJiraLabel = new TextBox();
            lblPlannerTeam = new TextBlock();
            cboPlannerTeams = new ComboBox();
            cboPlannerTeams.SelectionChanged += cboPlannerTeams_SelectionChanged;
            cmdReadPlannerTeams = new Button();
            cmdReadPlannerTeams.Click += cmdReadPlannerTeams_Click;
            lblPlannerPlan = new TextBlock();
            cboPlannerPlans = new ComboBox();
            cmdReadPlannerPlans = new Button();
            cmdReadPlannerPlans.Click += cmdReadPlannerPlans_Click;
            cmdChangeIdeaInfluences = new Button();
            cmdChangeIdeaInfluences.Click += cmdChangeIdeaInfluences_Click;
            txtManuQuantYears = new TextBox();
            txtManuQuantYears.TextChanged += txtManuQuantYears_TextChanged;
            txtAmortYears = new TextBox();
            txtAmortYears.TextChanged += txtAmortYears_TextChanged;
            txtLifeCycleDuration = new TextBox();
            txtLifeCycleDuration.TextChanged += txtLifeCycleDuration_TextChanged;
            dpSOP = new DatePicker();
            dpSOP.SelectedDateChanged += dpSOP_SelectedDateChanged;
            txtAmortManuQuant = new TextBox();
            txtLifeCycleManuQuant = new TextBox();
            txtHourlyRateDev = new TextBox();
            txtHourlyRateDev.TextChanged += txtHourlyRateDev_TextChanged;
            lblFrameEfficiency = new TextBlock();
            txtEfficiency = new TextBox();
            txtEfficiency.TextChanged += txtEfficiency_TextChanged;
            txtScrap = new TextBox();
            txtScrap.TextChanged += txtScrap_TextChanged;
            dgProductVariant = new DataGrid();
            dgProductVariant.LoadingRow += dgProductVariant_LoadingRow;
            dgProductVariant.RowEditEnding += DataGrid_RowEditEnding;
            dgProductVariant.PreviewKeyDown += dgProductVariant_PreviewKeyDown;
            cboShiftModel = new ComboBox();
            cboShiftModel.SelectionChanged += cboShiftModel_SelectionChanged;
            TextBox txtShift1 = NewShiftModelTextBox();
            TextBox txtShift2 = NewShiftModelTextBox();
            TextBox txtShift3 = NewShiftModelTextBox();
            txtHourlyRate = new TextBox();
            cmdUpdate = new Button();
            cmdUpdate.Click += cmdUpdate_Click;
            cmdGraph = new Button();
            cmdGraph.Click += cmdGraph_Click;
            fraQuality = new Border { Child = Stack(cmdUpdate, cmdGraph) };
            dgTimetable = new DataGrid();
            dgTimetable.RowEditEnding += DataGrid_RowEditEnding;
            dgTimetable.PreviewKeyDown += dgTimetable_PreviewKeyDown;
            optTaktTimeMin = new RadioButton();
            optTaktTimeMin.Checked += RadioButton_Changed;
            optTaktTimeMin.Unchecked += RadioButton_Changed;
            optTaktTimeMax = new RadioButton();
            optTaktTimeMax.Checked += RadioButton_Changed;
            optTaktTimeMax.Unchecked += RadioButton_Changed;
            optTaktTimeMan = new RadioButton();
            optTaktTimeMan.Checked += RadioButton_Changed;
            optTaktTimeMan.Unchecked += RadioButton_Changed;
            txtTaktTime = new TextBox();
            fraCycleTime = new Border { Child = Stack(optTaktTimeMin, optTaktTimeMax, optTaktTimeMan, txtTaktTime) };

            tabIndustryData = NewTab(new ScrollViewer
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
            cboEmployee = new DataGridComboBoxColumn();
            cboProjectRole = new DataGridComboBoxColumn();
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
            cmdOrga = new Button();
            cmdOrga.Click += cmdOrga_Click;
            cmdWSReport = new Button();
            cmdWSReport.Click += cmdWSReport_Click;

            tabTeamGates = NewTab(Stack(dgEmployees, dgMeetings, cmdOrga, cmdWSReport));
            #endregion team and gates

            tabTrendAnalyse = NewTab();
            tabConcept = NewTab();

            ctrProductTree = new QualeMex.Controls.ctrProductTree();
            tabProduct = NewTab(ctrProductTree);

            tabPurchase = NewTab();
            tabAssembly = NewTab();

            #region ideas
            dgIdeas = new DataGrid();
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
            dgcIdeaHint = new DataGridTemplateColumn();
            cboCategory = new DataGridComboBoxColumn();
            cboIdeaStatus = new DataGridComboBoxColumn();
            dgIdeas.Columns.Add(dgcIdeaHint);
            dgIdeas.Columns.Add(cboCategory);
            dgIdeas.Columns.Add(cboIdeaStatus);

            cmuCopyAsVariant = new MenuItem();
            cmuCopyAsVariant.Click += cmuCopyAsVariant_Click;
            cmuCopyToProject = new MenuItem();
            cmuCopyToProject.Click += cmuCopyToProject_Click;
            cmuExportToXML = new MenuItem();
            cmuExportToXML.Click += cmuExportToXML_Click;
            cmuImportFromXML = new MenuItem();
            cmuImportFromXML.Click += cmuImportFromXML_Click;
            cmuGridColumns = new MenuItem();
            cmuGridColumns.SubmenuOpened += cmuGridColumns_SubmenuOpened;
            cmDGIdea = new ContextMenu();
            cmDGIdea.Items.Add(cmuCopyAsVariant);
            cmDGIdea.Items.Add(cmuCopyToProject);
            cmDGIdea.Items.Add(cmuExportToXML);
            cmDGIdea.Items.Add(cmuImportFromXML);
            cmDGIdea.Items.Add(cmuGridColumns);
            dgIdeas.ContextMenu = cmDGIdea;

            cmdStateAll = new Button();
            cmdStateAll.Click += cmdStateAll_Click;
            cmdStateNone = new Button();
            cmdStateNone.Click += cmdStateNone_Click;
            lvStateFilter = new ListBox { ItemTemplate = CheckBoxTemplate(nameof(IdeaStateItem.IdeaState), chkStateFilter_Checked) };
            cmdCategoryAll = new Button();
            cmdCategoryAll.Click += cmdCategoryAll_Click;
            cmdCategoryNone = new Button();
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

            cmdIdeaList = new Button();
            cmdIdeaList.Click += cmdIdeaList_Click;
            cmdIdeaDetails = new Button();
            cmdIdeaDetails.Click += cmdIdeaDetails_Click;
            cmdIdeaDetailsAll = new Button();
            cmdIdeaDetailsAll.Click += cmdIdeaDetailsAll_Click;
            txtIdea = new TextBox();
            txtIdea.TextChanged += txtIdea_TextChanged;
            pbIdeas = new ProgressBar();

            tabIdea = NewTab(Stack(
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
            tabIdeaPackage = NewTab(ctrIdeaPackage);

            tabRisk = NewTab();

            #region state
            chkIdeaD = new CheckBox();
            chkIdeaD.Checked += Idea_Checked;
            chkIdeaD.Unchecked += Idea_Checked;
            chkIdeaA = new CheckBox();
            chkIdeaA.Checked += Idea_Checked;
            chkIdeaA.Unchecked += Idea_Checked;
            chkIdeaB = new CheckBox();
            chkIdeaB.Checked += Idea_Checked;
            chkIdeaB.Unchecked += Idea_Checked;
            chkIdeaC = new CheckBox();
            chkIdeaC.Checked += Idea_Checked;
            chkIdeaC.Unchecked += Idea_Checked;
            chartCosts = new Chart();
            cmdBurnDown = new Button();
            cmdBurnDown.Click += cmdBurnDown_Click;
            cmdBurnDownAuto = new Button();
            cmdBurnDownAuto.Click += cmdBurnDownAuto_Click;
            cmdBurnDownReset = new Button();
            cmdBurnDownReset.Click += cmdBurnDownReset_Click;
            chartBurndown = new Chart();

            tabState = NewTab(Stack(
                chkIdeaD, chkIdeaA, chkIdeaB, chkIdeaC, chartCosts,
                cmdBurnDown, cmdBurnDownAuto, cmdBurnDownReset, chartBurndown));
            #endregion state

            #region product (old)
            txtSearch = new TextBox();
            txtSearch.TextChanged += txtSearch_TextChanged;
            cmdPrevious = new Button();
            cmdPrevious.Click += cmdPrevious_Click;
            cmdNext = new Button();
            cmdNext.Click += cmdNext_Click;

            tvProduct = new TreeView { AllowDrop = true };
            tvProduct.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(tvProduct_Expanded));
            tvProduct.DragOver += tvProduct_DragOver;
            tvProduct.Drop += tvProduct_Drop;
            tvProduct.MouseMove += tvProduct_MouseMove;
            tvProduct.PreviewMouseDown += tvProduct_PreviewMouseDown;
            tvProduct.ContextMenuOpening += tvProduct_ContextMenuOpening;
            tvProduct.SelectedItemChanged += tvProduct_SelectedItemChanged;
            cmuInsertPart = new MenuItem();
            cmuInsertPart.Click += cmuInsertPart_Click;
            cmuInsertAssembly = new MenuItem();
            cmuInsertAssembly.Click += cmuInsertAssembly_Click;
            cmuInsertProcess = new MenuItem();
            cmuInsertProcess.Click += cmuInsertProcess_Click;
            cmuInsertCheck = new MenuItem();
            cmuInsertCheck.Click += cmuInsertCheck_Click;
            cmuInsert = new MenuItem();
            cmuInsert.Items.Add(cmuInsertPart);
            cmuInsert.Items.Add(cmuInsertAssembly);
            cmuInsert.Items.Add(cmuInsertProcess);
            cmuInsert.Items.Add(cmuInsertCheck);
            cmuSeparator1 = new Separator();
            cmuProdImport = new MenuItem();
            cmuProdImport.Click += cmuProdImport_Click;
            cmuSeparator2 = new Separator();
            cmuProdDelete = new MenuItem();
            cmuProdDelete.Click += cmuProdDelete_Click;
            cmTree = new ContextMenu();
            cmTree.Items.Add(cmuInsert);
            cmTree.Items.Add(cmuSeparator1);
            cmTree.Items.Add(cmuProdImport);
            cmTree.Items.Add(cmuSeparator2);
            cmTree.Items.Add(cmuProdDelete);
            tvProduct.ContextMenu = cmTree;

            cmdImportDFA = new Button();
            cmdImportDFA.Click += cmdImportDFA_Click;

            cboProcurementType = new ComboBox();
            cboProcurementType.SelectionChanged += cboProcurementType_SelectionChanged;
            TextBox txtProductData1 = NewProductDataTextBox();
            txtPartsProduct = new TextBox();
            TextBox txtProductData2 = NewProductDataTextBox();
            TextBox txtProductData3 = NewProductDataTextBox();
            txtTotalCostsWithTool = new TextBox();
            lblWeightPart = new TextBlock();
            lblItemCO2 = new TextBlock();
            lblEstimationLevel = new TextBlock();
            cboEstimationLevel = new ComboBox();
            cboFunctionGroup = new ComboBox();
            cboFunctionGroup.LostFocus += cboFunctionGroup_LostFocus;
            lblManualWorkTime = new TextBlock();
            TextBox txtProductData4 = NewProductDataTextBox();
            lblProcessTimePart = new TextBlock();
            txtProcessTimePart = new TextBox();
            lblProcessTimeProduct = new TextBlock();
            txtProcessTimeProduct = new TextBox();
            txtProdHourlyRate = new TextBox();
            txtProdHourlyRate.SourceUpdated += HourlyRateEfficiency_Updated;
            lblEfficiency = new TextBlock();
            txtProdEfficiency = new TextBox();
            txtProdEfficiency.SourceUpdated += HourlyRateEfficiency_Updated;
            txtProcessCostProd = new TextBox();
            TextBox txtProductData5 = NewProductDataTextBox();
            lblProcessCO2 = new TextBlock();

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

            dgProductIdeas = new DataGrid();
            dgProductIdeas.MouseDoubleClick += dgProductIdeas_MouseDoubleClick;
            dgProductIdeas.Loaded += Grid_LoadedAsync;
            cmuGridColumnsP = new MenuItem();
            cmuGridColumnsP.SubmenuOpened += cmuGridColumns_SubmenuOpened;
            cmDGProductIdeas = new ContextMenu();
            cmDGProductIdeas.Items.Add(cmuGridColumnsP);
            dgProductIdeas.ContextMenu = cmDGProductIdeas;
            tabElementIdeas = new TabItem { Content = dgProductIdeas };

            ctrProductManu = new QualeMex.Controls.ctrProductManu();
            tabElementManu = new TabItem { Content = ctrProductManu };

            tabElement = new TabControl();
            tabElement.SelectionChanged += tabElement_SelectionChanged;
            tabElement.Items.Add(tabElementIdeas);
            tabElement.Items.Add(tabElementManu);

            tabProductOld = NewTab(Stack(
                txtSearch, cmdPrevious, cmdNext, tvProduct, cmdImportDFA,
                grProductDetails, tabElement));
            #endregion product (old)

            tabAdmin = NewTab();

            // footer
            cmdClose = new Button();
            cmdClose.Click += cmdClose_Click;
            cmdNextTab = new Button();
            cmdNextTab.Click += cmdNextTab_Click;
            cmdPrevTab = new Button();
            cmdPrevTab.Click += cmdPrevTab_Click;
            cmdManual = new Button();
            cmdManual.Click += cmdManual_Click;
            StackPanel pnlFooter = Stack(cmdClose, cmdNextTab, cmdPrevTab, cmdManual);
            pnlFooter.Orientation = Orientation.Horizontal;
            Grid.SetRow(pnlFooter, 2);
            grMain.Children.Add(pnlFooter);
        }
        #endregion LAYOUT
    }
}
