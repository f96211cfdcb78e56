/*
 * Holds application-wide settings covering idea calculation, action and meeting defaults,
 * task-system integration with Jira and Planner, an AI provider and per-screen fullscreen choices.
 * Several unstored properties are views over stored ones: inverted booleans, masked copies of
 * credentials, and per-screen fullscreen flags packed as 'X' or space characters into the
 * FullscreenFlags string at positions given by enScreens values. CurrentSettings offers a static
 * decimal-places value, and TaskSystemItem and AIProviderItem each pair an enum value with a
 * display name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    public static class CurrentSettings
    {
        /// <summary>
        /// Reachable without a Settings instance; its default of 2 matches
        /// Settings.IdeaItemDecimalPlaces, but nothing here copies one value to the other.
        /// </summary>
        public static int IdeaItemDecimalPlaces { get; set; } = 2;
    }

    /// <summary>
    /// Pairs a task-system enum value with a name, for example as one entry of a selectable list.
    /// </summary>
    public class TaskSystemItem
    {
        public enTaskSystem ID { get; set; }
        public string Name { get; set; }
    }

    public class AIProviderItem
    {
        public enAIProvider ID { get; set; }
        public string Name { get; set; }
    }

    public class Settings
    {
        /// <summary>
        /// Key supplied by the application rather than generated by the database; it starts at 0.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ID { get; set; } = 0;

        [Required]
        public bool IdeaVariantCalculationCombined { get; set; } = true;

        /// <summary>
        /// Unstored mirror of IdeaVariantCalculationCombined: reading returns its negation and
        /// writing true clears it, so the two always hold opposite values.
        /// </summary>
        [NotMapped]
        public bool IdeaVariantCalculationNotCombined
        {
            get
            {
                return !IdeaVariantCalculationCombined;
            }
            set
            {
                IdeaVariantCalculationCombined = !value;
            }
        }

        [Required]
        public int IdeaItemDecimalPlaces { get; set; } = 2;

        [Required]
        public bool PotentialChartCostsLC { get; set; } = false;

        /// <summary>
        /// Unstored inverse of PotentialChartCostsLC, kept opposite in the same way.
        /// </summary>
        [NotMapped]
        public bool PotentialChartCostsAmort
        {
            get
            {
                return !PotentialChartCostsLC;
            }
            set
            {
                PotentialChartCostsLC = !value;
            }
        }

        /// <summary>
        /// Number of days used as the default due-date offset, starting at 21.
        /// </summary>
        [Required]
        public int ActionDueDateDays { get; set; } = 21;

        [Required]
        public bool ActionSetNextMeeting { get; set; } = false;

        [Required]
        public bool MeetingMoveTasks { get; set; } = false;

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value.
        /// </summary>
        public enTaskSystem TaskSystem { get; set; }

        [Required]
        public bool UseIntegradedReports { get; set; } = true;

        [StringLength(200)]
        public string JiraBaseURL { get; set; } = string.Empty;

        [StringLength(100)]
        public string JiraLogin { get; set; } = string.Empty;

        /// <summary>
        /// Up to 500 characters; displayed in shortened form through JiraApiToken_Secure.
        /// </summary>
        [StringLength(500)]
        public string JiraApiToken { get; set; } = string.Empty;

        [StringLength(100)]
        public string JiraTaskLabel { get; set; } = string.Empty;

        [Required]
        public bool TMExportAttachments { get; set; } = true;

        [Required]
        public bool TMForceResponsible { get; set; } = true;

        [Required]
        public bool TMCheckDueDate { get; set; } = true;

        [Required]
        public bool TMInclIdeaDetails { get; set; } = true;

        [Required]
        public bool TMInclIdeaSketches { get; set; } = true;

        [Required]
        public bool TMImportAttachments { get; set; } = false;

        [Required]
        public bool TMImportComments { get; set; } = false;

        [Required]
        public bool TMImportUsers { get; set; } = false;

        [StringLength(200)]
        public string PlannerTenantID { get; set; } = string.Empty;

        [StringLength(200)]
        public string PlannerApplicationID { get; set; } = string.Empty;

        /// <summary>
        /// Displayed in shortened form through PlannerClientSecret_Secure.
        /// </summary>
        [StringLength(200)]
        public string PlannerClientSecret { get; set; } = string.Empty;

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value.
        /// </summary>
        public enAIProvider AI_Provider { get; set; }

        [StringLength(200)]
        public string AI_URL { get; set; } = string.Empty;

        /// <summary>
        /// Displayed in shortened form through AI_API_Key_Secure.
        /// </summary>
        [StringLength(500)]
        public string AI_API_Key { get; set; } = string.Empty;

        [StringLength(50)]
        public string AI_Model { get; set; } = string.Empty;

        /// <summary>
        /// Starts at 0.2; no range check is applied here.
        /// </summary>
        public double AI_Temperature { get; set; } = 0.2;

        /// <summary>
        /// Carries no StringLength attribute, unlike the other AI strings.
        /// </summary>
        public string AI_CustomPrompt { get; set; } = string.Empty;

        /// <summary>
        /// Required yet starts empty; positions are filled in as SetFullscreen runs, which pads the
        /// string to 50 characters, the same as its length limit.
        /// </summary>
        [Required]
        [StringLength(50)]
        public string FullscreenFlags { get; set; } = string.Empty;

        #region Fullscreen Flags

        /// <summary>
        /// Each Fullscreen_ property reads and writes one character of FullscreenFlags at the index
        /// of its enScreens value, so none has a column of its own and adding a screen only needs a
        /// new property with its enum value.
        /// </summary>
        [NotMapped]
        public bool Fullscreen_HomeScreen
        {
            get
            {
                return GetFullscreen(enScreens.HomeScreen);
            }
            set
            {
                SetFullscreen(enScreens.HomeScreen, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_Organization
        {
            get
            {
                return GetFullscreen(enScreens.Organization);
            }
            set
            {
                SetFullscreen(enScreens.Organization, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_ProjectOverview
        {
            get
            {
                return GetFullscreen(enScreens.ProjectOverview);
            }
            set
            {
                SetFullscreen(enScreens.ProjectOverview, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_IdeaList
        {
            get
            {
                return GetFullscreen(enScreens.IdeaList);
            }
            set
            {
                SetFullscreen(enScreens.IdeaList, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_ActionList
        {
            get
            {
                return GetFullscreen(enScreens.ActionList);
            }
            set
            {
                SetFullscreen(enScreens.ActionList, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_MasterData
        {
            get
            {
                return GetFullscreen(enScreens.MasterData);
            }
            set
            {
                SetFullscreen(enScreens.MasterData, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_Settings
        {
            get
            {
                return GetFullscreen(enScreens.Settings);
            }
            set
            {
                SetFullscreen(enScreens.Settings, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_ActiveUsers
        {
            get
            {
                return GetFullscreen(enScreens.ActiveUsers);
            }
            set
            {
                SetFullscreen(enScreens.ActiveUsers, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_Reports
        {
            get
            {
                return GetFullscreen(enScreens.Reports);
            }
            set
            {
                SetFullscreen(enScreens.Reports, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_Log
        {
            get
            {
                return GetFullscreen(enScreens.Log);
            }
            set
            {
                SetFullscreen(enScreens.Log, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_ErrorLog
        {
            get
            {
                return GetFullscreen(enScreens.ErrorLog);
            }
            set
            {
                SetFullscreen(enScreens.ErrorLog, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_ProjectDetails
        {
            get
            {
                return GetFullscreen(enScreens.ProjectDetails);
            }
            set
            {
                SetFullscreen(enScreens.ProjectDetails, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_Meeting
        {
            get
            {
                return GetFullscreen(enScreens.Meeting);
            }
            set
            {
                SetFullscreen(enScreens.Meeting, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_IdeaDetails
        {
            get
            {
                return GetFullscreen(enScreens.IdeaDetails);
            }
            set
            {
                SetFullscreen(enScreens.IdeaDetails, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_Task
        {
            get
            {
                return GetFullscreen(enScreens.Task);
            }
            set
            {
                SetFullscreen(enScreens.Task, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_ProductTree
        {
            get
            {
                return GetFullscreen(enScreens.ProductTree);
            }
            set
            {
                SetFullscreen(enScreens.ProductTree, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_IdeaRecalc
        {
            get
            {
                return GetFullscreen(enScreens.IdeaRecalc);
            }
            set
            {
                SetFullscreen(enScreens.IdeaRecalc, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_ImportXML
        {
            get
            {
                return GetFullscreen(enScreens.ImportXML);
            }
            set
            {
                SetFullscreen(enScreens.ImportXML, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_LansavexInno
        {
            get
            {
                return GetFullscreen(enScreens.LansavexInno);
            }
            set
            {
                SetFullscreen(enScreens.LansavexInno, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_InnovationPrinciple
        {
            get
            {
                return GetFullscreen(enScreens.InnovationPrinciple);
            }
            set
            {
                SetFullscreen(enScreens.InnovationPrinciple, value);
            }
        }

        [NotMapped]
        public bool Fullscreen_IndustrySolution
        {
            get
            {
                return GetFullscreen(enScreens.IndustrySolution);
            }
            set
            {
                SetFullscreen(enScreens.IndustrySolution, value);
            }
        }

        /// <summary>
        /// Pads a short flag string to 50 characters and checks the character at the screen's
        /// index; only 'X' counts as true, so a space or a padded position reads false. The padded
        /// copy is not written back, so reading never changes FullscreenFlags. An enum value of 50
        /// or more lies past the padded end, and the indexer throws unless the stored string is
        /// longer.
        /// </summary>
        private bool GetFullscreen(enScreens screen)
        {
            int inScreen = (int)screen;
            if (CheckFlagsLength(FullscreenFlags)[inScreen] == 'X')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes 'X' for true or a space for false at the screen's index and leaves every other
        /// character as it was; starting from an empty string, setting index 3 to true stores three
        /// spaces, an X and 46 spaces, 50 characters in all.
        /// </summary>
        private void SetFullscreen(enScreens screen, bool value)
        {
            int inScreen = (int)screen;
            char chValue = ' ';
            if (value) { chValue = 'X'; }
            // Padding first makes sure the index exists before the string is sliced.
            FullscreenFlags = CheckFlagsLength(FullscreenFlags);
            // Splices the new character between the parts before and after the index, so the
            // overall length stays the same.
            FullscreenFlags = FullscreenFlags[..inScreen] + chValue + FullscreenFlags[(inScreen + 1)..];
        }

        /// <summary>
        /// Right-pads with spaces to at least 50 characters and returns longer strings unchanged; a
        /// null argument throws on Length.
        /// </summary>
        private string CheckFlagsLength(string stFlags)
        {
            if (stFlags.Length < 50) { stFlags = stFlags.PadRight(50); }
            return stFlags;
        }
        #endregion

        #region Security
        /// <summary>
        /// Shows at most the first 20 characters of the token followed by three dots, so a
        /// 30-character token yields 20 characters plus "..."; null, empty or tokens of 20
        /// characters or fewer come back unchanged. It is kept out of XML, and the setter stores
        /// whatever it receives directly in JiraApiToken.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public string JiraApiToken_Secure
        {
            get
            {
                if (string.IsNullOrEmpty(JiraApiToken)) { return JiraApiToken; }
                if (JiraApiToken.Length <= 20) { return JiraApiToken; }
                return JiraApiToken[..20] + "...";
            }
            set
            {
                JiraApiToken = value;
            }
        }

        /// <summary>
        /// Same shortening as the Jira token but cut after 8 characters; the setter writes straight
        /// to PlannerClientSecret.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public string PlannerClientSecret_Secure
        {
            get
            {
                if (string.IsNullOrEmpty(PlannerClientSecret)) { return PlannerClientSecret; }
                if (PlannerClientSecret.Length <= 8) { return PlannerClientSecret; }
                return PlannerClientSecret[..8] + "...";
            }
            set
            {
                PlannerClientSecret = value;
            }
        }

        /// <summary>
        /// Cut after 8 characters with three dots appended; shorter, empty or null keys are
        /// returned as they are, and the setter writes straight to AI_API_Key.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public string AI_API_Key_Secure
        {
            get
            {
                if (string.IsNullOrEmpty(AI_API_Key)) { return AI_API_Key; }
                if (AI_API_Key.Length <= 8) { return AI_API_Key; }
                return AI_API_Key[..8] + "...";
            }
            set
            {
                AI_API_Key = value;
            }
        }
        #endregion
    }
}
