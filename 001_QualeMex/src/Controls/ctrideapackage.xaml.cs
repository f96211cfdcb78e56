namespace QualeMex.Controls;

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using QualeMex.ViewModel;

/// <summary>Interaktionslogik für ctrIdeaPackage.xaml.</summary>
public partial class ctrIdeaPackage : UserControl
{
    /// <summary>
    /// The owning window hands its view model in as DataContext, so it is read on every access.
    /// </summary>
    private vmIdeaPackage? _viewModel => this.DataContext as vmIdeaPackage;

    /// <summary>
    /// Set while the filter lists and the view model's selections are brought in step, so neither
    /// side writes back the change it has just received.
    /// </summary>
    private bool _syncingFilter;

    /// <summary>
    /// Initializes a new instance of the <see cref="ctrIdeaPackage"/> class.
    /// </summary>
    public ctrIdeaPackage()
    {
        InitializeComponent();

        // The status, category and variant filters select several entries; a ListBox's
        // SelectedItems can't be bound, so the view model's selection lists are shown and written
        // here. Loaded shows them once the lists' ItemsSource bindings have their items.
        this.DataContextChanged += (s, e) =>
        {
            if (e.OldValue is vmIdeaPackage oldVm) { oldVm.PropertyChanged -= this.ViewModel_PropertyChanged; }
            if (e.NewValue is vmIdeaPackage newVm) { newVm.PropertyChanged += this.ViewModel_PropertyChanged; }
        };
        this.Loaded += (s, e) => this.ShowFilterSelection();
    }

    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(vmIdeaPackage.IdeaStatusSel) or nameof(vmIdeaPackage.CategorySel) or nameof(vmIdeaPackage.VariantSel))
        {
            this.ShowFilterSelection();
        }
    }

    private void ShowFilterSelection()
    {
        if (this._syncingFilter || this._viewModel is null) { return; }
        this._syncingFilter = true;
        Select(this.lstIdeaStatus, this._viewModel.IdeaStatusSel);
        Select(this.lstCategory, this._viewModel.CategorySel);
        Select(this.lstVariant, this._viewModel.VariantSel);
        this._syncingFilter = false;

        static void Select(ListBox list, IList<object>? selection)
        {
            list.SelectedItems.Clear();
            foreach (var item in selection ?? []) { list.SelectedItems.Add(item); }
        }
    }

    private void lstFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (this._syncingFilter || this._viewModel is null) { return; }
        this._syncingFilter = true;
        var selection = ((ListBox)sender).SelectedItems.Cast<object>().ToList();
        if (sender == this.lstIdeaStatus) { this._viewModel.IdeaStatusSel = selection; }
        else if (sender == this.lstCategory) { this._viewModel.CategorySel = selection; }
        else { this._viewModel.VariantSel = selection; }
        this._syncingFilter = false;
    }
}
