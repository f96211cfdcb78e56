/*
 * Exports actions to Jira as tasks through the REST API (path version 2) and reads a task's
 * status, priority, assignee, due date, comments and attachments back into the action. For export,
 * CheckAction reports missing data, CreateTask(action, ctrlAction) builds the idea text and calls
 * the string-based CreateTask, which posts hand-built JSON, and then AttachFile uploads files and
 * sketches to the returned key. For import, UpdateAction fetches the issue once with GetTask and
 * hands that JObject to the JObject overloads of the GetTask* readers. Every request passes
 * through the four-argument CallJiraAsync, which blocks until the HTTP call finishes. The instance
 * keeps a lazily loaded project list and a 60-second per-email user cache.
 */
using TalriVel.Models;
using TorvoVex.Controller;
using TordeBexLocal;
using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using System.Linq.Expressions;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace TorvoVex
{
    /// <summary>
    /// Overrides CheckAction, CreateTask and UpdateAction of TMSystem. One instance keeps its URLs,
    /// credentials and both caches for its whole lifetime.
    /// </summary>
    public class JiraApi : TMSystem
    {
        // Version 2 vs. 3
        // Version 2 unterstützt @username, verwendet aber auch Kommentare in Textform, was in Version 3 durch Markdown ersetzt wird.

        private const string _APIVersion = "rest/api/2/";

        /// <summary>
        /// Stays null until GetProjectList first runs. After that the same list is returned until a
        /// call passes bForce.
        /// </summary>
        private List<JiraProject> _lstProjects;
        /// <summary>
        /// Maps an email address to the user JObject found for it, or to null when the search found
        /// nothing. Each entry expires 60 seconds after it is set.
        /// </summary>
        private Microsoft.Extensions.Caching.Memory.MemoryCache _cacheUser;

        /// <summary>
        /// Always ends with "/". OpenTask builds browse links from it.
        /// </summary>
        private string _UrlBase;
        /// <summary>
        /// _UrlBase plus "rest/api/2/". CallJiraAsync puts this in front of every relative
        /// endpoint.
        /// </summary>
        private string _UrlAPI;

        private string _Username;
        private string _apiToken;

        public JiraApi(string stUrl, string stUsername, string stApiToken)
        {
            // Normalises the trailing slash, so that "x" and "x/" both give the API prefix
            // "x/rest/api/2/".
            if (stUrl.EndsWith("/"))
            {
                _UrlBase = stUrl;
            }
            else
                _UrlBase = stUrl + "/";

            _UrlAPI = _UrlBase + _APIVersion;

            _Username = stUsername;
            _apiToken = stApiToken;

            // Created with default options and no size limit. It is owned by this instance and is
            // never shared.
            _cacheUser = new Microsoft.Extensions.Caching.Memory.MemoryCache(new Microsoft.Extensions.Caching.Memory.MemoryCacheOptions());
        }

        /// <summary>
        /// Prüft, ob Maßnahme für den Export lauffähig ist
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public override string CheckAction(TalriVel.Models.Action action)
        {
            string stExport = string.Empty;

            // Starts from the base class check text. Each problem found here is appended as a new
            // line beginning with CRLF and "- ".
            stExport = base.CheckAction(action);

            if (string.IsNullOrEmpty(action.JiraProjektKey))
                stExport += "\r\n- " + Texts.MSG_JIRA_CHECK_PROJECT;

            // Only runs when the settings force a responsible person and one is set. The check
            // resolves the mail through GetUser, which calls Jira unless the mail is already
            // cached.
            if (UserToken.Settings.TMForceResponsible && action.Responsible != null)
            {
                string stResponsibleID = GetUserAccountID(action.Responsible.Mail);

                if (string.IsNullOrEmpty(stResponsibleID))
                    stExport += "\r\n- " + Texts.MSG_JIRA_CHECK_USER;
            }

            // Removes all leading CR characters and then all leading LF characters. Example: when
            // the base text is empty and the project key is missing, "\r\n- msg" becomes "- msg",
            // and an action with no problems gives an empty string.
            return stExport.TrimStart('\r').TrimStart('\n');
        }

        /// <summary>
        /// Erstellt eine Aufgabe
        /// </summary>
        /// <param name="action"></param>
        /// <param name="ctrlAction"></param>
        public override void CreateTask(TalriVel.Models.Action action, ActionController ctrlAction)
        {
            string stIdeaText = string.Empty;
            Idea idea = null;

            // Idee
            idea = action.GetIdea();
            // The idea text is only built when the idea exists and the setting is on. It holds the
            // number/version/name, the precondition and the postcondition, each on its own line.
            if (idea != null && UserToken.Settings.TMInclIdeaDetails)
            {
                idea = action.GetIdea();
                stIdeaText = idea.GetNumberVersionName() + Environment.NewLine + Texts.LBL_PRECONDITION + ": " + idea.PreCondition + Environment.NewLine + Texts.LBL_POSTCONDITION + ": " + idea.PostCondition + Environment.NewLine;
            }

            // Aufgabe anlegen
            action.ExtTaskKey = CreateTask(action.JiraProjektKey, action.Description,
                                           action.DetailedDescription, action.Priority.ID, 
                                           action.ResponsibleMail, 
                                           action.DueDate, action.JiraTaskLabel, stIdeaText);

            // Saves the key returned by Jira before any upload starts, so the link is already
            // stored if an attachment upload later throws.
            ctrlAction.Save();

            // Anlagen
            if (UserToken.Settings.TMExportAttachments)
            {
                // Each file's data is uploaded under its original file name. Files whose binary
                // record has no data are skipped.
                foreach (ActionFile af in action.Files)
                {
                    // Loads the Attached_File navigation through the EF change tracker when it is
                    // not loaded yet. The null check on the next line assumes the reference exists
                    // after this load.
                    if (af.Attached_File == null) ctrlAction.GetDBContext.Entry(af).Reference(p => p.Attached_File).Load();
                    if (af.Attached_File.Data != null)
                        AttachFile(action.ExtTaskKey, af.OriginalFilename, af.Attached_File.Data);
                }
            }

            // Skizzen
            if (idea!= null && UserToken.Settings.TMInclIdeaSketches)
            {
                // Each sketch is loaded on demand like the files and uploaded with its label text
                // as the file name. A missing sketch, or one without data, is skipped.
                if (idea.Sketch_Pre == null) ctrlAction.GetDBContext.Entry(idea).Reference(p => p.Sketch_Pre).Load();
                if (idea.Sketch_Pre != null && idea.Sketch_Pre.Data != null)
                    AttachFile(action.ExtTaskKey, Texts.LBL_SKETCH_PRE, idea.Sketch_Pre.Data);

                if (idea.Sketch_Post == null) ctrlAction.GetDBContext.Entry(idea).Reference(p => p.Sketch_Post).Load();
                if (idea.Sketch_Post != null && idea.Sketch_Post.Data != null)
                    AttachFile(action.ExtTaskKey, Texts.LBL_SKETCH_POST, idea.Sketch_Post.Data);
            }
        }

        #region POST

        /// <summary>
        /// Aufgabe anlegen
        /// </summary>
        /// <param name="stProjectKey"></param>
        /// <param name="stSummary"></param>
        /// <param name="stDescription"></param>
        /// <param name="iPriorityID"></param>
        /// <param name="stAssigneeMail"></param>
        /// <param name="dtDueDate"></param>
        /// <param name="stLabel"></param>
        /// <param name="stIdeaDescription"></param>
        /// <returns></returns>
        public string CreateTask(string stProjectKey, string stSummary, string stDescription,
                                 int iPriorityID, string stAssigneeMail, DateTime? dtDueDate, string stLabel,
                                 string stIdeaDescription)
        {
            // Two newlines always separate the description from the idea text. With no idea text
            // the description simply ends with two newlines.
            stDescription = stDescription + Environment.NewLine + Environment.NewLine + stIdeaDescription;

            // Builds the JSON by hand, one field per line. Every optional field line ends with a
            // comma because the priority line is meant to come last.
            StringBuilder stJson = new StringBuilder();
            stJson.AppendLine("{");
            stJson.AppendLine("\"fields\": {");
            stJson.AppendLine($"\"project\": {{ \"key\": \"{stProjectKey}\" }},");
            // The issue type is always sent by the fixed name "Task".
            stJson.AppendLine("\"issuetype\": { \"name\": \"Task\" },");
            // JsonConvert.ToString returns a quoted, escaped JSON string literal, so quotes and
            // newlines in summary or description stay valid JSON.
            stJson.AppendLine($"\"summary\": {JsonConvert.ToString(stSummary)},");
            stJson.AppendLine($"\"description\": {JsonConvert.ToString(stDescription)},");

            // The assignee is resolved from the mail through the cached user search. When nothing
            // is found, the assignee field is left out completely.
            string stAssigneeAccountID = GetUserAccountID(stAssigneeMail);
            if (!string.IsNullOrEmpty(stAssigneeAccountID))
                stJson.AppendLine($"\"assignee\": {{ \"accountId\": \"{stAssigneeAccountID}\" }},");

            if (dtDueDate.HasValue)
                stJson.AppendLine($"\"duedate\": \"{((DateTime)dtDueDate).ToString("yyyy-MM-dd")}\",");

            if (!string.IsNullOrEmpty(stLabel))
                stJson.AppendLine($"\"labels\": [ {JsonConvert.ToString(stLabel)} ],");

            // Local priority 1, 2 and 3 map to the names High, Medium and Low. Any other ID writes
            // no priority line.
            switch (iPriorityID)
            {
                case 1:
                    stJson.AppendLine("\"priority\": { \"name\": \"High\" }");
                    break;
                case 2:
                    stJson.AppendLine("\"priority\": { \"name\": \"Medium\" }");
                    break;
                case 3:
                    stJson.AppendLine("\"priority\": { \"name\": \"Low\" }");
                    break;
            }

            stJson.AppendLine("}");
            stJson.AppendLine("}");

            // Posts to the "issue" endpoint and returns the "key" of the created issue. The caller
            // stores this value as ExtTaskKey.
            JObject jResponse = JObject.Parse(CallJiraAsync("issue", stJson.ToString()).AsString);

            return jResponse["key"].ToString();
        }

        /// <summary>
        /// Fügt eine Anlage der Aufgabe hinzu
        /// </summary>
        /// <param name="stTaskID"></param>
        /// <param name="stFileName"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public string AttachFile(string stTaskID, string stFileName, byte[] data)
        {
            // The file goes up as a single multipart part named "file" with content type
            // application/octet-stream.
            var fileContent = new ByteArrayContent(data);
            fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");

            using (var formData = new MultipartFormDataContent())
            {
                formData.Add(fileContent, "file", stFileName);

                // The response is an array of the created attachment objects. The method returns
                // the id of the first one, or null when the array is empty.
                JArray jResponse = JArray.Parse(CallJiraAsync("issue/" + stTaskID + "/attachments", formData).AsString);

                if (jResponse.Count == 0)
                    return null;

                return ((JObject)jResponse[0])["id"].ToString();
            }
        }

        #endregion POST

        #region GET

        /// <summary>
        /// Liefert Status einer Task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public JiraTaskStatus GetTaskStatus(JObject task)
        {
            // Reads fields.status of an issue already parsed by GetTask. No extra request is made.
            return new JiraTaskStatus((JObject)task["fields"]["status"]);
        }

        /// <summary>
        /// Liefert Status einer Task (anhand TaskKey)
        /// </summary>
        /// <param name="stTaskKey"></param>
        /// <returns></returns>
        public JiraTaskStatus GetTaskStatus(string stTaskKey)
        {
            // Key-based overloads like this one fetch the issue and return null when GetTask
            // reports it as not found.
            JObject jTask = GetTask(stTaskKey);
            if (jTask == null)
                return null;

            return GetTaskStatus(jTask);
        }

        /// <summary>
        /// Liefert Prio einer Task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public JiraTaskPriority GetTaskPriority(JObject task)
        {
            // Reads fields.priority. UpdateAction later maps its numeric ID onto local priorities.
            return new JiraTaskPriority((JObject)task["fields"]["priority"]);
        }

        /// <summary>
        /// Liefert Prio einer Task (anhand TaskKey)
        /// </summary>
        /// <param name="stTaskKey"></param>
        /// <returns></returns>
        public JiraTaskPriority GetTaskPriority(string stTaskKey)
        {
            JObject jTask = GetTask(stTaskKey);
            if (jTask == null)
                return null;

            return GetTaskPriority(jTask);
        }

        /// <summary>
        /// Liefert den Bearbeiter einer Task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public JiraTaskAssignee GetTaskAssignee(JObject task)
        {
            // An unassigned issue has a null assignee token. HasValues is false for it, so the
            // method returns null instead of a wrapper.
            JToken jAssignee = task["fields"]["assignee"];
            if (jAssignee.HasValues)
                return new JiraTaskAssignee((JObject)jAssignee);
            else
                return null;
        }

        /// <summary>
        /// Liefert den Bearbeiter einer Task (anhand TaskKey)
        /// </summary>
        /// <param name="stTaskKey"></param>
        /// <returns></returns>
        public JiraTaskAssignee GetTaskAssignee(string stTaskKey)
        {
            JObject jTask = GetTask(stTaskKey);
            if (jTask == null)
                return null;

            return GetTaskAssignee(jTask);
        }

        /// <summary>
        /// Liefert DueDate einer Task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public DateTime GetTaskDueDate(JObject task)
        {
            // Jira answers null for an issue without a due date.
            return (DateTime?)task["fields"]["duedate"] ?? DateTime.MinValue;
        }

        /// <summary>
        /// Liefert DueDate einer Task (anhand TaskKey)
        /// </summary>
        /// <param name="stTaskKey"></param>
        /// <returns></returns>
        public DateTime GetTaskDueDate(string stTaskKey)
        {
            // A missing task gives DateTime.MinValue, the same value used for an issue without a
            // due date. Callers treat that value as "no date".
            JObject jTask = GetTask(stTaskKey);
            if (jTask == null)
                return DateTime.MinValue;

            return GetTaskDueDate(jTask);
        }

        /// <summary>
        /// Liefert Description einer Task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public string GetTaskDescription(JObject task)
        {
            // Null-conditional access turns a missing fields object or description into an empty
            // string. The key overload instead returns null only when the task itself is not
            // found.
            return task["fields"]?["description"]?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Liefert Description einer Task (anhand TaskKey)
        /// </summary>
        /// <param name="stTaskKey"></param>
        /// <returns></returns>
        public string GetTaskDescription(string stTaskKey)
        {
            JObject jTask = GetTask(stTaskKey);
            if (jTask == null)
                return null;

            return GetTaskDescription(jTask);
        }

        /// <summary>
        /// Liefert Comments einer task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public List<JiraComment> GetTaskComments(JObject task)
        {
            List<JiraComment> lstComments = new List<JiraComment>();

            // Wraps each entry of fields.comment.comments and sorts newest-updated first.
            // UpdateAction relies on this order when it takes First() as the latest feedback.
            foreach (JObject jC in (JArray)task["fields"]["comment"]["comments"])
            {
                lstComments.Add(new JiraComment(jC));
            }

            return lstComments.OrderByDescending(c => c.Updated).ToList();
        }

        /// <summary>
        /// Liefert Comments einer task (anhand TaskKey)
        /// </summary>
        /// <param name="stTaskKey"></param>
        /// <returns></returns>
        public List<JiraComment> GetTaskComments(string stTaskKey)
        {
            JObject jTask = GetTask(stTaskKey);
            if (jTask == null)
                return null;

            return GetTaskComments(jTask);
        }

        /// <summary>
        /// Liefert Anhänge einer Task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public List<JiraAttachment> GetTaskAttachments(JObject task)
        {
            List<JiraAttachment> lstContent = new List<JiraAttachment>();

            // Downloads every attachment's content at once, with one GET to
            // attachment/content/{id} in byte mode per attachment.
            foreach (JObject jC in (JArray)task["fields"]["attachment"])
            {
                JiraAttachment att = new JiraAttachment(jC);
                att.Content = CallJiraAsync("attachment/content/" + att.ID.ToString(), true).AsByte;
                lstContent.Add(att);
            }

            return lstContent;
        }

        /// <summary>
        /// Liefert Anhänge einer Task (anhand TaskKey)
        /// </summary>
        /// <param name="stTaskKey"></param>
        /// <returns></returns>
        public List<JiraAttachment> GetTaskAttachments(string stTaskKey)
        {
            JObject jTask = GetTask(stTaskKey);
            if (jTask == null)
                return null;

            return GetTaskAttachments(jTask);
        }

        /// <summary>
        /// Liefert Task anhand TaskKey
        /// </summary>
        /// <param name="stTaskKey"></param>
        /// <returns></returns>
        public JObject GetTask(string stTaskKey)
        {
            try
            {
               // CallJiraAsync throws on any non-success status, with a message that contains the
               // status code name.
               return JObject.Parse(CallJiraAsync("issue/" + stTaskKey).AsString);
            }
            catch (Exception ex)
            {
                // A message such as "Error: NotFound - Not Found" is turned into a null result.
                // Every other failure is rethrown unchanged.
                if (ex.Message.Contains("NotFound"))
                    return null;
                else
                    throw;
            }
        }

        /// <summary>
        /// Liefert alle Projekte
        /// </summary>
        /// <param name="bForce"></param>
        /// <returns></returns>
        public List<JiraProject> GetProjectList(bool bForce = false)
        {
            // Builds a new list from the "project" endpoint when none is cached or a refresh is
            // forced. Otherwise the cached list instance is returned.
            if (_lstProjects == null | bForce)
            {
                _lstProjects = new List<JiraProject>();

                JArray jProjects = JArray.Parse(CallJiraAsync("project").AsString);

                foreach (JObject jP in jProjects)
                {
                    _lstProjects.Add(new JiraProject(jP));
                }
            }

            return _lstProjects;
        }

        /// <summary>
        /// Liefert AccountID eines Users anhand Mailadress
        /// </summary>
        /// <param name="stEmail"></param>
        /// <returns></returns>
        public string GetUserAccountID(string stEmail)
        {
            JObject jUser = GetUser(stEmail);

            // Returns an empty string rather than null when no user is found, so callers test with
            // IsNullOrEmpty.
            if (jUser == null)
                return string.Empty;
            else
                return jUser["accountId"].ToString();
        }

        /// <summary>
        /// Liefert Userdaten anhand Mailadress
        /// </summary>
        /// <param name="stEmail"></param>
        /// <returns></returns>
        public JObject GetUser(string stEmail)
        {
            JObject jUser = null;

            // A null or empty mail returns null right away, with no request and no cache entry.
            if (string.IsNullOrEmpty(stEmail))
                return null;

            // A hit can also return null, when an earlier search for this mail found no user. This
            // avoids asking again within 60 seconds.
            if (_cacheUser.TryGetValue(stEmail, out jUser))
                return jUser;

            // The mail is URL-escaped into the query, and only the first match is used.
            JArray jUsers = JArray.Parse(CallJiraAsync("user/search?query=" + Uri.EscapeDataString(stEmail)).AsString);
            if (jUsers.Count > 0)
                jUser = (JObject)jUsers[0];

            // Caches the result, null included, for 60 seconds. Lookups in CheckAction, CreateTask
            // and other calls within that time reuse it.
            _cacheUser.Set(stEmail, jUser, TimeSpan.FromSeconds(60));

            return jUser;
        }

        #endregion GET

        /// <summary>
        /// Lädt den aktuellen Status einer Maßnahme aus Jira
        /// </summary>
        /// <param name="action"></param>
        /// <param name="ctrlAction"></param>
        /// <param name="project"></param>
        /// <returns></returns>
        public override (bool hasChanges, Employee? jiraUser) UpdateAction(TalriVel.Models.Action action, ActionController ctrlAction, Project project)
        {
            TalriVel.DAL.TordeBexContext dbContext = ctrlAction.GetDBContext;

            // Loads the local status and priority lookup lists from the same context that will
            // track the changes to the action.
            List<ActionStatus> lstStatus = new ActionStatusController(dbContext).GetList();
            List<ActionPriority> lstPrio = new ActionPriorityController(dbContext).GetList(false);

            Employee resp = null;

            // Abfrage nach Status
            JObject jTask = this.GetTask(action.ExtTaskKey);
            // When the issue no longer exists, the method returns (false, null) and leaves the
            // action untouched.
            if (jTask == null)
                return (false, null);

            // Maps the Jira status category onto local status IDs 1, 2 or 3. Any other category
            // leaves the status unchanged, and a missing local ID sets null.
            switch (this.GetTaskStatus(jTask).Category)
            {
                case JiraTaskStatus.categoryNEW:
                    action.Status = lstStatus.FirstOrDefault(s => s.ID == 1);
                    break;
                case JiraTaskStatus.categoryINDETERMINATE:
                    action.Status = lstStatus.FirstOrDefault(s => s.ID == 2);
                    break;
                case JiraTaskStatus.categoryDONE:
                    action.Status = lstStatus.FirstOrDefault(s => s.ID == 3);
                    break;
            }

            // Abfrage nach Prio
            JiraTaskPriority jPrio = this.GetTaskPriority(jTask);
            // Maps the Jira priority ID onto local ones. IDs up to 2 become 1, ID 3 becomes 2, and
            // 4 or more become 3; for example, Jira ID 5 gives local ID 3.
            if (jPrio.ID <= 2)
                action.Priority = lstPrio.FirstOrDefault(s => s.ID == 1);
            else if (jPrio.ID >= 4)
                action.Priority = lstPrio.FirstOrDefault(s => s.ID == 3);
            else
                action.Priority = lstPrio.FirstOrDefault(s => s.ID == 2);

            // Abfrage nach Verantwortlichem
            JiraTaskAssignee jAssignee = GetTaskAssignee(jTask);
            // The assignee is looked up or created through the base ImportUser. The responsible
            // person only changes when the resolved ID differs, and an unassigned issue keeps the
            // current one.
            if (jAssignee != null)
            {
                resp = ImportUser(dbContext, project, jAssignee.DisplayName, jAssignee.EmailAddress);
                if (resp != null) {
                    if (action.ResponsibleID != resp.ID)
                        action.ResponsibleID = resp.ID;
                }
            }

            // Abfrage nach DueDate
            DateTime dt = GetTaskDueDate(jTask);
            // DateTime.MinValue means the issue has no due date, so the existing DueDate is kept.
            if (dt != DateTime.MinValue)
            {
                action.DueDate = dt;
            }

            // Comments
            if (UserToken.Settings.TMImportComments) //Comments
            {
                // FeedbackDate and FeedbackUser come from the newest comment. FeedbackText is
                // rebuilt from scratch on every call, newest first: a "[yyyy-MM-dd] author" line,
                // then the body, then a blank line.
                List<JiraComment> lstComments = GetTaskComments(jTask);
                if (lstComments.Count > 0)
                {
                    JiraComment jC = lstComments.First();
                    action.FeedbackDate = jC.Updated;
                    action.FeedbackUser = jC.UpdateAuthor;
                }

                action.FeedbackText = string.Empty;
                foreach(JiraComment jC in lstComments)
                {
                    action.FeedbackText += "["+jC.Updated.ToString("yyyy-MM-dd")+"] "+ jC.UpdateAuthor + Environment.NewLine;
                    action.FeedbackText += jC.Body + Environment.NewLine + Environment.NewLine;
                }
            }

            // Abfrage nach Anhängen
            if (UserToken.Settings.TMImportAttachments)
            {
                // Attachments are matched to existing files by original file name only. Files
                // already imported are skipped, although GetTaskAttachments has already downloaded
                // their content.
                foreach (JiraAttachment jfile in GetTaskAttachments(jTask))
                {
                    if (action.Files.FirstOrDefault(a => a.OriginalFilename == jfile.FileName) == null)  //noch nicht importiert
                    {
                        ActionFile af = new ActionFile
                        {
                            Description = Path.GetFileNameWithoutExtension(jfile.FileName),
                            OriginalFilename = jfile.FileName,
                            Action = action
                        };

                        action.Files.Add(af);

                        BinaryDataController binCtrl = new BinaryDataController(dbContext);

                        // BinaryData schon mal existent?
                        TalriVel.Models.BinaryData bin = binCtrl.GetByContent(jfile.Content);
                        if (bin==null)
                        {
                            bin = new TalriVel.Models.BinaryData
                            {
                                Data = jfile.Content
                            };

                            binCtrl.Add(bin);
                        }

                        af.Attached_File = bin;

                        // The new file is only added to the context; this method never calls save.
                        // The (true, resp) result is returned whenever the issue was found,
                        // whether or not anything changed.
                        dbContext.Add(af);
                    }
                }
            }

            return (true, resp);
        }


        /// <summary>
        /// Öffnet bestehende Jira-Aufgabe im Browser
        /// </summary>
        /// <param name="stTaskKey"></param>
        public void OpenTask(string stTaskKey)
        {
            string jiraUrl = _UrlBase + "browse/" + stTaskKey;

            // Passes the browse URL to explorer.exe, which opens it with the handler registered
            // for that URL.
            Process.Start("explorer.exe", jiraUrl);
        }

        #region private functions

        /// <summary>
        /// The three short overloads pick the mode for the main method. A GET is used when the JSON
        /// is empty and formData is null, and only this overload can ask for raw bytes.
        /// </summary>
        private JiraResponse CallJiraAsync(string stUrlAppend, bool bReturnBytes=false)
        {
            return CallJiraAsync(stUrlAppend, string.Empty, null, bReturnBytes);
        }

        private JiraResponse CallJiraAsync(string stUrlAppend, string jsonData)
        {
            return CallJiraAsync(stUrlAppend, jsonData, null, false);
        }

        private JiraResponse CallJiraAsync(string stUrlAppend, MultipartFormDataContent formData)
        {
            return CallJiraAsync(stUrlAppend, string.Empty, formData, false);
        }

        private JiraResponse CallJiraAsync(string stUrlAppend, string jsonData, MultipartFormDataContent formData, bool bReturnBytes)
        {
            JiraResponse jResponse = new JiraResponse();

            string stUrl = _UrlAPI + stUrlAppend;

            // Creates a new HttpClient for each call, so the headers set below apply to this one
            // request only.
            using (var client = new HttpClient())
            {
                // Basic authentication: the Base64 text of "username:token" encoded as ASCII.
                var authValue = Convert.ToBase64String(Encoding.ASCII.GetBytes(_Username + ":" + _apiToken));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authValue);

                HttpResponseMessage response;

                // The branches are checked in order: non-empty JSON gives a JSON POST, otherwise
                // formData gives a multipart POST, and everything else is a GET.
                if (jsonData != string.Empty)  // JSON
                {
                    var content = new StringContent(jsonData, Encoding.UTF8, "application/json");

                    // Task.Run runs the await on a thread-pool thread without the caller's
                    // synchronization context. GetResult then blocks the calling thread until the
                    // response arrives.
                    response = Task.Run(async () =>
                    {
                        // alles in einen task packen, damit deadlocks vermieden werden
                        return await client.PostAsync(stUrl, content);
                    }).GetAwaiter().GetResult();
                }
                else if (formData != null)  // POST File (Attachment)
                {
                    // Turns off the XSRF token check for the attachments endpoint, which rejects
                    // multipart uploads without this header.
                    client.DefaultRequestHeaders.Add("X-Atlassian-Token", "no-check");


                    response = Task.Run(async () =>
                    {
                        return await client.PostAsync(stUrl, formData);
                    }).GetAwaiter().GetResult();
                }
                else  // GET
                {
                    response = Task.Run(async () =>
                    {
                        return await client.GetAsync(stUrl);
                    }).GetAwaiter().GetResult();
                }

                // bReturnBytes only decides how a successful body is read. A failed call throws,
                // and the message format is what GetTask matches on.
                if (response.IsSuccessStatusCode)
                {
                    if (bReturnBytes)
                    {
                        jResponse.AsByte = Task.Run(async () =>
                        {
                            return await response.Content.ReadAsByteArrayAsync();
                        }).GetAwaiter().GetResult();
                    }
                    else 
                        jResponse.AsString = Task.Run(async () =>
                    {
                        return await response.Content.ReadAsStringAsync();
                    }).GetAwaiter().GetResult();
                }
                else
                    throw new Exception($"Error: {response.StatusCode} - {response.ReasonPhrase}");
            }            

            // Only one of AsString or AsByte is filled, depending on bReturnBytes.
            return jResponse;
        }

        
        #endregion private functions
    }
}
