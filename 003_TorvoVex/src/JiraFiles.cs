/*
 * Turns JSON objects from an issue tracker's REST responses into typed objects for projects,
 * statuses, priorities, assignees, comments and attachments. Each constructor takes a Newtonsoft
 * JObject and copies named keys into properties, casting ids to int and timestamps to DateTime. A
 * required key that is missing makes the constructor throw rather than leave a default value.
 * JiraResponse is a plain holder that keeps one response both as text and as raw bytes.
 */
using System;
using Newtonsoft.Json.Linq;

namespace TorvoVex
{
    public class JiraProject
    {
        public JiraProject(JObject project)
        {
            // The explicit (int) cast converts the token's value, so the JSON id does not have to
            // be a bare number for this to work.
            ID = (int)project["id"];
            Name = project["name"].ToString();
            Key = project["key"].ToString();
        }
        public int ID { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }

        /// <summary>
        /// Returning Name means anything that formats the project as text, such as a list or combo
        /// box, shows the project's name instead of the type name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
    public class JiraTaskStatus
    {
        /// <summary>
        /// These match the values read into Category from statusCategory.key, so callers can
        /// compare a status against them.
        /// </summary>
        public const string categoryNEW = "new";
        public const string categoryINDETERMINATE = "indeterminate";
        public const string categoryDONE = "done";

    public JiraTaskStatus(JObject status)
        {
            ID = (int)status["id"];
            Name = status["name"].ToString();
            // Category comes from the nested statusCategory object's key, not from the status
            // name, so differently named statuses can share one category.
            Category = status["statusCategory"]["key"].ToString();
        }
        public int ID { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
    }
    public class JiraTaskPriority
    {
        public JiraTaskPriority(JObject prio)
        {
            ID = (int)prio["id"];
            Name = prio["name"].ToString();
        }
        public int ID { get; set; }
        public string Name { get; set; }
    }
    public class JiraTaskAssignee
    {
        public JiraTaskAssignee(JObject assignee)
        {
            AccountID = assignee["accountId"].ToString();
            DisplayName = assignee["displayName"].ToString();
            // The null-conditional operator turns a missing emailAddress key into null instead of
            // throwing. The fallback then makes EmailAddress equal DisplayName, so a user without
            // an address still has a value to match on.
            EmailAddress = assignee["emailAddress"]?.ToString();
            if (string.IsNullOrEmpty(EmailAddress))
                EmailAddress = DisplayName;
        }
        public string AccountID { get; set; }
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
    }
    public class JiraComment
    {
        public JiraComment(JObject comment)
        {
            ID = (int)comment["id"];
            Created = (DateTime)comment["created"];
            // Only the display names of the nested author objects are kept. If an author object is
            // missing, the indexer chain throws.
            Author = comment["author"]["displayName"].ToString();
            Updated = (DateTime)comment["updated"];
            UpdateAuthor = comment["updateAuthor"]["displayName"].ToString();
            Body = comment["body"].ToString();
        }
        public int ID { get; set; }
        public DateTime Created { get; set; }
        public string Author { get; set; }
        public DateTime Updated { get; set; }
        public string UpdateAuthor { get; set; }
        public string Body { get; set; }
    }
    public class JiraAttachment
    {
        public JiraAttachment(JObject attachment)
        {
            ID = (int)attachment["id"];
            FileName = attachment["filename"].ToString();
            MimeType = attachment["mimeType"].ToString();
            ContentURL = attachment["content"].ToString();
        }
        /// <summary>
        /// The constructor fills only ContentURL, so Content stays null until something assigns the
        /// downloaded bytes.
        /// </summary>
        public byte[] Content;
        public int ID { get; set; }
        public string FileName { get; set; }
        public string MimeType { get; set; }
        public string ContentURL { get; set; }
    }
    internal class JiraResponse
    {
        public JiraResponse()
        {
        }

        public string AsString;
        public byte[] AsByte;
    }
}
