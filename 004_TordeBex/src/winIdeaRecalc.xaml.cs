using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;

namespace TordeBex
{
    /// <summary>
    /// Shows, for the ideas of a project, the stored totals beside the totals computed from the
    /// project's current values. OK writes the computed totals into the stored ones (true);
    /// nothing is saved here: the ideas belong to the caller's context DB, which saves them.
    /// </summary>
    public partial class winIdeaRecalc : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The caller's context, which tracks the ideas.
        /// </summary>
        public TordeBexContext DB { get; set; }

        private List<Idea> _ideas;
        public List<Idea> Ideas
        {
            get { return _ideas; }
            set
            {
                _ideas = value;
                // Stored: the buffered totals. Recalc: the same totals computed now.
                IdeaRecalcs = _ideas.Select(i => new vIdeaRecalc
                {
                    ID = i.ID,
                    Number = i.Number,
                    Description = i.Description,
                    Category = i.Category,
                    PostCondition = i.PostCondition,
                    Status = i.Status,
                    Thumbnail = i.Sketch_Post_Thumbnail,
                    TotalCostsAmort = i.TotalCostsAmortPerProduct_Variants_Buff,
                    TotalCostsLifeCycle = i.TotalCostsLifeCyclePerProduct_Variants_Buff,
                    TotalCostsAmort_Recalc = i.TotalCostsAmortPerProduct_Variants,
                    TotalCostsLifeCycle_Recalc = i.TotalCostsLifeCyclePerProduct_Variants
                }).ToList();
            }
        }

        private List<vIdeaRecalc> _ideaRecalcs;
        public List<vIdeaRecalc> IdeaRecalcs
        {
            get { return _ideaRecalcs; }
            set
            {
                if (_ideaRecalcs != value)
                {
                    _ideaRecalcs = value;
                    OnPropertyChanged();
                }
            }
        }

        public winIdeaRecalc()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.CursorWait();
                foreach (Idea idea in Ideas)
                {
                    idea.UpdateBufferFields();
                }
                Common.CursorDefault();
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Common.CursorDefault();
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }
    }
}
