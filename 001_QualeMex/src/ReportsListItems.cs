/*
 * Plain data holders describing a report file and its parameters, filled by Reports.
 */
namespace QualeMex
{
    using System;
    using System.Collections.Generic;

    public class ReportParameterInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Type Type { get; set; }
        public object DefaultValue { get; set; }
        public bool Visible { get; set; }
        public bool MultiValue { get; set; }
        /// <summary>
        /// Set by SetParameterValue; kept apart from DefaultValue, which holds the value read from
        /// the layout.
        /// </summary>
        public string Value { get; set; }
    }

    public class ReportFileInfo
    {
        public string FileName { get; set; }
        public string FullPath { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// True only when the display name is non-empty and differs from the file name.
        /// </summary>
        public bool IsMainReport { get; set; }
        public bool IsCustom { get; set; }
        public List<ReportParameterInfo> Parameters { get; set; }
    }
}
