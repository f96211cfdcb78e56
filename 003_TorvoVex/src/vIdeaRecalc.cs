/*
 * Compares an idea's stored totals with recalculated ones for display. The stored and _Recalc cost
 * fields are plain data, and every other property derives its value from them on each read, giving
 * colour names and an arrow image path for binding. Only the cost fields need updating. The four
 * _Foreground properties judge one value's sign, while Arrow and the two Recalc…_Foreground
 * properties compare stored against recalculated amounts.
 */
namespace TorvoVex
{
    using System;
    using TalriVel.Models;

    public class vIdeaRecalc
    {
        public Guid ID { get; set; }
        public string Number { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Category { get; set; } = string.Empty;
        public string PostCondition { get; set; } = string.Empty;
        public IdeaStatus? Status { get; set; }
        public decimal TotalCostsAmort { get; set; }
        public decimal TotalCostsLifeCycle { get; set; }
        public string RecalcWarning { get; set; } = string.Empty;
        public byte[]? Thumbnail { get; set; }
        public decimal TotalCostsAmort_Recalc { get; set; }
        public decimal TotalCostsLifeCycle_Recalc { get; set; }

        /// <summary>
        /// Only an empty string counts as no warning; null makes this true.
        /// </summary>
        public bool HasRecalcWarning { get { return RecalcWarning != string.Empty; } }
        /// <summary>
        /// A positive amount gives Red, a negative one Green, and zero an empty string, so the
        /// view's default colour applies; e.g. 150.00 gives Red.
        /// </summary>
        public string TotalCostsAmort_Foreground
        {
            get
            {
                if (TotalCostsAmort > 0)
                {
                    return "Red";
                }
                else if (TotalCostsAmort < 0)
                {
                    return "Green";
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string TotalCostsLifeCycle_Foreground
        {
            get
            {
                if (TotalCostsLifeCycle > 0)
                {
                    return "Red";
                }
                else if (TotalCostsLifeCycle < 0)
                {
                    return "Green";
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Same sign rule as for the stored totals, applied to the recalculated amount.
        /// </summary>
        public string TotalCostsAmort_Recalc_Foreground
        {
            get
            {
                if (TotalCostsAmort_Recalc > 0)
                {
                    return "Red";
                }
                else if (TotalCostsAmort_Recalc < 0)
                {
                    return "Green";
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string TotalCostsLifeCycle_Recalc_Foreground
        {
            get
            {
                if (TotalCostsLifeCycle_Recalc > 0)
                {
                    return "Red";
                }
                else if (TotalCostsLifeCycle_Recalc < 0)
                {
                    return "Green";
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Red only when both totals rose on recalculation, green when both fell, black when both
        /// are unchanged. Any mix gives yellow, for example amortisation up with life cycle equal.
        /// These are pack paths into the QualeMex assembly, so renaming the images breaks them.
        /// </summary>
        public string Arrow { 
            get 
            {
                // Amortisation going from 100 to 120 while life cycle goes from 500 to 480 matches
                // none of the first three tests and ends in yellow.
                if (TotalCostsAmort < TotalCostsAmort_Recalc && TotalCostsLifeCycle < TotalCostsLifeCycle_Recalc)
                {
                    return "/QualeMex;component/Images/ArrowRed.png";
                }
                else if (TotalCostsAmort > TotalCostsAmort_Recalc && TotalCostsLifeCycle > TotalCostsLifeCycle_Recalc)
                {
                    return "/QualeMex;component/Images/ArrowGreen.png";
                }
                else if (TotalCostsAmort == TotalCostsAmort_Recalc && TotalCostsLifeCycle == TotalCostsLifeCycle_Recalc)
                {
                    return "/QualeMex;component/Images/ArrowBlack.png";
                }
                else
                {
                    return "/QualeMex;component/Images/ArrowYellow.png";
                }
            }
        }
        /// <summary>
        /// Compares the two amounts instead of reading a sign. Stored 100 with recalculated 120
        /// gives Red, 120 with 100 gives Green, and equal amounts give Black rather than the empty
        /// string of the sign-based properties.
        /// </summary>
        public string RecalcAmort_Foreground
        {
            get
            {
                if (TotalCostsAmort < TotalCostsAmort_Recalc)
                {
                    return "Red";
                }
                else if (TotalCostsAmort > TotalCostsAmort_Recalc)
                {
                    return "Green";
                }
                else
                {
                    return "Black";
                }
            }
        }
        /// <summary>
        /// Same comparison for life-cycle costs; unlike Arrow, the result for one total doesn't
        /// depend on the other.
        /// </summary>
        public string RecalcLifeCycle_Foreground
        {
            get
            {
                if (TotalCostsLifeCycle < TotalCostsLifeCycle_Recalc)
                {
                    return "Red";
                }
                else if (TotalCostsLifeCycle > TotalCostsLifeCycle_Recalc)
                {
                    return "Green";
                }
                else
                {
                    return "Black";
                }
            }
        }
    }
}
