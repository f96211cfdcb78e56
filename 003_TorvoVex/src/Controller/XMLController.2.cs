/*
 * Builds and reads an XML document whose root element carries the application version, and imports
 * projects or ideas from such a document into the database. Models are serialized one at a time
 * into fragments and appended under the root. On load, GetContent turns the root's Project or Idea
 * children back into list items. ImportToDatabase resets per-run state, then walks the chosen
 * object graph through AdaptReferences, which gives fresh IDs to records whose IDs already exist
 * and swaps master-data references for stored ones. It collects the references it could not
 * resolve, and because the ID map, the lists of imported IDs and the controllers are shared
 * fields, the order in which the graph is walked matters.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TorvoVex.Controller
{
    /// <summary>
    /// One instance owns one XDoc for export or load. The import fields below are overwritten at
    /// the start of each ImportToDatabase call, so two imports must not run at the same time on one
    /// instance.
    /// </summary>
    public class XMLController
    {
        /// <summary>
        /// Namespace of the root element and of every serialized model, so appended fragments share
        /// the document's default namespace.
        /// </summary>
        private const string stNAMESPACE = "https://app.example/";
        /// <summary>
        /// Name of the root attribute that holds the writing application's version, read back by
        /// Load.
        /// </summary>
        private const string stAPPVERSION = "AppVersion";
        private const string stROOTNODE = "TordeBex";

        /// <summary>
        /// Maps an ID from the file to the fresh ID it was given. Only IDs that clashed with
        /// existing rows are entered, and the keys are kept sorted.
        /// </summary>
        private SortedList<Guid, Guid> _lstIDs;
        /// <summary>
        /// Unresolved or informational references gathered during one import and returned to the
        /// caller; each import replaces it with a new list.
        /// </summary>
        private List<MasterDataListItem>? _lstMissingRefs;
        /// <summary>
        /// Organization that receives employees missing from the database, found or created on
        /// first need and reused for the rest of the run.
        /// </summary>
        private Organization? _orgImport;
        /// <summary>
        /// Original file IDs of every IdeaItemPre seen in this run, recorded before any remap, so
        /// post items can tell whether their source came with the import.
        /// </summary>
        private List<Guid> _lstIdeaItemPre;
        /// <summary>
        /// Original file IDs of the product variants in this run, used so restrictions pointing at
        /// them are not reported as missing.
        /// </summary>
        private List<Guid> _lstProductVariant;
        /// <summary>
        /// Binary objects already attached during import, so the same file content is shared as one
        /// instance. It is created lazily in GetBinaryData and not reset by InitControllers.
        /// </summary>
        private List<BinaryData>? _lstBinary;

        private XmlDocument _xDoc;
        public XmlDocument XDoc
        {
            get { return _xDoc; }
            set { _xDoc = value; }
        }
        private Version _version;
        public Version Version
        {
            get { return _version; }
            set { _version = value; }
        }
        /// <summary>
        /// Path of the last file saved or loaded; it is set only by Save and Load.
        /// </summary>
        public string _fileName;
        public string FileName
        {
            get { return _fileName; }
        }
        /// <summary>
        /// Timestamp written into InsertDate of every imported ModelHistory, so all records of one
        /// run share one time.
        /// </summary>
        private DateTime _importDate = DateTime.UtcNow;
        /// <summary>
        /// Description of the organization that missing employees are attached to.
        /// </summary>
        private string _stNewOrgName = String.Empty;

        /// <summary>
        /// Context shared by all controllers, so every lookup and added entity belongs to the same
        /// change tracker.
        /// </summary>
        private TordeBexContext _db;

        // Controller
        private ClientController _ctrlClient;
        /// <summary>
        /// All controllers are rebuilt in InitControllers over the same context, so they are
        /// unusable until an import starts.
        /// </summary>
        private ProjectController _ctrlProject;
        private ProjectEmployeeController _ctrlProjectEmployee;
        private ProjectStateController _ctrlProjectState;
        private ProjectPriorityController _ctrlProjectPriority;
        private CostPriorityController _ctrlCostPriority;
        private ShiftModelController _ctrlShiftModel;
        private EmployeeController _ctrlEmployee;
        private OrganizationEmployeeController _ctrlOrganizationEmployee;
        private OrganizationController _ctrlOrg;
        private ProjectRoleController _ctrlProjectRole;
        private ProductVariantController _ctrlProductVariant;
        private ProjectTimelineController _ctrlProjectTimeline;
        private MeetingController _ctrlMeeting;
        private MeetingParticipantController _ctrlMeetingParticipant;
        private MeetingExpectationController _ctrlMeetingExpectation;
        private AgendaTemplateController _ctrlAgendaTemplate;
        private FulfillmentController _ctrlFulfillment;
        private BurnDownController _ctrlBurnDown;
        private IdeaStatusController _ctrlIdeaStatus;
        private BinaryDataController _ctrlBinaryData;
        private IdeaController _ctrlIdea;
        private IdeaRiskController _ctrlIdeaRisk;
        private IdeaRelationController _ctrlIdeaRelation;
        private IdeaItemPreController _ctrlIdeaItemPre;
        private IdeaItemPostController _ctrlIdeaItemPost;
        private IdeaSecondController _ctrlIdeaSecond;
        private IdeaVariantRestrictionController _ctrlIdeaRestriction;
        private ActionController _ctrlAction;
        private ActionAssignController _ctrlActionAssign;
        private ActionFileController _ctrlActionFile;
        private ActionStatusController _ctrlActionStatus;
        private ActionPriorityController _ctrlActionPriority;
        private PersonTitleController _ctrlPersonTitle;
        private ProcurementTypeController _ctrlProcurementType;
        private ProductEntryTypeController _ctrlProductEntryType;
        private TimeTypeController _ctrlTimeType;


        /// <summary>
        /// Display texts copied into the notice added when an imported project has a stakeholder
        /// unit; both default to empty unless the caller sets them.
        /// </summary>
        public string TEXT_Stakeholder = String.Empty;
        public string TEXT_StakeholderNoImport = String.Empty;

        /// <summary>
        /// Starts an empty document with a UTF-8 declaration and a root element in the app
        /// namespace, stamped with the running file version. Load replaces this content.
        /// </summary>
        public XMLController()
        {
            XDoc = new XmlDocument();
            XDoc.AppendChild(XDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlNode xRootNode = XDoc.AppendChild(XDoc.CreateElement(stROOTNODE, stNAMESPACE));
            XmlAttribute version = XDoc.CreateAttribute(stAPPVERSION);
            version.Value = UserToken.FileVersionInfo.FileVersion;
            xRootNode.Attributes.Append(version);
        }

        /// <summary>
        /// Settings for serializing a single model. The declaration is left out because the string
        /// is later parsed as InnerXml of a fragment, where a declaration is not allowed.
        /// </summary>
        private XmlWriterSettings GetXmlWriterSettings()
        {
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();  //output properties
            // Little-endian UTF-16 with no byte order mark.
            xmlWriterSettings.Encoding = new UnicodeEncoding(false, false);
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.OmitXmlDeclaration = true;
            // Drops repeated declarations of the same namespace in nested elements.
            xmlWriterSettings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
            return xmlWriterSettings;

        }
        /// <summary>
        /// Returns the model as an XML string whose element is named from the serializer's view of
        /// the runtime type and whose default namespace is the app namespace.
        /// </summary>
        public string SerializeModel(ModelBase model)
        {
            using (StringWriter textWriter = new StringWriter()) //handle with string writer
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, GetXmlWriterSettings()))
                {
                    // The runtime type is used, so a derived model is written with all its own
                    // members rather than only those of ModelBase.
                    XmlSerializer serializer = new XmlSerializer(model.GetType()); //serializer has to be type specific
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces(); // to add namespaces 
                    // Passing a namespace set keeps the serializer from adding its default xsi and
                    // xsd prefixes.
                    ns.Add("", stNAMESPACE); // add empty namespace.
                    serializer.Serialize(xmlWriter, model, ns);
                    return textWriter.ToString(); //return model as string
                }
            }
        }
        // Example: Creating a Document Fragment.
        public XmlDocumentFragment CreateDocFragment(ModelBase model)
        {
            // Create a document fragment.
            XmlDocumentFragment docFrag = XDoc.CreateDocumentFragment();
            // Set the contents of the document fragment.
            docFrag.InnerXml = SerializeModel(model);
            return docFrag; // Return the Document Fragment
        }

        // Example: Appending a Document Fragment.
        public void AppendDocElementChild(XmlDocumentFragment newChild)
        {
            XDoc.DocumentElement.AppendChild(newChild); // Append the child to the document.
        }

        /// <summary>
        /// Records the path, then writes the whole document, including the declaration made in the
        /// constructor or read by Load.
        /// </summary>
        public void Save(string stFilename)
        {
            _fileName = stFilename;
            XDoc.Save(stFilename);
        }
        public Version Load(string stFilename)
        {
            _fileName = stFilename;
            XDoc.Load(stFilename);
            XmlNode xAttr = XDoc.GetElementsByTagName(stROOTNODE)[0].Attributes.GetNamedItem(stAPPVERSION);
            Version = new Version(xAttr.Value);
            return Version;
        }

        /// <summary>
        /// Lists the root's direct children whose element name equals the simple name of t. Only
        /// Project and Idea are handled; any other type yields an empty list.
        /// </summary>
        public List<ModelListItem> GetContent(Type t)
        {
            ModelListItem? item = null;
            List<ModelListItem> Items = new List<ModelListItem>();
            foreach (XmlElement item_node in XDoc.GetElementsByTagName(stROOTNODE)[0].ChildNodes)
            {
                // Each child is deserialized from its own OuterXml, so it is read as a standalone
                // document.
                using (StringReader txt_reader = new StringReader(item_node.OuterXml))
                {

                    if (item_node.Name == t.Name)
                    {
                        switch (item_node.Name)
                        {
                            // Projects are shown by name and description.
                            case "Project":
                                XmlSerializer comp_serializer = new XmlSerializer(typeof(Project));
                                Project p = (Project)comp_serializer.Deserialize(txt_reader);
                                item = new ModelListItem
                                {
                                    Model = p,
                                    ObjectName = p.Name,
                                    ObjectDescription = p.Description
                                };
                                Items.Add(item);
                                break;
                            // Ideas are shown by number and description.
                            case "Idea":
                                XmlSerializer item_serializer = new XmlSerializer(typeof(Idea));
                                Idea i = (Idea)item_serializer.Deserialize(txt_reader);
                                item = new ModelListItem
                                {
                                    Model = i,
                                    ObjectName = i.Number,
                                    ObjectDescription = i.Description
                                };
                                Items.Add(item);
                                break;
                        }
                    }
                }
            }
            return Items;
        }


        /// <summary>
        /// Gives an imported record a new random ID and records old to new. If the same import ID
        /// is mapped twice, SortedList.Add throws because keys must be unique.
        /// </summary>
        private Guid MapGuid(Guid importID)
        {
            Guid guidNew = Guid.NewGuid();
            _lstIDs.Add(importID, guidNew);
            return guidNew;
        }
        /// <summary>
        /// Translates a file ID to its new ID. IDs that were never remapped come back unchanged:
        /// with A mapped to N, GetMappedID(A) is N, while an unmapped B returns B.
        /// </summary>
        private Guid GetMappedID(Guid ID)
        {
            if (!_lstIDs.TryGetValue(ID, out Guid IDNew) || IDNew == Guid.Empty)
            {
                IDNew = ID;
            }
            return IDNew;
        }

        #region Import/Export

        /// <summary>
        /// Binds every controller to the given context and clears the organization and the item and
        /// variant lists. It must run before any AdaptReferences or lookup helper, which all use
        /// these fields.
        /// </summary>
        private void InitControllers(TordeBexContext db)
        {
            _db = db;
            _orgImport = null;
            _lstIdeaItemPre = new List<Guid>();
            _lstProductVariant = new List<Guid>();
            _ctrlClient = new ClientController(db);
            _ctrlProject = new ProjectController(db);
            _ctrlProjectEmployee = new ProjectEmployeeController(db);
            _ctrlProjectState = new ProjectStateController(db);
            _ctrlProjectPriority = new ProjectPriorityController(db);
            _ctrlCostPriority = new CostPriorityController(db);
            _ctrlShiftModel = new ShiftModelController(db);
            _ctrlEmployee = new EmployeeController(db);
            _ctrlOrganizationEmployee = new OrganizationEmployeeController(db);
            _ctrlOrg = new OrganizationController(db);
            _ctrlProjectRole = new ProjectRoleController(db);
            _ctrlProductVariant = new ProductVariantController(db);
            _ctrlProjectTimeline = new ProjectTimelineController(db);
            _ctrlMeeting = new MeetingController(db);
            _ctrlMeetingParticipant = new MeetingParticipantController(db);
            _ctrlMeetingExpectation = new MeetingExpectationController(db);
            _ctrlAgendaTemplate = new AgendaTemplateController(db);
            _ctrlFulfillment = new FulfillmentController(db);
            _ctrlBurnDown = new BurnDownController(db);
            _ctrlIdeaStatus = new IdeaStatusController(db);
            _ctrlBinaryData = new BinaryDataController(db);
            _ctrlIdea = new IdeaController(db);
            _ctrlIdeaRisk = new IdeaRiskController(db);
            _ctrlIdeaRelation = new IdeaRelationController(db);
            _ctrlIdeaItemPre = new IdeaItemPreController(db);
            _ctrlIdeaItemPost = new IdeaItemPostController(db);
            _ctrlIdeaSecond = new IdeaSecondController(db);
            _ctrlIdeaRestriction = new IdeaVariantRestrictionController(db);
            _ctrlAction = new ActionController(db);
            _ctrlActionAssign = new ActionAssignController(db);
            _ctrlActionFile = new ActionFileController(db);
            _ctrlActionStatus = new ActionStatusController(db);
            _ctrlActionPriority = new ActionPriorityController(db);
            _ctrlPersonTitle = new PersonTitleController(db);
            _ctrlProcurementType = new ProcurementTypeController(db);
            _ctrlProductEntryType = new ProductEntryTypeController(db);
            _ctrlTimeType = new TimeTypeController(db);
        }

        /// <summary>
        /// Entry point of an import. It resets the ID map, import time, missing-reference list and
        /// organization name, then dispatches on the runtime type name of m. ParentID is used only
        /// for an Idea, as the ID of the project it joins. Any other model type imports nothing and
        /// returns an empty list.
        /// </summary>
        public List<MasterDataListItem> ImportToDatabase(TordeBexContext db, ModelBase m, bool bTestMode, string stComment, string stNewOrgName, Guid ParentID)
        {
            InitControllers(db);
            _lstIDs = new SortedList<Guid, Guid>();
            _importDate = DateTime.UtcNow;
            _lstMissingRefs = new List<MasterDataListItem>();
            _stNewOrgName = stNewOrgName;
            switch ((m as object).GetType().Name)
            {
                case "Project":
                    Project p = (Project)(m as object);
                    ImportToDatabase(db, p, bTestMode, stComment);
                    break;
                case "Idea":
                    Idea i = (Idea)(m as object);
                    ImportToDatabase(db, i, bTestMode, stComment, ParentID);
                    break;
            }
            return _lstMissingRefs;
        }
        /// <summary>
        /// Walks a whole project graph, adapting each record before it is added. Variants come
        /// before ideas so restrictions can find them in _lstProductVariant. Pre items come before
        /// post items of the same idea so source links can be checked.
        /// </summary>
        private void ImportToDatabase(TordeBexContext db, Project p, bool bTestMode, string stComment)
        {
            // The caller's comment is appended after a space, so an empty comment still adds a
            // trailing space.
            p.Comment += " " + stComment;
            // Checked before AdaptReferences because that call clears StakeHolder_OrgUnitID. The
            // entry has no MasterData and is flagged as not created at import.
            if (p.StakeHolder_OrgUnitID != null)
            {
                _lstMissingRefs.Add(new MasterDataListItem { TypeNameAlternative = (p as object).GetType().Name, ObjectName = TEXT_Stakeholder, ObjectDescription = TEXT_StakeholderNoImport, CreateAtImport = false });

            }
            AdaptReferences(p);
            // The image is first replaced by an already attached instance with the same ID, if one
            // exists, and only then given a new ID.
            p.Project_Image = GetBinaryData(p.Project_Image);
            AdaptReferences(p.Project_Image);
            foreach (ProductVariant pv in p.ProductVariants)
            {
                AdaptReferences(pv);
            }
            foreach (ProjectTimeline pt in p.ProjectTimelines)
            {
                AdaptReferences(pt);
            }
            foreach (ProjectEmployee pe in p.ProjectEmployees)
            {
                AdaptReferences(pe);
            }
            foreach (ProjectMeeting pm in p.ProjectMeetings)
            {
                AdaptReferences(pm);
                foreach (MeetingParticipant mp in pm.MeetingParticipants)
                {
                    AdaptReferences(mp);
                }
                foreach (MeetingExpectation me in pm.MeetingExpectations)
                {
                    AdaptReferences(me);
                }
            }
            foreach (BurnDown bd in p.BurnDowns)
            {
                AdaptReferences(bd);
            }

            foreach (Idea i in p.Ideas)
            {
                AdaptReferences(i);
                i.Sketch_Pre = GetBinaryData(i.Sketch_Pre);
                AdaptReferences(i.Sketch_Pre);
                i.Sketch_Post = GetBinaryData(i.Sketch_Post);
                AdaptReferences(i.Sketch_Post);
                i.Sketch_Finished = GetBinaryData(i.Sketch_Finished);
                AdaptReferences(i.Sketch_Finished);
                foreach (IdeaItemPre iip in i.IdeaItemsPre)
                {
                    AdaptReferences(iip);
                }
                foreach (IdeaItemPost iip in i.IdeaItemsPost)
                {
                    AdaptReferences(iip);
                }
                foreach (IdeaSecond i2 in i.IdeaSeconds)
                {
                    AdaptReferences(i2);
                }
                foreach (IdeaVariantRestriction ivr in i.IdeaRestrictions)
                {
                    AdaptReferences(ivr);
                }
                foreach (ActionAssign aa in i.ActionAssignments)
                {
                    // The action is adapted before its files and its assignment, and it is added
                    // to the context even in test mode; only SaveChanges is skipped there.
                    AdaptReferences(aa.Action);
                    foreach (ActionFile af in aa.Action.Files)
                    {
                        AdaptReferences(af);
                        af.Attached_File = GetBinaryData(af.Attached_File);
                        AdaptReferences(af.Attached_File);
                    }
                    AdaptReferences(aa);
                    db.Add(aa.Action);
                }
            }
            // In test mode references are still adapted and missing ones collected, but the root
            // record is neither added nor saved here.
            if (!bTestMode)
            {
                db.Add(p);
                db.SaveChanges();
            }
        }
        /// <summary>
        /// Imports a single idea into the project with the given ID, following the idea part of the
        /// project walk. Here the sketches and attached files are adapted directly, without the
        /// shared-instance lookup of GetBinaryData.
        /// </summary>
        private void ImportToDatabase(TordeBexContext db, Idea i, bool bTestMode, string stComment, Guid ProjectID)
        {
            i.Project = _ctrlProject.Get(ProjectID);
            i.Description += " " + stComment;
            AdaptReferences(i);
            AdaptReferences(i.Sketch_Pre);
            AdaptReferences(i.Sketch_Post);
            AdaptReferences(i.Sketch_Finished);
            foreach (IdeaItemPre iip in i.IdeaItemsPre)
            {
                AdaptReferences(iip);
            }
            foreach (IdeaItemPost iip in i.IdeaItemsPost)
            {
                AdaptReferences(iip);
            }
            foreach (IdeaSecond i2 in i.IdeaSeconds)
            {
                AdaptReferences(i2);
            }
            foreach (IdeaVariantRestriction ivr in i.IdeaRestrictions)
            {
                AdaptReferences(ivr);
            }
            foreach (ActionAssign aa in i.ActionAssignments)
            {
                AdaptReferences(aa.Action);
                foreach (ActionFile af in aa.Action.Files)
                {
                    AdaptReferences(af);
                    AdaptReferences(af.Attached_File);
                }
                AdaptReferences(aa);
                db.Add(aa.Action);
            }
            if (!bTestMode)
            {
                db.Add(i);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Prepares one record for insertion. Each type test runs separately rather than as
        /// else-if, so a model matching both ModelHistory and a concrete type gets both treatments.
        /// Where the record's ID already exists in the database, it receives a new ID through
        /// MapGuid. Master-data links are replaced by the stored instance with the same ID, or by
        /// null with an entry in the missing list.
        /// </summary>
        public void AdaptReferences(ModelBase oModel)
        {
            // Every history record gets the shared import time as its insert date.
            if (oModel is ModelHistory)
            {
                (oModel as ModelHistory).InsertDate = _importDate;
            }
            if (oModel is Project)
            {
                Project p = oModel as Project;
                if (_ctrlProject.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
                // Imported projects always belong to the current user's client, whatever client
                // the file named.
                p.Client = _ctrlClient.Get(UserToken.Client.ID); //Benuter-Client zuweisen
                p.ProjectState = GetProjectState(p.ProjectState);
                p.Priority = GetProjectPriority(p.Priority);
                p.CostPriority = GetCostPriority(p.CostPriority);
                p.ShiftModel = GetShiftModel(p.ShiftModel);
                p.StakeHolder_OrgUnitID = null;
            }
            if (oModel is ProjectEmployee)
            {
                ProjectEmployee pe = oModel as ProjectEmployee;
                if (_ctrlProjectEmployee.Get(pe.ID) != null)
                {
                    pe.ID = MapGuid(pe.ID);
                }
                pe.Employee = GetEmployee(pe.Employee);
                pe.ProjectRole = GetProjectRole(pe.ProjectRole);
            }
            if (oModel is ProductVariant)
            {
                ProductVariant pv = oModel as ProductVariant;
                // Recorded with the file ID before any remap, because restrictions in the file
                // refer to that original ID.
                _lstProductVariant.Add(pv.ID);
                if (_ctrlProductVariant.ExistsRaw(pv.ID))
                {
                    pv.ID = MapGuid(pv.ID);
                }
            }
            if (oModel is ProjectTimeline)
            {
                ProjectTimeline pt = oModel as ProjectTimeline;
                if (_ctrlProjectTimeline.Get(pt.ID) != null)
                {
                    pt.ID = MapGuid(pt.ID);
                }
            }
            if (oModel is ProjectMeeting)
            {
                ProjectMeeting pm = oModel as ProjectMeeting;
                if (_ctrlMeeting.ExistsRaw(pm.ID))
                {
                    pm.ID = MapGuid(pm.ID);
                }
                pm.Client = _ctrlClient.Get(UserToken.Client.ID); //Benuter-Client zuweisen
                pm.AgendaTemplate = GetAgendaTemplate(pm.AgendaTemplate);
            }
            if (oModel is MeetingParticipant)
            {
                MeetingParticipant mp = oModel as MeetingParticipant;
                if (_ctrlMeetingParticipant.ExistsRaw(mp.ID))
                {
                    mp.ID = MapGuid(mp.ID);
                }
                mp.Employee = GetEmployee(mp.Employee);
            }
            if (oModel is MeetingExpectation)
            {
                MeetingExpectation me = oModel as MeetingExpectation;
                if (_ctrlMeetingExpectation.ExistsRaw(me.ID))
                {
                    me.ID = MapGuid(me.ID);
                }
                me.Fulfillment = GetFulfillment(me.Fulfillment);
            }
            if (oModel is BurnDown)
            {
                BurnDown bd = oModel as BurnDown;
                if (_ctrlBurnDown.Get(bd.ID) != null)
                {
                    bd.ID = MapGuid(bd.ID);
                }
                // A burn-down status is the same master data as an idea status and is resolved
                // through the same lookup.
                bd.Status = GetIdeaStatus(bd.Status);
            }
            if (oModel is BinaryData)
            {
                BinaryData bd = oModel as BinaryData;
                if (_ctrlBinaryData.Get(bd.ID) != null)
                {
                    bd.ID = MapGuid(bd.ID);
                }
            }
            if (oModel is Idea)
            {
                Idea i = oModel as Idea;
                if (_ctrlIdea.ExistsRaw(i.ID))
                {
                    i.ID = MapGuid(i.ID);
                }
                i.Client = _ctrlClient.Get(UserToken.Client.ID); //Benuter-Client zuweisen   
                i.Status = GetIdeaStatus(i.Status);
                i.ProjectStateAtCreation = this.GetProjectState(i.ProjectStateAtCreation);
                i.ProjectStateCompleteUntil = this.GetProjectState(i.ProjectStateCompleteUntil);
                i.RiskFunction = this.GetIdeaRisk(i.RiskFunction);
                i.RiskCost = this.GetIdeaRisk(i.RiskCost);
                i.RiskTime = this.GetIdeaRisk(i.RiskTime);
                i.RiskWeight = this.GetIdeaRisk(i.RiskWeight);
                i.Relation = this.GetIdeaRelation(i.Relation);
                // The status date falls back to InsertDate, which the first block has just set to
                // the import time when the idea is a history record.
                if (i.StatusChangedDate == default(DateTime)) { i.StatusChangedDate = i.InsertDate; }
                if (i.StatusChangedUser == null) { i.StatusChangedUser = i.InsertUser; }
            }
            if (oModel is IdeaItemPre)
            {
                IdeaItemPre iip = oModel as IdeaItemPre;
                // Recorded with the original ID, since post items reference pre items by file ID.
                _lstIdeaItemPre.Add(iip.ID);
                if (_ctrlIdeaItemPre.ExistsRaw(iip.ID))
                {
                    iip.ID = MapGuid(iip.ID);
                }
            }
            if (oModel is IdeaItemPost)
            {
                IdeaItemPost iip = oModel as IdeaItemPost;
                if (_ctrlIdeaItemPost.Get(iip.ID) != null)
                {
                    iip.ID = MapGuid(iip.ID);
                }
                // A source outside this import is cleared along with its navigation. Otherwise the
                // ID is translated if the pre item was remapped: a file source P remapped to Q
                // becomes Q, while an unmapped P stays P.
                if (iip.SourceItemID != null)
                {
                    if (!_lstIdeaItemPre.Contains(iip.SourceItemID.Value))
                    {
                        iip.SourceItem = null;
                        iip.SourceItemID = null;
                    }
                    else
                    {
                        if (_lstIDs.ContainsKey(iip.SourceItemID.Value))
                        {
                            iip.SourceItemID = _lstIDs[iip.SourceItemID.Value];
                        }
                    }
                }
            }
            if (oModel is IdeaSecond)
            {
                IdeaSecond i2 = oModel as IdeaSecond;
                if (_ctrlIdeaSecond.Get(i2.ID) != null)
                {
                    i2.ID = MapGuid(i2.ID);
                }
            }
            if (oModel is IdeaVariantRestriction)
            {
                IdeaVariantRestriction ivr = oModel as IdeaVariantRestriction;
                if (_ctrlIdeaRestriction.Get(ivr.ID) != null)
                {
                    ivr.ID = MapGuid(ivr.ID);
                }
                // Null both when the variant is missing in the database and when only the ID was
                // set. A variant from this same import is not reported as missing.
                ivr.ProductVariant = GetProductVariant(ivr.ProductVariant);
                // The navigation is not in the file; a variant of this import is linked by its
                // possibly remapped ID.
                if (ivr.ProductVariant == null && ivr.ProductVariantID != null && _lstProductVariant.Contains((Guid)ivr.ProductVariantID))
                    ivr.ProductVariantID = GetMappedID((Guid)ivr.ProductVariantID);
            }
            if (oModel is ActionAssign)
            {
                ActionAssign aa = oModel as ActionAssign;
                if (_ctrlActionAssign.ExistsRaw(aa.ID))
                {
                    aa.ID = MapGuid(aa.ID);
                }
            }
            if (oModel is TalriVel.Models.Action)
            {
                TalriVel.Models.Action a = oModel as TalriVel.Models.Action;
                if (_ctrlAction.ExistsRaw(a.ID))
                {
                    a.ID = MapGuid(a.ID);
                }
                a.Client = _ctrlClient.Get(UserToken.Client.ID); //Benuter-Client zuweisen
                // The responsible employee goes through GetEmployee, so an unknown person is
                // created and attached to the import organization.
                a.Responsible = GetEmployee(a.Responsible);
                a.Status = GetActionStatus(a.Status);
                a.Priority = GetActionPriority(a.Priority);
            }
            if (oModel is ActionFile)
            {
                ActionFile af = oModel as ActionFile;
                if (_ctrlActionFile.ExistsRaw(af.ID))
                {
                    af.ID = MapGuid(af.ID);
                }
            }
            // Reached for employees passed from GetEmployee, both stored and newly created, to
            // resolve their person title.
            if (oModel is Employee)
            {
                Employee e = oModel as Employee;
                e.PersonTitle = GetPersonTitle(e.PersonTitle);
            }
        }
        /// <summary>
        /// Returns the stored employee with this ID after adapting its title. An unknown employee
        /// is kept with its file ID, added and linked to the import organization, and reported with
        /// CreateAtImport set. The organization is first searched among root organizations by
        /// description and is created only if none matches. Null input returns null.
        /// </summary>
        private Employee? GetEmployee(Employee e)
        {
            Employee? e2 = null;
            if (e != null)
            {
                e2 = _ctrlEmployee.Get(e.ID);
                if (e2 == null)
                {
                    if (_orgImport == null)
                    {
                        _orgImport = _ctrlOrg.GetRootList().Find(o => o.Description == _stNewOrgName);
                    }
                    if (_orgImport == null)
                    {
                        _orgImport = new Organization { Description = _stNewOrgName };
                        _ctrlOrg.Add(_orgImport);
                        _db.Add(_orgImport);
                    }
                    AdaptReferences(e);
                    _ctrlEmployee.Add(e);
                    OrganizationEmployee oe = new OrganizationEmployee { Employee = e };
                    _orgImport.Employees.Add(oe);
                    _ctrlOrganizationEmployee.Add(oe);
                    e2 = e;
                    {
                        MasterDataDefault md = new MasterDataDefault { Name = e2.GetType().Name, Description = e.ToString() };
                        AddMissingRef(md, md.Name, md.Description, true);
                    }
                }
                else
                {
                    AdaptReferences(e2);

                }
            }
            return e2;
        }
        /// <summary>
        /// Returns the ID of the stored pre item for the given ID, or null when no ID is given.
        /// </summary>
        private Guid? GetIdeaItemPre(Guid? preItemID)
        {
            if (preItemID != null)
            {
                return _ctrlIdeaItemPre.Get(preItemID.Value).ID;
            }
            return null;
        }

        /// <summary>
        /// Returns the stored variant with the same ID, or null. A variant that is neither stored
        /// nor part of this import is reported by its variant name.
        /// </summary>
        private ProductVariant? GetProductVariant(ProductVariant v)
        {
            ProductVariant? v2 = null;
            if (v != null)
            {
                v2 = _ctrlProductVariant.Get(v.ID);
                if ((v2 == null) && !_lstProductVariant.Contains(v.ID))
                {
                    MasterDataDefault md = new MasterDataDefault { Name = v.GetType().Name, Description = v.VariantName };
                    AddMissingRef(md, md.Name, md.Description);
                }
            }
            return v2;
        }


        /// <summary>
        /// Keeps one instance per binary in this run. Lookup uses the mapped ID because an earlier
        /// copy may already carry its new ID. For example, with A remapped to N, a second object
        /// with ID A maps to N, finds the first instance and is replaced by it.
        /// </summary>
        private BinaryData? GetBinaryData(BinaryData b)
        {
            if (_lstBinary == null)
            {
                _lstBinary = new List<BinaryData>();
            }
            if (b != null)
            {
                Guid mappedID = GetMappedID(b.ID);
                BinaryData? b1 = _lstBinary.FirstOrDefault(bin => bin.ID == mappedID);
                if (b1 == null)
                {
                    _lstBinary.Add(b);
                    return b;
                }
                return b1;
            }
            return null;
        }
        /// <summary>
        /// The lookup helpers below share this pattern: the stored record with the same ID is
        /// returned, a missing one yields null and a missing-list entry built from the file's
        /// object, and null input gives null without an entry.
        /// </summary>
        private ProjectState? GetProjectState(ProjectState p)
        {
            ProjectState? p2 = null;
            if (p != null)
            {
                p2 = _ctrlProjectState.Get(p.ID);
                if (p2 == null)
                {
                    AddMissingRef(p, p.Name, p.Description);
                }
            }
            return p2;
        }
        /// <summary>
        /// Reported by short name, with the full name as description.
        /// </summary>
        private IdeaStatus? GetIdeaStatus(IdeaStatus s)
        {
            IdeaStatus? s2 = null;
            if (s != null)
            {
                s2 = _ctrlIdeaStatus.Get(s.ID);
                if (s2 == null)
                {
                    AddMissingRef(s, s.Short, s.Name);
                }
            }
            return s2;
        }
        /// <summary>
        /// Reported by name only, so the description stays empty.
        /// </summary>
        private ProjectPriority? GetProjectPriority(ProjectPriority p)
        {
            ProjectPriority? p2 = null;
            if (p != null)
            {
                p2 = _ctrlProjectPriority.Get(p.ID);
                if (p2 == null)
                {
                    AddMissingRef(p, p.Name);
                }
            }
            return p2;
        }
        private CostPriority? GetCostPriority(CostPriority c)
        {
            CostPriority? c2 = null;
            if (c != null)
            {
                c2 = _ctrlCostPriority.Get(c.ID);
                if (c2 == null)
                {
                    AddMissingRef(c, c.Name);
                }
            }
            return c2;
        }
        private ShiftModel? GetShiftModel(ShiftModel s)
        {
            ShiftModel? s2 = null;
            if (s != null)
            {
                s2 = _ctrlShiftModel.Get(s.ID);
                if (s2 == null)
                {
                    AddMissingRef(s, s.Name, s.Description);
                }
            }
            return s2;
        }

        /// <summary>
        /// Reported by role name.
        /// </summary>
        private ProjectRole? GetProjectRole(ProjectRole r)
        {
            ProjectRole? r2 = null;
            if (r != null)
            {
                r2 = _ctrlProjectRole.Get(r.ID);
                if (r2 == null)
                {
                    AddMissingRef(r, r.RoleName);
                }
            }
            return r2;
        }
        /// <summary>
        /// Reported by name with the template text as description; AddMissingRef cuts that text to
        /// 100 characters.
        /// </summary>
        private AgendaTemplate? GetAgendaTemplate(AgendaTemplate a)
        {
            AgendaTemplate? a2 = null;
            if (a != null)
            {
                a2 = _ctrlAgendaTemplate.Get(a.ID);
                if (a2 == null)
                {
                    AddMissingRef(a, a.Name, a.TemplateText);
                }
            }
            return a2;
        }
        private Fulfillment? GetFulfillment(Fulfillment f)
        {
            Fulfillment? f2 = null;
            if (f != null)
            {
                f2 = _ctrlFulfillment.Get(f.ID);
                if (f2 == null)
                {
                    AddMissingRef(f, f.Name);
                }
            }
            return f2;
        }
        /// <summary>
        /// Called four times for one idea, so a missing risk may appear in the list up to four
        /// times.
        /// </summary>
        private IdeaRisk? GetIdeaRisk(IdeaRisk r)
        {
            IdeaRisk? r2 = null;
            if (r != null)
            {
                r2 = _ctrlIdeaRisk.Get(r.ID);
                if (r2 == null)
                {
                    AddMissingRef(r, r.Name);
                }
            }
            return r2;
        }
        private IdeaRelation? GetIdeaRelation(IdeaRelation r)
        {
            IdeaRelation? r2 = null;
            if (r != null)
            {
                r2 = _ctrlIdeaRelation.Get(r.ID);
                if (r2 == null)
                {
                    AddMissingRef(r, r.Name);
                }
            }
            return r2;
        }
        private ActionStatus? GetActionStatus(ActionStatus s)
        {
            ActionStatus? s2 = null;
            if (s != null)
            {
                s2 = _ctrlActionStatus.Get(s.ID);
                if (s2 == null)
                {
                    AddMissingRef(s, s.Name);
                }
            }
            return s2;
        }
        private ActionPriority? GetActionPriority(ActionPriority p)
        {
            ActionPriority? p2 = null;
            if (p != null)
            {
                p2 = _ctrlActionPriority.Get(p.ID);
                if (p2 == null)
                {
                    AddMissingRef(p, p.Name);
                }
            }
            return p2;
        }
        /// <summary>
        /// Reported by title.
        /// </summary>
        private PersonTitle? GetPersonTitle(PersonTitle t)
        {
            PersonTitle? t2 = null;
            if (t != null)
            {
                t2 = _ctrlPersonTitle.Get(t.ID);
                if (t2 == null)
                {
                    AddMissingRef(t, t.Title);
                }
            }
            return t2;
        }
        private ProcurementType? GetProcurementType(ProcurementType p)
        {
            ProcurementType? p2 = null;
            if (p != null)
            {
                p2 = _ctrlProcurementType.Get(p.ID);
                if (p2 == null)
                {
                    AddMissingRef(p, p.Name);
                }
            }
            return p2;
        }
        private ProductEntryType? GetProductEntryType(ProductEntryType p)
        {
            ProductEntryType? p2 = null;
            if (p != null)
            {
                p2 = _ctrlProductEntryType.Get(p.ID);
                if (p2 == null)
                {
                    AddMissingRef(p, p.Name);
                }
            }
            return p2;
        }
        /// <summary>
        /// Reported by short name with the description.
        /// </summary>
        private TimeType? GetTimeType(TimeType t)
        {
            TimeType? t2 = null;
            if (t != null)
            {
                t2 = _ctrlTimeType.Get(t.ID);
                if (t2 == null)
                {
                    AddMissingRef(t, t.ShortName, t.Description);
                }
            }
            return t2;
        }
        /// <summary>
        /// Adds one entry to the list returned by ImportToDatabase. Descriptions longer than 100
        /// characters keep only their first 100, so a 150-character text is cut to 100.
        /// CreateAtImport is true only for employees created during import.
        /// </summary>
        private void AddMissingRef(MasterDataBase md, string stName, string stDescription = "", bool bCreateAtImport= false)
        {
            if (stDescription.Length > 100)
            {
                stDescription = stDescription.Substring(0, 100);
            }
            MasterDataListItem mdli = new MasterDataListItem
            {
                MasterData = md,
                ObjectName = stName,
                ObjectDescription = stDescription,
                CreateAtImport = bCreateAtImport
            };
            _lstMissingRefs.Add(mdli);
        }
        #endregion
    }
}
