/*
 * Product tree picker dialog: it loads a project's root products into a tree, lets the user search
 * product names and step through the hits, stamps a chosen function group onto every product, and
 * on OK returns the ticked products as a flat, indented list. The project comes either from the
 * Project property set by the caller or from the project combo box filled on load. Search state
 * lives in three fields shared by the search box handler and the Previous/Next buttons. The OK
 * handler and the Closing handler work together through bCancelled to set DialogResult.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TorvoVex;
using QualeMex;
using TalriVel.Models;
using TorvoVex.Controller;
using TalriVel.DAL;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winProductTree.xaml
    /// </summary>
    public partial class winProductTree : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Authorization object checked with the display activity in Window_Loaded.
        /// </summary>
        private const enAuthObject _AUTH_OBJECT = enAuthObject.Produkt;

        /// <summary>
        /// One context created in the constructor; both controllers and the ProjectController built
        /// on load use it.
        /// </summary>
        private TordeBexContext _db;
        private ProductController _ctrlProduct;
        private IdeaController _ctrlIdea;

        /// <summary>
        /// Lower-cased text of the last search that ran; set to null after a too-short entry, so
        /// the same text typed again searches anew.
        /// </summary>
        private string _lastSearchText;
        /// <summary>
        /// Position in _productMatches of the currently selected hit, kept between 0 and Count - 1
        /// by the Previous/Next handlers.
        /// </summary>
        private int _lastProductIndex;
        /// <summary>
        /// Starts true, so closing the window any way other than through OK counts as a cancel.
        /// </summary>
        private bool bCancelled = true;

        /// <summary>
        /// Products whose names contain the search text, in pre-order: each parent before its
        /// children.
        /// </summary>
        private List<Product> _productMatches = new List<Product>();
        private List<Product> _productList;

        private Project _project;
        private Product _product;
        private List<Product> _productSelection;

        public List<Product> ProductList
        {
            get { return _productList; }
            set
            {
                if (_productList != value)
                {
                    _productList = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Assigning a different project hides gridSelection and loads that project's root products
        /// into ProductList; assigning null only hides the grid and keeps the old list.
        /// </summary>
        public Project Project
        {
            get
            {
                return _project;
            }
            set
            {
                if (_project != value)
                {
                    _project = value;
                    gridSelection.Visibility = Visibility.Collapsed;
                    if (_project != null) ProductList = _ctrlProduct.GetRootList(Project);
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public Product Product
        {
            get { return _product; }
            set
            {
                _product = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Filled by cmdOK_Click with the ticked products in tree order; read it after the dialog
        /// returns true.
        /// </summary>
        public List<Product> ProductSelection
        {
            get { return _productSelection; }
            set
            {
                if (_productSelection != value)
                {
                    _productSelection = value;
                    OnPropertyChanged();
                }
            }
        }
        public winProductTree()
        {
            InitializeComponent();

            _productSelection = new List<Product>();

            // Both controllers are built on this one context instance.
            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlProduct = new ProductController(_db);
            _ctrlIdea = new IdeaController(_db);

            // Ctrl+P prints through Common.PrintGrid; F1 opens the manual through cmdManual_Click.
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, new ExecutedRoutedEventHandler(Common.PrintGrid)));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, new ExecutedRoutedEventHandler(cmdManual_Click)));
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cleared first so the result holds only the products found in this pass.
                ProductSelection.Clear();
                // Starts from the tree's current top-level items and recurses into each of them.
                foreach (Product item in this.tvProduct.Items)
                {
                    FillProductSelection(item, 0);
                }
                
                // The flag must be cleared before Close, because closing raises Window_Closing,
                // which reads it to choose DialogResult.
                this.bCancelled = false;
                this.Close();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Collects selected products depth-first in pre-order; indent is the depth, turned into
        /// two spaces per level. Children are visited even when their parent is not selected, so a
        /// ticked grandchild under an unticked root is still returned. Example: a ticked grandchild
        /// has indent 2 and gets an Indentation of four spaces.
        /// </summary>
        private void FillProductSelection(Product product, int indent)
        {
            if (product != null)
            {
                if (product.IsSelected == true)
                {
                    product.Indentation = string.Concat(Enumerable.Repeat("  ", indent));
                    ProductSelection.Add(product);
                }
                foreach (Product subProduct in product.Products)
                {
                    FillProductSelection(subProduct, indent + 1);
                }
            }
        }

        /// <summary>
        /// Only sets the flag; DialogResult false is set by Window_Closing when the window closes.
        /// </summary>
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bCancelled = true;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // A cancel also drops the search hits.
                if (this.bCancelled)
                {
                    _productMatches.Clear();
                    this.DialogResult = false;
                }
                else
                {
                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without display permission, the window is hidden, a no-permission message is
                // shown and the window is closed.
                if (!UserToken.CheckAuth(_AUTH_OBJECT,enAuthActivity.Anzeigen))
                {
                    this.Visibility = Visibility.Hidden;
                    QualeMex.CommonMsg.NoPermission();
                    this.Close();
                }

                // A caller that set Project beforehand skips the project list; otherwise the combo
                // box offers the projects from ProjectController.GetList.
                if (this.Project == null)
                {
                    this.cboProject.ItemsSource = new ProjectController(_db).GetList();
                }                  
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(this.ToString());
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
                // Lower-cased here and again in SearchProducts, so matching ignores case.
                string searchText = txtSearch.Text.ToLower();
                // Fewer than three characters clears the hits and resets _lastSearchText. For
                // example, "ab" shows nothing, while "abc" runs a search.
                if (string.IsNullOrEmpty(searchText) || searchText.Length < 3)
                {
                    txtHits.Text = string.Empty;
                    this._productMatches.Clear();
                    this._lastSearchText = null;
                    return;
                }

                // Text that differs only in case lower-cases to the same string, so no new search
                // runs and the current hit position is kept.
                if (this._lastSearchText != searchText)
                {
                    this._productMatches.Clear();
                    this._lastSearchText = searchText;
                    this._lastProductIndex = 0;

                    foreach (Product product in this.tvProduct.Items)
                    {
                        SearchProducts(searchText, product);
                    }

                    // Selects the first hit; txtHits then shows the hit count, which is 0 when
                    // nothing matched.
                    if (this._productMatches.Count > 0) Common.SelectTviFromObject(this.tvProduct, this._productMatches[this._lastProductIndex]);
                    txtHits.Text = this._productMatches.Count().ToString();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Recursive pre-order scan: each product is tested before its children, so the hit order
        /// follows the tree from top to bottom and Previous/Next move through it in that order.
        /// </summary>
        private void SearchProducts(string searchText, Product product)
        {
            if (product != null)
            {
                if (product.Name.ToLower().Contains(searchText)) this._productMatches.Add(product);

                foreach (Product subProduct in product.Products)
                {
                    SearchProducts(searchText, subProduct);
                }
            }
        }

        private void cmdPrevious_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._productMatches.Count > 0)
                {
                    this._lastProductIndex--;
                    // Stops at the first hit rather than wrapping to the last.
                    if (this._lastProductIndex < 0) this._lastProductIndex = 0;
                    Common.SelectTviFromObject(this.tvProduct, this._productMatches[this._lastProductIndex]);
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
                if (this._productMatches.Count > 0)
                {
                    this._lastProductIndex++;
                    // Stops at the last hit. With 3 hits at index 2, Next gives 3, which is set
                    // back to 2.
                    if (this._lastProductIndex >= this._productMatches.Count) this._lastProductIndex = this._productMatches.Count - 1;
                    Common.SelectTviFromObject(this.tvProduct, this._productMatches[this._lastProductIndex]);
                    tvProduct.Focus();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cboProject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (cboProject.SelectedItem != null)
                {
                    Common.CursorWait();

                    Project project = cboProject.SelectedItem as Project;
                    // The function group combo box is refilled for the chosen project before its
                    // root products are reloaded.
                    cboFunctiongroup.ItemsSource = _ctrlIdea.GetFunctionCarriers(project);
                    ProductList = _ctrlProduct.GetRootList(project);
                    // Setting ItemsSource to null first makes the tree rebuild its items, even
                    // when the list assigned next is the same reference.
                    tvProduct.ItemsSource = null;
                    tvProduct.ItemsSource = ProductList;

                    Common.CursorDefault();
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset here too, so a failed load does not leave the wait cursor
                // showing.
                Common.CursorDefault();
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cboFunctiongroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (cboFunctiongroup.SelectedItem != null)
                {
                    Common.CursorWait();

                    // The string form of SelectedValue is written onto every product in the whole
                    // tree.
                    SetFunctionGroup(cboFunctiongroup.SelectedValue.ToString(), ProductList);

                    // Rebinding through null makes the tree pick up the changed products from the
                    // same list instance.
                    tvProduct.ItemsSource = null;
                    tvProduct.ItemsSource = ProductList;

                    Common.CursorDefault();
                }
            }
            catch (Exception ex)
            {
                Common.CursorDefault();
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Recurses through the entire subtree; ToList copies each Products collection into a new
        /// List to match the parameter type.
        /// </summary>
        private void SetFunctionGroup(string stFunctionGroup, List<Product> products)
        {
            foreach (Product product in products)
            {
                product.SelectedFunctionGroup = stFunctionGroup;
                SetFunctionGroup(stFunctionGroup, product.Products.ToList<Product>());
            }
        }
    }
}
