/*
 * Provides display values for an idea before and after cost recalculation. Stored totals and their
 * recalculated counterparts are compared to choose colour names and an arrow image path. Every
 * derived property is read-only and computed on each read, so it follows the cost fields whenever
 * they change.
 */
using TalriVel.Models;

namespace TorvoVex
{
    public class vIdeaRecalc
    {
        public Guid ID { get; set; }
        public string Number { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Category { get; set; } = string.Empty;
        public IdeaStatus Status { get; set; }
        public decimal TotalCostsAmort { get; set; }
        public decimal TotalCostsLifeCycle { get; set; }
        public byte[]? Thumbnail { get; set; }
        public string PostCondition { get; set; } = string.Empty;
        public string RecalcWarning { get; set; } = string.Empty;
        public decimal TotalCostsAmort_Recalc { get; set; }
        public decimal TotalCostsLifeCycle_Recalc { get; set; }

        /// <summary>
        /// True for any value other than the empty string, including null if it is ever assigned.
        /// </summary>
        public bool HasRecalcWarning
        {
            get { return RecalcWarning != string.Empty; }
        }


        /// <summary>
        /// The sign of the total picks the colour: above zero gives Red, below zero Green, and
        /// exactly zero an empty string. The three properties below follow the same rule.
        /// </summary>
        public string TotalCostsAmort_Foreground
        {
            get
            {
                if (TotalCostsAmort > 0.0M)
                    return "Red";
                else if (TotalCostsAmort < 0.0M)
                    return "Green";
                else
                    return string.Empty;
            }
        }

        public string TotalCostsLifeCycle_Foreground
        {
            get
            {
                if (TotalCostsLifeCycle > 0.0M)
                    return "Red";
                else if (TotalCostsLifeCycle < 0.0M)
                    return "Green";
                else
                    return string.Empty;
            }
        }

        public string TotalCostsAmort_Recalc_Foreground
        {
            get
            {
                if (TotalCostsAmort_Recalc > 0.0M)
                    return "Red";
                else if (TotalCostsAmort_Recalc < 0.0M)
                    return "Green";
                else
                    return string.Empty;
            }
        }

        public string TotalCostsLifeCycle_Recalc_Foreground
        {
            get
            {
                if (TotalCostsLifeCycle_Recalc > 0.0M)
                    return "Red";
                else if (TotalCostsLifeCycle_Recalc < 0.0M)
                    return "Green";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Red when both recalculated totals are higher than the stored ones, Green when both are
        /// lower, Black when both match, and Yellow when they move differently. Example: 100 to 120
        /// with 50 to 60 gives Red, while 100 to 120 with 60 to 50 gives Yellow.
        /// </summary>
        public string Arrow
        {
            get
            {
                if (TotalCostsAmort < TotalCostsAmort_Recalc && TotalCostsLifeCycle < TotalCostsLifeCycle_Recalc)
                    return "/QualeMex;component/Images/ArrowRed.png";
                else if (TotalCostsAmort > TotalCostsAmort_Recalc && TotalCostsLifeCycle > TotalCostsLifeCycle_Recalc)
                    return "/QualeMex;component/Images/ArrowGreen.png";
                else if (TotalCostsAmort == TotalCostsAmort_Recalc && TotalCostsLifeCycle == TotalCostsLifeCycle_Recalc)
                    return "/QualeMex;component/Images/ArrowBlack.png";
                else
                    return "/QualeMex;component/Images/ArrowYellow.png";
            }
        }

        /// <summary>
        /// Compares TotalCostsAmort with its recalculated value: a rise gives Red, a fall Green,
        /// and no change Black rather than an empty string.
        /// </summary>
        public string RecalcAmort_Foreground
        {
            get
            {
                if (TotalCostsAmort < TotalCostsAmort_Recalc)
                    return "Red";
                else if (TotalCostsAmort > TotalCostsAmort_Recalc)
                    return "Green";
                else
                    return "Black";
            }
        }

        /// <summary>
        /// Same rule as RecalcAmort_Foreground, applied to the life-cycle totals.
        /// </summary>
        public string RecalcLifeCycle_Foreground
        {
            get
            {
                if (TotalCostsLifeCycle < TotalCostsLifeCycle_Recalc)
                    return "Red";
                else if (TotalCostsLifeCycle > TotalCostsLifeCycle_Recalc)
                    return "Green";
                else
                    return "Black";
            }
        }

        public vIdeaRecalc()
        {
        }
    }
}
