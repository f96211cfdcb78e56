/// Controller for processing model objects related to ideas
/// with help of the database context and model object classes 
using System;
using System.Collections.Generic;
using System.Linq;
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using TorvoVex.Enums;
using TorvoVex.ViewModels;

namespace TorvoVex.Controller
{
    public class IdeaController : HistoryController<Idea>
    {
        /// <summary>
        /// The context is passed to the base class; the _db used by every query below is not set in
        /// this class.
        /// </summary>
        public IdeaController(TordeBexContext db) : base(db) { }

        /// <summary>
        /// Explicitly loads every reference and collection of the given idea through the context,
        /// one query per navigation property. The idea's navigation properties are filled in place
        /// and nothing is returned.
        /// </summary>
        public void LoadAllReferences(Idea idea)
        {
            _db.Entry(idea).Reference(i => i.RiskFunction).Load();
            _db.Entry(idea).Reference(i => i.RiskCost).Load();
            _db.Entry(idea).Reference(i => i.RiskTime).Load();
            _db.Entry(idea).Reference(i => i.RiskWeight).Load();
            _db.Entry(idea).Reference(i => i.Status).Load();
            _db.Entry(idea).Reference(i => i.Relation).Load();
            _db.Entry(idea).Reference(i => i.ProjectStateAtCreation).Load();
            _db.Entry(idea).Reference(i => i.ProjectStateCompleteUntil).Load();

            _db.Entry(idea).Reference(i => i.Sketch_Pre).Load();
            _db.Entry(idea).Reference(i => i.Sketch_Post).Load();
            _db.Entry(idea).Reference(i => i.Sketch_Finished).Load();

            _db.Entry(idea).Collection(i => i.IdeaItemsPre).Load();
            _db.Entry(idea).Collection(i => i.IdeaItemsPost).Load();
            _db.Entry(idea).Collection(i => i.IdeaSeconds).Load();
            _db.Entry(idea).Collection(i => i.IdeaRestrictions).Load();
            // This only works after IdeaRestrictions is loaded on the line above. It then runs one
            // extra query per restriction to fill its ProductVariant.
            foreach (IdeaVariantRestriction restriction in idea.IdeaRestrictions)
            {
                _db.Entry(restriction).Reference(v => v.ProductVariant).Load();
            }

            _db.Entry(idea).Collection(i => i.ActionAssignments).Load();

            // A single ActionController on the same context handles every assignment. The loading
            // of each assignment's Action is delegated to ActionController.LoadAllReferences.
            ActionController actionController = new ActionController(_db);
            foreach (ActionAssign assignment in idea.ActionAssignments)
            {
                actionController.LoadAllReferences(assignment.Action);
            }
        }

        /// <summary>
        /// Uses the base predicate overload to keep only ideas of the client in UserToken and sorts
        /// them by Number ascending. SetUserToIdeas then stamps stUserID on every idea in memory.
        /// </summary>
        public List<Idea> GetList(string stUserID)
        {
            return SetUserToIdeas(GetList(i => i.Client == UserToken.Client).OrderBy(i => i.Number).ToList(),stUserID) ;
        }

        /// <summary>
        /// The UserID is set only on the returned in-memory object after the base Get(id) lookup;
        /// nothing is written to the database here.
        /// </summary>
        public Idea Get(Guid id, string stUserID)
        {
            Idea idea = Get(id);
            idea.UserID = stUserID;
            return idea;
        }

        /// <summary>
        /// Builds flat view rows for the current client's ideas from three queries: one projection
        /// of idea columns, plus all pre item rows and all post item rows of that client's ideas.
        /// The rows are then merged in memory per idea.
        /// </summary>
        public List<vIdea> GetSimpleList()
        {
            List<vIdea> list = new List<vIdea>();
            // The projection reads only the listed values, including values reached through
            // Project. Its Number ordering becomes the order of the returned list.
            var ddlIdeas = _db.Idea.Where(i => i.ClientID == UserToken.Client.ID).Select(i => new
            {
                ID = i.ID,
                Number = i.Number,
                Description = i.Description,
                Category = i.Category,
                Status = i.Status,
                Customer = i.Project.Customer,
                Project = i.Project.Name,
                PreCondition = i.PreCondition,
                PostCondition = i.PostCondition,
                TotalCostsLifeCycle_Variants = i.TotalCostsLifeCyclePerProduct_Variants_Buff,
                Currency = i.Project.ProjectCurrency,
                Thumbnail = i.Sketch_Post_Thumbnail
            }).OrderBy(i=>i.Number).ToList();

            // Pre and post items are read separately and paired by position per idea, so an idea
            // with items of only one kind still gets rows and no cross pairs are produced.
            var special_queryItem = from idea in _db.Idea.Where(i => i.ClientID == UserToken.Client.ID)
                                join item in _db.IdeaItemPre on idea.ID equals item.IdeaID
                                select new
                                {
                                    // ID holds the owning idea's ID, not the item's own ID,
                                    // because it is the key used below to pick each idea's rows.
                                    // The post query keeps the same shape.
                                    ID = idea.ID,
                                    Description = item.Description,
                                    Comment = item.Comment
                                };

            var special_queryItemPost = from idea in _db.Idea.Where(i => i.ClientID == UserToken.Client.ID)
                                join itemPost in _db.IdeaItemPost on idea.ID equals itemPost.IdeaID
                                select new
                                {
                                    ID = idea.ID,
                                    Description = itemPost.Description,
                                    Comment = itemPost.Comment
                                };

            // Both item queries are materialized once here, so the per-idea filtering in the loop
            // makes no further database round trips.
            var ddlItems = special_queryItem.ToList();
            var ddlItemsPost = special_queryItemPost.ToList();

            foreach (var item in ddlIdeas)
            {
                vIdea viewItem = new vIdea()
                {
                    ID = item.ID,
                    Number = item.Number,
                    Description = item.Description,
                    Category = item.Category,
                    Status = item.Status,
                    Customer = item.Customer,
                    Project = item.Project,
                    Currency = item.Currency,
                    PreCondition = item.PreCondition,
                    PostCondition = item.PostCondition,
                    TotalCostsLifeCycle_Variants = item.TotalCostsLifeCycle_Variants,
                    Thumbnail = item.Thumbnail,
                };

                // Linear scan of all item rows for every idea, so the cost grows with ideas
                // times item rows; rows keep the order the queries returned them in.
                var preRows = ddlItems.Where(p => p.ID == item.ID).ToList();
                var postRows = ddlItemsPost.Where(p => p.ID == item.ID).ToList();
                // Pre and post rows are zipped by index, and the shorter side is padded with empty
                // strings. For example, 3 pre rows and 1 post row give 3 items. Item 0 has both
                // sides; items 1 and 2 have empty post fields. With no rows on either side, Items
                // gets no entries.
                for (int n = 0; n < Math.Max(preRows.Count, postRows.Count); n++)
                {
                    viewItem.Items.Add(new vIdeaItem()
                    {
                        PreDescription = n < preRows.Count ? preRows[n].Description : string.Empty,
                        PreComment = n < preRows.Count ? preRows[n].Comment : string.Empty,
                        PostDescription = n < postRows.Count ? postRows[n].Description : string.Empty,
                        PostComment = n < postRows.Count ? postRows[n].Comment : string.Empty
                    });
                }
                list.Add(viewItem);
            }
            return list;
        }

