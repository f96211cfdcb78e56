using TalriVel.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    /// <summary>
    /// Project includes all data
    /// </summary>
    public class Project : ModelHistory
    {
        /// <summary>
        /// Name of the Idea in 50 Characters
        /// </summary>
        [Required]
        [StringLength(50)]
        public string Name { get; set; }

        /// <summary>
        /// Descriptive summary in 200 Characters
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string Description { get; set; }

        /// <summary>
        /// Additional comments in 500 Characters
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(500)]
        public string Comment { get; set; }

        /// <summary>
        /// Customer name in 100 Characters
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string Customer { get; set; }

        /// <summary>
        /// Date on which the project was created
        /// </summary>
        [Required]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// True for ratio projects and false for non-ratio projects
        /// </summary>
        [Required]
        public bool RatioProject { get; set; }

        /// <summary>
        /// Number of years that an idea incurs development costs
        /// </summary>
        [Required]
        public int AmortYears { get; set; }
        /// <summary>
        /// Number of years that an idea is measured Does not have to match AmortYears
        /// </summary>
        [Required]
        public int ManuQuantYears { set; get; }
        /// <summary>
        /// Integer setting with no range check here.
        /// </summary>
        [Required]
        public int AmortIdeas { set; get; }
        [Required]
        public int LifeCycleDuration { set; get; }

        /// <summary>
        /// The date on which series manufacturing begins
        /// </summary>
        [Required]
        public DateTime SOP { set; get; }

        /// <summary>
        /// Key words for search in 200 Characters
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string Keywords { set; get; }

        /// <summary>
        /// The interest rate
        /// </summary>
        [Required]
        public float? YearlyInterestRate { set; get; }

        ///<summary>
        ///0=Linear, 1=manual, 2=S-curve
        ///</summary>
        public enManuRateCharacteristic ManuRateCharacteristic { set; get; }
        /// <summary>
        /// The numbers are persisted, so existing values must not be renumbered.
        /// </summary>
        public enum enManuRateCharacteristic { linear = 0, manual = 1, scurve = 2 }

        ///<summary>
        ///RampUpSkale1  is the estimated duration of the ramp-up phase from the start of series production to the first manufacturing level.
        ///</summary>
        public float? RampUpSkale1 { get; set; }
        ///<summary>
        ///RampUpSkale2 is the estimated duration of the ramp-up phase from the first manufacturing level to maximum production rate.
        ///</summary>
        public float? RampUpSkale2 { get; set; }
        ///<summary>
        ///ProdMaturity represents the age of the manufacturing process in months at the start of series production.
        ///</summary>
        public int? ProdMaturity { get; set; }
        ///<summary>
        ///NewProduct indicates whether the product is a new product that has not been manufactured before.
        ///</summary>
        public bool? NewProduct { get; set; }
        ///<summary>
        ///NewTechnology indicates whether the product is a new technology that has not been manufactured before
        ///</summary>
        public bool? NewTechnology { get; set; }
        ///<summary>
        ///Released indicates whether the product has been released for manufacturing
        ///</summary>
        public bool? Released { get; set; }
        ///<summary>
        ///NoOfPartsConstr represents the number of parts that are manufactured internally
        ///</summary>
        public int? NoOfPartsConstr { get; set; }
        ///<summary>
        ///NoOfPartsProcure represents the number of parts that are procured from suppliers
        ///</summary>
        public int? NoOfPartsProcure { get; set; }
        ///<summary>
        ///NoOfPartsOther represents the number of parts that are either procured or made in another business and then transferred to the factory in question.
        ///</summary>
        public int? NoOfPartsOther { get; set; }
        ///<summary>
        ///SpecificGoals Are there any specific Goals
        ///</summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(500)]
        public string SpecificGoals { get; set; }
        /// <summary>
        /// MainAssemblyLine represents the number of assembly lines used to manufacture the product.
        /// </summary>
        public int? MainAssemblyLine { get; set; }
        ///<summary>
        ///TaktTime is the time available for each unit of output from the production line. It is calculated as the time available for production divided by the rate of customer demand.
        ///</summary>
        public int? TaktTime { get; set; }
        ///<summary>
        ///YieldFirstTime YFT is the percentage of output that is produced without rework (rework or scrap) during the process from material acceptance to shipment of the final product.
        ///</summary>
        public float? YieldFirstTime { get; set; }
        ///<summary>
        ///YieldRolledThrough YRT is the percentage of online receptions that are finally sold as saleable products without being scrapped, taking into account the reworked items.
        ///</summary>
        [Required]
        public float YieldRolledThrough { get; set; }
        ///<summary>
        /// Rework represents the percentage of units that are reworked before being shipped as saleable products to the end customer.
        /// </summary>
        [Required]
        public float Rework { get; set; }
        ///<summary>
        /// Scrap represents the percentage of units that are damaged and need to be scrapped before being able to be sold as useable products to the etnd customer.
        /// </summary>
        [Required]
        public float Scrap { get; set; }

        #region "Project Operating Calender"

        /// <summary>
        /// Shift model
        /// </summary>
        [Required]
        [StringLength(50)]
        public string ShiftModelName { get; set; }

        /// <summary>
        /// Usually 3. Could also be 2 or 5 (e.g. for Second Production)
        /// </summary>
        [Required]
        public int NoOfShifts { get; set; }

        /// <summary>
        /// Usually 8 hours (480 Minutes), less for second production
        /// </summary>
        [Required]
        public int ShiftDurationMin { get; set; }

        /// <summary>
        /// Usually 220 Workdays per Year - also used to calculate hourly OEE
        /// </summary>
        [Required]
        public int WorkdaysPerYear { get; set; }

        /// <summary>
        /// Expected OEE
        /// </summary>
        [Required]
        public float Efficiency { get; set; }

        #endregion

        #region "Cost basis "

        /// <summary>
        /// Hourly rate for regular employees
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal HourlyRate { get; set; }

        /// <summary>
        /// HourlyRate Currency
        /// </summary>
        [Required]
        [Column(TypeName = "nchar(3)")]
        public string HourlyRateCur { get; set; }

        /// <summary>
        /// Hourly rate for Developer
        /// </summary>
        [Required]
        [DataType(DataType.Currency)]
        public decimal HourlyRateDev { get; set; }
        /// <summary>
        /// Currency of Hourly rate for Developer
        /// </summary>
        [Required]
        [Column(TypeName = "nchar(3)")]
        public string HourlyRateDevCur { get; set; }
        #endregion

        #region "Target quantities "

        /// <summary>
        /// Target RTY for a new project. Industry standard for nm development is 95%
        /// </summary>
        [Required]
        public float TargetRTY { get; set; }
        /// <summary>
        /// Target scrap ratio of manufactured goods. Industry standard for nm development is 3% 
        /// </summary>
        [Required]
        public float TargetScrap { get; set; }
        /// <summary>
        /// Target rework ratio of manufactured goods. Industry standard for nm development is 5% 
        /// </summary>
        [Required]
        public float TargetRework { get; set; }

        /// <summary>
        /// Path to Schedule Plan XLSX file
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(255)]
        public string ConceptPath { get; set; }
        #endregion

        /// <summary>
        /// Gets or Sets the AmortManuQuant from Timeline
        /// </summary>
        public int AmortManuQuant_Timeline { get; set; }
        /// <summary>
        /// Lifetime total taken from the yearly timeline. 0 means LifeCycleManuQuant falls back to
        /// its flat estimate.
        /// </summary>
        public int LifeCycleManuQuant_Timeline { get; set; }

        /// <summary>
        /// Stores Name of Saved DFA analysis item
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(256)]
        public string DFAFile { get; set; }
        /// <summary>
        /// Stores Serialized XML from saved DFA analysis item
        /// </summary>
        public string DFAAnalysis { get; set; }

        /// <summary>
        /// Stored as a fixed three-character code.
        /// </summary>
        [Required]
        [Column(TypeName = "nchar(3)")]
        public string ProjectCurrency { get; set; }

        [Required]
        [Column(TypeName = "nchar(3)")]
        public string ProjectWeightUnit { get; set; }

        /// <summary>
        /// Unit of the product dimensions ("mm" or "in")
        /// </summary>
        [StringLength(3)]
        public string ProjectLengthUnit { get; set; }

        /// <summary>
        /// Reference to JIRA Project Key
        /// </summary>
        [StringLength(50)]
        public string JiraProjektKey { get; set; }

        /// <summary>
        /// Reference to JIRA Project Label
        /// </summary>
        [StringLength(100)]
        public string JiraTaskLabel { get; set; }

        /// <summary>
        /// Name of the Microsoft Planner Team
        /// </summary>
        [StringLength(100)]
        public string PlannerTeam { get; set; }

        /// <summary>
        /// Microsoft Planner Plan in the Team
        /// </summary>
        [StringLength(100)]
        public string PlannerPlan { get; set; }

        /// <summary>
        /// NotMapped keeps this out of the database, but Required still makes validation reject
        /// null.
        /// </summary>
        [Required]
        [NotMapped]
        [XmlIgnore]
        public string Discriminator { get; set; }

        [ForeignKey("Client")]
        public Guid ClientID { get; set; }
        /// <summary>
        /// Required, so a project cannot be validated without a client.
        /// </summary>
        [Required]
        [ForeignKey("ClientID")]
        [XmlIgnore]
        public virtual Client Client { get; set; }

        [ForeignKey("StakeHolder_OrgUnit")]
        public Guid? StakeHolder_OrgUnitID { get; set; }
        [ForeignKey("StakeHolder_OrgUnitID")]
        [XmlIgnore]
        public virtual Organization StakeHolder_OrgUnit { set; get; }


        /// <summary>
        /// defines Actual State of Project
        /// </summary>
        public virtual ProjectState ProjectState { get; set; }

        public virtual ProjectPriority Priority { get; set; }

        public virtual CostPriority CostPriority { get; set; }

        public virtual List<ProductVariant> ProductVariants { get; set; }

        public virtual List<ProjectTimeline> ProjectTimelines { get; set; }

        /// <summary>
        /// Operating model during the planning phase
        /// </summary>
        public virtual ShiftModel ShiftModel { get; set; }

        public virtual List<ProjectEmployee> ProjectEmployees { get; set; }

        public virtual List<ProjectMeeting> ProjectMeetings { get; set; }

        /// <summary>
        /// List of all Ideas in one Project
        /// </summary>
        public virtual List<Idea> Ideas { get; set; }

        /// <summary>
        /// List of all Burndowns 
        /// </summary>
        public virtual List<BurnDown> BurnDowns { get; set; }

        /// <summary>
        /// Product List of the Project for FMEA
        /// </summary>
        public virtual List<Product> Products { get; set; }

        /// <summary>
        /// For Based on Packages Calculations
        /// </summary>
        public virtual List<IdeaPackage> IdeaPackages { get; set; }

        /// <summary>
        /// Image of the Project
        /// </summary>
        public virtual BinaryData Project_Image { get; set; }

        /// <summary>
        /// Returns an empty string for a missing name, never null.
        /// </summary>
        public override string ToString()
        {
            if (Name != null)
            {
                return Name.Trim();
            }
            else
            {
                return string.Empty;
            }
        }

        #region "BurnDown Settings"

        [Required]
        [XmlIgnore]
        public bool BD_Active { get; set; }

        [Required]
        [XmlIgnore]
        public bool BD_CreateMeeting { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        [XmlIgnore]
        public string BD_MeetingTitle { get; set; } = string.Empty;

        /// <summary>
        /// Stored in UTC. Set it through BD_TimeLocal to get the conversion.
        /// </summary>
        [Required]
        [DataType(DataType.Time)]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:HH:mm}")]
        [XmlIgnore]
        public DateTime? BD_Time { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Local-time view of BD_Time for editing. It is not stored.
        /// </summary>
        [NotMapped()]
        [XmlIgnore]
        public DateTime? BD_TimeLocal
        {
            get
            {
                // BD_Time is stored as UTC. This converts it with the machine's local time zone,
                // and null passes through unchanged.
                if (BD_Time != null)
                    return TimeZoneInfo.ConvertTimeFromUtc(BD_Time.Value, TimeZoneInfo.Local);
                else
                    return BD_Time;
            }
            set
            {
                // This converts back to UTC with the same local zone, so reads and writes
                // round-trip on one machine. A value whose Kind is Utc makes ConvertTimeToUtc
                // throw if the zone is not UTC.
                if (value != null)
                    BD_Time = TimeZoneInfo.ConvertTimeToUtc(value.Value, TimeZoneInfo.Local);
                else
                    BD_Time = value;
            }
        }

        [Required]
        [XmlIgnore]
        public int BD_Weeks { get; set; }

        [Required]
        [XmlIgnore]
        public bool BD_LimitDataPoints { get; set; }

        [Required]
        [XmlIgnore]
        public int BD_MaxDataPoints { get; set; }

        /// <summary>
        /// One bit per weekday. Read and change it through the BD_Monday to BD_Sunday properties.
        /// </summary>
        [Required]
        [XmlIgnore]
        public int BD_Weekday { get; set; } // Bit field

        private bool GetWeekday(int iWeekday)
        {
            // Bit (iWeekday - 1) holds the day, with Monday = 1 as bit 0 and Sunday = 7 as bit 6.
            // Example: Monday and Friday set give 1 + 16 = 17.
            if ((BD_Weekday & (int)Math.Pow(2, iWeekday - 1)) > 0)
                return true;
            else
                return false;
        }

        private void SetWeekday(bool bValue, int iWeekday)
        {
            // Setting or clearing one day's bit leaves the other days unchanged.
            if (bValue)
                BD_Weekday |= (int)Math.Pow(2, iWeekday - 1);
            else
                BD_Weekday &= ~(int)Math.Pow(2, iWeekday - 1);
        }

        /// <summary>
        /// This and the following day flags are views over BD_Weekday and are not stored on their
        /// own.
        /// </summary>
        [NotMapped()]
        [XmlIgnore]
        public bool BD_Monday
        {
            get
            {
                return GetWeekday(1);
            }
            set
            {
                SetWeekday(value, 1);
            }
        }

        [NotMapped()]
        [XmlIgnore]
        public bool BD_Tuesday
        {
            get
            {
                return GetWeekday(2);
            }
            set
            {
                SetWeekday(value, 2);
            }
        }

        [NotMapped()]
        [XmlIgnore]
        public bool BD_Wednesday
        {
            get
            {
                return GetWeekday(3);
            }
            set
            {
                SetWeekday(value, 3);
            }
        }

        [NotMapped()]
        [XmlIgnore]
        public bool BD_Thursday
        {
            get
            {
                return GetWeekday(4);
            }
            set
            {
                SetWeekday(value, 4);
            }
        }

        [NotMapped()]
        [XmlIgnore]
        public bool BD_Friday
        {
            get
            {
                return GetWeekday(5);
            }
            set
            {
                SetWeekday(value, 5);
            }
        }

        [NotMapped()]
        [XmlIgnore]
        public bool BD_Saturday
        {
            get
            {
                return GetWeekday(6);
            }
            set
            {
                SetWeekday(value, 6);
            }
        }

        [NotMapped()]
        [XmlIgnore]
        public bool BD_Sunday
        {
            get
            {
                return GetWeekday(7);
            }
            set
            {
                SetWeekday(value, 7);
            }
        }

        #endregion

        [NotMapped()]
        public bool IsActive
        {
            get
            {
                // Only state IDs below 4 count as active. ProjectState must be loaded first, or
                // this throws a NullReferenceException.
                return (ProjectState.ID < 4);
            }
        }

        /// <summary>
        /// Hidden Factory depends on quantity Manufactured, Rework and expected YRT
        /// </summary>
        [NotMapped()]
        public float HiddenFactory
        {
            get
            {
                // Rework is multiplied as given, so a percentage value counts a hundred times more
                // than a fraction. Example: YRT 0.9, 10000 units per year and Rework 3 give 0.1 *
                // 10000 * 3 / 60 = 50.
                return (1 - YieldRolledThrough) * ManuQuantYears * Rework  / 60;
            }
        }

        /// <summary>
        /// Get Amortized Manufacturing Quantity
        /// </summary>
        [NotMapped()]
        [XmlIgnore]
        public int AmortManuQuant
        {
            get
            {
                // A stored timeline total of 0 means no timeline, so the flat estimate is used.
                // Example: 10000 per year over 5 amortisation years gives 50000.
                if (AmortManuQuant_Timeline != 0)
                    return AmortManuQuant_Timeline;
                else
                    return ManuQuantYears * AmortYears;
            }
            // Writes are ignored, so binding or deserialising a value never overrides the derived
            // total.
            set
            {
                //No one can change this Value
            }
        }

        [NotMapped()]
        [XmlIgnore]
        public int LifeCycleManuQuant
        {
            get
            {
                // As with AmortManuQuant, 0 falls back to yearly quantity times LifeCycleDuration.
                // Example: 10000 * 8 gives 80000.
                if (LifeCycleManuQuant_Timeline != 0)
                    return LifeCycleManuQuant_Timeline;
                else
                    return ManuQuantYears * LifeCycleDuration;
            }
            // Writes are ignored, because the value is always derived.
            set
            {
                //No one can change this Value
            }
        }



        /// <summary>
        /// Not stored, so the value is lost after each load.
        /// </summary>
        [NotMapped()]
        [XmlIgnore]
        public bool TaktTimeMin { get; set; }
        [NotMapped()]
        [XmlIgnore]
        public bool TaktTimeMax { get; set; }
        [NotMapped()]
        [XmlIgnore]
        public bool TaktTimeMan { get; set; }

        [NotMapped()]
        [XmlIgnore]
        public bool ManuRateCharacteristic_Linear
        {
            get
            {
                return ManuRateCharacteristic == enManuRateCharacteristic.linear;
            }
            set
            {
                // Assigning false does nothing. Only the option set to true changes the enum, as
                // in radio-button binding.
                if (value)
                    ManuRateCharacteristic = enManuRateCharacteristic.linear;
            }
        }
        [NotMapped()]
        [XmlIgnore]
        public bool ManuRateCharacteristic_Manual
        {
            get
            {
                return ManuRateCharacteristic == enManuRateCharacteristic.manual;
            }
            set
            {
                // Assigning false leaves the current characteristic in place.
                if (value)
                    ManuRateCharacteristic = enManuRateCharacteristic.manual;
            }
        }
        [NotMapped()]
        [XmlIgnore]
        public bool ManuRateCharacteristic_SCurve
        {
            get
            {
                return ManuRateCharacteristic == enManuRateCharacteristic.scurve;
            }
            set
            {
                // Assigning false leaves the current characteristic in place.
                if (value)
                    ManuRateCharacteristic = enManuRateCharacteristic.scurve;
            }
        }

        /// <summary>
        /// Not stored or serialised, so it holds only for the in-memory instance.
        /// </summary>
        [NotMapped()]
        [XmlIgnore]
        public bool HintIdeaRecalc { get; set; }
    }

}
