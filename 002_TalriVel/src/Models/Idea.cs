/*
 * Models an improvement idea whose cost, weight and CO2 effects come mostly from the difference
 * between its "post" and "pre" component item lists. That difference is scaled by a variant share
 * taken from its variant restrictions and spread over the owning project's amortization or
 * life-cycle quantity. Stored figures such as DirectCosts, InvestmentCosts, Weight, CO2 and the
 * four _Buff totals act as cached values that UpdateBufferFields refreshes from the item lists,
 * while the many NotMapped getters recompute on every read. Setters for cost, selection and status
 * raise change notifications for the display-only color properties that depend on them. A risk
 * model (FactorF, FactorG, CalcResult, CalcRanking) weights development, investment and direct
 * costs by risk level IDs, and static helpers find where yearly ROI curves cross zero or each
 * other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    /// <summary>
    /// Holds persisted idea data, navigation references and computed figures; many computed members
    /// read Project and the item lists, so these must be loaded before those members are read.
    /// </summary>
    public class Idea : ModelHistory
    {
        /// <summary>
        /// Nummer der Idee
        /// </summary>
        private string _number = string.Empty;
        public Idea() { }

        /// <summary>
        /// Required with AllowEmptyStrings lets validation accept an empty string while still
        /// rejecting null, and StringLength caps the value at 20 characters; the text properties
        /// below repeat this pattern with their own limits.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(20)]
        public string Number
        {
            get { return this._number; }
            set { SetProperty(ref this._number, value); }
        }

        [Required(AllowEmptyStrings = true)]
        [StringLength(20)]
        public string Version { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string Description { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        public string Category { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(500)]
        public string Features { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(500)]
        public string Restrictions { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string FunctionCarrier { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string Function { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string PreCondition { get; set; } = string.Empty;

        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string PostCondition { get; set; } = string.Empty;

        private decimal _directCosts;
        /// <summary>
        /// Direkte Mehrkosten je Bauteil in Euro, aufsummiert über IdeaItemPre/-Post 
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal DirectCosts
        {
            get { return _directCosts; }
            set
            {
                // Notifications are raised only when the value actually changes; besides
                // DirectCosts they name the per-product totals and their colors, which read this
                // value through DirectCosts_Def when the idea has no items.
                if (_directCosts != value)
                {
                    _directCosts = value;
                    // Datenbindungen aktualisieren
                    base.OnPropertyChanged(nameof(DirectCosts));
                    base.OnPropertyChanged(nameof(TotalCostsAmortPerProduct_Variants));
                    base.OnPropertyChanged(nameof(TotalCostsLifeCyclePerProduct_Variants));
                    base.OnPropertyChanged(nameof(TotalCostsLifeCyclePerProduct_Variants_Buff));
                    base.OnPropertyChanged(nameof(TotalCostsAmort_Foreground));
                    base.OnPropertyChanged(nameof(TotalCostsLifeCycle_Foreground));
                }
            }
        }

        private decimal _investmentCosts;
        /// <summary>
        /// Investitions-Mehrkosten (Werkzeuge, Auslegung, Messgeräte, Schaltanlagen etc.) in Euro (EUR) je Bauteil, aufsummiert über IdeaItemPre/-Post
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal InvestmentCosts {
            get { return this._investmentCosts; }
            set {
                // Same change check and notification list as DirectCosts, because the totals read
                // this value through InvestmentCosts_Def and InvestmentCosts_Total whenever the
                // item investment sum is zero.
                if (_investmentCosts != value)
                {
                    _investmentCosts = value;
                    // Datenbindungen aktualisieren
                    base.OnPropertyChanged(nameof(InvestmentCosts));
                    base.OnPropertyChanged(nameof(TotalCostsAmortPerProduct_Variants));
                    base.OnPropertyChanged(nameof(TotalCostsLifeCyclePerProduct_Variants));
                    base.OnPropertyChanged(nameof(TotalCostsLifeCyclePerProduct_Variants_Buff));
                    base.OnPropertyChanged(nameof(TotalCostsAmort_Foreground));
                    base.OnPropertyChanged(nameof(TotalCostsLifeCycle_Foreground));
                }
            } 
        }

        /// <summary>
        /// Aufsummierung der detaillierten Gewichtsdifferenzen über IdeaItemPre/-Post
        /// </summary>
        [Required]
        public float Weight { get; set; }

        /// <summary>
        /// Gewichtsunit des IdeaItem für den Gesamtvergleich
        /// </summary>
        [Required]
        [Column(TypeName = "nchar(3)")]
        public string WeightUnit { get; set; } = string.Empty;

        /// <summary>
        /// Aufsummierung der detaillierten CO2-Differenzen über IdeaItemPre/-Post
        /// </summary>
        [Required]
        public float CO2 { get; set; }

        /// <summary>
        /// Idee ist geistiges Eigentum
        /// </summary>
        [Required]
        public bool Protected { get; set; }

        /// <summary>
        /// Mögliches Jahr Serieneinführung
        /// </summary>
        public Int32? ImplementYear { get; set; }

        /// <summary>
        /// Extern geschätzte Entwicklungsaufwände in Stunden
        /// </summary>
        [Required]
        public decimal DevSpendHours { get; set; }

        /// <summary>
        /// Einmalige Entwicklungskosten (geschätzt ohne Stunden) in Euro
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal DevInvestCostsEstTotalPart { get; set; }

        /// <summary>
        /// Einmalige direkte Entwicklungskosten (geschätzt ohne Stunden) in Euro
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal DevInvestDirectTotalPart { get; set; }

        /// <summary>
        /// Zusätzliche Kosten in Euro
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal AdditionalExpenses { get; set; }

        /// <summary>
        /// Zeitpunkt der letzten Statusänderung
        /// </summary>
        [Required]
        public DateTime StatusChangedDate { get; set; }

        /// <summary>
        /// Written by the Status setter with the current UserID, together with StatusChangedDate,
        /// when an existing status is replaced by a different one.
        /// </summary>
        [Required]
        [StringLength(50)]
        public string StatusChangedUser { get; set; } = string.Empty;

        private string _rejectReason = string.Empty;
        /// <summary>
        /// Grund für das Ablehnen einer Idee
        /// </summary>
        [Required]
        public string RejectReason
        {
            get => _rejectReason;
            set
            {
                // Unlike the cost setters, this assignment and its notification happen on every
                // set, even when the text is unchanged.
                this._rejectReason = value;
                base.OnPropertyChanged(nameof(RejectReason));
            }
        }

        /// <summary>
        /// Defaults to true, which makes TotalShare multiply the restriction shares together; false
        /// makes TotalShare add them instead.
        /// </summary>
        [Required]
        public bool VariantCalculationCombined { get; set; } = true;

        /// <summary>
        /// Get/Set: keine Berechnung der Kennzahlen bezogen auf Variante, d.h. Idee wird ohne Variantenanteilsberechnung oder Idea_Item berechnet
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool VariantCalculationNotCombined
        {
            // Has no storage of its own and is the inverse of VariantCalculationCombined, so
            // binding to either one edits the same persisted flag.
            get { return !VariantCalculationCombined; }
            set { VariantCalculationCombined = !value; }
        }

        /// <summary>
        /// Blender Skizze nach Serieneinführung
        /// </summary>
        public Byte[]? Sketch_Post_Thumbnail { get; set; }

        /// <summary>
        /// FK des Clients
        /// </summary>
        [ForeignKey("Client")]
        public Guid ClientID { get; set; }

        /// <summary>
        /// Referenz auf Client
        /// </summary>
        [Required]
        [ForeignKey("ClientID")]
        [XmlIgnore]
        public virtual Client Client { get; set; } = null!;

        /// <summary>
        /// FK des zugeordneten Projektes
        /// </summary>
        [ForeignKey("Project")]
        public Guid ProjectID { get; set; }

        /// <summary>
        /// Referenz auf zugeordnetes Projekt
        /// </summary>
        [Required]
        [ForeignKey("ProjectID")]
        [XmlIgnore]
        public virtual Project Project { get; set; } = null!;

        /// <summary>
        /// Liste assozierte Bauteilexemplare im Ausgangszustand
        /// </summary>
        public virtual List<IdeaItemPre> IdeaItemsPre { get; set; } = new List<IdeaItemPre>();

        /// <summary>
        /// Liste assozierte Bauteilexemplare im Zielzustand
        /// </summary>
        public virtual List<IdeaItemPost> IdeaItemsPost { get; set; } = new List<IdeaItemPost>();

        /// <summary>
        /// Liste assozierte Varianteneinschränkungen
        /// </summary>
        public virtual List<IdeaVariantRestriction> IdeaRestrictions { get; set; } = new List<IdeaVariantRestriction>();

        public virtual List<IdeaSecond> IdeaSeconds { get; set; } = new List<IdeaSecond>();

        /// <summary>
        /// Getter/Setter: risk assigned to Function 
        /// </summary>
        public virtual IdeaRisk? RiskFunction { get; set; }

        /// <summary>
        /// Getter/Setter: risk assigned to Cost 
        /// </summary>
        public virtual IdeaRisk? RiskCost { get; set; }

        /// <summary>
        /// Getter/Setter: risk assigned to Time 
        /// </summary>
        public virtual IdeaRisk? RiskTime { get; set; }

        /// <summary>
        /// Getter/Setter: risk assigned to Weight 
        /// </summary>
        public virtual IdeaRisk? RiskWeight { get; set; }

        /// <summary>
        /// Getter/Setter: risk assigned to CO2 
        /// </summary>
        public virtual IdeaRisk? RiskCO2 { get; set; }

        /// <summary>
        /// Getter/Setter: risk assigned to Repair 
        /// </summary>
        public virtual IdeaRisk? RiskRepair { get; set; }

        /// <summary>
        /// Liste von Arbeitspaketen
        /// </summary>
        public virtual List<ActionAssign> ActionAssignments { get; set; } = new List<ActionAssign>();

        public virtual ObservableCollection<IdeaPackageIdea> IdeaPackageIdea { get; set; } = new ObservableCollection<IdeaPackageIdea>();

        public virtual IdeaRelation? Relation { get; set; }

        public virtual ProjectState? ProjectStateAtCreation { get; set; }

        public virtual ProjectState? ProjectStateCompleteUntil { get; set; }

        public virtual BinaryData? Sketch_Pre { get; set; }

        public virtual BinaryData? Sketch_Post { get; set; }

        public virtual BinaryData? Sketch_Finished { get; set; }

        /// <summary>
        /// Marked NotMapped and XmlIgnore, so it is neither stored by the database mapping nor
        /// serialized; it holds only what a caller assigns.
        /// </summary>
        [Required]
        [NotMapped]
        [XmlIgnore]
        public string Discriminator { get; set; } = string.Empty;

        [NotMapped]
        [XmlIgnore]
        public string GroupName { get; set; } = string.Empty;

        [NotMapped]
        [XmlIgnore]
        public string ProductElementConflict { get; set; } = string.Empty;

        [NotMapped]
        [XmlIgnore]
        public string PostItemComment { get; set; } = string.Empty;

        /// <summary>
        /// Foreign key value that the InnoPrinciple1 setter keeps in step with the assigned object.
        /// </summary>
        public int? InnoPrincipleID1 { get; set; }

        /// <summary>
        /// The backing object is not persisted, so after loading only InnoPrincipleID1 holds the
        /// link, and InnoPrinciple1 stays null until something assigns it.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        private InnoPrinciple? _innoPrinciple1;

        [NotMapped]
        [XmlIgnore]
        public InnoPrinciple? InnoPrinciple1
        {
            get { return _innoPrinciple1; }
            set
            {
                // Null is ignored, so the previous object and ID stay in place; an object with ID
                // 0 clears the key to null, and any other ID is copied into InnoPrincipleID1.
                if (value != null)
                {
                    _innoPrinciple1 = value;

                    // The key is written only when it differs; for example, assigning a principle
                    // with ID 7 while InnoPrincipleID1 is already 7 leaves the key untouched.
                    if (this.InnoPrincipleID1 != value.ID)
                    {
                        if (value.ID == 0)
                            this.InnoPrincipleID1 = null;
                        else
                            this.InnoPrincipleID1 = value.ID;
                    }
                }

            }
        }

        /// <summary>
        /// Foreign key kept in step by the InnoPrinciple2 setter under the same rules as
        /// InnoPrinciple1.
        /// </summary>
        public int? InnoPrincipleID2 { get; set; }

        [NotMapped]
        [XmlIgnore]
        private InnoPrinciple? _innoPrinciple2;
        [NotMapped]
        [XmlIgnore]
        public InnoPrinciple? InnoPrinciple2
        {
            get { return _innoPrinciple2; }
            set
            {
                // Null keeps the old object and key; ID 0 clears InnoPrincipleID2, and any other
                // ID is copied into it.
                if (value != null)
                {
                    _innoPrinciple2 = value;

                    if (this.InnoPrincipleID2 != value.ID)
                    {
                        if (value.ID == 0)
                            this.InnoPrincipleID2 = null;
                        else
                            this.InnoPrincipleID2 = value.ID;
                    }
                }
            }
        }

        /// <summary>
        /// Foreign key kept in step by the InnoPrinciple3 setter under the same rules as
        /// InnoPrinciple1.
        /// </summary>
        public int? InnoPrincipleID3 { get; set; }

        [NotMapped]
        [XmlIgnore]
        private InnoPrinciple? _innoPrinciple3;
        [NotMapped]
        [XmlIgnore]
        public InnoPrinciple? InnoPrinciple3
        {
            get { return _innoPrinciple3; }
            set
            {
                // Null keeps the old object and key; ID 0 clears InnoPrincipleID3, and any other
                // ID is copied into it.
                if (value != null)
                {
                    _innoPrinciple3 = value;

                    if (this.InnoPrincipleID3 != value.ID)
                    {
                        if (value.ID == 0)
                            this.InnoPrincipleID3 = null;
                        else
                            this.InnoPrincipleID3 = value.ID;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the display label: Number "I-7", Version "" and Description "Seal" give "I-7 -
        /// Seal", while Version "2" gives "I-7 / 2 - Seal"; a null Version also takes the first
        /// form.
        /// </summary>
        public string GetNumberVersionName()
        {
            if (string.IsNullOrEmpty(this.Version))
                return $"{this.Number} - {this.Description}";
            else
                return $"{this.Number} / {this.Version} - {this.Description}";
        }

        /// <summary>
        /// Recomputed on each read, so it reflects later changes to Number, Version or Description.
        /// </summary>
        public string NumberVersionName => GetNumberVersionName();

        /// <summary>
        /// Aktuell zugewiesener Status
        /// </summary>
        private IdeaStatus _ideaStatus = null!;

        [Required]
        [Column(TypeName = "nchar(3)")]
        public string DirectCostsCur { get; set; } = string.Empty;

        [Required]
        [Column(TypeName = "nchar(3)")]
        public string InvestmentCostsCur { get; set; } = string.Empty;

        [Required]
        [Column(TypeName = "nchar(3)")]
        public string DevInvestCostsEstTotalPartCur { get; set; } = string.Empty;

        [Required]
        [Column(TypeName = "nchar(3)")]
        public string DevInvestDirectTotalPartCur { get; set; } = string.Empty;

        [Required]
        [Column(TypeName = "nchar(3)")]
        public string AdditionalExpensesCur { get; set; } = string.Empty;

        [NotMapped]
        [XmlIgnore]
        public bool IsGroupStart { get; set; } = false;

        /// <summary>
        /// The backing field starts as null! and is not checked, so Status can return null until
        /// one is assigned.
        /// </summary>
        public virtual IdeaStatus Status
        {
            get => this._ideaStatus;
            set
            {
                // The change stamp is skipped on the first assignment, when the field is still
                // null, and on re-assigning the same instance; it copies UserID, so UserID must be
                // set before a real status change.
                if ((this._ideaStatus != null) && (this._ideaStatus != value))
                {
                    this.StatusChangedUser = this.UserID;
                    this.StatusChangedDate = DateTime.UtcNow;
                }

                this._ideaStatus = value;
                base.OnPropertyChanged(nameof(Status));
            }
        }

        #region Foreground Properties

        /// <summary>
        /// Get/Set: true = Idee wurde als Bestandteil eines Produktpaketes ausgewählt
        /// </summary>
        private bool _isSelected = false;
        [NotMapped]
        [XmlIgnore]
        public bool IsSelected
        {
            get => _isSelected; 
            set
            {
                // The change check keeps bound views from refreshing needlessly;
                // TileBorder_Foreground is notified as well because its color depends on this
                // flag.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    base.OnPropertyChanged(nameof(IsSelected));
                    base.OnPropertyChanged(nameof(TileBorder_Foreground));
                }
            }
        }

        /// <summary>
        /// Get/Set: true = Idee wurde bereits einem Produktpaket zugeordnet
        /// </summary>
        private bool _isAssignedToPackage = false;
        [NotMapped]
        [XmlIgnore]
        public bool IsAssignedToPackage
        {
            get => _isAssignedToPackage;
            set
            {
                // TileBorder_Foreground is notified too, because the border color falls back to
                // this flag when the idea is not selected.
                if (_isAssignedToPackage != value)
                {
                    _isAssignedToPackage = value;
                    base.OnPropertyChanged(nameof(IsAssignedToPackage));
                    base.OnPropertyChanged(nameof(TileBorder_Foreground));
                }
            }
        }

        /// <summary>
        /// Get: Farbe der Randeinfassung der Tile, wenn Idea im Produktpaket-Manager verwendet wird.
        /// </summary>
        [StringLength(30)]
        [NotMapped]
        public string TileBorder_Foreground
        {
            // Selection takes priority over package assignment: selected gives Green, otherwise
            // assigned gives Orange, otherwise LightGray.
            get
            {
                if (IsSelected)
                    return "Green";
                else if (IsAssignedToPackage)
                    return "Orange";
                else
                    return "LightGray";
            }
        }

        /// <summary>
        /// Get: Farbe der Schriftfarbe der Textbox NachV
        /// </summary>
        [NotMapped]
        [StringLength(30)]
        public string TotalCostsAmort_Foreground
        {
            // A positive per-product total (extra cost) gives Red, a negative one (saving) gives
            // Green, and exactly zero gives an empty string.
            get
            {
                if (TotalCostsAmortPerProduct_Variants > 0)
                    return "Red";
                else if (TotalCostsAmortPerProduct_Variants < 0)
                    return "Green";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Get: Farbe der Schriftfarbe der Textbox NachV
        /// </summary>
        [NotMapped]
        [StringLength(30)]
        public string TotalCostsLifeCycle_Foreground
        {
            // Same sign-to-color rule as TotalCostsAmort_Foreground, applied to the life-cycle
            // per-product total.
            get
            {
                if (TotalCostsLifeCyclePerProduct_Variants > 0)
                    return "Red";
                else if (TotalCostsLifeCyclePerProduct_Variants < 0)
                    return "Green";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reads AdjustedResult, which runs CalcResult and throws when Project is null, so this
        /// getter throws in that case too.
        /// </summary>
        [NotMapped]
        [StringLength(30)]
        public string AdjustedResult_Foreground
        {
            get
            {
                if (this.AdjustedResult > 0)
                    return "Red";
                else if (this.AdjustedResult < 0)
                    return "Green";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reads AdjustedRanking; CalcRanking returns 0 or -(1 + res), so Red appears only when res
        /// is below -1.
        /// </summary>
        [NotMapped]
        [StringLength(30)]
        public string AdjustedRanking_Foreground
        {
            get
            {
                if (this.AdjustedRanking > 0)
                    return "Red";
                else if (this.AdjustedRanking < 0)
                    return "Green";
                else
                    return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Refreshes the cached stored values from the item lists and the project; the steps run in
        /// dependency order so later values see the ones refreshed before them.
        /// </summary>
        public void UpdateBufferFields()
        {
            // Copies each linked product variant's current share into its restriction first, so
            // TotalShare below uses up-to-date project shares; restrictions without a variant ID,
            // or whose variant is not in Project.ProductVariants, keep their own share.
            foreach (var item in IdeaRestrictions.Where(v => v.ProductVariantID != null))
            {
                var pv = Project.ProductVariants.FirstOrDefault(pv => pv.ID == item.ProductVariantID);
                if (pv != null && item.VariantShare != pv.VariantShare)
                    item.VariantShare = pv.VariantShare;
            }

            // When either list is null, nothing below runs, so HasItems, the stored figures and
            // the buffers all keep their old values.
            if ((this.IdeaItemsPre != null) && (this.IdeaItemsPost != null))
            {
                // With no items, only HasItems is cleared; the stored Weight, CO2 and costs are
                // left as entered, because the _Def getters fall back to them.
                if ((this.IdeaItemsPre.Count == 0) && (this.IdeaItemsPost.Count == 0))
                {
                    if (this.HasItems)
                        this.HasItems = false;
                }
                else
                {
                    if (!this.HasItems)
                        this.HasItems = true;

                    // Each stored value is written only when it differs, so the cost setters raise
                    // notifications only for real changes.
                    if (this.Weight != Weight_Items)
                        this.Weight = Weight_Items;

                    if (this.CO2 != CO2_Items)
                        this.CO2 = CO2_Items;

                    // DirectCosts receives DirectCosts_Variants, which is already multiplied by
                    // TotalShare and rounded, whereas Weight, CO2 and InvestmentCosts receive
                    // unscaled item differences.
                    if (this.DirectCosts != DirectCosts_Variants)
                        this.DirectCosts = DirectCosts_Variants;

                    // InvestmentCosts is set before the totals below because InvestmentCosts_Total
                    // reads it whenever the item investment sum is zero.
                    if (this.InvestmentCosts != InvestmentCosts_Items)
                        this.InvestmentCosts = InvestmentCosts_Items;
                }

                // The buffered totals come last because they depend on the shares and investment
                // refreshed above; the ByTime getters read Project without a null check, so
                // Project must be set here.
                if (this.TotalCostsAmortByTime_Variants_Buff != TotalCostsAmortByTime_Variants)
                    this.TotalCostsAmortByTime_Variants_Buff = TotalCostsAmortByTime_Variants;

                if (this.TotalCostsAmortPerProduct_Variants_Buff != TotalCostsAmortPerProduct_Variants)
                    this.TotalCostsAmortPerProduct_Variants_Buff = TotalCostsAmortPerProduct_Variants;

                if (this.TotalCostsLifeCycleByTime_Variants_Buff != TotalCostsLifeCycleByTime_Variants)
                    this.TotalCostsLifeCycleByTime_Variants_Buff = TotalCostsLifeCycleByTime_Variants;

                if (this.TotalCostsLifeCyclePerProduct_Variants_Buff != TotalCostsLifeCyclePerProduct_Variants)
                    this.TotalCostsLifeCyclePerProduct_Variants_Buff = TotalCostsLifeCyclePerProduct_Variants;
            }
        }

        /// <summary>
        /// True whenever ProductElementConflict is anything other than the empty string.
        /// </summary>
        public bool HasProductElementConflicts => (this.ProductElementConflict != string.Empty);

        /// <summary>
        /// Not persisted; the Status setter copies it into StatusChangedUser, so it must hold the
        /// acting user before a status change.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public string UserID { get; set; } = null!;

        /// <summary>
        /// Hilfsfeld für die Darstellung im IdeaListControl:
        /// false: es sind keine Bauteilexemplar weder ProductElement noch ProductElePost zugeordnet.
        /// true: es sind Bauteilexemplare bzw. Produkte zugeordnet
        /// </summary>
        public bool HasItems { get; set; }

        /// <summary>
        /// Cached copies of the four total getters, written only by UpdateBufferFields; they go
        /// stale when items, shares or project quantities change until that method runs again.
        /// </summary>
        public decimal TotalCostsAmortByTime_Variants_Buff { get; set; }
        public decimal TotalCostsAmortPerProduct_Variants_Buff { get; set; }
        public decimal TotalCostsLifeCycleByTime_Variants_Buff { get; set; }
        public decimal TotalCostsLifeCyclePerProduct_Variants_Buff { get; set; }

        [NotMapped]
        [XmlIgnore]
        public decimal DevCostsEst
        {
            get
            {
                // For example, HourlyRateDev 80, DevSpendHours 10 and AdditionalExpenses 200 give
                // 1000; without a Project the result is 0, even if AdditionalExpenses is set.
                var ret = 0.0M;
                if (this.Project != null)
                    ret = this.Project.HourlyRateDev * this.DevSpendHours + this.AdditionalExpenses;

                return ret;
            }
        }

        [NotMapped]
        [XmlIgnore]
        public decimal DevCostsEstPart
        {
            get
            {
                decimal devCostsEstPart = 0;

                if (this.Project != null)
                {
                    // The division is guarded: a zero quantity leaves 0. For example, 1000 / 500
                    // gives 2, rounded to CurrentSettings.IdeaItemDecimalPlaces with midpoints
                    // rounded away from zero.
                    if (this.Project.AmortManuQuant != 0)
                        devCostsEstPart = this.DevCostsEst / this.Project.AmortManuQuant;
                }

                return decimal.Round(devCostsEstPart, CurrentSettings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Counts only items with no OriginalID and no DeleteDate, and takes post minus pre, so a
        /// negative value is a saving; a pre item with labor 1 and 2 parts at 3 (7) against a post
        /// item with labor 1 and 1 part at 4 (5) gives -2.
        /// </summary>
        [NotMapped]
        public decimal DirectCosts_Items =>
            this.IdeaItemsPost.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.LaborCost + i.NumberOfParts * i.PartCost) -
            this.IdeaItemsPre.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.LaborCost + i.NumberOfParts * i.PartCost);

        /// <summary>
        /// Same filter and per-item cost as DirectCosts_Items, applied to the pre list alone.
        /// </summary>
        [NotMapped]
        public decimal DirectCosts_Pre =>
            this.IdeaItemsPre.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.LaborCost + i.NumberOfParts * i.PartCost);

        /// <summary>
        /// Same filter and per-item cost as DirectCosts_Items, applied to the post list alone.
        /// </summary>
        [NotMapped]
        public decimal DirectCosts_Post =>
            this.IdeaItemsPost.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.LaborCost + i.NumberOfParts * i.PartCost);

        [NotMapped]
        public float TotalShare
        {
            get
            {
                // In combined mode the factor starts at 1 and is multiplied by each restriction
                // share divided by 100; otherwise it starts at 0 and those shares are added.
                float share = 1.0f;

                if (!this.VariantCalculationCombined)
                    share = 0.0f;

                foreach (var r in this.IdeaRestrictions)
                {
                    if (this.VariantCalculationCombined)
                        share *= r.VariantShare/100;
                    else
                        share += r.VariantShare/100;
                }

                // Without restrictions the summed share would stay 0, so it is reset to 1; in
                // combined mode an empty list already leaves 1.
                if (!this.VariantCalculationCombined && this.IdeaRestrictions.Count == 0)
                    share = 1.0f;

                return share;
            }
        }

        /// <summary>
        /// Scales the item or stored direct cost by the variant share; for example, -2 with a share
        /// of 0.5 gives -1, rounded to IdeaItemDecimalPlaces.
        /// </summary>
        [NotMapped]
        public decimal DirectCosts_Variants => Math.Round(this.DirectCosts_Def * (decimal)this.TotalShare, CurrentSettings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero);

        [NotMapped]
        public decimal DirectCosts_Pre_Variants => Math.Round(DirectCosts_Pre * (decimal)this.TotalShare, CurrentSettings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero);

        [NotMapped]
        public decimal DirectCosts_Post_Variants => Math.Round(DirectCosts_Post * (decimal)this.TotalShare, CurrentSettings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero);

        [NotMapped]
        public decimal DirectCosts_Def
        {
            get
            {
                // Falls back to the stored DirectCosts only when the item difference is zero and
                // both lists are empty; items whose costs cancel out give 0 rather than the stored
                // value.
                if ((this.DirectCosts_Items == 0) && (this.IdeaItemsPost.Count == 0) && (this.IdeaItemsPre.Count == 0))
                    return this.DirectCosts;
                else
                    return this.DirectCosts_Items;
            }
        }

        /// <summary>
        /// Same item filter and post-minus-pre rule as DirectCosts_Items, but summing each item's
        /// InvestSum.
        /// </summary>
        [NotMapped]
        public decimal InvestmentCosts_Items =>
            this.IdeaItemsPost.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.InvestSum) -
            this.IdeaItemsPre.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.InvestSum);

        [NotMapped]
        public decimal InvestmentCosts_Pre =>
            this.IdeaItemsPre.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.InvestSum);

        [NotMapped]
        public decimal InvestmentCosts_Post =>
            this.IdeaItemsPost.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.InvestSum);

        /// <summary>
        /// Adds the development estimate to the chosen investment; for example, 500 plus
        /// DevCostsEst 1000 gives 1500, which is 0 in the second term when Project is null.
        /// </summary>
        [NotMapped]
        public decimal InvestmentCosts_Total => this.InvestmentCosts_Def + this.DevCostsEst;

        [NotMapped]
        public decimal InvestmentCosts_Def
        {
            get
            {
                // Unlike DirectCosts_Def, the fallback depends only on the sum being zero, so
                // items with cancelling investments also fall back to the stored InvestmentCosts.
                if (this.InvestmentCosts_Items == 0)
                    return this.InvestmentCosts;
                else
                    return this.InvestmentCosts_Items;
            }
        }

        /// <summary>
        /// Post-minus-pre sum of WeightSum over items that have no OriginalID and no DeleteDate.
        /// </summary>
        [NotMapped]
        public float Weight_Items =>
            this.IdeaItemsPost.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.WeightSum) -
            this.IdeaItemsPre.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.WeightSum);

        [NotMapped]
        public float Weight_Def
        {
            get
            {
                // Uses the item difference when it is nonzero, otherwise the stored Weight, which
                // covers both the no-items case and items that cancel out.
                if (this.Weight_Items != 0)
                    return this.Weight_Items;
                else
                    return this.Weight;
            }
        }

        /// <summary>
        /// Adds the material (CO2Item) and process (CO2Process) differences, each taken post minus
        /// pre over the same filtered items.
        /// </summary>
        [NotMapped]
        public float CO2_Items =>
            this.IdeaItemsPost.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.CO2Item) -
            this.IdeaItemsPre.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.CO2Item) +
            this.IdeaItemsPost.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.CO2Process) -
            this.IdeaItemsPre.Where(i => (i.OriginalID == null) && (i.DeleteDate == null)).Sum(i => i.CO2Process);

        [NotMapped]
        public float CO2_Def
        {
            get
            {
                // Uses the item difference when it is nonzero, otherwise the stored CO2 value.
                if (this.CO2_Items != 0)
                    return this.CO2_Items;
                else
                    return this.CO2;
            }
        }

        /// <summary>
        /// Direct cost over the amortization quantity plus one-off investment; for example, -1
        /// times 1000 plus 1500 gives 500. Project is read without a check here.
        /// </summary>
        [NotMapped]
        public decimal TotalCostsAmortByTime_Variants => (this.DirectCosts_Variants * this.Project.AmortManuQuant) + this.InvestmentCosts_Total;

        [NotMapped]
        public decimal TotalCostsAmortPerProduct_Variants
        {
            get
            {
                decimal totalCostsAmortPerItem = 0;

                // Divides the amortization total by the same quantity; for example, 500 / 1000
                // gives 0.5. The result is 0 when Project is missing or the quantity is 0.
                if (this.Project != null && this.Project.AmortManuQuant != 0)
                {
                    totalCostsAmortPerItem = this.TotalCostsAmortByTime_Variants / this.Project.AmortManuQuant;
                }

                return decimal.Round(totalCostsAmortPerItem, CurrentSettings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Same form as the amortization total, but multiplied by LifeCycleManuQuant.
        /// </summary>
        [NotMapped]
        public decimal TotalCostsLifeCycleByTime_Variants => (this.DirectCosts_Variants * this.Project.LifeCycleManuQuant) + this.InvestmentCosts_Total;

        [NotMapped]
        public decimal TotalCostsLifeCyclePerProduct_Variants
        {
            get
            {
                decimal totalCostsLifeCyclePerItem = 0;

                // Divides by LifeCycleManuQuant, giving 0 when Project is missing or that quantity
                // is 0; rounded like the amortization figure.
                if (this.Project != null && this.Project.LifeCycleManuQuant != 0)
                {
                    totalCostsLifeCyclePerItem = this.TotalCostsLifeCycleByTime_Variants / this.Project.LifeCycleManuQuant;
                }

                return decimal.Round(totalCostsLifeCyclePerItem, CurrentSettings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero);
            }
        }

        [NotMapped]
        public float TotalWeightAmortPerProduct_Variants
        {
            get
            {
                float totalWeightAmortPerItem = 0;

                // Since the ByTime weight is DirectWeight_Variants times the quantity, this
                // division returns DirectWeight_Variants again, apart from float rounding, rounded
                // to IdeaItemDecimalPlaces.
                if (this.Project != null && this.Project.AmortManuQuant != 0)
                {
                    totalWeightAmortPerItem = this.TotalWeightAmortByTime_Variants / this.Project.AmortManuQuant;
                }

                return (float)Math.Round(totalWeightAmortPerItem, CurrentSettings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero);
            }
        }

        [NotMapped]
        public float TotalWeightLifeCyclePerProduct_Variants
        {
            get
            {
                float totalWeightLifeCyclePerItem = 0;

                // The same cancellation applies here with LifeCycleManuQuant, so the result tracks
                // DirectWeight_Variants.
                if (this.Project != null && this.Project.LifeCycleManuQuant != 0)
                {
                    totalWeightLifeCyclePerItem = this.TotalWeightLifeCycleByTime_Variants / this.Project.LifeCycleManuQuant;
                }

                return (float)Math.Round(totalWeightLifeCyclePerItem, CurrentSettings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero);
            }
        }

        [NotMapped]
        public float TotalWeightAmortByTime_Variants => (this.DirectWeight_Variants * this.Project.AmortManuQuant);

        [NotMapped]
        public float TotalWeightLifeCycleByTime_Variants => (this.DirectWeight_Variants * this.Project.LifeCycleManuQuant);

        /// <summary>
        /// Scales Weight_Def by the variant share and rounds to three decimals, independent of the
        /// configured item decimal places.
        /// </summary>
        [NotMapped]
        public float DirectWeight_Variants => (float)Math.Round(this.Weight_Def * this.TotalShare, 3, MidpointRounding.AwayFromZero);

        [NotMapped]
        public float TotalCO2AmortPerProduct_Variants
        {
            get
            {
                float totalCO2AmortPerItem = 0;

                // Multiplying and dividing by AmortManuQuant cancel, so this yields
                // DirectCO2_Variants again, apart from float rounding, rounded to three decimals.
                if (this.Project != null && this.Project.AmortManuQuant != 0)
                {
                    totalCO2AmortPerItem = this.TotalCO2AmortByTime_Variants / this.Project.AmortManuQuant;
                }

                return (float)Math.Round(totalCO2AmortPerItem, 3, MidpointRounding.AwayFromZero);
            }
        }

        [NotMapped]
        public float TotalCO2LifeCyclePerProduct_Variants
        {
            get
            {
                float totalCO2LifeCyclePerItem = 0;

                // As with the amortization figure, the quantity cancels and the result tracks
                // DirectCO2_Variants, rounded to three decimals.
                if (this.Project != null && this.Project.LifeCycleManuQuant != 0)
                {
                    totalCO2LifeCyclePerItem = this.TotalCO2LifeCycleByTime_Variants / this.Project.LifeCycleManuQuant;
                }

                return (float)Math.Round(totalCO2LifeCyclePerItem, 3, MidpointRounding.AwayFromZero);
            }
        }

        [NotMapped]
        public float TotalCO2AmortByTime_Variants => (this.DirectCO2_Variants * this.Project.AmortManuQuant);

        [NotMapped]
        public float TotalCO2LifeCycleByTime_Variants => (this.DirectCO2_Variants * this.Project.LifeCycleManuQuant);

        /// <summary>
        /// Scales CO2_Def by the variant share and rounds to three decimals.
        /// </summary>
        [NotMapped]
        public float DirectCO2_Variants => (float)Math.Round(this.CO2_Def * this.TotalShare, 3, MidpointRounding.AwayFromZero);

        public bool IsImplemented
        {
            get 
            {
                var isImplemented = false;
                // True only when a status is set and its Short code is "D"; a null status gives
                // false.
                if (this.Status != null && this.Status.Short == "D")
                    isImplemented = true;

                return isImplemented;
            }
        }

        /// <summary>
        /// Together with CurrentTimePeriod, this feeds AdjustedResult and AdjustedRanking; an unset
        /// value is the first enum member, NoUncertainties, and likewise Amortization.
        /// </summary>
        [NotMapped]
        public RiskMode CurrentRiskMode { get; set; }

        [NotMapped]
        public TimePeriod CurrentTimePeriod { get; set; }

        /// <summary>
        /// Recomputed on every read from the current mode and period, and throws through CalcResult
        /// when Project is null.
        /// </summary>
        public double AdjustedResult => this.CalcResult(this.CurrentRiskMode, this.CurrentTimePeriod);

        public double AdjustedRanking => this.CalcRanking(this.CurrentRiskMode, this.CurrentTimePeriod);

        public enum RiskMode 
        {
            NoUncertainties,
            Conservative,
            Pessimistic
        }

        public enum TimePeriod 
        { 
            Amortization,
            Lifecycle
        }

        /// <summary>
        /// Returns a multiplier around 1 that grows with the risk level: r is 0.5 times (risk - 1),
        /// so ID 3 gives r 1 and ID 5 gives r 2. A positive value is raised and a negative one
        /// lowered by r/3 (Conservative) or r/2 (Pessimistic); with ID 3 a positive cost gets 1.333
        /// or 1.5, and a negative one gets 0.667 or 0.5.
        /// </summary>
        private static double FactorF(double val, int risk, RiskMode mode)
        {
            double r = 0.5 * (risk - 1);

            // Risk ID 1 gives r 0 and a factor of 1 in every mode, as does NoUncertainties at any
            // level.
            if (mode == RiskMode.NoUncertainties || risk == 1)
                return 1;

            if (mode == RiskMode.Conservative)
            {
                return 1 + Math.Sign(val) * r / 3;
            }
            if (mode == RiskMode.Pessimistic)
            {
                return 1 + Math.Sign(val) * r / 2;
            }

            // Reached only for a RiskMode value outside the three named members.
            throw new ArgumentException("invalid mode");
        }

        /// <summary>
        /// Returns a factor used by CalcRanking; the early return for risk 1 is needed because r
        /// would be 0 and both formulas divide by r.
        /// </summary>
        private static double FactorG(int risk, RiskMode mode)
        {
            double r = 0.5 * (risk - 1);

            if (mode == RiskMode.NoUncertainties || risk == 1)
                return 1;

            if (mode == RiskMode.Conservative)
            {
                // With r 1 this gives 2 times (-1 + 2 ln 2), about 0.773, and with r 2 it gives -1
                // + 1.5 ln 3, about 0.648.
                return 2 / r * (-1 + (1 + 1 / r) * Math.Log(1+r)); 
            }
            if (mode == RiskMode.Pessimistic)
            {
                // With r 1 this gives ln 2, about 0.693, and with r 2 it gives ln 3 / 2, about
                // 0.549.
                return 1 / r * Math.Log(1 + r);
            }

            throw new ArgumentException("invalid mode");
        }

        public double CalcResult(RiskMode mode, TimePeriod time)
        {
            if (this.Project == null)
                throw new ArgumentException("Project must not be null");

            // F bzw. G
            double F = Convert.ToDouble(this.AdditionalExpenses + Project.HourlyRate * this.DevSpendHours);
            // I 
            double I = Convert.ToDouble(this.InvestmentCosts);
            // J
            double J = Convert.ToDouble(this.DirectCosts);
            // K 
            int K = Project.AmortManuQuant;

            // K is the amortization quantity unless the life-cycle period is requested.
            if (time == TimePeriod.Lifecycle)
                K = Project.LifeCycleManuQuant;

            double a = F * FactorF(F, this.RiskTime?.ID ?? 3, mode) * FactorF(F, this.RiskFunction?.ID ?? 3, mode);
            double b = I * FactorF(I, this.RiskCost?.ID ?? 3, mode);
            double c = K * J * FactorF(J, this.RiskCost?.ID ?? 3, mode);

            return a + b + c;
        }

        /// <summary>
        /// Relates risk-weighted investment and period direct cost to the development cost F,
        /// scales by the FactorG values for time and function risk, and returns the negated result
        /// plus one.
        /// </summary>
        public double CalcRanking(RiskMode mode, TimePeriod time)
        {
            if (this.Project == null)
                throw new ArgumentException("Project must not be null");

            // F bzw. G
            double F = Convert.ToDouble(this.AdditionalExpenses + Project.HourlyRate * this.DevSpendHours);
            
            // Zero development cost returns 0 before the 1/F division below would divide by zero.
            if (F == 0)
                return 0;

            // I 
            double I = Convert.ToDouble(this.InvestmentCosts);
            // J
            double J = Convert.ToDouble(this.DirectCosts);
            // K 
            int K = Project.AmortManuQuant;

            if (time == TimePeriod.Lifecycle)
                K = Project.LifeCycleManuQuant;

            double G = FactorG(this.RiskTime?.ID ?? 3, mode);
            double H = FactorG(this.RiskFunction?.ID ?? 3, mode);

            // For example, I 500, J 2, K 1000 and F 2000 without uncertainties give (500 + 2000) /
            // 2000 = 1.25 and a return of -2.25; pessimistic at ID 3 gives 1.875 times 0.480,
            // about 0.901, so about -1.901.
            double res = ((I * FactorF(I, this.RiskCost?.ID ?? 3, mode) + K * J * FactorF(J, this.RiskCost?.ID ?? 3, mode)) * (1/F) * G * H);

            return -(1 + res);
        }

        /// <summary>
        /// ROIMonths is assigned through the base SetProperty; it has no other use here.
        /// </summary>
        private int? _roiMonths = null!;
        /// <summary>
        /// Amortisierung - Zeitraum in Monaten
        /// </summary>
        public int? ROIMonths { get => this._roiMonths; set => SetProperty(ref this._roiMonths, value); }

        /// <summary>
        /// Get/Set: observable List of ROIs
        /// </summary>
        [NotMapped]
        public virtual ObservableCollection<IdeaROI> IdeaROIs { get; set; } = new ObservableCollection<IdeaROI>();

        /// <summary>
        /// Berechnet die Zeitraum in Monaten
        /// </summary>
        /// <param name="yearCross"></param>
        /// <param name="yearStart"></param>
        /// <returns></returns>
        public static int? YearToMonthsFromStart(double? yearCross, double yearStart)
        {
            // A missing crossing year passes through as null; otherwise, for example, 2024.5 from
            // start 2024 gives 6 months, with half months rounded away from zero.
            if (yearCross == null) 
                return null;

            return (int)Math.Round((yearCross.Value - yearStart) * 12.0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Scans consecutive points in list order and returns the first year where TotalCosts
        /// reaches or crosses zero, linearly interpolated; for example, (2024, -100) and (2025,
        /// 100) give 2024.5. Fewer than two points, or no sign change, give null.
        /// </summary>
        public static double? FindZeroCrossingYear(IReadOnlyList<IdeaROI> points)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                // Stützstellen
                var x0 = points[i].Year;
                var y0 = (double)points[i].TotalCosts;

                var x1 = points[i + 1].Year;
                var y1 = (double)points[i + 1].TotalCosts;

                // Prüfen: Vorzeichenwechsel?
                if (y0 == 0)
                {
                    return x0; // exakt 0 am x0
                }
                // The y1 == 0 case is handled as well, so a curve that ends a pair exactly at zero
                // returns that pair's second year directly.
                if ((y0 < 0 && y1 > 0) || (y0 > 0 && y1 < 0) || y1 == 0)
                {
                    // Linearer Schnitt: x* = x0 + (0 - y0) * (x1 - x0) / (y1 - y0)
                    if (y1 == 0)
                    {
                        return x1;
                    }

                    return x0 + (0d - y0) * (x1 - x0) / (y1 - y0);
                }
            }

            // Kein Durchgang gefunden
            return null;
        }

        /// <summary>
        /// Same search as FindZeroCrossingYear on the difference a minus b; entries are paired by
        /// index, not by Year, and only up to the shorter list. For example, a (2024: 300, 2025:
        /// 100) and b (2024: 100, 2025: 300) give differences 200 and -200, so 2024.5.
        /// </summary>
        public static double? FindIntersectionYear(IReadOnlyList<IdeaROI> a, IReadOnlyList<IdeaROI> b)
        {
            var count = Math.Min(a.Count, b.Count);
            for (int i = 0; i < count - 1; i++)
            {
                // Stützstellen
                var x0 = a[i].Year;
                var y0 = (double)(a[i].TotalCosts - b[i].TotalCosts);

                var x1 = a[i + 1].Year;
                var y1 = (double)(a[i + 1].TotalCosts - b[i + 1].TotalCosts);

                // Prüfen: Vorzeichenwechsel?
                if (y0 == 0)
                {
                    return x0; // exakt 0 am x0
                }
                // A difference that is exactly zero at the end of a pair returns that year without
                // interpolation.
                if ((y0 < 0 && y1 > 0) || (y0 > 0 && y1 < 0) || y1 == 0)
                {
                    // Linearer Schnitt: x* = x0 + (0 - y0) * (x1 - x0) / (y1 - y0)
                    if (y1 == 0)
                    {
                        return x1;
                    }

                    return (x0 + (0d - y0) * (x1 - x0) / (y1 - y0));
                }
            }

            // Kein Durchgang gefunden
            return null;
        }

        /// <summary>
        /// A null or empty selection matches every idea; a selected variant with Guid.Empty ID
        /// matches ideas that have no variant-linked restriction.
        /// </summary>
        public bool MatchesVariantFilter(List<ProductVariant> selVariantList)
        {
            if (selVariantList == null || selVariantList.Count == 0)
                return true;

            bool selectedHasGeneral = selVariantList.Any(v => v.ID == Guid.Empty);
            bool ideaHasVariantRestrictions = IdeaRestrictions.Any(r => r.ProductVariantID != null);

            if (selectedHasGeneral && !ideaHasVariantRestrictions)
                return true;

            // Otherwise the idea needs at least one restriction whose variant ID is selected; for
            // example, selection {A} against an idea restricted to B, or against one with no
            // variant restrictions, gives false, while an idea restricted to A gives true.
            var selectedIDs = selVariantList
                .Where(v => v.ID != Guid.Empty)
                .Select(v => v.ID)
                .ToHashSet();

            // any intersection on ProductVariantID
            var ret = IdeaRestrictions
                .Where(r => r.ProductVariantID != null)
                .Any(r => selectedIDs.Contains(r.ProductVariantID.Value));

            return ret;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares the item lists, restrictions,
        /// Project and Client with the original.
        /// </summary>
        public object Clone() => this.MemberwiseClone();
    }
}
