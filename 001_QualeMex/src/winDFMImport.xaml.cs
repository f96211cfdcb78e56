namespace QualeMex
{
    using System.Collections.ObjectModel;
    using System.Windows;
    using static QualeMex.Common;
    using TalriVel.DAL;
    using TorvoVex;
    using TordeBexLocal;
    using ViewModel;

    public partial class winDFMImport : Window
    {
        // Viewmodel
        private readonly vmDFMImport _viewModel;
        // returns the selected DFM
        public DFMAnalysis SelectedItem { get { return _viewModel?.SelectedItem; } }
        /// <summary>
        /// The context and list are passed straight to the view model; the caller keeps the
        /// context.
        /// </summary>
        public winDFMImport (TordeBexContext db, ObservableCollection<DFMAnalysis> dfmList)
        {
            InitializeComponent();

            // ViewModel instanzieren, Closing-Event binden, Viewmodel zuweisen
            _viewModel = new vmDFMImport(db, dfmList);
            // Closing goes through this event. DialogResult can only be set on a window shown with
            // ShowDialog.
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
