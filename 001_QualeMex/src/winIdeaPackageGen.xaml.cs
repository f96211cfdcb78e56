namespace QualeMex
{
    using System.Collections.Generic;
    using System.Windows;
    using TalriVel.DAL;
    using TalriVel.Models;
    using TorvoVex;
    using QualeMex.ViewModel;

    public partial class winIdeaPackageGen : Window
    {
        // Viewmodel
        private readonly vmIdeaPackageGen _viewModel;
        // returns the created IdeaPackage
        public IdeaPackage CreatedPackage { get { return _viewModel?.CreatedPackage; } }
        public winIdeaPackageGen(Project project, List<Idea> filteredIdeas)
        {
            // Unlike the other dialogs, this one creates its own context from the user's
            // connection string instead of taking one from the caller.
            TordeBexContext db = new TordeBexContext(UserToken.ConnectionString);
            // initialize WPF Window
            InitializeComponent();
            // Viewmodel instanzieren, Closing-Event binden, Viewmodel zuweisen
            _viewModel = new vmIdeaPackageGen(db, project, filteredIdeas);
            // The view model closes the dialog through this event. DialogResult requires the
            // window to have been opened with ShowDialog.
            _viewModel.RequestClose += RequestClose;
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
            Close();
        }
    }
}
