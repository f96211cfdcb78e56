/*
 * Data holder for one task row: the project, idea and action it belongs to, each with an ID and a
 * text, plus an optional foreground value for its due date.
 */
using System;
namespace TorvoVex
{
    public class vTask
    {
        public Guid ProjectID { get; set; }
        public string ProjectName { get; set; } = string.Empty;
        public Guid IdeaID { get; set; }
        public string IdeaDescription { get; set; } = string.Empty;
        public Guid ActionID { get; set; }
        public string ActionDescriptionShort { get; set; } = string.Empty;
        public string? DueDate_Foreground { get; set; }
    
        public vTask()
        {
        
        }
    }
}
