namespace QualeMex.Controls;

using System;
using System.Windows;
using System.Windows.Controls;

using QualeMex.ViewModel;

/// <summary>
/// Interaction logic for ctrProductManu.xaml.
/// </summary>
public partial class ctrProductManu
{
    private bool _layoutTrackerAttached;
    /// <summary>
    /// The owning window hands its view model in as DataContext, so it is read on every access.
    /// </summary>
    private vmProductManu? _viewModel => this.DataContext as vmProductManu;

    /// <summary>Initializes a new instance of the <see cref="ctrProductManu"/> class.</summary>
    public ctrProductManu()
    {
        InitializeComponent();
    }

    private async void dgProductManu_LoadedAsync(object sender, RoutedEventArgs e)
    {
        try
        {
            var grid = sender as DataGrid;

            // ConfigureAwait(true) resumes on the UI thread, which attaching the tracker to the
            // grid requires.
            await Common.RestoreGridLayoutAsync(grid).ConfigureAwait(true);

            // Loaded can fire again when the control re-enters the visual tree, so the tracker is
            // attached only once.
            if (!this._layoutTrackerAttached)
            {
                QualeMex.Shared.DataGridLayoutTracker.Attach(grid, async g => await Common.SaveGridColumnsLayout(g).ConfigureAwait(true));
                this._layoutTrackerAttached = true;
            }
        }
        catch (Exception ex)
        {
            // In an async void handler, an escaping exception would be rethrown on the dispatcher.
            ex.ShowException(this.Dispatcher);
        }
    }

}
