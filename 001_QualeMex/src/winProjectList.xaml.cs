namespace QualeMex
{
    using System.Windows;
    using System.Windows.Controls;
    using TalriVel.DAL;
    using TalriVel.Models;
    using TorvoVex;
    using TordeBexLocal;
    using QualeMex.ViewModel;

    /// <summary>
    /// Interaction logic for winProjectList.xaml
    /// </summary>
    public partial class winProjectList : Window
    {
        // Viewmodel
        private readonly vmProjectList _viewModel;
        // returns the selected PROJECT
        public Project SelectedItem { get { return _viewModel?.SelectedItem; } }
        /// <summary>
        /// Both arguments go unchanged to vmProjectList. The context stays owned by the caller.
        /// </summary>
        public winProjectList (TordeBexContext db, Project pExclude)
        {
            // initialize WPF Window
            InitializeComponent();

            // Viewmodel instanzieren, Closing-Event binden, Viewmodel zuweisen
            _viewModel = new vmProjectList(db, pExclude);
            // The view model ends the dialog here. DialogResult only works when the window was
            // opened with ShowDialog.
            _viewModel.RequestClose += RequestClose;
            // Closing by the title bar goes through the view model, which then clears the selection.
            Closing += (s, e) => _viewModel.WindowClosingCommand.Execute(this);
            this.DataContext = _viewModel;
        }

        /// <summary>
        /// Schließen des Dialogfensters
        /// </summary>
        /// <param name="sender">wer hat aufgerufen</param>
        /// <param name="e">OK (True), Cancel (False), NULL wenn andere Fehler</param>
        private void RequestClose(object sender, bool? e)
        {
            // Dialog schliessen mit Ergebnis setzen
            DialogResult = e;
            this.Close();
        }
    }
}
