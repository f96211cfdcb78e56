/*
 * Turns the JSON text of an AIResponse into flat label/value rows for display. The constructor
 * parses the content once, looks up fixed German-keyed sections, and flattens each into a list of
 * JsonRow objects. Five of these sections sit under "innovationsbewertung" and are also joined
 * into one combined list. Each row carries an IsApplied flag that raises a change notification
 * when set. Keys are translated to display labels through a lookup table, and keys not in that
 * table are shown unchanged.
 */
using TalriVel.Models;
using System.Text.Json.Nodes;

namespace TalriVel.Models;

/// <summary>
/// Name and Value are fixed when the row is built, and only IsApplied reports its changes.
/// </summary>
public class JsonRow : SimpleModelBase
{
    private bool _isApplied;

    public JsonRow(string name, string value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; set; }
    public string Value { get; set; }

    public bool IsApplied
    {
        get => _isApplied;
        // Every assignment calls OnPropertyChanged, even when the value does not change.
        set
        {
            _isApplied = value;
            OnPropertyChanged(nameof(IsApplied));
        }
    }
}

public class IdeaAIPatent
{
    private readonly AIResponse _aiResponse;

    public IdeaAIPatent(AIResponse aiResponse)
    {
        _aiResponse = aiResponse;

        // A null response or null Content is parsed as "{}", so every section comes out empty.
        // Content that is not valid JSON makes Parse throw, and a root that is not an object makes
        // AsObject throw. A literal JSON null falls through to a new empty object.
        var root = JsonNode.Parse(aiResponse?.Content ?? "{}")?.AsObject()
            ?? new JsonObject();

        SystemAbstraction = FlatTable(Section(root, "systemabstraktion"));
        FunctionAnalysis = FlatTable(Section(root, "funktionsanalyse"));
        SubstanceFieldAnalysis = FlatTable(Section(root, "substance_field_analyse"));
        TrizPrinciples = FlatTable(Section(root, "triz_innovationsprinzipien"));
        Tese = FlatTable(Section(root, "tese"));
        Forecast = FlatTable(Section(root, "prognose"));
        OverallAssessment = FlatTable(Section(root, "gesamtbewertung"));
        StrategyRecommendation = FlatTable(Section(root, "strategie_empfehlung"));

        // These sections are two levels deep, so an absent "innovationsbewertung" or an absent
        // child gives null, and FlatTable then returns an empty list.
        InnovationHeight = FlatTable(Section(root, "innovationsbewertung", "innovationshoehe"));
        EvolutionMaturity = FlatTable(Section(root, "innovationsbewertung", "evolutionsreife"));
        ProtectionPotential = FlatTable(Section(root, "innovationsbewertung", "schutzpotenzial"));
        IpStrategy = FlatTable(Section(root, "innovationsbewertung", "ip_strategie"));
        EconomicRelevance = FlatTable(Section(root, "innovationsbewertung", "wirtschaftliche_relevanz"));

        // The combined list holds the same JsonRow instances as the five lists, in this order.
        // Setting IsApplied on a row in one list therefore shows in the other.
        InnovationEvaluation = InnovationHeight
            .Concat(EvolutionMaturity)
            .Concat(ProtectionPotential)
            .Concat(IpStrategy)
            .Concat(EconomicRelevance)
            .ToList();
    }

    public List<JsonRow> SystemAbstraction { get; }
    public List<JsonRow> FunctionAnalysis { get; }
    public List<JsonRow> SubstanceFieldAnalysis { get; }
    public List<JsonRow> TrizPrinciples { get; }
    public List<JsonRow> Tese { get; }
    public List<JsonRow> Forecast { get; }
    public List<JsonRow> OverallAssessment { get; }
    public List<JsonRow> StrategyRecommendation { get; }

    public List<JsonRow> InnovationEvaluation { get; }
    public List<JsonRow> InnovationHeight { get; }
    public List<JsonRow> EvolutionMaturity { get; }
    public List<JsonRow> ProtectionPotential { get; }
    public List<JsonRow> IpStrategy { get; }
    public List<JsonRow> EconomicRelevance { get; }

    // ---------- Helper ----------

    private static JsonObject? Section(JsonObject root, params string[] path)
    {
        // Walks the key path one level at a time. A missing key, or a value on the path that is
        // not an object, leaves node null, and every later step stays null. A final value that is
        // not an object, such as an array, also returns null.
        JsonNode? node = root;

        foreach (var e in path)
            node = (node as JsonObject)?[e];

        return node as JsonObject;
    }

    private static List<JsonRow> FlatTable(JsonObject? obj)
    {
        var rows = new List<JsonRow>();
        // A missing section gives an empty list rather than null, so callers can bind or
        // concatenate without checks.
        if (obj == null) return rows;

        foreach (var kv in obj)
            AddRow(rows, kv.Key, kv.Value);

        return rows;
    }

