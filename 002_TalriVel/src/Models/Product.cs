/*
 * Models one node of a product tree for cost estimation. Entity Framework attributes describe how
 * it is persisted, and XmlIgnore keeps the navigation and computed properties out of XML. Setters
 * for times, rates, efficiencies, quantities and costs skip unchanged values, raise a notification
 * for themselves and then call RaiseComputedChanged. That method re-announces every derived time
 * and cost property on this node and, recursively, on its children in Products. The derived values
 * are read-only formulas: PartsProduct multiplies PartsRequired up the ParentProduct chain,
 * process times and costs split a per-assembly-step figure by PartsRequired and scale it by
 * PartsProduct, and the totals add tool costs spread over the project's lifecycle quantity.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    /// <summary>
    /// OnPropertyChanged, which every notifying setter here calls, is inherited through
    /// ModelHistory.
    /// </summary>
    public class Product : ModelHistory
    {
        /// <summary>
        /// Backing field for ParentProduct; null marks a root node, whose PartsProduct is just its
        /// own PartsRequired.
        /// </summary>
        private Product _parentNode;

        private decimal _manualWorkTime;
        private decimal _processingTime;

		private decimal _partCosts;
		private decimal _toolInvestCosts;
        private decimal _assemblyToolCosts;
     
        private decimal _machineHourlyRate;

        private int _productEntryTypeID;

		#region Model

		/// <summary>
		/// Only this ID of the client goes into XML output, because the Client navigation below
		/// carries XmlIgnore.
		/// </summary>
		[ForeignKey("Client")]
		public Guid ClientID { get; set; }
		[Required]
		[ForeignKey("ClientID")]
		[XmlIgnore]
		public virtual Client Client { get; set; }

		[Required]
		[ForeignKey("Project")]
		public Guid ProjectID { get; set; }
		[Required]
		[ForeignKey("ProjectID")]
		[XmlIgnore]
		public virtual Project Project { get; set; }


		/// <summary>
		/// Nullable because root products have no parent; ParentProduct below is the matching
		/// navigation.
		/// </summary>
		[ForeignKey("ParentProduct")]
		public Guid? ParentID { get; set; }
        [ForeignKey("ParentID")]
        [XmlIgnore]
        public virtual Product ParentProduct
        {
            get { return _parentNode; }
            // A new parent changes PartsProduct for this node and everything below it, so the
            // computed values are re-announced down the subtree.
            set
            {
                if (_parentNode == value)
                    return;

                _parentNode = value;
                OnPropertyChanged(nameof(ParentProduct));

                RaiseComputedChanged();
            }
        }

        [Required]
		public int SortKey { get; set; } = 0;

        private string _partNumber = string.Empty;
        [Required(AllowEmptyStrings = true)]
		[StringLength(50)]
		public string PartNumber
        {
            get { return _partNumber; }
            set
            {
                // The equality check means no notifications are raised when the same value is
                // assigned again; most notifying setters in this class follow the same pattern.
                if (_partNumber == value)
                    return;

                _partNumber = value;
                OnPropertyChanged(nameof(PartNumber));
                // DisplayName is built from PartNumber and Name through ToString, so it is
                // announced whenever either of them changes.
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        private string _name = string.Empty;
        [Required(AllowEmptyStrings = true)]
		[StringLength(100)]
		public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;

                _name = value;
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        [Required(AllowEmptyStrings = true)]
        public string Memo { get; set; } = string.Empty;

        /// <summary>
        /// Plain integer code read by EstimationLevelName; changing it raises no change
        /// notification.
        /// </summary>
        public int EstimationLevel { get; set; } = 1;

        [Required(AllowEmptyStrings = true)]
        public string AssemblyUnit { get; set; } = string.Empty;

        /// <summary>
        /// Quantity of this item per unit of its parent; it divides the assembly-step values, and a
        /// value of 0 makes the per-part and per-product values 0.
        /// </summary>
        private int _partsRequired = 1;
        [Required]
        public int PartsRequired
        {
            get { return _partsRequired; }
            set
            {
                if (_partsRequired == value)
                    return;

                _partsRequired = value;
                OnPropertyChanged(nameof(PartsRequired));

                RaiseComputedChanged();
            }
        }

        [XmlIgnore]
        public int PartsProduct
        {
            get
            {
                // Multiplies the quantities up the parent chain. Example: a root with
                // PartsRequired 2 and a child with PartsRequired 3 give the child 2 × 3 = 6.
                if (ParentProduct != null)
                {
                    return ParentProduct.PartsProduct * PartsRequired;
                }
                return PartsRequired;
            }
            // The empty setter discards any assigned value, so the result is always recomputed
            // from the tree.
            private set { }
        }

        /// <summary>
        /// Default labour rate of 35; together with Efficiency it drives the labour term of
        /// ProcessCostAssyStep.
        /// </summary>
        private decimal _hourlyRate = 35m;
        [Required]
        [DataType(DataType.Currency)]
        public decimal HourlyRate
        {
            get { return _hourlyRate; }
            set
            {
                if (_hourlyRate == value)
                    return;

                _hourlyRate = value;
                OnPropertyChanged(nameof(HourlyRate));

                RaiseComputedChanged();
            }
        }

        private float _efficiency = 85.0f;
        [Required]
        public float Efficiency
        {
            // A stored 0 reads back as 85, which keeps the 100 / Efficiency factor in
            // ProcessCostAssyStep from dividing by zero.
            get { return _efficiency != 0 ? _efficiency : 85.0f; }
            set
            {
                if (_efficiency == value)
                    return;

                _efficiency = value;
                OnPropertyChanged(nameof(Efficiency));

                RaiseComputedChanged();
            }
        }

		#endregion


		#region Berechnete Eigenschaften

		[XmlIgnore]
		public decimal ProcessTimePart
        {
            // Per-part share of one assembly step; PartsRequired 0 returns 0 instead of dividing
            // by zero.
            get { return PartsRequired != 0 ? ProcessTimeAssyStep / PartsRequired : 0; }
            private set { }
        }

        [NotMapped]
        [XmlIgnore]
        public decimal ProcessTimeAssyStep
        {
            // Division binds before addition, so only the machine time is spread over the batch.
            // Example: ManualWorkTime 30, ProcessingTime 120 and ProcessingBatch 4 give 30 + 120 /
            // 4 = 60.
            get { return ProcessingBatch != 0 ? ManualWorkTime + ProcessingTime / ProcessingBatch : 0; }
            private set { }
        }

        [XmlIgnore]
        public decimal ProcessTimeProduct
        {
            // Example: ProcessTimeAssyStep 60 and PartsRequired 3 give 20 per part; with
            // PartsProduct 6 the product total is 120.
            get { return (PartsRequired != 0) ? ((ProcessTimeAssyStep / PartsRequired) * PartsProduct) : 0; }
            private set { }
        }

        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal ProcessCostPart
        {
            get { return (PartsRequired != 0) ? (ProcessCostAssyStep / PartsRequired) : 0; }
            private set { }
        }

        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal ProcessCostAssyStep
        {
            get
            {
                // Sums a labour term and a machine term for one step. Each time is multiplied by
                // its hourly rate, divided by 3600 and scaled by 100 / efficiency, and the machine
                // term is also split over ProcessingBatch. Example: ManualWorkTime 36, HourlyRate
                // 35, Efficiency 85 and no processing time give 36 × 35 / 3600 = 0.35, times 100 /
                // 85, which is about 0.41.
                return (ManualWorkTime * HourlyRate / 3600 * (100 / (decimal)Efficiency)) + ((ProcessingTime * MachineHourlyRate / ProcessingBatch / 3600) * (100 / (decimal)MachineEfficiency));
            }
            private set { }
        }

        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal ProcessCostProd
        {
            // Same per-part split as ProcessCostPart, scaled up to the whole product by
            // PartsProduct.
            get { return (PartsRequired != 0) ? ((ProcessCostAssyStep / PartsRequired) * PartsProduct) : 0; }
            private set { }
        }

        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal TotalCostsWithMfgTool
        {
            // Tool investment is spread over the project's lifecycle quantity and charged per unit
            // in the product, and part costs scale by PartsProduct as well. With no project, or
            // with a lifecycle quantity of 0, the result is 0. Example: PartCosts 2, PartsRequired
            // 3, ToolInvestCosts 10000, quantity 5000 and PartsProduct 6 give 12 + 2 × 6 = 24.
            get { return ((this.Project?.LifeCycleManuQuant ?? 0) != 0) ? (PartCosts * PartsProduct + (ToolInvestCosts / this.Project.LifeCycleManuQuant) * PartsProduct) : 0; }
            private set { }
        }

        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal TotalCostsWithAssyTool
        {
            // Same formula as TotalCostsWithMfgTool, with AssemblyToolCosts in place of
            // ToolInvestCosts.
            get { return ((this.Project?.LifeCycleManuQuant ?? 0) != 0) ? (PartCosts * PartsProduct + (AssemblyToolCosts / this.Project.LifeCycleManuQuant) * PartsProduct) : 0; }
            private set { }
        }

        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal TotalCostsWithToolsTotal
        {
            // Both tool costs are amortized together, so the result equals TotalCostsWithMfgTool
            // plus TotalCostsWithAssyTool minus one PartCosts × PartsProduct. With the earlier
            // example and AssemblyToolCosts 5000 it is 12 + (15000 / 5000) × 6 = 30.
            get { return ((this.Project?.LifeCycleManuQuant ?? 0) != 0) ? (PartCosts * PartsProduct + ((ToolInvestCosts + AssemblyToolCosts) / this.Project.LifeCycleManuQuant) * PartsProduct) : 0; }
            private set { }
        }

        #endregion


        #region Prozesskosten

        [Required]
		public decimal ManualWorkTime
		{
			get { return _manualWorkTime; }
			set
			{
				if (_manualWorkTime == value)
					return;

                _manualWorkTime = value;
                OnPropertyChanged(nameof(ManualWorkTime));

                RaiseComputedChanged();
            }
		}

		[Required]
		public decimal ProcessingTime
		{
			get { return _processingTime; }
			set
			{
				if (_processingTime == value)
					return;

                _processingTime = value;
                OnPropertyChanged(nameof(ProcessingTime));

                RaiseComputedChanged();
            }
		}

		private int _processingBatch = 1;
		[Required]
		public int ProcessingBatch
		{
			// A stored 0 reads back as 1, so the batch divisions in the time and cost formulas
			// never divide by zero.
			get { return _processingBatch != 0 ? _processingBatch : 1; }
			set
			{
				if(_processingBatch == value)
					return;

				_processingBatch = value;
                OnPropertyChanged(nameof(ProcessingBatch));

                RaiseComputedChanged();
            }
		}

		[Required]
		[ForeignKey("ProductEntryType")]
		public int ProductEntryTypeID
        {
            get { return _productEntryTypeID; }
            set
            {
                // This setter has no equality check, so every assignment raises notifications,
                // including one for Icon, which is chosen from this ID.
                _productEntryTypeID = value;
                OnPropertyChanged(nameof(ProductEntryTypeID));
                OnPropertyChanged(nameof(Icon));
            }
        }
		[Required]
		[ForeignKey("ProductEntryTypeID")]
		[XmlIgnore]
		public virtual ProductEntryType ProductEntryType { get; set; }

        [ForeignKey("ProcurementType")]
        public int? ProcurementTypeID { get; set; }
        [ForeignKey("ProcurementTypeID")]
        [XmlIgnore]
        public virtual ProcurementType ProcurementType { get; set; }

        [Required]
        [ForeignKey("TimeType")]
        public int TimeTypeID { get; set; }
        [Required]
        [ForeignKey("TimeTypeID")]
        [XmlIgnore]
        public virtual TimeType TimeType { get; set; }

        #endregion


        #region Sachkosten

        [Required]
        [DataType(DataType.Currency)]
        public decimal PartCosts
		{
			get { return _partCosts; }
			set
			{
				if (_partCosts == value)
					return;
				
				_partCosts = value;
                OnPropertyChanged(nameof(PartCosts));

                RaiseComputedChanged();
            }
		}

        [Required]
        [DataType(DataType.Currency)]
        public decimal ToolInvestCosts
		{
			get { return _toolInvestCosts; }
			set
			{
				if (_toolInvestCosts == value)
					return;

                _toolInvestCosts = value;
                OnPropertyChanged(nameof(ToolInvestCosts));

                RaiseComputedChanged();
            }
		}

        [Required]
        [DataType(DataType.Currency)]
        public decimal AssemblyToolCosts
        {
            get { return _assemblyToolCosts; }
            set
            {
                if (_assemblyToolCosts == value)
                    return;

                _assemblyToolCosts = value;
                OnPropertyChanged(nameof(AssemblyToolCosts));

                RaiseComputedChanged();
            }
        }

        [Required]
        public float WeightPart { get; set; }


        /// <summary>
        /// Fixed-width nchar(3) column, so the database stores shorter units padded with trailing
        /// spaces.
        /// </summary>
        [Required]
        [Column(TypeName = "nchar(3)")]
        public string CO2ItemUnit { get; set; } = string.Empty;

        [Required]
        public float CO2Item { get; set; }


        #endregion


        #region Datenaustausch

        [Required(AllowEmptyStrings = true)]
        [StringLength(256)]
        public string DFMFile { get; set; } = string.Empty;
        public string DFMAnalysis { get; set; } = string.Empty;
        public virtual BinaryData DFMHeadImage { get; set; }

        #endregion


        /// <summary>
        /// Zweck / Funktion
        /// </summary>
        public string Purpose { get; set; } = string.Empty;



        #region Geometrie

        [Required]
        public double Length { get; set; }
        [Required]
        public double Height { get; set; }
        [Required]
        public double Width { get; set; }

        [Required]
        public double Diameter { get; set; }

        [Required]
        public double FillFactor { get; set; }

        #endregion


        #region Definition der Fertigungsumgebung

        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string ManuMaterial { get; set; } = string.Empty;
        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string ManuProcess { get; set; } = string.Empty;

        [Required]
        [DataType(DataType.Currency)]
        public decimal MachineInvest { get; set; }
        [Required]
        [DataType(DataType.Currency)]
        public decimal MachineHourlyRate
        {
            get { return _machineHourlyRate; }
            set
            {
                if (_machineHourlyRate == value)
                    return;

                _machineHourlyRate = value;
                OnPropertyChanged(nameof(MachineHourlyRate));

                RaiseComputedChanged();
            }
        }

        [Required]
        public bool UseMachineHourlyRate { get; set; } = true;

        private float _machineEfficiency = 85.0f;
        [Required]
        public float MachineEfficiency
        {
            // As with Efficiency, a stored 0 reads back as 85, so the machine term's 100 /
            // MachineEfficiency never divides by zero.
            get { return _machineEfficiency != 0 ? _machineEfficiency : 85.0f; }
            set
            {
                if (_machineEfficiency == value)
                    return;

                _machineEfficiency = value;
                OnPropertyChanged(nameof(MachineEfficiency));

                RaiseComputedChanged();
            }
        }

        #endregion


        #region Weitere Erfassungsfelder

        [Required]
        [DataType(DataType.Currency)]
        public decimal CostTarget { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string FunctionGroup
        {
            get { return _functionGroup; }
            set
            {
                if (_functionGroup == value)
                    return;
                _functionGroup = value;
                OnPropertyChanged(nameof(FunctionGroup));
                // The highlight colour is derived from FunctionGroup, so it is re-announced here
                // as well.
                OnPropertyChanged(nameof(FunctionGroup_Background));
            }
        }
        private string _functionGroup = string.Empty;

        #endregion



        #region Neue Werte ab 2.0

        [Required]
        [Column(TypeName = "nchar(3)")]
        public string CO2ProcessUnit { get; set; } = string.Empty;

        [Required]
        public float CO2Process{ get; set; }

        [XmlIgnore]
        public string EstimationLevelName
        {
            get
            {
                // Codes 1 to 4 map to localized labels; any other value, including 0, returns an
                // empty string.
                switch (this.EstimationLevel)
                {
                    case 1: return TordeBexLocal.Texts.LBL_ESTIMATIONLEVEL_ESTIMATED;
                    case 2: return TordeBexLocal.Texts.LBL_ESTIMATIONLEVEL_ANALYZED;
                    case 3: return TordeBexLocal.Texts.LBL_ESTIMATIONLEVEL_CALCULATED;
                    case 4: return TordeBexLocal.Texts.LBL_ESTIMATIONLEVEL_OFFER;
                    default: return string.Empty;
                }
            }
        }

        #endregion


        #region Werte für Design

        /// <summary>
        /// Child nodes of the tree; RaiseComputedChanged walks this collection so that children
        /// refresh their quantity-dependent values.
        /// </summary>
        public virtual ObservableCollection<Product> Products { get; set; } = new ObservableCollection<Product>();

        [XmlIgnore]
        public virtual ObservableCollection<ProductManu> ProductManu { get; set; } = new ObservableCollection<ProductManu>();

        #endregion


        #region Linked Items

        /// <summary>
        /// Alte Ideen in neue Version überführen
        /// </summary>
        [XmlIgnore]
        public virtual List<IdeaItemPre> IdeaItemsPre { get; set; } = new List<IdeaItemPre>();

        /// <summary>
        /// Ideen in Ideenkarten
        /// </summary>
        public virtual ObservableCollection<IdeaPackageIdea> IdeaPackageIdea { get; set; } = new ObservableCollection<IdeaPackageIdea>();


        [XmlIgnore]
        [NotMapped]
        public bool HasDeltaIdeas { get; set; }

        /// <summary>
        /// Not persisted or serialized; it lives only in memory.
        /// </summary>
        [XmlIgnore]
        [NotMapped]
        public List<Idea> LinkedIdeas { get; set; } = new List<Idea>();

        [NotMapped]
        [XmlIgnore]
        public bool? IsSelected { get; set; } = false;

        #endregion


        #region Color Helper

        public string Icon
        {
            get
            {
                string uriString = "/QualeMex;component/Images/";
                // Types 4 and 6 share the assembly image, and any unknown ID falls back to the
                // part image.
                switch (ProductEntryTypeID)
                {
                    case 1: return $"{uriString}Product_Head.png";
                    case 2: return $"{uriString}Product_Part.png";
                    case 3: return $"{uriString}Product_Process.png";
                    case 4: return $"{uriString}Product_Assembly.png";
                    case 5: return $"{uriString}Product_Check.png";
                    case 6: return $"{uriString}Product_Assembly.png";
                    default: return $"{uriString}Product_Part.png";
                }
            }
        }

        [NotMapped]
        [StringLength(30)]
        public string FunctionGroup_Background
        {
            // Returns the colour name only when a non-empty SelectedFunctionGroup equals
            // FunctionGroup, and an empty string otherwise. Assigning SelectedFunctionGroup raises
            // no notification by itself.
            get { return SelectedFunctionGroup != null && SelectedFunctionGroup != string.Empty && FunctionGroup == SelectedFunctionGroup ? "DarkOrange" : string.Empty; }
        }

        [NotMapped]
        public string SelectedFunctionGroup { get; set; } = string.Empty;

        [NotMapped]
        [XmlIgnore]
        public string Indentation { get; set; } = string.Empty;

        #endregion


        #region Allgemeine Methoden

        /// <summary>
        /// Hilfsmethode zum Update der angezeigten Felder bei einem Produkt im Projektbaum.
        /// </summary>
        private void RaiseComputedChanged()
        {
            RaiseComputedChanged(0);
        }

        /// <summary>
        /// Re-announces every derived value, then recurses into the children, because a child's
        /// PartsProduct and everything built on it depend on this node's quantities.
        /// </summary>
        private void RaiseComputedChanged(int depth)
        {
            OnPropertyChanged(nameof(PartsProduct));
            OnPropertyChanged(nameof(ProcessTimePart));
            OnPropertyChanged(nameof(ProcessTimeAssyStep));
            OnPropertyChanged(nameof(ProcessTimeProduct));
            OnPropertyChanged(nameof(ProcessCostPart));
            OnPropertyChanged(nameof(ProcessCostAssyStep));
            OnPropertyChanged(nameof(ProcessCostProd));

            OnPropertyChanged(nameof(TotalCostsWithMfgTool));
            OnPropertyChanged(nameof(TotalCostsWithAssyTool));
            OnPropertyChanged(nameof(TotalCostsWithToolsTotal));

            // Notifications for this node are already raised at this point, but the recursion
            // stops 100 levels below the starting node, which bounds the walk on very deep or
            // cyclic trees.
            if (depth >= 100)
                return;

            if (Products != null && Products.Count != 0)
            {
                // ToList takes a snapshot, so a handler that changes Products during notification
                // does not break the enumeration.
                foreach (Product child in Products.ToList())
                {
                    child.RaiseComputedChanged(depth + 1);
                }
            }
        }


        public override string ToString()
        {
            // Example: PartNumber A-1 and Name Bracket give [A-1] Bracket; a blank or whitespace
            // PartNumber gives just the name.
            return String.IsNullOrWhiteSpace(PartNumber) ? Name : "[" + PartNumber + "] " + Name;
        }

        /// <summary>
        /// Exposes ToString as a property so that it can carry the change notifications raised by
        /// the PartNumber and Name setters.
        /// </summary>
        public string DisplayName 
        { 
            get { return ToString(); } 
        }

        #endregion
    }
}
