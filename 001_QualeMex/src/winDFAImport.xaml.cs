namespace QualeMex
{
    using System.Collections.ObjectModel;
    using System.Windows;
    using static QualeMex.Common;
    using TalriVel.DAL;
    using TorvoVex;
    using TordeBexLocal;
    using ViewModel;

    public partial class winDFAImport : Window
    {
        // Viewmodel
        private readonly vmDFAImport _viewModel;
        // returns the selected DFA
        public DFAAnalysis SelectedItem { get { return _viewModel?.SelectedItem; } }
        /// <summary>
        /// The context comes from the caller and is only passed on to the view model.
        /// </summary>
        public winDFAImport (TordeBexContext db, ObservableCollection<DFAAnalysis> dfaList)
        {
            InitializeComponent();

            // ViewModel instanzieren, Closing-Event binden, Viewmodel zuweisen
            _viewModel = new vmDFAImport(db, dfaList);
            // The view model ends the dialog through this event. Setting DialogResult only works
            // when the window was opened with ShowDialog.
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