        /// <summary>
        /// Filters by project ID through the Project navigation and sorts by Number. Each idea is
        /// then stamped with stUserID like in GetList.
        /// </summary>
        public List<Idea> GetByProject(Guid projectID,string stUserID)
        {
            var query = _db.Idea.Where(i => i.Project.ID == projectID);
            return SetUserToIdeas(query.OrderBy(i => i.Number).ToList(),stUserID);            
        }

        /// <summary>
        /// Returns the distinct Category values of ideas that belong to both the given project and
        /// the current client. The projects and clients are compared as entity references inside
        /// the query.
        /// </summary>
        public List<String> GetCategories(Project project)
        {
            return _db.Idea.Where(i=>i.Project == project).Where(i => i.Client == UserToken.Client).Select(i => i.Category).Distinct().ToList();
        }

        /// <summary>
        /// Mutates each idea in place and returns the same list instance. An empty list passes
        /// through unchanged.
        /// </summary>
        private List<Idea> SetUserToIdeas(List<Idea> lstIdeas, string stUserID)
        { 
            foreach(Idea idea in lstIdeas) 
            { 
                idea.UserID = stUserID; 
            }

            return lstIdeas;
        }

        /// <summary>
        /// All dependents of the idea go through DeleteDependencies before base.Delete runs for the
        /// idea itself. This way the child records are handled first.
        /// </summary>
        public void Delete(Idea idea)
        {
            DeleteDependencies(idea);
            base.Delete(idea);
        }

        /// <summary>
        /// Each collection is loaded explicitly right before its loop so the loop sees the stored
        /// rows. Each kind is deleted through its own controller on the same context, in this
        /// order: seconds, restrictions, post items, pre items, actions.
        /// </summary>
        private void DeleteDependencies(Idea idea)
        {
            _db.Entry(idea).Collection(i => i.IdeaSeconds).Load();
            IdeaSecondController ideaSecondController = new IdeaSecondController(_db);
            foreach (IdeaSecond second in idea.IdeaSeconds)
            {
                ideaSecondController.Delete(second);
            }

            _db.Entry(idea).Collection(i => i.IdeaRestrictions).Load();
            IdeaVariantRestrictionController ideaRestrictionController = new IdeaVariantRestrictionController(_db);
            foreach (IdeaVariantRestriction restriction in idea.IdeaRestrictions)
            {
                ideaRestrictionController.Delete(restriction);
            }

            _db.Entry(idea).Collection(i => i.IdeaItemsPost).Load();
            IdeaItemPostController ideaItemPostController = new IdeaItemPostController(_db);
            foreach (IdeaItemPost itemPost in idea.IdeaItemsPost)
            {
                ideaItemPostController.Delete(itemPost);
            }

            _db.Entry(idea).Collection(i => i.IdeaItemsPre).Load();
            IdeaItemPreController ideaItemPreController = new IdeaItemPreController(_db);
            foreach (IdeaItemPre itemPre in idea.IdeaItemsPre)
            {
                ideaItemPreController.Delete(itemPre);
            }

            _db.Entry(idea).Collection(i => i.ActionAssignments).Load();
            ActionController actionController = new ActionController(_db);
            foreach (ActionAssign assignment in idea.ActionAssignments)
            {
                // What is deleted here is the Action that each assignment points to, through
                // ActionController. The ActionAssign row itself is not passed to any delete call
                // in this method.
                actionController.Delete(assignment.Action);
            }
        }
    }
}
