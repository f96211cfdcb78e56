/*
 * Reads, lists, deletes, copies and costs Idea records through the TordeBexContext held in _db by
 * the HistoryController base class. Most queries are limited to the client in UserToken, and lists
 * of full Idea entities get the caller's user ID written into each item before they are returned.
 * Related controllers (action, second, restriction, item) are created on the same _db, so their
 * loads and deletes share one context and change tracker. Copying is handed to the spCopyIdea
 * stored procedure. Cost planning turns a project timeline into one cumulative total per year.
 */
using TalriVel.Models;
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TordeBexLocal;
using System.Collections.ObjectModel;

namespace TorvoVex.Controller
{
    /// <summary>
    /// Idea-specific controller; generic get, list and delete come from
    /// HistoryController&lt;Idea&gt;.
    /// </summary>
    public class IdeaController : HistoryController<Idea>
    {
        public IdeaController(TordeBexContext db) : base(db)
        {

        }

        /// <summary>
        /// Loads each navigation of an already tracked idea with its own explicit query, one per
        /// reference or collection. Restrictions then get their ProductVariant, and each assigned
        /// Action is loaded through ActionController, so one call sends many round trips.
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
            foreach (var restriction in idea.IdeaRestrictions)
            {
                _db.Entry(restriction).Reference(v => v.ProductVariant).Load();
            }
            _db.Entry(idea).Collection(i => i.ActionAssignments).Load();
            // Built on the same _db, so the actions it loads attach to the context that tracks
            // this idea.
            var ACtrl = new ActionController(_db);
            foreach (var assignment in idea.ActionAssignments)
            {
                // The false argument is passed through unchanged to
                // ActionController.LoadAllReferences.
                ACtrl.LoadAllReferences(assignment.Action, false);
            }
        }
        public List<Idea> GetList(string stUserID)
        {
            // Filters by the current client and orders by Number before the user ID is stamped on
            // each result.
            return SetUserToIdeas(GetList(i => i.Client == UserToken.Client).OrderBy(i => i.Number).ToList(), stUserID);
        }
        public Idea Get(Guid id, string stUserID)
        {
            // Only the user ID is added to what the base Get returns; no related data is loaded
            // here.
            var i = Get(id);
            i.UserID = stUserID;
            return i;
        }
        /// <summary>
        /// Builds flat vIdea view rows instead of tracked entities, optionally with the paired pre
        /// and post items of each idea.
        /// </summary>
        public List<vIdea> GetSimpleList(bool bIncludeItems = true, bool bProtected = false)
        {
            var lstReturn = new List<vIdea>();
            // Protected ideas always pass this filter; unprotected ones pass only when bProtected
            // is false. The anonymous projection reads just the listed columns, including Customer
            // and Name through Project.
            var lstIdeas = _db.Idea.Where(i => i.ClientID == UserToken.Client.ID)
                                    .Where(i => i.Protected == bProtected || i.Protected == true) 
                                    .Select(i => new { i.ID, i.Number, i.Description, i.Category, i.Status, i.Project.Customer, i.Project.Name, i.PreCondition, i.PostCondition, 
                                                       i.TotalCostsLifeCyclePerProduct_Variants_Buff, i.Project.ProjectCurrency, i.Sketch_Post_Thumbnail, i.Protected, 
                                                       i.InnoPrincipleID1, i.InnoPrincipleID2, i.InnoPrincipleID3, i.FunctionCarrier })
                                    .OrderBy(i => i.Number).ToList();
            foreach (var i in lstIdeas)
            {
                var vI = new vIdea { ID = i.ID, Number = i.Number, Description = i.Description, Category = i.Category, Status = i.Status, Customer = i.Customer, Project = i.Name,
                                     Currency = i.ProjectCurrency, PreCondition = i.PreCondition, PostCondition = i.PostCondition, TotalCostsLifeCycle_Variants = i.TotalCostsLifeCyclePerProduct_Variants_Buff,
                                     Thumbnail = i.Sketch_Post_Thumbnail, Protected = i.Protected, InnoPrincipleID1 = i.InnoPrincipleID1, InnoPrincipleID2 = i.InnoPrincipleID2,
                                     InnoPrincipleID3 = i.InnoPrincipleID3, FunctionCarrier = i.FunctionCarrier };
                // When items are included, each idea costs two more queries, one for pre items and
                // one for post items.
                if (bIncludeItems)
                {
                    // Pre and post items of the idea are paired by position, so an idea with items of
                    // only one kind still gets entries and no cross pairs are made.
                    var lstPre = _db.IdeaItemPre.Where(v => v.IdeaID == i.ID).Select(v => new { v.Description, v.Comment }).ToList();
                    var lstPost = _db.IdeaItemPost.Where(n => n.IdeaID == i.ID).Select(n => new { n.Description, n.Comment }).ToList();
                    // Runs as many times as the longer list has entries. With 3 pre items and 1
                    // post item this makes 3 rows, and rows 2 and 3 get empty post fields.
                    for (int n = 0; n < Math.Max(lstPre.Count, lstPost.Count); n++)
                    {
                        vI.Items.Add(new vIdeaItem { PreDescription = n < lstPre.Count ? lstPre[n].Description : string.Empty, PreComment = n < lstPre.Count ? lstPre[n].Comment : string.Empty,
                                                     PostDescription = n < lstPost.Count ? lstPost[n].Description : string.Empty, PostComment = n < lstPost.Count ? lstPost[n].Comment : string.Empty });
                    }
                }
                lstReturn.Add(vI);
            }
            return lstReturn;
        }
        /// <summary>
        /// Restrictions and their ProductVariant are eager-loaded only on request. Versions of the
        /// same number come out in ascending Version order.
        /// </summary>
        public List<Idea> GetByProject(Guid projectID, string stUserID, bool includeRestrictions = false)
        {
            var ideas = _db.Idea.AsQueryable();
            if (includeRestrictions)
            {
                ideas = ideas.Include(i => i.IdeaRestrictions).ThenInclude(r => r.ProductVariant);
            }
            var query = ideas.Where(i => i.Project.ID == projectID);
            return SetUserToIdeas(query.OrderBy(i => i.Number).ThenBy(i => i.Version).ToList(), stUserID);
        }
        public List<String> GetCategories(Project project)
        {
            // Distinct categories used by this project's ideas of the current client, sorted.
            return (from i in _db.Idea where i.Project == project where i.Client == UserToken.Client select i.Category).Distinct().OrderBy(f => f).ToList();
        }
        public List<String> GetRejectReasons()
        {
            // Spans every idea of the client, not just one project.
            return (from i in _db.Idea where i.Client == UserToken.Client select i.RejectReason).Distinct().OrderBy(f => f).ToList();
        }
        public List<String> GetFunctionCarriers(Project project)
        {
            var ideas = (from i in _db.Idea where i.Project == project where i.Client == UserToken.Client select i.FunctionCarrier).Distinct();
            var products = (from p in _db.Product where p.Project == project where p.Client == UserToken.Client select p.FunctionGroup).Distinct();
            // Union merges idea function carriers with product function groups and drops values
            // found in both. A value used by both an idea and a product appears once.
            var union = ideas.Union(products);
            return union.OrderBy(f => f).ToList();
        }
        public List<String> GetIdeaFunctionCarriers()
        {
            return (from i in _db.Idea where i.Client == UserToken.Client select i.FunctionCarrier).Distinct().OrderBy(f => f).ToList();
        }
        public List<String> GetFunctions(Project project)
        {
            return (from i in _db.Idea where i.Project == project where i.Client == UserToken.Client select i.Function).Distinct().OrderBy(f => f).ToList();
        }
        /// <summary>
        /// Changes the given ideas in place and returns the same list instance.
        /// </summary>
        private List<Idea> SetUserToIdeas(List<Idea> lstIdeas, string stUserID)
        {
            foreach (Idea i in lstIdeas)
            {
                i.UserID = stUserID;
            }
            return lstIdeas;
        }
        public void Delete(Idea idea)
        {
            // Dependents are removed first so the idea itself is deleted last.
            DeleteDependencies(idea);
            base.Delete(idea);
        }
        /// <summary>
        /// Loads and deletes, in order: seconds, variant restrictions, post items, pre items, then
        /// the Action of every assignment. Each is deleted through its own controller on the shared
        /// context.
        /// </summary>
        private void DeleteDependencies(Idea idea)
        {
            _db.Entry(idea).Collection(i => i.IdeaSeconds).Load();
            var IdeaSecondCtrl = new IdeaSecondController(_db);
            foreach (var second in idea.IdeaSeconds)
            {
                IdeaSecondCtrl.Delete(second);
            }
            _db.Entry(idea).Collection(i => i.IdeaRestrictions).Load();
            var IdeaVariantRestrictionCtrl = new IdeaVariantRestrictionController(_db);
            foreach (var restriction in idea.IdeaRestrictions)
            {
                IdeaVariantRestrictionCtrl.Delete(restriction);
            }
            _db.Entry(idea).Collection(i => i.IdeaItemsPost).Load();
            var IdeaItemPostCtrl = new IdeaItemPostController(_db);
            foreach (var item in idea.IdeaItemsPost)
            {
                IdeaItemPostCtrl.Delete(item);
            }
            _db.Entry(idea).Collection(i => i.IdeaItemsPre).Load();
            var IdeaItemPreCtrl = new IdeaItemPreController(_db);
            foreach (var item in idea.IdeaItemsPre)
            {
                IdeaItemPreCtrl.Delete(item);
            }
            // Clearing IsLoaded makes the next Load query the database again, even if the
            // collection was marked loaded earlier.
            _db.Entry(idea).Collection(i => i.ActionAssignments).IsLoaded = false;
            _db.Entry(idea).Collection(i => i.ActionAssignments).Load();
            var ActionCtrl = new ActionController(_db);
            foreach (var actionAssign in idea.ActionAssignments)
            {
                // The assigned Action entity is what gets deleted, not just the assignment link.
                ActionCtrl.Delete(actionAssign.Action);
            }
        }
        /// <summary>
        /// Returns false if any assigned action has no responsible person. If several lack one, the
        /// ref strings describe the last of them.
        /// </summary>
        public bool CheckTaskResponsible(Idea i, ref string stIdea, ref string stAction)
        {
            // Starts true and only ever turns false. Both ref strings are reset first, so they
            // stay empty when every action has a responsible person.
            bool bReturn = true;
            stIdea = string.Empty;
            stAction = string.Empty;
            _db.Entry(i).Collection(i => i.ActionAssignments).Load();
            foreach(var assignment in i.ActionAssignments)
            {
                if(assignment.Action.Responsible == null)
                {
                    // A null Responsible is checked again after reloading the action from the
                    // database before the action is reported.
                    _db.Entry(assignment.Action).Reload();
                    if(assignment.Action.Responsible == null)
                    {
                        // Text describing the idea, as number and description separated by a
                        // space.
                        stIdea = i.Number + " " + i.Description;
                        stAction = assignment.Action.Description;
                        bReturn = false;
                    }
                }
            }
            return bReturn;
        }
        public void CopyIdeaToProject(Guid idIdea, Guid idProject)
        {
            // EF Core's ExecuteSqlRaw turns the {0}, {1} and {2} placeholders into parameters,
            // filled here with the idea ID, target project ID and current user name.
            string stSQLIdea = @"exec spCopyIdea @IdeaID = {0}, @ProjectID = {1}, @InsertUser = {2}";
            _db.Database.ExecuteSqlRaw(stSQLIdea, idIdea.ToString(), idProject.ToString(), UserToken.UserName);
        }
        public void CopyIdeaAsVariant(Guid idIdea)
        {
            // Same procedure, but given a postfix built from Texts.COPY in parentheses instead of
            // a project ID.
            string stSQLIdea = @"exec spCopyIdea @IdeaID = {0}, @IdeaPostFix = {1}, @InsertUser = {2}";
            _db.Database.ExecuteSqlRaw(stSQLIdea, idIdea.ToString(), "(" + Texts.COPY + ")", UserToken.UserName);
        }
        /// <summary>
        /// Builds one IdeaROI per timeline entry, in timeline order, with cumulative costs. A
        /// CostsMode that matches no case returns an empty list.
        /// </summary>
        public List<IdeaROI> GetCostsByYear(ObservableCollection<ProjectTimeline> prjTimeline, Idea idea, CostsMode costMode)
        {
            decimal totalCosts = 0, directCostsVar = 0;
            List<IdeaROI> lstReturn = new List<IdeaROI>();
            switch (costMode)
            {
                // Life mode starts from total investment and uses the variant direct cost per
                // manufactured unit.
                case CostsMode.Life:
                    totalCosts = idea.InvestmentCosts_Total;
                    directCostsVar = idea.DirectCosts_Variants;
                    foreach (var timeLine in prjTimeline)
                    {
                        // Running total: with investment 1000, direct cost 2 and quantities 100
                        // then 50, the total goes 1000 → 1200 → 1300.
                        totalCosts = totalCosts + (decimal)timeLine.ManuQuant * directCostsVar;
                        lstReturn.Add(TalriVel.Models.ModelBase.Create<IdeaROI>(roi =>
                        {
                            // Each entry is filled from the running total and the year of the
                            // current timeline entry.
                            roi.IdeaID = idea.ID;
                            roi.Year = timeLine.Year;
                            roi.TotalCosts = totalCosts;
                            roi.CostsMode = costMode;
                        }));
                    }
                    break;
                // Pre mode uses the pre-change investment and pre-change variant direct cost.
                case CostsMode.Pre:
                    totalCosts = idea.InvestmentCosts_Pre;
                    directCostsVar = idea.DirectCosts_Pre_Variants;
                    foreach (var timeLine in prjTimeline)
                    {
                        totalCosts = totalCosts + (decimal)timeLine.ManuQuant * directCostsVar;
                        lstReturn.Add(TalriVel.Models.ModelBase.Create<IdeaROI>(roi =>
                        {
                            roi.IdeaID = idea.ID;
                            roi.Year = timeLine.Year;
                            roi.TotalCosts = totalCosts;
                            roi.CostsMode = costMode;
                        }));
                    }
                    break;
                case CostsMode.Post:
                    // Post mode is the only one that adds estimated development cost to the
                    // starting investment.
                    totalCosts = idea.InvestmentCosts_Post + idea.DevCostsEst;
                    directCostsVar = idea.DirectCosts_Post_Variants;
                    foreach (var timeLine in prjTimeline)
                    {
                        // Same accumulation as the other modes, using the post-change direct cost
                        // per unit.
                        totalCosts = totalCosts + (decimal)timeLine.ManuQuant * directCostsVar;
                        lstReturn.Add(TalriVel.Models.ModelBase.Create<IdeaROI>(roi =>
                        {
                            roi.IdeaID = idea.ID;
                            roi.Year = timeLine.Year;
                            roi.TotalCosts = totalCosts;
                            roi.CostsMode = costMode;
                        }));
                    }
                    break;
            }
            // An empty timeline also gives an empty list, whatever the mode.
            return lstReturn;
        }
    }
}
