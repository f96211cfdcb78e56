/*
 * Builds the JSON text that IdeaAgentClient sends as the user message. ToAgentJson projects an
 * Idea into an anonymous object: scalar fields are copied as they are, and linked lookup entities
 * are reduced to their Name. The two project states become name, description and finished flag,
 * and the four child collections are filtered and reshaped. Newtonsoft then serializes the result
 * indented, with null values left out.
 */
using TalriVel.Models;
using Newtonsoft.Json;

namespace TorvoVex
{
    public static class IdeaAgentExtensions
    {
        public static string ToAgentJson(this Idea idea)
        {
            // Anonymous property names become the JSON keys, so renaming a member here changes the
            // payload the assistant sees. Collections are nulled through ?. when missing, which
            // drops their key entirely. The nested Risk and ProjectState objects are always
            // created, so with every source null they still appear as empty objects, for example
            // "Risk": {}. Rows with a non-null DeleteDate are skipped in all four collections. Pre
            // and Post items are sorted by SortOrder, while IdeaSeconds and restrictions keep
            // source order, and restrictions are emitted under the key IdeaVariantRestrictions.
            // Only Post items carry NotApplicable.
            var payload = new 
            {
                idea.ID,
                idea.Number,
                idea.Description,
                idea.Category,
                idea.Function,
                idea.FunctionCarrier,
                idea.Features,
                idea.PreCondition,
                idea.PostCondition,
                idea.Restrictions,
                idea.Version,
                idea.Protected,
                idea.ImplementYear,
                idea.ROIMonths,
                idea.Weight,
                idea.CO2,
                idea.DirectCosts,
                idea.InvestmentCosts,
                idea.AdditionalExpenses,
                idea.DevSpendHours,

                Risk = new
                {
                    Function = idea.RiskFunction?.Name,
                    Cost = idea.RiskCost?.Name,
                    Time = idea.RiskTime?.Name,
                    Weight = idea.RiskWeight?.Name,
                    CO2 = idea.RiskCO2?.Name,
                    Repair = idea.RiskRepair?.Name
                },

                Relation = idea.Relation?.Name,
                ProjectStateAtCreation = new
                {
                    idea.ProjectStateAtCreation?.Name,
                    idea.ProjectStateAtCreation?.Description,
                    idea.ProjectStateAtCreation?.IsFinished
                },

                ProjectStateCompleteUntil = new
                {
                    idea.ProjectStateCompleteUntil?.Name,
                    idea.ProjectStateCompleteUntil?.Description,
                    idea.ProjectStateCompleteUntil?.IsFinished
                },
                IdeaItemsPre = idea.IdeaItemsPre
                    ?.Where(p => p.DeleteDate == null)
                    .OrderBy(p => p.SortOrder)
                    .Select(p => new
                    {
                        p.Description,
                        p.Partnumber,
                        p.SortOrder,
                        p.PartCost,
                        p.LaborCost,
                        p.ManuInvest,
                        p.AssemblyInvest,
                        p.NumberOfParts,
                        p.PartWeight,
                        p.CO2Item,
                        p.CO2ItemUnit,
                        p.CO2Process,
                        p.CO2ProcessUnit,
                        p.Comment
                    }),

                IdeaItemsPost = idea.IdeaItemsPost
                    ?.Where(o => o.DeleteDate == null)
                    .OrderBy(o => o.SortOrder)
                    .Select(o => new
                    {
                        o.Description,
                        o.Partnumber,
                        o.SortOrder,
                        o.PartCost,
                        o.LaborCost,
                        o.ManuInvest,
                        o.AssemblyInvest,
                        o.NumberOfParts,
                        o.PartWeight,
                        o.CO2Item,
                        o.CO2ItemUnit,
                        o.CO2Process,
                        o.CO2ProcessUnit,
                        o.Comment,
                        o.NotApplicable
                    }),

                IdeaSeconds = idea.IdeaSeconds
                    ?.Where(s => s.DeleteDate == null)
                    .Select(s => new
                    {
                        s.Product,
                        s.DirectCost,
                        s.QuantityLC,
                        s.LCYears,
                        s.ToolUsage,
                        s.AddToolingDirectCost,
                        s.EngineerNeed,
                        s.EngineerAddCost
                    }),

                IdeaVariantRestrictions = idea.IdeaRestrictions
                    ?.Where(v => v.DeleteDate == null)
                    .Select(v => new
                    {
                        v.ProductVariantID,
                        v.VariantShare,
                        v.Comment
                    })
            };

            // Ignore applies at every depth, so null fields inside collection items and inside
            // Risk vanish too. For example, a Risk with only Time set serializes as {"Time": ...}.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.Indented
            };

            // The LINQ projections are deferred and are only enumerated here, during
            // serialization, so the collections must still be loaded at this point.
            return JsonConvert.SerializeObject(payload, settings);
        }
    }
}
