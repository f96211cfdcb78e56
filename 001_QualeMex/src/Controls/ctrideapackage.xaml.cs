namespace QualeMex.Controls;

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
    /// Initializes a new instance of the <see cref="ctrIdeaPackage"/> class.
    /// </summary>
    public ctrIdeaPackage()
    {
        InitializeComponent();
    }
}
