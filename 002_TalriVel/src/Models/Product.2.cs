using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace TalriVel.Models
{
    /// <summary>
    /// Node of the product tree. A product points to its parent through ParentID, and its children
    /// are held in Products. Several derived values walk up the parent chain, so that chain must be
    /// loaded and must not form a cycle.
    /// </summary>
    public class Product : ModelHistory
    {
        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        public string PartNumber { get; set; } = string.Empty;

        #region Foreign keys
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

        [ForeignKey("ParentProduct")]
        public Guid? ParentID { get; set; }

        [ForeignKey("ParentID")]
        [XmlIgnore]
        public virtual Product ParentProduct { get; set; }
        #endregion

        [Required]
        public int SortKey { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Assigning an equal value returns early, so no PropertyChanged is raised when the
                // name has not actually changed.
                if (_name == value)
                    return;

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _name = string.Empty;

        /// <summary>
        /// Die Anzahl der Teile, die für dieses Produkt verwendet werden.
        /// Beispiel: Wenn ein Toaster 10 Transformatoren benötigt, dann soll der Wert 10 betragen.
        /// Maßgeblich für die Abb. PQCD Mengengerüst, wenn ein Kümpel pro Transformator für Produkt benötigt werden auch 10 Kümpel nötig. 
        /// (elektronisches Bauteil, Gussteil, Schmiedeteil)
        /// </summary>
        [Required]
        public int PartsRequired { get; set; } = 1;

        /// <summary>
        /// Berechnet. Die Anzahl der Produkte für das Parentprodukt, wenn  nur ein Unterteil für das Parentprodukt benötigt wird.
        /// Beispiel: 10 Transformatoren für den Toaster. 1 Transformator hat 2 Spulen. 2 * 10 = 20 Spulen.
        /// </summary>
        public int PartsProduct
        {
            get
            {
                // This is the quantity of this part per top-level product, found by multiplying up
                // the whole parent chain. For example, 10 transformers per toaster and 2 coils per
                // transformer gives 2 * 10 = 20 coils. If the chain loops back on itself, this
                // recursion never ends.
                if (ParentProduct != null)
                {
                    return ParentProduct.PartsProduct * PartsRequired;
                }
                else
                {
                    
                    // A product without a parent is the root of the tree. Its count is simply its
                    // own PartsRequired. A ParentProduct that has not been loaded also ends up on
                    // this branch.
                    return PartsRequired;
                }
            }
        }

        [Required]
        public int PartsLifetime { get; set; }

        /// <summary>
        /// Zeitanteil für die Bearbeitungszeit pro Werktag in der Montage
        /// </summary>
        [Required]
        public int TaktTime { get; set; }

        /// <summary>
        /// Änderungen werden aus der Variantenliste gesteuert. AbsoluteValue je RawValue
        /// </summary>
        [Required]
        public int PartsProdQCorr { get; set; }

        /// <summary>
        /// NetWert des Lebenszyklusvolumens
        /// </summary>
        [Required]
        public int PartsProdQCorrLifetime { get; set; }

        #region Manu
        #region Costs

        /// <summary>
        /// Artikelgebundene Anschaffungskosten
        /// Maßgeblich für die Errechnung der Artikelkosten in der Montage (s.a. weitere Overhead bspw. bei Produktionslokationen oder bei Kosten wie Eigenproduktion wird ein Stundensatz vergeben und nach Prozesszeit ermittelt (PRC_ ...)
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal PartCosts { get; set; }

        /// <summary>
        /// Kosten-Totalwert der abhängig von der Dokumentationshierarchie netto bzw. brutto enthält.
        /// Gemarkierte Produkte gehen nicht auf Netto - solche werden bspw. als Montageprodukt X1 vergeben.
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal ProductCosts { get; set; }

        /// <summary>
        /// Invest für die Herstellung des Produktes, der sich direkt im Teil auswirkt.
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal ToolInvestCosts { get; set; }

        /// <summary>
        /// Invest für Montagewerkzeuge pro Teil.
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal AssemblyToolCosts { get; set; }

        /// <summary>
        /// Stundensatz für die Errechnung von Produktstückkosten (Artikelkosten/Werkerkosten)
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal HourlyRate { get; set; } = 35;

        /// <summary>
        /// Effizienz errechnet sich aus Zeitstudie (MZ)
        /// </summary>
        [Required]
        public float Efficiency { get; set; } = 85;

        /// <summary>
        /// Gesamtkosten je Teil Maßgeblich für Kosten der Montage.
        /// </summary>
        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal TotalCostsWithTool
        {
            get
            {
                // Project is dereferenced here, so it must be loaded before this value is read. If
                // either divisor is zero, the result is 0 rather than a DivideByZeroException.
                if (PartsProduct != 0 && Project.LifeCycleManuQuant != 0)
                {
                    // Tool investment is spread over the lifecycle quantity and then over the
                    // parts per product. For example, PartCosts 2, ToolInvestCosts 10000,
                    // AssemblyToolCosts 2000, LifeCycleManuQuant 1000 and PartsProduct 4 give 2 +
                    // 12000 / 1000 / 4 = 5.
                    return PartCosts + (ToolInvestCosts + AssemblyToolCosts) / Project.LifeCycleManuQuant / PartsProduct;
                }
                else
                {
                    return 0M;
                }
            }
        }

        /// <summary>
        /// Gesamtkosten je Teil für den Lebenszyklus für den Montageanteil
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal TotalCostsWithToolLifetime { get; set; }

        /// <summary>
        /// Gesamtkosten je Teil für den Lebenszyklus für den Montageanteil + QualcorrLifetime
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal TotalCostsWithToolQCorrLifetime { get; set; }
        #endregion

        #region Process
        /// <summary>
        /// Gewicht pro Produkt für die Montagetakzeiten.
        /// </summary>
        [Required]
        public float WeightPart { get; set; }

        /// <summary>
        /// Prozessanteil des Produktes am Verschrottungsanteil der Komponente (Bezugsgröße Produktanteil)
        /// </summary>
        [Required]
        public float ScrapShareComponent { get; set; }

        /// <summary>
        /// Prozessanteil des Produktes am Nacharbeitsanteil der Komponente (Bezugsgröße Produktanteil)
        /// </summary>
        [Required]
        public float AvgReworkComponent { get; set; }

        [NotMapped]
        public decimal ScrapValueComponent
        {
            get
            {
                return 0;
            }
        }

        [NotMapped]
        public int ReworkTimeComponent
        {
            get
            {
                return 0;
            }
        }

        [NotMapped]
        public decimal ReworkCostComponent
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Verschrottungsanteil in Prozent. 0,1 = 10% Ausschuss/Defektteile
        /// </summary>
        [Required]
        public float ScrapShare { get; set; }

        [NotMapped]
        public decimal ScrapValue
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// durchschnittlicher Nacharbeitsbedarf in %. 0,1 = 10% Nacharbeitsbedarf
        /// </summary>
        [Required]
        public float AvgRework { get; set; }

        [NotMapped]
        public int ReworkTime
        {
            get
            {
                return 0;
            }
        }

        [NotMapped]
        public decimal ReworkCost
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Manuelle Arbeitszeit für das Teil
        /// </summary>
        [Required]
        public decimal ManualWorkTime { get; set; }

        /// <summary>
        /// Zeitanteil für Montage des Teiles am Projekt und an der Person für einen einzelnen Takt.
        /// Siehe Eintrag TaktTime
        /// </summary>
        [Required]
        public int ProcessingTime { get; set; }

        [Required]
        public int ProzessingTime { get; set; }

        [XmlIgnore]
        public decimal ProcessTimePart
        {
            get
            {
                return ManualWorkTime;
            }
        }

        [XmlIgnore]
        public decimal ProcessTimeProduct
        {
            get
            {
                // The part time is multiplied by the parent's PartsProduct, not by this product's
                // own PartsProduct. For example, 30 s with a parent count of 4 gives 120 s. A root
                // product keeps its own part time.
                if (ParentProduct != null)
                {
                    return ProcessTimePart * ParentProduct.PartsProduct;
                }
                else
                {
                    return ProcessTimePart;
                }
            }
        }
        #endregion

        #region Assembly
        /// <summary>
        /// Verkettungsgrad Montage
        /// </summary>
        [NotMapped]
        public float RTYAssembly
        {
            get
            {
                return 1;
            }
        }

        [NotMapped]
        public float ScrapShareAssembly
        {
            get
            {
                return 0;
            }
        }

        [NotMapped]
        public decimal ScrapValueAssembly
        {
            get
            {
                return 0;
            }
        }

        [NotMapped]
        public float AvgReworkTotal
        {
            get
            {
                return 0;
            }
        }

        [NotMapped]
        public decimal ReworkCostsAssembly
        {
            get
            {
                return 0;
            }
        }
        #endregion

        public override string ToString()
        {
            // The part number is shown in brackets only when it has visible characters. Otherwise
            // only the name is shown.
            if (!string.IsNullOrWhiteSpace(PartNumber))
            {
                return "[" + PartNumber + "] " + Name;
            }
            else
            {
                return Name;
            }
        }

        [NotMapped]
        [XmlIgnore]
        public bool HasDeltaIdeas { get; set; }
        #endregion

        #region Factory
        #region Product
        /// <summary>
        /// Produktivinvest resultiert aus der Arbeitsplanung am Produkt, kann auch erst am Produkt entstehen.
        /// </summary>
        [NotMapped]
        public decimal ProdInvestTotal
        {
            get
            {
                return 0;
            }
        }

        [Required]
        public int ProcessingBatch { get; set; } = 1;

        /// <summary>
        /// Gewicht pro Produkt für die Produktion
        /// </summary>
        [NotMapped]
        public float WeightProd
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Arbeitsvorrat in Tage
        /// </summary>
        [Required]
        public float WorkloadInventory { get; set; } = 1;
        #endregion

        #region Costs
        /// <summary>
        /// Invest für den Prozess
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal MachineInvest { get; set; }

        /// <summary>
        /// Stundensatz am Produkt für ProdInvest
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal MachineHourlyRate { get; set; }

        /// <summary>
        /// Kostenziel für Lohnarbeit/Zukaufteile etc.
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal CostTarget { get; set; }
        #endregion

        #region Process
        /// <summary>
        /// Prozesskosten des Produktes aus Prozesszeit, Stundensatz und Effizienz
        /// </summary>
        [DataType(DataType.Currency)]
        [XmlIgnore]
        public decimal ProcessCostProd
        {
            get
            {
                // An efficiency of zero would divide by zero below, so 0 is returned instead.
                if (Efficiency == 0)
                    return 0M;

                // Time is in seconds and the rate is per hour, hence the division by 3600.
                // Efficiency is a percentage, so 85 means 0.85. For example, 36 s at a rate of 35
                // and 85 % gives 36 * 35 / 3600 / 0.85 ≈ 0.41.
                return ProcessTimeProduct * HourlyRate / 3600 / ((decimal)Efficiency / 100);
            }
        }

        /// <summary>
        /// Gesamtkosten je Teil für den Lebenszyklus für die Produktion inkl. Effizienz (Kosten)
        /// </summary>
        [Required]
        public float ProcessCostProdEff { get; set; }

        /// <summary>
        /// Gesamtkosten je Teil für den Lebenszyklus für die PRODUKTION (Kosten)
        /// </summary>
        [Required]
        public float ProcessCostProdLifetime { get; set; }

        /// <summary>
        /// Gesamtkosten je Teil für den Lebenszyklus für die Produktion + QualCorr (Kosten)
        /// </summary>
        [Required]
        public float ProcessCostProdQCorrLifetime { get; set; }

        /// <summary>
        /// Gesamtkosten je Teil für den Lebenszyklus für die Produktion (Kosten)
        /// </summary>
        [Required]
        public float ProcessCostProdTotal { get; set; }

        /// <summary>
        /// Gesamtkosten je Teil für den Lebenszyklus für die Produktion (Kosten)
        /// </summary>
        [Required]
        public float ProcessCostProdQCorrLifetimeTotal { get; set; }

        /// <summary>
        /// Zeitanteil für Produktion für den Lebenszyklus
        /// </summary>
        [Required]
        public float ProcessTimeProductLifetime { get; set; }

        /// <summary>
        /// Zeitanteil für Produktion für den Lebenszyklus
        /// </summary>
        [Required]
        public float ProcessTimeProductQCorrLifetime { get; set; }

        [Required]
        public float ProcessTimeProductQCorr { get; set; }
        #endregion

        #region Assembly
        [Required]
        public float RTYComponent { get; set; } = 1;

        /// <summary>
        /// Verkettungsgrad Prozess
        /// </summary>
        [Required]
        public float RolledThroughputYield { get; set; } = 1;
        #endregion
        #endregion

        #region Indiv
        [Required(AllowEmptyStrings = true)]
        public string Memo { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string ManuMaterial { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string ManuProcess { get; set; } = string.Empty;

        [Required]
        public bool TimeRelease { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string TimeReleasePerson { get; set; } = string.Empty;

        /// <summary>
        /// Flag, die angibt ob die Werkzeugkosten AfA-relevant sind
        /// </summary>
        [Required]
        public bool AssemblyDepreciation { get; set; } = true;

        /// <summary>
        /// Flag, die angibt, ob der MaschinenStundensatz oder der Stundensatz verwendet werden sollen
        /// </summary>
        [Required]
        public bool UseMachineHourlyRate { get; set; } = true;

        /// <summary>
        /// Bezeichnung für die Gruppierung und Verwendung von Produkten im Projekt
        /// z.b. Platinenrevision 1  / Platinenrevision 2 für Gleichteilenutzung - spart auch Einzelteil in EQM
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string FunctionGroup { get; set; } = string.Empty;

        [NotMapped]
        [StringLength(30)]
        public string FunctionGroup_Background
        {
            get
            {
                // The orange highlight applies only when a group is selected and it equals this
                // product's FunctionGroup. With an empty selection, no row is highlighted.
                if (SelectedFunctionGroup != null && SelectedFunctionGroup != string.Empty && FunctionGroup == SelectedFunctionGroup)
                    return "DarkOrange";

                return string.Empty;
            }
        }

        [Required]
        public float CO2Item { get; set; }

        [Required]
        public float CO2Process { get; set; }

        /// <summary>
        /// The unit columns are fixed at three characters in the database.
        /// </summary>
        [Required]
        [Column(TypeName = "nchar(3)")]
        public string CO2ItemUnit { get; set; } = string.Empty;

        [Required]
        [Column(TypeName = "nchar(3)")]
        public string CO2ProcessUnit { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(256)]
        public string DFMFile { get; set; } = string.Empty;

        public virtual BinaryData? DFMHeadImage { get; set; }

        public string DFMAnalysis { get; set; } = string.Empty;
        #endregion

        #region Object changes
        [Required]
        [ForeignKey("ProductEntryType")]
        public int ProductEntryTypeID
        {
            get
            {
                return this._productEntryTypeID;
            }
            set
            {
                // Icon is derived from this ID, so any binding to Icon also has to be told about
                // the change.
                this._productEntryTypeID = value;
                OnPropertyChanged(nameof(ProductEntryTypeID));

                //Rückgabe für geänderte Werte des Icons bei geändertem Typ
                OnPropertyChanged(nameof(Icon));
            }
        }

        private int _productEntryTypeID;

        [Required]
        [ForeignKey("ProductEntryTypeID")]
        [XmlIgnore]
        public virtual ProductEntryType ProductEntryType { get; set; }

        [ForeignKey("ProcurementType")]
        public int? ProcurementTypeID { get; set; }

        [ForeignKey("ProcurementTypeID")]
        [XmlIgnore]
        public virtual ProcurementType? ProcurementType { get; set; }

        [Required]
        [ForeignKey("TimeType")]
        public int TimeTypeID { get; set; }

        [Required]
        [ForeignKey("TimeTypeID")]
        [XmlIgnore]
        public virtual TimeType TimeType { get; set; }

        /// <summary>
        /// These are the child products, the inverse of ParentProduct.
        /// </summary>
        public virtual ObservableCollection<Product> Products { get; set; } = new ObservableCollection<Product>();

        [XmlIgnore]
        public virtual ObservableCollection<ProductManu> ProductManu { get; set; } = new ObservableCollection<ProductManu>();

        [XmlIgnore]
        public virtual List<IdeaItemPre> IdeaItemsPre { get; set; } = new List<IdeaItemPre>();

        public virtual ObservableCollection<IdeaPackageIdea> IdeaPackageIdea { get; set; } = new ObservableCollection<IdeaPackageIdea>();
        #endregion

        #region Views
        [NotMapped]
        [XmlIgnore]
        public List<Idea> LinkedIdeas { get; set; } = new List<Idea>();

        [NotMapped]
        [XmlIgnore]
        public bool? IsSelected { get; set; } = false;

        [NotMapped]
        [XmlIgnore]
        public string Indentation { get; set; } = string.Empty;

        /// <summary>
        /// This is not stored. It exists only as a view value and is never read from the database.
        /// </summary>
        [Required]
        [NotMapped]
        [XmlIgnore]
        public string Discriminator { get; set; } = string.Empty;

        [NotMapped]
        public string SelectedFunctionGroup { get; set; } = string.Empty;

        public string Icon
        {
            get
            {
                string path = @"/QualeMex;component/Images/";

                // Types 4 and 6 share the assembly image. Any unknown type falls back to the part
                // image.
                switch (ProductEntryTypeID)
                {
                    case 1:
                        return path + @"Product_Head.png";
                    case 2:
                        return path + @"Product_Part.png";
                    case 3:
                        return path + @"Product_Process.png";
                    case 4:
                        return path + @"Product_Assembly.png";
                    case 5:
                        return path + @"Product_Check.png";
                    case 6:
                        return path + @"Product_Assembly.png";
                        default:
                        return path + @"Product_Part.png";
                }
            }
        }

        public int EstimationLevel { get; set; } = 1;
        #endregion
    }
}
