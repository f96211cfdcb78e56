/*
 * Names the keys and path segments of Jira's REST JSON: project, issue and browse segments, the
 * fields object with status, priority, assignee, due date, attachments, description and comments,
 * and per-item properties such as body, author, created and updated stamps, display name, email,
 * file name, MIME type and content.
 */
namespace TorvoVex
{
    public static class JiraConst
    {
        public const string PROJECT = "project";
        public const string NAME = "name";
        public const string ID = "id";
        public const string KEY = "key";

        public const string ISSUE = "issue";
        public const string BROWSE = "browse";

        public const string FIELDS = "fields";

        public const string STATUS = "status";
        public const string PRIORITY = "priority";
        public const string ASSIGNEE = "assignee";
        public const string DUEDATE = "duedate";
        /// <summary>
        /// Jira Cloud identifies users by accountId rather than by user name.
        /// </summary>
        public const string ACCOUNTID = "accountId";

        /// <summary>
        /// In Jira's JSON, statusCategory sits inside the status object and groups statuses into
        /// broader categories.
        /// </summary>
        public const string STATUSCATEGORY = "statusCategory";
        public const string ATTACHMENT = "attachment";
        public const string ATTACHMENTS = "attachments";
        public const string DESCRIPTION = "description";
        public const string COMMENT = "comment";
        public const string COMMENTS = "comments";

        public const string BODY = "body";

        public const string CREATED = "created";
        public const string AUTHOR = "author";

        public const string UPDATED = "updated";
        public const string UPDATEAUTHOR = "updateAuthor";

        public const string DISPLAYNAME = "displayName";
        public const string EMAILADDRESS = "emailAddress";

        public const string FILENAME = "filename";
        public const string MIMETYPE = "mimeType";
        public const string CONTENT = "content";
  }
}
