/*
 * Writes model graphs to an XML document and reads them back, then imports a read graph into the
 * database. The constructor builds an empty document whose root carries the application version.
 * SerializeModel, CreateDocFragment and AppendDocElementChild add one model at a time under that
 * root, and Save writes the document as plain or encrypted text. Load reads a file back, and
 * GetContent deserializes the root's children of one type into list items. ImportToDatabase then
 * walks a deserialized Project, Idea or IndustrySolution: it gives new IDs to entities whose IDs
 * already exist, swaps referenced master data for database rows, collects missing references, and
 * adds and saves the graph unless in test mode.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using TalriVel.Models;
using System.IO;
using System.Diagnostics;
using TalriVel.DAL;
using TorvoVex.Controller;
using Microsoft.EntityFrameworkCore;
using TorvoVex.ModelController;
using TordeBexLocal;
using System.Linq;
using System;
using BinaryData = TalriVel.Models.BinaryData;

namespace TorvoVex.Controller
{
    /// <summary>
    /// One instance holds one XmlDocument for writing and reading. It also holds the per-import
    /// state (ID map, missing references, organization for new employees) that the public
    /// ImportToDatabase resets at its start. The instance is not bound to a context until an import
    /// passes one in.
    /// </summary>
    public class XMLController
    {
        /// <summary>
        /// Namespace of the root element; SerializeModel also declares it as the default namespace
        /// on each serialized model.
        /// </summary>
        private const string stNAMESPACE = "https://tordebex.example/";
        /// <summary>
        /// Name of the root attribute holding the writing application's file version; both Load
        /// overloads parse it into a Version.
        /// </summary>
        private const string stAPPVERSION = "AppVersion";
        /// <summary>
        /// Root element name; Load and GetContent find the root by this tag name, taking the first
        /// match.
        /// </summary>
        private const string stROOTNODE = "TordeBex";
        private const string _keyXML1 = "<xml-key-part-placeholder>";


        /// <summary>
        /// The model handed to the public ImportToDatabase; IsIdeaImport and the IdeaItemPre
        /// product check read it, so they only give meaningful answers during an import.
        /// </summary>
        private ModelBase _RootModel;

        /// <summary>
        /// Maps a file ID to the new ID given by MapGuid when the file ID already exists in the
        /// database. GetMappedID and the direct lookups read it to rewrite foreign keys, and each
        /// import starts with an empty map.
        /// </summary>
        private SortedList<Guid, Guid> _lstIDs;
        /// <summary>
        /// Entries describing references the import could not resolve, plus employees it created;
        /// returned to the caller of ImportToDatabase.
        /// </summary>
        private List<MasterDataListItem> _lstMissingRefs;
        /// <summary>
        /// Organization that employees created during the import are attached to; GetEmployee finds
        /// or creates it once, and InitControllers clears it per import.
        /// </summary>
        private Organization _orgImport;
        /// <summary>
        /// File IDs (taken before any remapping) of the IdeaItemPre entities in this import; an
        /// IdeaItemPost keeps its source link only if the source ID is listed here.
        /// </summary>
        private List<Guid> _lstIdeaItemPre;
        /// <summary>
        /// File IDs (taken before any remapping) of the ProductVariant entities in this import;
        /// variants listed here are linked by ID instead of being reported missing.
        /// </summary>
        private List<Guid> _lstProductVariant;
        /// <summary>
        /// Binary objects already handed out by GetBinaryData. The list is created lazily on first
        /// use, and InitControllers does not clear it, so it lasts as long as the instance.
        /// </summary>
        private List<BinaryData> _lstBinary;

        public XmlDocument XDoc { get { return _xDoc; } set {  _xDoc = value; } }
        public Version Version { get { return _version; } set { _version = value; } }
        /// <summary>
        /// Set by Save(string) and by both Load overloads; Save(string, string) leaves it
        /// unchanged.
        /// </summary>
        public string FileName => _fileName;

        private XmlDocument _xDoc;
        private Version _version;
        public string _fileName;

        /// <summary>
        /// Stamped as InsertDate on every ModelHistory entity passed to AdaptReferences; reset at
        /// the start of each import, so all rows of one import share one timestamp.
        /// </summary>
        private DateTime _importDate = DateTime.UtcNow;
        /// <summary>
        /// Description of the organization that receives newly created employees; GetEmployee looks
        /// up a root organization by this text before creating one.
        /// </summary>
        private string _stNewOrgName = string.Empty;

        #region Controller
        /// <summary>
        /// Context of the current import, set by InitControllers. The controllers below are all
        /// created over this same context, so their lookups, Adds and the final SaveChanges work on
        /// one change tracker.
        /// </summary>
        private TordeBexContext _db;
        private ClientController _ctrlClient;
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
        private IndustrySolutionController _ctrlIndustrySolution;
        private InnoPrincipleIndustrySolutionController _ctrlIPIndustrySolution;
        private IndustrySolutionAttachmentController _ctrlIndustrySolutionAtt;
        private LanguageController _ctrlLanguage;
        private ProductController _ctrlProduct;
        #endregion
        #region Constructor

        /// <summary>
        /// Starts an empty document: a declaration, then the root element in stNAMESPACE with the
        /// AppVersion attribute. Load later replaces this content.
        /// </summary>
        public XMLController()
        {
            XDoc = new XmlDocument();
            XDoc.AppendChild(XDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlNode node = XDoc.AppendChild(XDoc.CreateElement(stROOTNODE, stNAMESPACE));
            XmlAttribute xa = XDoc.CreateAttribute(stAPPVERSION);
            xa.Value = UserToken.FileVersionInfo.FileVersion;
            node.Attributes.Append(xa);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Settings for writing a single model. The declaration is omitted because the output
        /// becomes the InnerXml of a document fragment, and a declaration can't stand in the middle
        /// of a document. OmitDuplicates drops namespace declarations already in scope.
        /// </summary>
        private XmlWriterSettings GetXmlWriterSettings()
        {
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = true,
                OmitXmlDeclaration = true,
                NamespaceHandling = NamespaceHandling.OmitDuplicates,
            };
            return settings;
        }

        /// <summary>
        /// Serializes with the runtime type of the proxy-free copy. By default XmlSerializer names
        /// the top element after that type, which is the name GetContent compares against when
        /// reading back.
        /// </summary>
        public string SerializeModel(ModelBase model)
        {
            // Entities read through lazy-loading proxies are written as their own types
            model = (ModelBase)WithoutProxies(model, new Dictionary<object, object>());
            using (StringWriter textWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, GetXmlWriterSettings()))
                {
                    // A serializer is built for each call, for the concrete type of this model.
                    XmlSerializer serializer = new XmlSerializer(model.GetType());
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix declares stNAMESPACE as the default namespace.
                    // Passing an explicit namespace set also keeps the serializer from adding its
                    // usual xsi and xsd declarations.
                    ns.Add(string.Empty, stNAMESPACE);
                    serializer.Serialize(xmlWriter, model, ns);
                    return textWriter.ToString();
                }
            }
        }

        /// <summary>
        /// XmlSerializer can't write a lazy-loading proxy (nor expects one below a property of the
        /// entity type), so the entity objects reached through the serialized properties are copied
        /// into instances of the entity types themselves. Other values are taken as they are.
        /// </summary>
        private static object WithoutProxies(object o, Dictionary<object, object> copies)
        {
            // A lazy-loading proxy type lives in the Castle.Proxies namespace and derives from the
            // entity type, so its base type is the type to copy into.
            Type t = o?.GetType();
            if (t != null && t.Namespace == "Castle.Proxies") t = t.BaseType;
            // Null, value types and any type outside the models' namespace (strings, lists, other
            // library types) are returned unchanged.
            if (t == null || t.IsValueType || t.Namespace != typeof(ModelBase).Namespace) return o;
            // One copy per source object: a second reference to the same entity, including a
            // back-link that closes a cycle, gets the same copy, which also ends the recursion.
            if (copies.TryGetValue(o, out object copy)) return copy;

            // Needs a public parameterless constructor on each entity type. The copy is registered
            // before its properties are visited so that a cycle leading back here finds it.
            copy = Activator.CreateInstance(t);
            copies.Add(o, copy);
            // Only readable and writable, non-indexed properties without XmlIgnore are copied; all
            // others keep whatever the constructor set.
            foreach (var prop in t.GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(XmlIgnoreAttribute), true)))
            {
                object value = prop.GetValue(o);
                // Lists other than arrays are rebuilt item by item, so proxy items inside a
                // collection are copied too.
                if (value is System.Collections.IList list && value is not Array)
                {
                    // An interface-typed property gets a List of the same element type: an
                    // ICollection<Idea> property becomes List<Idea>. Any other list property is
                    // recreated as its declared type.
                    Type tList = prop.PropertyType.IsInterface ? typeof(List<>).MakeGenericType(prop.PropertyType.GetGenericArguments()) : prop.PropertyType;
                    var newList = (System.Collections.IList)Activator.CreateInstance(tList);
                    foreach (object item in list) newList.Add(WithoutProxies(item, copies));
                    value = newList;
                }
                // The rebuilt List comes from System.Collections.Generic, not the models'
                // namespace, so this call returns it as is; for a single entity it returns the
                // copy.
                prop.SetValue(copy, WithoutProxies(value, copies));
            }
            return copy;
        }

        /// <summary>
        /// The fragment belongs to XDoc but is not in the tree until AppendDocElementChild adds it.
        /// The usual order is CreateDocFragment, then AppendDocElementChild, then Save.
        /// </summary>
        public XmlDocumentFragment CreateDocFragment(ModelBase model)
        {
            XmlDocumentFragment docFragment = XDoc.CreateDocumentFragment();

            docFragment.InnerXml = SerializeModel(model);
            return docFragment;
        }

        public void AppendDocElementChild(XmlDocumentFragment newChild)
        {
            // Appended directly under the root, which is where GetContent looks for models.
            XDoc.DocumentElement.AppendChild(newChild);
        }

        /// <summary>
        /// Save XML Document without encryption.
        /// </summary>
        /// <param name="stFilename"></param>
        public void Save(string stFilename)
        {
            // Remembers the path for FileName and writes the document as it stands, declaration
            // included.
            _fileName = stFilename;
            XDoc.Save(stFilename);
        }


        /// <summary>
        /// Save XML Document with encryption.
        /// </summary>
        /// <param name="stFilename"></param>
        public void Save(string stFilename, string stKey)
        {
            // The whole document text, declaration included, is encrypted with the fixed text in
            // front of stKey as the key text. Load(string, string) must be given the same stKey to
            // read it back.
            string stXDoc = XDoc.OuterXml;
            stXDoc = InnoController.EncryptString("<xml-encryption-key-placeholder>" + stKey, stXDoc);
            File.WriteAllText(stFilename, stXDoc);
        }

        /// <summary>
        /// Load un-encrypted XML Document
        /// </summary>
        /// <param name="stFilename"></param>
        /// <returns></returns>
        public Version Load(string stFilename)
        {
            // Replaces the document with the file's content. The first TordeBex element must carry
            // AppVersion: without it nodeVersion is null and reading its Value throws, and a value
            // the Version constructor can't parse throws as well.
            _fileName = stFilename;
            XDoc.Load(stFilename);

            XmlNode nodeRoot = XDoc.GetElementsByTagName(stROOTNODE)[0];
            XmlNode nodeVersion = nodeRoot.Attributes.GetNamedItem(stAPPVERSION);

            Version = new Version(nodeVersion.Value);

            return Version;
        }

        /// <summary>
        /// Load encrypted XML Document
        /// </summary>
        /// <param name="stFilename"></param>
        /// <returns></returns>
        public Version Load(string stFilename, string stKey)
        {
            _fileName = stFilename;
            // The file is read as text and decrypted with the same key text Save(string, string)
            // used, then parsed as XML.
            string stXDoc = File.ReadAllText(stFilename);
            stXDoc = InnoController.DecryptString("<xml-encryption-key-placeholder>" + stKey, stXDoc);
            XDoc.LoadXml(stXDoc);

            // Same version rule as the plain Load: the first root element must carry an AppVersion
            // attribute in Version format.
            XmlNode nodeRoot = XDoc.GetElementsByTagName(stROOTNODE)[0];
            XmlNode nodeVersion = nodeRoot.Attributes.GetNamedItem(stAPPVERSION);

            Version = new Version(nodeVersion.Value);

            return Version;
        }

        /// <summary>
        /// Deserializes every direct child of the root whose element name equals t.Name into a list
        /// item with a display name and description. Only Project, Idea and IndustrySolution have
        /// cases, so any other type gives an empty list. The returned models are detached objects
        /// that ImportToDatabase can take.
        /// </summary>
        public List<ModelListItem> GetContent(Type t)
        {
            ModelListItem oItem = null;
            List<ModelListItem> lstItems = new List<ModelListItem>();

            foreach (XmlElement oXmlNode in XDoc.GetElementsByTagName(stROOTNODE)[0].ChildNodes)
            {
                // The reader is created for every child, but only read when the name matches.
                using (StringReader reader = new StringReader(oXmlNode.OuterXml))
                {
                    if (oXmlNode.Name == t.Name)
                    {
                        switch (oXmlNode.Name)
                        {
                            case nameof(Project):
                                XmlSerializer serializerP = new XmlSerializer(typeof(Project));
                                // Projects are listed by Name and Description.
                                Project? oProject = (Project?)serializerP.Deserialize(reader);
                                oItem = new ModelListItem()
                                {
                                    Model = oProject,
                                    ObjectName = oProject.Name,
                                    ObjectDescription = oProject.Description
                                };
                                lstItems.Add(oItem);
                                break;
                            case nameof(Idea):
                                XmlSerializer serializerI = new XmlSerializer(typeof(Idea));
                                // Ideas are listed by Number rather than by a name.
                                Idea oIdea = (Idea?)serializerI.Deserialize(reader);
                                oItem = new ModelListItem()
                                {
                                    Model = oIdea,
                                    ObjectName = oIdea.Number,
                                    ObjectDescription = oIdea.Description
                                };
                                lstItems.Add(oItem);
                                break;
                            case nameof(IndustrySolution):
                                XmlSerializer serializerS = new XmlSerializer(typeof(IndustrySolution));
                                IndustrySolution oSolution = (IndustrySolution?)serializerS.Deserialize(reader);
                                oItem = new ModelListItem()
                                {
                                    Model = oSolution,
                                    ObjectName = oSolution.IndustrySolutions_Lang.FirstOrDefault(l => l.LanguageID == "en")?.Name,
                                    ObjectDescription = oSolution.IndustrySolutions_Lang.FirstOrDefault(l => l.LanguageID == "en")?.Description
                                };
                                lstItems.Add(oItem);
                                break;
                        }
                    }
                }
            }
            return lstItems;
        }
        #endregion

        #region database management

        /// <summary>
        /// Gives a colliding file ID a fresh ID and records the pair. Callers only do this after
        /// finding the file ID in the database. SortedList.Add throws an ArgumentException if the
        /// same file ID is mapped twice in one import.
        /// </summary>
        private Guid MapGuid(Guid importID)
        {
            Guid currentID = Guid.NewGuid();
            _lstIDs.Add(importID, currentID);
            return currentID;
        }

        /// <summary>
        /// Translates a file ID to its current ID. If A was remapped to B, A gives B; an ID never
        /// remapped comes back unchanged, so foreign keys to entities that kept their ID stay
        /// valid.
        /// </summary>
        private Guid GetMappedID(Guid ID)
        {
            Guid mappedID = Guid.Empty;
            if (_lstIDs.ContainsKey(ID))
            {
                mappedID = _lstIDs[ID];
            }

            if (mappedID == Guid.Empty)
            {
                mappedID = ID;
            }
            return mappedID;
        }

        /// <summary>
        /// Points _db and every controller at the given context and clears the organization and the
        /// pre-item and variant lists. ImportToDatabase calls it first, and the AdaptReferences and
        /// Get helpers rely on it having run.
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
            _ctrlIndustrySolution = new IndustrySolutionController(db);
            _ctrlIPIndustrySolution = new InnoPrincipleIndustrySolutionController(db);
            _ctrlIndustrySolutionAtt = new IndustrySolutionAttachmentController(db);
            _ctrlLanguage = new LanguageController(db);
            _ctrlProduct = new ProductController(db);
        }

        /// <summary>
        /// Resets the per-import state, then chooses the import by the runtime type name. ParentID
        /// is only used for an Idea, as the project it is imported into, and stComment only for
        /// Project and Idea. Any other type imports nothing and returns the empty list. The result
        /// lists references that could not be resolved, plus employees created along the way.
        /// </summary>
        public List<MasterDataListItem> ImportToDatabase(TordeBexContext db, ModelBase m, bool bTestMode, string stComment, string stNewOrgName, Guid ParentID)
        {
            InitControllers(db);
            _RootModel = m;
            _lstIDs = new SortedList<Guid, Guid>();
            _importDate = DateTime.UtcNow;
            _lstMissingRefs = new List<MasterDataListItem>();
            _stNewOrgName = stNewOrgName;
            switch (m.GetType().Name)
            {
                case nameof(Project):
                    Project p = (Project)m;
                    ImportToDatabase(db, p, bTestMode, stComment);
                    break;
                case nameof(Idea):
                    Idea i = (Idea)m;
                    ImportToDatabase(db, i, bTestMode, stComment, ParentID);
                    break;
                case nameof(IndustrySolution):
                    IndustrySolution s = (IndustrySolution)m;
                    ImportToDatabase(db, s, bTestMode);
                    break;
            }

            return _lstMissingRefs;
        }

        private void ImportToDatabase(TordeBexContext db, Project p, bool bTestMode, string stComment)
        {
            #region Projectcomment

            // The comment is appended after a space: "Pump line" and "imported" give "Pump line
            // imported".
            p.Comment = p.Comment + " " + stComment;

            // A stakeholder org unit is never imported: it is reported once as an entry without
            // master data, and AdaptReferences clears the ID.
            if (p.StakeHolder_OrgUnitID != null)
            {
                _lstMissingRefs.Add(new MasterDataListItem()
                {
                    TypeNameAlternative = p.GetType().Name,
                    ObjectName = Texts.LBL_STAKEHOLDER,
                    ObjectDescription = Texts.MSG_STAKEHOLDER_NO_IMPORT,
                    CreateAtImport = false
                });
            }

            #endregion

            // The project is adapted first so its remapped ID is known before products map their
            // ProjectID. Variants come before ideas so variant restrictions find them in
            // _lstProductVariant, and meetings come before actions so action MeetingIDs can be
            // remapped.
            AdaptReferences(p);
            // GetBinaryData swaps the image for the database row with the same ID, or for an
            // instance already seen in this import. AdaptReferences on a null image does nothing,
            // because every type check fails.
            p.Project_Image = GetBinaryData(p.Project_Image);
            AdaptReferences(p.Project_Image);

            foreach (ProductVariant o in p.ProductVariants)
            {
                AdaptReferences(o);
            }

            foreach (ProjectTimeline o in p.ProjectTimelines)
            {
                AdaptReferences(o);
            }

            foreach (ProjectEmployee o in p.ProjectEmployees)
            {
                AdaptReferences(o);
            }

            foreach (ProjectMeeting o in p.ProjectMeetings)
            {
                AdaptReferences(o);
                // Participants and expectations are adapted after their meeting, so the meeting's
                // own ID is already final.
                foreach (MeetingParticipant mp in o.MeetingParticipants)
                {
                    AdaptReferences(mp);
                }
                foreach (MeetingExpectation me in o.MeetingExpectations)
                {
                    AdaptReferences(me);
                }
            }

            foreach (BurnDown bd in p.BurnDowns)
            {
                AdaptReferences(bd);
            }

            // Products must be adapted before the ideas below, because IdeaItemPre uses the
            // product mappings and the list of imported products.
            foreach (TalriVel.Models.Product product in p.Products)
            {
                AdaptReferences(product);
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

                // Pre items come before post items so that _lstIdeaItemPre is filled when post
                // items check their SourceItemID.
                foreach (IdeaItemPre o in i.IdeaItemsPre)
                {
                    AdaptReferences(o);
                }

                foreach (IdeaItemPost o in i.IdeaItemsPost)
                {
                    AdaptReferences(o);
                }

                foreach (IdeaSecond o in i.IdeaSeconds)
                {
                    AdaptReferences(o);
                }

                foreach (IdeaVariantRestriction o in i.IdeaRestrictions)
                {
                    AdaptReferences(o);
                }

                foreach (ActionAssign oa in i.ActionAssignments)
                {
                    // The action is adapted before its files and its assignment, so its client,
                    // status, priority, responsible and meeting ID are settled first.
                    AdaptReferences(oa.Action);
                    foreach (ActionFile af in oa.Action.Files)
                    {
                        AdaptReferences(af);
                        af.Attached_File = GetBinaryData(af.Attached_File);
                        AdaptReferences(af.Attached_File);
                    }
                    AdaptReferences(oa);
                    // Each action is handed to the context on its own, inside the loop.
                    db.Add(oa.Action);
                }
            }

            if (!bTestMode)
            {
                // Adding the project adds the whole graph reachable from it; SaveChanges then
                // writes it together with the employees and organization created by GetEmployee.
                db.Add(p);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Imports one idea into the existing project ProjectID. The project's meetings and
        /// employees are loaded explicitly because the action checks below search those
        /// collections.
        /// </summary>
        private void ImportToDatabase(TordeBexContext db, Idea i, bool bTestMode, string stComment, Guid ProjectID)
        {
            i.Project = _ctrlProject.Get(ProjectID);
            _db.Entry(i.Project).Collection(p => p.ProjectMeetings).Load();
            _db.Entry(i.Project).Collection(p => p.ProjectEmployees).Load();

            // Same rule as the project comment: a space, then the comment, after the existing
            // description.
            i.Description = i.Description + " " + stComment;

            AdaptReferences(i);
            i.Sketch_Pre = GetBinaryData(i.Sketch_Pre);
            AdaptReferences(i.Sketch_Pre);
            i.Sketch_Post = GetBinaryData(i.Sketch_Post);
            AdaptReferences(i.Sketch_Post);
            i.Sketch_Finished = GetBinaryData(i.Sketch_Finished);
            AdaptReferences(i.Sketch_Finished);

            foreach (IdeaItemPre o in i.IdeaItemsPre)
            {
                AdaptReferences(o);
            }

            foreach (IdeaItemPost o in i.IdeaItemsPost)
            {
                AdaptReferences(o);
            }

            foreach (IdeaSecond o in i.IdeaSeconds)
            {
                AdaptReferences(o);
            }

            foreach (IdeaVariantRestriction o in i.IdeaRestrictions)
            {
                AdaptReferences(o);
            }

            // For an idea import, AdaptReferences reports every action meeting as missing and
            // leaves the meeting ID unchanged; the checks below then decide which IDs stay.
            foreach (ActionAssign oa in i.ActionAssignments)
            {
                AdaptReferences(oa.Action);
                foreach (ActionFile af in oa.Action.Files)
                {
                    AdaptReferences(af);
                    af.Attached_File = GetBinaryData(af.Attached_File);
                    AdaptReferences(af.Attached_File);
                }
                AdaptReferences(oa);

                // A meeting ID is kept only if that meeting belongs to the target project. For
                // example, a meeting ID from another project's file is set to null.
                if (i.Project.ProjectMeetings.FirstOrDefault(m => m.ID == oa.Action.MeetingID) == null)
                {
                    oa.Action.MeetingID = null;
                }

                // The responsible employee, already resolved by GetEmployee, is kept only if it is
                // on the target project's team; otherwise both the navigation and its ID are
                // cleared.
                if (oa.Action.Responsible != null && i.Project.ProjectEmployees.FirstOrDefault(e => e.EmployeeID == oa.Action.Responsible.ID) == null)
                {
                    oa.Action.Responsible = null;
                    oa.Action.ResponsibleID = null;
                }

                db.Add(oa.Action);
            }

            if (!bTestMode)
            {
                db.Add(i);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Imports an industry solution under its own ID. When not in test mode, an existing
        /// solution with that ID is deleted and saved first, and its customer comment is carried
        /// over.
        /// </summary>
        private void ImportToDatabase(TordeBexContext db, IndustrySolution s, bool bTestMode)
        {
            #region Variables

            List<string> lstLangID = _ctrlLanguage.GetIDList();
            string stOldComment = string.Empty;

            #endregion

            if (!bTestMode)
            {
                // remove old industry solution if duplicate ID
                if (_ctrlIndustrySolution.ExistsRaw(s.ID))
                {
                    // The old row's CustComment is read before the delete so that it can be put on
                    // the replacement.
                    IndustrySolution oOld = _ctrlIndustrySolution.Get(s.ID);

                    // save CustComment to transfer it to overwritten industry solution
                    stOldComment = oOld.CustComment;

                    _ctrlIndustrySolution.Delete(oOld);
                    db.SaveChanges();
                }
            }

            s.Image = GetBinaryData(s.Image);
            // The file's CustComment is always replaced: with the old row's comment, or with an
            // empty string when there was none or in test mode.
            s.CustComment = stOldComment;

            foreach (IndustrySolutionAttachment att in s.Files)
            {
                // Attachment files are resolved the same way as images: the database row if one
                // exists, otherwise one shared instance per ID.
                att.AttachedFile = GetBinaryData(att.AttachedFile);
            }

            // Language entries whose LanguageID is not in the database's language list are
            // dropped. With "en" and "de" defined, an "fr" entry is removed. ToList copies the
            // matches so the collection can be changed while looping.
            foreach (IndustrySolutionLang igLang in s.IndustrySolutions_Lang.Where(l => !lstLangID.Contains(l.LanguageID)).ToList())
            {
                _ctrlLanguage.Detach(igLang);
                s.IndustrySolutions_Lang.Remove(igLang);
            }

            foreach (IndustrySolutionAttachment att in s.Files)
            {
                // The same language filter applies to each attachment's own language entries.
                foreach (IndustrySolutionAttachmentLang iaLang in att.IndustrySolutionAttachments_Lang.Where(l => !lstLangID.Contains(l.LanguageID)).ToList())
                {
                    _ctrlLanguage.Detach(iaLang);
                    att.IndustrySolutionAttachments_Lang.Remove(iaLang);
                }
            }

            if (!bTestMode)
            {
                db.Add(s);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Adjusts one entity for insertion; callers walk the child collections themselves. The
        /// type checks are independent ifs, so an entity that matches several of them gets every
        /// matching step. The common steps are: a new ID when the file ID already exists, database
        /// instances in place of master data (null plus a missing reference when not found), and
        /// the current user's client. The only recursion is into sub-products and, through
        /// GetEmployee, into employees.
        /// </summary>
        public void AdaptReferences(ModelBase oModel)
        {
            // This runs before the type-specific blocks, so later steps such as the Idea defaults
            // see the import time as InsertDate.
            if (oModel is ModelHistory)
            {
                (oModel as ModelHistory).InsertDate = _importDate;
            }

            if (oModel is Project)
            {
                Project p = oModel as Project;

                #region atcual project
                if (_ctrlProject.ExistsRaw(p.ID))
                {
                    // If project X already exists it becomes Y, and _lstIDs[X] = Y lets products
                    // rewrite their ProjectID to Y.
                    p.ID = MapGuid(p.ID);
                }
                p.Client = _ctrlClient.Get(UserToken.Client.ID);
                p.ProjectState = GetProjectState(p.ProjectState);
                p.Priority = GetProjectPriority(p.Priority);
                p.CostPriority = GetCostPriority(p.CostPriority);
                p.ShiftModel = GetShiftModel(p.ShiftModel);
                // The stakeholder link is always cleared; the project import reports this once as
                // a missing reference.
                p.StakeHolder_OrgUnitID = null;

                // if no currency were entered, use client default currency
                if (String.IsNullOrEmpty(p.ProjectCurrency) == true)
                    p.ProjectCurrency = p.Client.DefaultCurrencyID;
                if(String.IsNullOrEmpty(p.ProjectWeightUnit) == true)
                    p.ProjectWeightUnit = p.Client.DefaultWeightUnit;
                if(String.IsNullOrEmpty(p.ProjectLengthUnit) == true)
                    p.ProjectLengthUnit = p.Client.DefaultLengthUnit;

                #endregion
            }

            if (oModel is ProjectEmployee) 
            {
                ProjectEmployee p = oModel as ProjectEmployee;
                if (_ctrlProjectEmployee.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
                p.Employee = GetEmployee(p.Employee);
                p.ProjectRole = GetProjectRole(p.ProjectRole);
            }

            if (oModel is ProductVariant)
            {
                ProductVariant pv = oModel as ProductVariant;

                /// remember product variant id in order to avoid missing refs for them
                _lstProductVariant.Add(pv.ID);

                if (_ctrlProductVariant.ExistsRaw(pv.ID))
                {
                    pv.ID = MapGuid(pv.ID);
                }
            }

            if (oModel is ProjectTimeline)
            {
                ProjectTimeline p = oModel as ProjectTimeline;
                if (_ctrlProjectTimeline.Get(p.ID) != null)
                {
                    p.ID = MapGuid(p.ID);
                }
            }

            if (oModel is ProjectMeeting)
            {
                ProjectMeeting p = oModel as ProjectMeeting;
                if (_ctrlMeeting.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }

                // Meetings get the current client and a database agenda template, or none if the
                // template is missing.
                p.Client = _ctrlClient.Get(UserToken.Client.ID);
                p.AgendaTemplate = GetAgendaTemplate(p.AgendaTemplate);
            }

            if (oModel is MeetingParticipant)
            {
                MeetingParticipant p = oModel as MeetingParticipant;
                if (_ctrlMeetingParticipant.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
                p.Employee = GetEmployee(p.Employee);
            }

            if (oModel is MeetingExpectation)
            {
                MeetingExpectation p = oModel as MeetingExpectation;
                if (_ctrlMeetingExpectation.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
                p.Fulfillment = GetFulfillment(p.Fulfillment);
            }

            if (oModel is BurnDown)
            {
                BurnDown p = oModel as BurnDown;
                if (_ctrlBurnDown.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
                // If the file's status is not in the database, the navigation becomes null and a
                // missing reference is recorded.
                p.Status = GetIdeaStatus(p.Status);

                // Idea Status may be null in database, because no check object was found
                // -> check if a status id was stored in this case
                if (p.Status==null && p.StatusID!=0)
                {
                    // Example: StatusID 7 with no status 7 in the database gives a missing entry
                    // "Idea Status ID: 7", and StatusID is reset to 0.
                    p.Status = GetIdeaStatus(p.StatusID);
                    
                    if (p.Status == null)
                        p.StatusID = 0;
                }
            }

            if (oModel is Idea)
            {
                Idea p = oModel as Idea;

                #region atcual idea
                if (_ctrlIdea.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
                p.Client = _ctrlClient.Get(UserToken.Client.ID);
                p.Status = GetIdeaStatus(p.Status);
                p.ProjectStateAtCreation = GetProjectState(p.ProjectStateAtCreation);
                p.ProjectStateCompleteUntil = GetProjectState(p.ProjectStateCompleteUntil);
                p.RiskFunction = GetIdeaRisk(p.RiskFunction);
                p.RiskCost = GetIdeaRisk(p.RiskCost);
                p.RiskTime = GetIdeaRisk(p.RiskTime);
                p.RiskWeight = GetIdeaRisk(p.RiskWeight);
                p.RiskRepair = GetIdeaRisk(p.RiskRepair);
                p.RiskCO2 = GetIdeaRisk(p.RiskCO2);
                p.Relation = GetIdeaRelation(p.Relation);
                // An unset change date takes InsertDate, which the first block has already set to
                // the import time if the idea is a ModelHistory.
                if (p.StatusChangedDate == DateTime.MinValue)
                {
                    p.StatusChangedDate = p.InsertDate;
                }

                if (p.StatusChangedUser == null)
                {
                    p.StatusChangedUser = p.InsertUser;
                }

                #endregion
            }

            if (oModel is IdeaItemPre)
            {
                IdeaItemPre p = oModel as IdeaItemPre;

                /// remember idea item pre in order to avoid missing refs for them
                _lstIdeaItemPre.Add(p.ID);

                if (_ctrlIdeaItemPre.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
                // ProductID is kept when the product was given a new ID earlier in this import or
                // is among the imported products. Any other ProductID is cleared. In a project
                // import, products are adapted before ideas, so the map already holds them.
                if(p.ProductID!=null && (_lstIDs.ContainsKey((Guid)p.ProductID) || IsImportedProduct((_RootModel as Project)?.Products, (Guid)p.ProductID)))
                    p.ProductID = GetMappedID((Guid)p.ProductID);
                else
                    p.ProductID = null;
            }

            if (oModel is IdeaItemPost)
            {
                IdeaItemPost p = oModel as IdeaItemPost;
                if (_ctrlIdeaItemPost.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
                // If pre item A was remapped to B, a post item with SourceItemID A is changed to
                // B. A source that is in the import but kept its ID is left as is.
                if (p.SourceItemID != null)
                {
                    // If a source item ID is set, the source object must be loaded, otherwise a lazy Load Error occurs
                    if (_lstIdeaItemPre.Contains((Guid)p.SourceItemID) == false)
                    {
                        p.SourceItem = null;

                        // Avoid an inconsistence in intermediate status
                        p.SourceItemID = null;
                    }
                    else if (_lstIDs.ContainsKey((Guid)p.SourceItemID))
                        p.SourceItemID = _lstIDs[(Guid)p.SourceItemID];

                }
            }

            if (oModel is IdeaSecond)
            {
                IdeaSecond p = oModel as IdeaSecond;
                if (_ctrlIdeaSecond.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
            }

            if (oModel is IdeaVariantRestriction)
            {
                IdeaVariantRestriction p = oModel as IdeaVariantRestriction;
                if (_ctrlIdeaRestriction.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }

                // A variant that exists in the database is linked as a row; GetProductVariant
                // reports it missing only if it is neither in the database nor in this import.
                p.ProductVariant = GetProductVariant(p.ProductVariant);
                // The navigation is not in the file, so a variant of this import is linked by its
                // possibly remapped ID. Otherwise navigation and foreign key are cleared together,
                // so a dropped variant does not leave its ID behind.
                if (p.ProductVariant == null)
                {
                    p.ProductVariantID = (p.ProductVariantID != null && _lstProductVariant.Contains((Guid)p.ProductVariantID))
                        ? GetMappedID((Guid)p.ProductVariantID) : null;
                }
            }

            if (oModel is ActionAssign)
            {
                ActionAssign p = oModel as ActionAssign;
                if (_ctrlActionAssign.ExistsRaw(p.ID))
                    p.ID = MapGuid(p.ID);
            }

            if (oModel is TalriVel.Models.Action)
            {
                TalriVel.Models.Action p = oModel as TalriVel.Models.Action;

                #region atcual action
                if (_ctrlAction.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }

                p.Client = _ctrlClient.Get(UserToken.Client.ID);
                // GetEmployee may create the employee and its organization link if no match is
                // found.
                p.Responsible = GetEmployee(p.Responsible);
                p.Status = GetActionStatus(p.Status);
                p.Priority = GetActionPriority(p.Priority);

                #region Meetung ID
                // A null or empty meeting ID needs no handling.
                if (p.MeetingID != null && p.MeetingID != Guid.Empty)
                {
                    if (IsIdeaImport)
                    {
                        MasterDataDefault md = new MasterDataDefault()
                        {
                            Name = typeof(ProjectMeeting).Name,
                            Description = p.Description
                        };
                        // The entry is named after the meeting type and described as "Task: " plus
                        // the action's description; AddMissingRef cuts the description to 100
                        // characters.
                        AddMissingRef(md, md.Name, "Task: " + md.Description, false);
                    }
                    else
                    {
                        // action is in project, assign references
                        p.MeetingID = GetMappedID((Guid)p.MeetingID);
                    }
                }
                #endregion

                #endregion
            }

            if (oModel is ActionFile)
            {
                ActionFile p = oModel as ActionFile;
                if (_ctrlActionFile.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
            }

            if(oModel is Employee) 
            {
                Employee p = oModel as Employee;
                // Employees only have their title resolved here; GetEmployee calls this for both
                // created and matched employees.
                p.PersonTitle = GetPersonTitle(p.PersonTitle);
            }

            if(oModel is TalriVel.Models.Product)
            {
                TalriVel.Models.Product p = oModel as TalriVel.Models.Product;
                if (_ctrlProduct.ExistsRaw(p.ID))
                {
                    p.ID = MapGuid(p.ID);
                }
                // Sub-products are adapted after their parent, so a parent remapped from P to Q
                // already has its mapping and the child's ParentID becomes Q. A parent that is new
                // to the database kept its ID, and the ParentID stays as is.
                if (p.ParentID != null && _ctrlProduct.ExistsRaw((Guid)p.ParentID))
                        p.ParentID = GetMappedID((Guid)p.ParentID);

                p.Client = _ctrlClient.Get(UserToken.Client.ID);
                // The project is adapted before its products in a project import, so a remapped
                // project ID is found here.
                p.ProjectID = GetMappedID(p.ProjectID);
                p.ProductEntryType = GetProductEntryType(p.ProductEntryType);
                p.ProcurementType = GetProcurementType(p.ProcurementType);
                p.TimeType = GetTimeType(p.TimeType);

                // Recursion into sub-products happens after this product's ID is final, which the
                // ParentID rule above needs.
                foreach (TalriVel.Models.Product product in p.Products)
                {
                    AdaptReferences(product);
                }
            }
        }

        /// <summary>
        /// Resolves an employee reference in this order: same ID, same e-mail, same Windows user.
        /// If none matches, the file's employee is added under the import organization and reported
        /// with CreateAtImport true. For example, an unknown ID with the mail of an existing
        /// employee returns that existing employee and adds no row. Null gives null.
        /// </summary>
        private Employee GetEmployee(Employee e)
        {
            Employee oEmp = null;

            if (e != null)
            {
                // get existing employee or a employee with same e-mail or a employee with same Windows user
                oEmp = _ctrlEmployee.Get(e.ID);
                if (oEmp == null && string.IsNullOrEmpty(e.Mail) == false)
                    oEmp = _ctrlEmployee.GetByEMail(e.Mail);
                if (oEmp == null && string.IsNullOrEmpty(e.WindowsUser) == false)
                    oEmp = _ctrlEmployee.GetByUserName(e.WindowsUser);

                if (oEmp == null)
                {
                    // employee does not exist, so add to database (with new ORG_UNIT provided by user)
                    if (_orgImport == null)
                        _orgImport = _ctrlOrg.GetRootList().Find(o => o.Description == _stNewOrgName);

                    if (_orgImport == null)
                    {
                        // If no root organization has that description, one is created with it and
                        // added both through the controller and to the context.
                        _orgImport = new Organization()
                        {
                            Description = _stNewOrgName
                        };
                        _ctrlOrg.Add(_orgImport);
                        _db.Add(_orgImport);
                    }

                    if (_ctrlEmployee.ExistsRaw(e.ID))
                    {
                        e.ID = MapGuid(e.ID);
                    }

                    AdaptReferences(e);
                    _ctrlEmployee.Add(e);

                    // The link row attaches the new employee to the import organization.
                    OrganizationEmployee ie = new OrganizationEmployee()
                    {
                        Employee = e
                    };
                    _orgImport.Employees.Add(ie);
                    _ctrlOrganizationEmployee.Add(ie);

                    oEmp = e;

                    MasterDataDefault md = new MasterDataDefault()
                    {
                        Name = oEmp.GetType().Name,
                        Description = e.ToString()
                    };
                    // CreateAtImport true marks this entry as created by the import, unlike the
                    // master data entries, which the import does not create.
                    AddMissingRef(md, md.Name, md.Description, true);

                }
                else
                {
                    // employee with same PK already exits, so store related entry
                    Guid guidNewID = GetMappedID(e.ID);
                    if (e.ID != guidNewID)
                    {
                        Employee emp = _ctrlEmployee.Get(guidNewID);
                        if (emp != null)
                        {
                            oEmp = emp;
                        }
                    }

                    AdaptReferences(oEmp);
                }
            }
            return oEmp;
        }

        private Guid? GetIdeaItemPre(Guid? preItemID)
        {
            if (preItemID != null)
            {
                return _ctrlIdeaItemPre.Get((Guid)preItemID).ID;
            }
            return null;
        }

        /// <summary>
        /// Searches the product tree depth-first, so an ID found on a sub-sub-product counts too. A
        /// null list gives false.
        /// </summary>
        private bool IsImportedProduct(IEnumerable<TalriVel.Models.Product> products, Guid id)
        {
            return products != null && products.Any(pr => pr.ID == id || IsImportedProduct(pr.Products, id));
        }

        /// <summary>
        /// Returns the database variant with the same ID, or null. Variants from this import are
        /// not reported, because AdaptReferences links them through their mapped ID.
        /// </summary>
        private ProductVariant GetProductVariant(ProductVariant v)
        {
            ProductVariant oPV = null;

            if (v != null)
            {
                oPV = _ctrlProductVariant.Get(v.ID);
                if (oPV == null && !_lstProductVariant.Contains(v.ID))
                {
                    // Gefundenen Missing-Ref Produkt zur Liste hinzufügen
                    MasterDataDefault md = new MasterDataDefault()
                    {
                        Name = v.GetType().Name,
                        Description = v.VariantName
                    };
                    AddMissingRef(md, md.Name, md.Description, false);
                }
            }
            return oPV;
        }

        /// <summary>
        /// Returns the database row with the same ID if there is one. Otherwise it returns the
        /// first instance seen with that ID in this instance's lifetime, so several references to
        /// one binary become one object for the context. Null gives null.
        /// </summary>
        private BinaryData GetBinaryData(BinaryData b)
        {
            if (_lstBinary == null)
            {
                _lstBinary = new List<BinaryData>();
            }

            if (b != null)
            {
                BinaryData b1 = _ctrlBinaryData.Get(b.ID);
                if (b1 != null)
                {
                    _lstBinary.Add(b1);
                    return b1;
                }
                BinaryData binary = _lstBinary.FirstOrDefault(bin => bin.ID == b.ID);
                if (binary == null)
                {
                    _lstBinary.Add(b);
                    return b;
                }
                return binary;
            }

            return null;
        }

        /// <summary>
        /// Pattern shared by the master data helpers below: if the ID is in the database, that row
        /// is returned. Otherwise null is returned and the file's object is recorded as a missing
        /// reference with a name and description for display.
        /// </summary>
        private ProjectState GetProjectState(ProjectState p)
        {
            ProjectState oPS = null;

            if (p != null)
            {
                oPS = _ctrlProjectState.Get(p.ID);
                if (oPS == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(p, p.Name, p.Description, false);
                }
            }
            return oPS;
        }

        /// <summary>
        /// Idea statuses are matched on ID and reported by their short text and name.
        /// </summary>
        private IdeaStatus GetIdeaStatus(IdeaStatus i)
        {
            IdeaStatus oIS = null;

            if (i != null)
            {
                oIS = _ctrlIdeaStatus.Get(i.ID);
                if (oIS == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(i, i.Short, i.Name, false);
                }
            }
            return oIS;
        }

        /// <summary>
        /// Lookup by the stored integer ID for a BurnDown whose status navigation did not resolve;
        /// 0 means no status and gives null without a report.
        /// </summary>
        private IdeaStatus GetIdeaStatus(int id)
        {
            IdeaStatus oIS = null;

            if (id!=0)
            {
                oIS = _ctrlIdeaStatus.Get(id);
                if (oIS == null)
                {
                    // Add missing reference for refenreced BurnDoen
                    AddMissingRef(new IdeaStatus(), "Idea Status ID: " + id.ToString(), Texts.IMPORT_CREATE_MANUALLY, false);
                }
            }
            return oIS;
        }

        /// <summary>
        /// Project priorities are reported by name only.
        /// </summary>
        private ProjectPriority GetProjectPriority(ProjectPriority p)
        {
            ProjectPriority oPP = null;

            if (p != null)
            {
                oPP = _ctrlProjectPriority.Get(p.ID);
                if (oPP == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(p, p.Name, "", false);
                }
            }
            return oPP;
        }

        /// <summary>
        /// Cost priorities are reported by name only.
        /// </summary>
        private CostPriority GetCostPriority(CostPriority c)
        {
            CostPriority oCP = null;

            if (c != null)
            {
                oCP = _ctrlCostPriority.Get(c.ID);
                if (oCP == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(c, c.Name, "", false);
                }
            }
            return oCP;
        }

        /// <summary>
        /// Shift models are reported with name and description.
        /// </summary>
        private ShiftModel GetShiftModel(ShiftModel s)
        {
            ShiftModel oSM = null;

            if (s != null)
            {
                oSM = _ctrlShiftModel.Get(s.ID);
                if (oSM == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(s, s.Name, s.Description, false);
                }
            }
            return oSM;
        }

        /// <summary>
        /// Project roles are reported by role name.
        /// </summary>
        private ProjectRole GetProjectRole(ProjectRole r)
        {
            ProjectRole oPR = null;

            if (r != null)
            {
                oPR = _ctrlProjectRole.Get(r.ID);
                if (oPR == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(r, r.RoleName, "", false);
                }
            }
            return oPR;
        }

        /// <summary>
        /// Agenda templates are reported with their template text as description, cut to 100
        /// characters by AddMissingRef.
        /// </summary>
        private AgendaTemplate GetAgendaTemplate(AgendaTemplate a)
        {
            AgendaTemplate oAT = null;

            if (a != null)
            {
                oAT = _ctrlAgendaTemplate.Get(a.ID);
                if (oAT == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(a, a.Name, a.TemplateText, false);
                }
            }
            return oAT;
        }

        /// <summary>
        /// Fulfillments of meeting expectations are reported by name only.
        /// </summary>
        private Fulfillment GetFulfillment(Fulfillment f)
        {
            Fulfillment oF = null;

            if (f != null)
            {
                oF = _ctrlFulfillment.Get(f.ID);
                if (oF == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(f, f.Name, "", false);
                }
            }
            return oF;
        }

        /// <summary>
        /// Used for each of the six risk references of an idea, so one missing risk can be reported
        /// up to six times.
        /// </summary>
        private IdeaRisk GetIdeaRisk(IdeaRisk r)
        {
            IdeaRisk oIR = null;

            if (r != null)
            {
                oIR = _ctrlIdeaRisk.Get(r.ID);
                if (oIR == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(r, r.Name, "", false);
                }
            }
            return oIR;
        }

        /// <summary>
        /// Idea relations are reported by name only.
        /// </summary>
        private IdeaRelation GetIdeaRelation(IdeaRelation r)
        {
            IdeaRelation oIR = null;

            if (r != null)
            {
                oIR = _ctrlIdeaRelation.Get(r.ID);
                if (oIR == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(r, r.Name, "", false);
                }
            }
            return oIR;
        }

        /// <summary>
        /// Action statuses are reported by name only.
        /// </summary>
        private ActionStatus GetActionStatus(ActionStatus s)
        {
            ActionStatus oAS = null;

            if (s != null)
            {
                oAS = _ctrlActionStatus.Get(s.ID);
                if (oAS == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(s, s.Name, "", false);
                }
            }
            return oAS;
        }

        /// <summary>
        /// Action priorities are reported by name only.
        /// </summary>
        private ActionPriority GetActionPriority(ActionPriority p)
        {
            ActionPriority oAP = null;

            if (p != null)
            {
                oAP = _ctrlActionPriority.Get(p.ID);
                if (oAP == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(p, p.Name, "", false);
                }
            }
            return oAP;
        }

        /// <summary>
        /// Person titles are reported by their title text.
        /// </summary>
        private PersonTitle GetPersonTitle(PersonTitle t)
        {
            PersonTitle oPT = null;

            if (t != null)
            {
                oPT = _ctrlPersonTitle.Get(t.ID);
                if (oPT == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(t, t.Title, "", false);
                }
            }
            return oPT;
        }

        /// <summary>
        /// Procurement types of products are reported by name only.
        /// </summary>
        private ProcurementType GetProcurementType(ProcurementType p)
        {
            ProcurementType oPT = null;

            if (p != null)
            {
                oPT = _ctrlProcurementType.Get(p.ID);
                if (oPT == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(p, p.Name, "", false);
                }
            }
            return oPT;
        }

        /// <summary>
        /// Product entry types are reported by name only.
        /// </summary>
        private ProductEntryType GetProductEntryType(ProductEntryType p)
        {
            ProductEntryType oPT = null;

            if (p != null)
            {
                oPT = _ctrlProductEntryType.Get(p.ID);
                if (oPT == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(p, p.Name, "", false);
                }
            }
            return oPT;
        }

        /// <summary>
        /// Time types are reported with short name and description.
        /// </summary>
        private TimeType GetTimeType(TimeType t)
        {
            TimeType oTT = null;

            if (t != null)
            {
                oTT = _ctrlTimeType.Get(t.ID);
                if (oTT == null)
                {
                    // Gefundene Missing-Refs zur Liste hinzufügen
                    AddMissingRef(t, t.ShortName, t.Description, false);
                }
            }
            return oTT;
        }

        /// <summary>
        /// Descriptions longer than 100 characters are cut: a 250-character text keeps its first
        /// 100. A null description stays null.
        /// </summary>
        private void AddMissingRef(MasterDataBase md, string stName, string stDescription = "", bool bCreateAtImport = false)
        {
            if(stDescription != null && stDescription.Length > 100)
            {
                stDescription = stDescription.Substring(0, 100);
            }
            MasterDataListItem mdl = new MasterDataListItem()
            {
                MasterData = md,
                ObjectName = stName,
                ObjectDescription = stDescription,
                CreateAtImport = bCreateAtImport
            };
            _lstMissingRefs.Add(mdl);
        }

        bool IsProjectImport { get { return _RootModel.GetType().Name == nameof(Project); } }
        /// <summary>
        /// Reads _RootModel, so it only has a meaning while an import is running; the Action step
        /// uses it to choose between reporting and remapping meeting IDs.
        /// </summary>
        bool IsIdeaImport { get { return _RootModel.GetType().Name == nameof(Idea); } }
        bool IsIndustrySolutionImport { get { return _RootModel.GetType().Name == nameof(IndustrySolution); } }

        #endregion database management

        /// <summary>
        /// Returns the inner text of the first node that SelectSingleNode finds for the given XPath
        /// under nParent. A null parent or no match gives stDefault. In XPath, an unprefixed name
        /// only matches elements that are in no namespace.
        /// </summary>
        public static string GetNodeTextOrDefault(XmlNode nParent, string stChildNodeName, string stDefault = "")
        {
            if (nParent == null)
                return stDefault;
            XmlNode n = nParent.SelectSingleNode(stChildNodeName);
            if (n == null)
                return stDefault;
            return n.InnerText;
        }

    }
}