    private static void AddRow(List<JsonRow> rows, string key, JsonNode? value)
    {
        // Order matters: the "score" case must come before the general JsonObject case, or scored
        // objects would be flattened into separate rows.
        switch (value)
        {
            case JsonArray arr:
                // Each array element becomes its own line behind a bullet. For example, ["a","b"]
                // becomes "• a", a newline, then "• b".
                rows.Add(new JsonRow(
                    Label(key),
                    string.Join("\n", arr.Select(x => "• " + x))));
                break;

            case JsonObject o when o.ContainsKey("score"):
                // For example, {"score":7,"begruendung":"x"} becomes "7 — x". A missing
                // begruendung gives a null node, so the text ends after the dash. Any other keys
                // in the object are not shown.
                rows.Add(new JsonRow(
                    Label(key),
                    $"{o["score"]} — {o["begruendung"]}"));
                break;

            case JsonObject nested:
                // Nested objects without a score are flattened in place, so the parent key gets no
                // row and its children's keys become the labels.
                foreach (var kv in nested)
                    AddRow(rows, kv.Key, kv.Value);
                break;

            default:
                // Scalars use their JSON text, and a JSON null value gives an empty string.
                rows.Add(new JsonRow(Label(key), value?.ToString() ?? string.Empty));
                break;
        }
    }

    // ---------- Labels ----------

    static readonly Dictionary<string, string> Labels = new()
    {
        ["hauptfunktion"] = "Main Function",
        ["physikalisches_wirkprinzip"] = "Physical Operating Principle",
        ["technische_ausfuehrung"] = "Technical Implementation",
        ["strukturprinzip"] = "Structure Principle",
        ["wirkprinzip_abstrakt"] = "Abstract Operating Principle",
        ["interaktionen"] = "Interaktionen",
        ["nuetzliche_funktionen"] = "Nützliche Funktionen",
        ["schaedliche_effekte"] = "Schädliche Effekte",
        ["widersprueche"] = "Widersprüche",
        ["s1"] = "Substance 1 (S1)",
        ["s2"] = "Substance 2 (S2)",
        ["feld"] = "Field",
        ["su_field_vollstaendig"] = "Su-Field Complete",
        ["ineffizienzen_oder_schaedliche_felder"] = "Inefficiencies / Harmful Fields",
        ["relevante_standardloesungen"] = "Relevant Standard Solutions",
        ["s3_einfuehrung"] = "S3 Introduction",
        ["feldtransformation"] = "Field Transformation",
        ["strukturanpassung"] = "Structure Adaptation",
        ["angewandte_prinzipien"] = "Applied Principles",
        ["dominierendes_prinzip"] = "Dominant Principle",
        ["innovationsart"] = "Innovation Type",
        ["adressierte_trends"] = "Addressed Trends",
        ["evolutionsphase"] = "Evolution Phase",
        ["innovationsgrad"] = "Innovation Degree",
        ["s_kurven_position"] = "S-Curve Position",
        ["naechster_entwicklungsschritt"] = "Next Development Step",
        ["alternativtechnologien"] = "Alternative Technologies",
        ["substitutionsgefahr"] = "Substitution Risk",
        ["bionische_analogien"] = "Bionic Analogies",
        ["abstraktionsniveau"] = "Abstraction Level",
        ["widerspruchsaufloesung"] = "Contradiction Resolution",
        ["wirkprinzipaenderung"] = "Operating Principle Change",
        ["prinzipkombination"] = "Principle Combination",
        ["idealitaetssteigerung"] = "Ideality Increase",
        ["dynamisierung"] = "Dynamization",
        ["funktionsintegration"] = "Function Integration",
        ["zukunftsfaehigkeit"] = "Future Viability",
        ["technische_differenzierung"] = "Technical Differentiation",
        ["abstraktionsbreite"] = "Abstraction Breadth",
        ["design_around_risiko"] = "Design-Around Risk",
        ["erfinderische_hoehe"] = "Inventive Step",
        ["appropriability"] = "Appropriability",
        ["geschaeftsmodell_beitrag"] = "Business Model Contribution",
        ["differenzierung"] = "Differentiation",
        ["blockadepotenzial"] = "Blocking Potential",
        ["lizenzierungspotenzial"] = "Licensing Potential",
        ["ip_einsatz"] = "IP Use",
        ["patentfamilie"] = "Patent Family",
        ["schutzebene"] = "Protection Level",
        ["trade_secret_option"] = "Trade Secret Option",
        ["roi_potenzial"] = "ROI Potential",
        ["skalierbarkeit"] = "Scalability",
        ["plattformfaehigkeit"] = "Platform Capability",
        ["substitutionsrisiko"] = "Substitution Risk",
        ["gesamt_score"] = "Total Score",
        ["staerken"] = "Strengths",
        ["schwaechen"] = "Weaknesses",
        ["kategorie"] = "Category",
        ["patentstrategie"] = "Patent Strategy",
        ["weiterentwicklung"] = "Further Development",
        ["technologiebeobachtung"] = "Technology Monitoring",
        ["partnerschaften"] = "Partnerships",
        ["ip_portfolio"] = "IP Portfolio"
    };

    /// <summary>
    /// Keys not in the table, including ones that come from nested objects, are shown as the raw
    /// key.
    /// </summary>
    private static string Label(string key) => Labels.TryGetValue(key, out var l) ? l : key;
}
