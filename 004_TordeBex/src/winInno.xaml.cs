/*
 * Searches innovation principles and industry solutions without editing anything. The constructor
 * opens a context of its own and shows the same feature list in two grouped views. It then tries
 * to create the InnoController; when that fails, the principle tabs and the principle search are
 * disabled. Principles come from the features selected in both lists, or from the physical
 * contradiction named in a radio button's Tag. Selecting a principle lists its industry solutions,
 * and solutions can also be searched by text. Window_Loaded closes the window for a user without
 * display permission on ideas.
 */
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.ModelController;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// Finds innovation principles for a contradiction - technical (features that improve, then
    /// features that worsen) or physical (a separation principle) - and the industry solutions of
    /// a principle or of a search term. Nothing is edited here.
    /// </summary>
    public partial class winInno : Window, INotifyPropertyChanged
    {
        private const enAuthObject _AUTH_OBJECT = enAuthObject.Idea;

        /// <summary>
        /// The constructor creates this one context, and all three controllers use it.
        /// </summary>
        private TordeBexContext _db;
        /// <summary>
        /// Null when the encrypted principle files can't be read; then only the solution search
        /// works.
        /// </summary>
        private InnoController _ctrlInno;
        /// <summary>
        /// This controller is created outside the try below, so it exists even when the
        /// InnoController fails.
        /// </summary>
        private IndustrySolutionController _ctrlIndustrySolution;

        private List<InnoPrinciple> _principles;
        public List<InnoPrinciple> Principles
        {
            get { return _principles; }
            set { if (_principles != value) { _principles = value; OnPropertyChanged(); } }
        }

        private List<IndustrySolution> _solutions;
        public List<IndustrySolution> Solutions
        {
            get { return _solutions; }
            set { if (_solutions != value) { _solutions = value; OnPropertyChanged(); } }
        }

        public winInno()
        {
            InitializeComponent();

            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlIndustrySolution = new IndustrySolutionController(_db);

            // Both lists show the features under the name of their group.
            List<Feature> features = new FeatureController(_db).GetList().OrderBy(f => f.FeatureGroupID).ThenBy(f => f.DisplayNo).ToList();
            // A group ID missing from this dictionary gives an empty group name.
            Dictionary<int, string> groups = new FeatureGroupController(_db).GetList().ToDictionary(g => g.ID, g => g.Name);
            // Sorting is done in the query, so the views only add grouping. Features are ordered
            // by group ID first, so each group's items stay together and the groups appear in
            // ascending ID order.
            lstThen.ItemsSource = GroupedFeatures(features, groups);
            lstBut.ItemsSource = GroupedFeatures(features, groups);

            try
            {
                // Any exception while creating the controller is caught. _ctrlInno then stays null
                // and the controls that use it are disabled.
                _ctrlInno = new InnoController(_db, Common._keyTRIZ3);
            }
            catch (Exception)
            {
                CommonMsg.TrizLoadError();
                // The chained assignment disables the two contradiction tabs and the principle
                // search button.
                tabTechContra.IsEnabled = tabPhysContra.IsEnabled = cmdSearchPrinciples.IsEnabled = false;
            }

            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each list gets its own view, so their selections stay apart.
        /// </summary>
        private static ListCollectionView GroupedFeatures(List<Feature> features, Dictionary<int, string> groups)
        {
            ListCollectionView view = new ListCollectionView(features);
            view.GroupDescriptions.Add(new FeatureGroupDescription(groups));
            return view;
        }

        /// <summary>
        /// The primary constructor captures the ID-to-name map that GroupNameFromItem reads.
        /// </summary>
        private class FeatureGroupDescription(Dictionary<int, string> groups) : GroupDescription
        {
            public override object GroupNameFromItem(object item, int level, CultureInfo culture)
            {
                // An item that is not a Feature makes the cast throw. Features whose group is
                // unknown all fall into one group with an empty name.
                return groups.TryGetValue(((Feature)item).FeatureGroupID, out string name) ? name : string.Empty;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // This check runs on Loaded, after the constructor has already read the features.
                if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Display))
                {
                    Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    Close();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdSearchPrinciples_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing selected, the ID lists are empty. What GetPrinciples returns for
                // them is decided by InnoController.
                List<int> thenIDs = lstThen.SelectedItems.Cast<Feature>().Select(f => f.ID).ToList();
                List<int> butIDs = lstBut.SelectedItems.Cast<Feature>().Select(f => f.ID).ToList();
                Principles = _ctrlInno.GetPrinciples(thenIDs, butIDs);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void optPhysContra_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                string stContradiction = (string)((RadioButton)sender).Tag;
                // The radio button's Tag must hold the exact name of an enum member. Otherwise
                // Enum.Parse throws and the error is shown.
                Principles = _ctrlInno.GetPrinciples(Enum.Parse<InnoController.enPhysicalContradiction>(stContradiction));
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void dgPrinciples_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When the selection is cleared, the solutions shown last stay in place.
                if (dgPrinciples.SelectedItem is InnoPrinciple principle)
                {
                    Solutions = _ctrlIndustrySolution.GetSolutions(principle);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdSearchSolutions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The search text is trimmed first, so an empty or blank box passes an empty
                // string.
                Solutions = _ctrlIndustrySolution.GetSolutions(txtSearch.Text.Trim());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }
    }
}
