namespace QualeMex.Controls;

using System.Windows.Controls;
using QualeMex.ViewModel;

/// <summary>Interaktionslogik für ctrIdeaPackage.xaml.</summary>
public partial class ctrIdeaPackage : UserControl
{
    private readonly vmIdeaPackage? _viewModel;

    /// <summary>
    /// Initializes a new instance of the <see cref="ctrIdeaPackage"/> class.
    /// </summary>
    public ctrIdeaPackage()
    {
        InitializeComponent();

        // Read only after InitializeComponent, which creates the view model declared in the XAML.
        this._viewModel = this.DataContext as vmIdeaPackage;
    }
}
