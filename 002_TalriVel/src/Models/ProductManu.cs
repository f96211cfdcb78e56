/*
 * Holds one manufacturing cost row of a product, stored through the model's foreign keys and
 * serialized to XML without its navigation and formula properties. The setters raise
 * PropertyChanged for themselves and for the formula properties they feed. Rows form a hierarchy
 * only through the leading spaces of Name: BuildSubItems picks the direct children of this row out
 * of a flat list. The constructor watches the SubItems collection, so each child added is watched
 * too, and a change to a child's cost, time, weight or CO2 value resets the parent's value to the
 * sum over its children.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using TalriVel.Interfaces;

namespace TalriVel.Models
{
    public class ProductManu : ModelHistory, IRowHighlight
    {
        /// <summary>
        /// SubItems is created and subscribed here, so the rollup works only for this collection
        /// instance and only after BuildSubItems has filled it.
        /// </summary>
        public ProductManu()
        {
             SubItems = new ObservableCollection<ProductManu>();
             SubItems.CollectionChanged += SubItems_CollectionChanged;
        }

        #region General
        [Required]
        [ForeignKey("Product")]
        public Guid ProductID { get; set; }

        [Required]
        [ForeignKey("ProductID")]
        [XmlIgnore]
        public virtual Product Product { get; set; }
        #endregion

        #region Properties
        [Required]
        public int SortKey { get; set; }

        [Required]
        public int BatchSize { get; set; }

        [Required]
        public int LifeVolume { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(500)]
        public string Name { get; set; } = string.Empty;
        #endregion

        #region Variables
        [Required]
        [DataType(DataType.Currency)]
        public decimal MaterialCostPerPart
        {
            get
            {
                return this._materialCostPerPart;
            }
            // The setter has no equality check, so assigning the same value still raises change
            // events and starts a rollup in any parent. PartCosts and PartCostsWithTool are
            // announced here because they have no stored value of their own.
            set
            {
                this._materialCostPerPart = value;
                OnPropertyChanged(nameof(MaterialCostPerPart));

                OnPropertyChanged(nameof(PartCosts));
                OnPropertyChanged(nameof(PartCostsWithTool));
            }
        }

        [Required]
        [DataType(DataType.Currency)]
        public decimal SetupCostPerPart
        {
            get
            {
                return this._setupCostPerPart;
            }
            set
            {
                this._setupCostPerPart = value;
                OnPropertyChanged(nameof(SetupCostPerPart));

                OnPropertyChanged(nameof(PartCosts));
                OnPropertyChanged(nameof(PartCostsWithTool));
            }
        }

        [Required]
        [DataType(DataType.Currency)]
        public decimal ProcessCostPerPart
        {
            get
            {
                return _processCostPerPart;
            }
            set
            {
                this._processCostPerPart = value;
                OnPropertyChanged(nameof(ProcessCostPerPart));

                OnPropertyChanged(nameof(PartCosts));
                OnPropertyChanged(nameof(PartCostsWithTool));
            }
        }

        [Required]
        [DataType(DataType.Currency)]
        public decimal RejectsCostPerPart
        {
            get
            {
                return this._rejectsCostPerPart;
            }
            set
            {
                this._rejectsCostPerPart = value;
                OnPropertyChanged(nameof(RejectsCostPerPart));

                OnPropertyChanged(nameof(PartCosts));
                OnPropertyChanged(nameof(PartCostsWithTool));
            }
        }

        [Required]
        [DataType(DataType.Currency)]
        public decimal AdditionalCostPerPart
        {
            get
            {
                return this._additionalCostPerPart;
            }
            set
            {
                this._additionalCostPerPart = value;
                OnPropertyChanged(nameof(AdditionalCostPerPart));

                OnPropertyChanged(nameof(PartCosts));
                OnPropertyChanged(nameof(PartCostsWithTool));
            }
        }

        [Required]
        [DataType(DataType.Currency)]
        public decimal ToolingCostPerPart
        {
            get
            {
                return this._toolingCostPerPart;
            }
            // Tooling is left out of PartCosts, so only PartCostsWithTool and
            // ToolingInvestmentLifecycle are announced here.
            set
            {
                this._toolingCostPerPart = value;
                OnPropertyChanged(nameof(ToolingCostPerPart));

                OnPropertyChanged(nameof(PartCostsWithTool));
                OnPropertyChanged(nameof(ToolingInvestmentLifecycle));
            }
        }

        [Required]
        public decimal ProcessTimePerPart
        {
            get
            {
                return this._processTimePerPart;
            }
            // This value feeds none of the formulas below, so only its own name is raised, which
            // is still enough for a parent row to sum it up.
            set
            {
                this._processTimePerPart = value;
                OnPropertyChanged(nameof(ProcessTimePerPart));
            }
        }

        [Required]
        [DataType(DataType.Currency)]
        public decimal ToolingInvestment
        {
            get
            {
                return this._toolingInvestment;
            }
            set
            {
                this._toolingInvestment = value;
                OnPropertyChanged(nameof(ToolingInvestment));
            }
        }

        [Required]
        public float WeightPerPart
        {
            get
            {
                return this._weightPerPart;
            }
            set
            {
                this._weightPerPart = value;
                OnPropertyChanged(nameof(WeightPerPart));
            }
        }

        [Required]
        public float CO2Item
        {
            get
            {
                return this._co2Item;
            }
            set
            {
                this._co2Item = value;
                OnPropertyChanged(nameof(CO2Item));
            }
        }
        #endregion

        #region Formulars
        /// <summary>
        /// Sums the five per-part cost components without tooling, e.g. 2.00 + 0.50 + 1.00 + 0.10 +
        /// 0.40 = 4.00.
        /// </summary>
        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal PartCosts => MaterialCostPerPart + SetupCostPerPart + ProcessCostPerPart + RejectsCostPerPart + AdditionalCostPerPart;

        /// <summary>
        /// Adds tooling to PartCosts, e.g. 4.00 + 0.25 = 4.25.
        /// </summary>
        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal PartCostsWithTool => PartCosts + ToolingCostPerPart;

        /// <summary>
        /// LifeVolume is converted to decimal for the product, e.g. 10000 * 0.12 = 1200.
        /// </summary>
        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal ToolingInvestmentLifecycle => LifeVolume * ToolingCostPerPart;

        decimal _materialCostPerPart = 0;
        decimal _setupCostPerPart = 0;
        decimal _processCostPerPart = 0;
        decimal _rejectsCostPerPart = 0;
        decimal _additionalCostPerPart = 0;
        decimal _toolingCostPerPart = 0;

        decimal _processTimePerPart = 0;
        decimal _toolingInvestment = 0;
        float _weightPerPart = 0;
        float _co2Item = 0;
        #endregion

        /// <summary>
        /// Names with four or more leading spaces, that is two indentation steps or more, are shown
        /// in normal weight; "Housing" and "  Screw" are bold, "    Thread" is not.
        /// </summary>
        public bool IsBoldRow()
        {
           if (Name.StartsWith("    "))
                return false;
            else
                return true;
        }

        /// <summary>
        /// One hierarchy level is this many leading spaces in Name; BuildSubItems expects a child
        /// to be exactly this much deeper than its parent.
        /// </summary>
        public const string IndentChar = "  ";

        #region ObservableCollectionBehavior
        [NotMapped]
        [XmlIgnore]
        public ObservableCollection<ProductManu> SubItems { get; set; }

        /// <summary>
        /// For the list "A", "  B", "    C", "  D", "E" called on A: the base level is 0,
        /// collecting starts once A itself is reached, B and D (level 2) are added, C (level 4) is
        /// skipped, and E (level 0) stops the collecting, so SubItems becomes B, D.
        /// </summary>
        public void BuildSubItems(ObservableCollection<ProductManu> lstItems)
        {
            bool isSubItem = false;
            // The indentation is counted only from leading spaces, so a tab or any other character
            // ends the count.
            int indentBase = Name.TakeWhile(c => c == ' ').Count();

            // Removing items one by one gives each event its OldItems, so
            // SubItems_CollectionChanged unhooks the old children; a Clear would raise a reset
            // without them and leave the handlers attached.
            while (SubItems.Any())
            {
                SubItems.RemoveAt(SubItems.Count - 1);
            }

            foreach (ProductManu item in lstItems)
            {
                int level = item.Name.TakeWhile(c => c == ' ').Count();

                // A row at this row's own level ends the run of children. The check comes before
                // the reference test, so this row first resets the flag and then sets it again.
                if (level == indentBase)
                {
                    isSubItem = false;
                }

                // Only rows exactly one step deeper are added; grandchildren are left to their own
                // parent's BuildSubItems.
                if (isSubItem && level == indentBase + IndentChar.Length)
                {
                    SubItems.Add(item);
                }

                // Matching is by reference, so a later row with the same name does not start
                // collecting again.
                if (ReferenceEquals(item, this))
                {
                    isSubItem = true;
                }
            }
        }

        /// <summary>
        /// Keeps the subscriptions in step with the collection, so the children in SubItems are
        /// exactly the rows whose changes trigger a rollup. The casts assume that only ProductManu
        /// items are ever added.
        /// </summary>
        private void SubItems_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object newItem in e.NewItems)
                    ((ProductManu)newItem).PropertyChanged += Item_PropertyChanged;
            }
            if (e.OldItems != null)
            {
                foreach (object oldItem in e.OldItems)
                    ((ProductManu)oldItem).PropertyChanged -= Item_PropertyChanged;
            }
        }

        /// <summary>
        /// The sender is ignored: the property named in the event is summed again over all
        /// children, e.g. children with MaterialCostPerPart 1.50 and 2.25 set this row to 3.75.
        /// Assigning the sum raises this row's own event under the same name, so a grandparent
        /// holding this row in its SubItems sums again and the total moves up the tree. Formula
        /// properties such as PartCosts match no branch here and are ignored.
        /// </summary>
        private void Item_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MaterialCostPerPart))
                MaterialCostPerPart = this.SubItems.Sum(s => s.MaterialCostPerPart);

            if (e.PropertyName == nameof(SetupCostPerPart))
                SetupCostPerPart = this.SubItems.Sum(s => s.SetupCostPerPart);

            if (e.PropertyName == nameof(ProcessCostPerPart))
                ProcessCostPerPart = this.SubItems.Sum(s => s.ProcessCostPerPart);

            if (e.PropertyName == nameof(RejectsCostPerPart))
                RejectsCostPerPart = this.SubItems.Sum(s => s.RejectsCostPerPart);

            if (e.PropertyName == nameof(AdditionalCostPerPart))
                AdditionalCostPerPart = this.SubItems.Sum(s => s.AdditionalCostPerPart);

            if (e.PropertyName == nameof(ToolingCostPerPart))
                ToolingCostPerPart = this.SubItems.Sum(s => s.ToolingCostPerPart);

            if (e.PropertyName == nameof(ProcessTimePerPart))
                ProcessTimePerPart = this.SubItems.Sum(s => s.ProcessTimePerPart);

            if (e.PropertyName == nameof(ToolingInvestment))
                ToolingInvestment = this.SubItems.Sum(s => s.ToolingInvestment);

            if (e.PropertyName == nameof(WeightPerPart))
                WeightPerPart = this.SubItems.Sum(s => s.WeightPerPart);

            if (e.PropertyName == nameof(CO2Item))
                CO2Item = this.SubItems.Sum(s => s.CO2Item);
        }
        #endregion
    }
}
