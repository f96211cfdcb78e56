/*
 * Sends an analysis request built from LlmSettings through StructuredLlmService to a local
 * LlmStubServer, then checks the attempt count, the request text and the error raised for a wrong
 * endpoint. The first test also turns the result into an IdeaAIPatent, stores it as an AIResponse
 * in a TestDb and reads it back for the idea.
 */
using LlmStub;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.AI02;
using TorvoVex.Controller;
using TorvoVex.ModelController;
using Xunit;

namespace BackEnd.Tests;

/// <summary>The idea window's AI analysis (winIdea.cmdRunAI_Click) against the LLM stand-in.</summary>
public class AiAnalysisTests
{
    /// <summary>
    /// The endpoint is the server's BaseUrl plus the given path, so the path picks the URL the
    /// request goes to; the error test passes "v1/nothing" and expects a 404.
    /// </summary>
    private static LlmSettings Settings(LlmStubServer stub, string path, ApiFlavor flavor) => new()
    {
        Endpoint = stub.BaseUrl + path, Model = "model", ApiKey = "key",
        ReasoningEffort = ReasoningEffort.Medium, Verbosity = Verbosity.Low, MaxOutputTokens = 8000,
        ApiFlavor = flavor, SchemaMode = SchemaMode.JsonSchemaStrict, ProxyMode = ProxyMode.None,
    };

    /// <summary>
    /// Reads the system prompt and the schema from PatentAnalyse.txt and AnalyseSchema.json in the
    /// working directory, so File.ReadAllText throws if either is missing there; the user text is
    /// the idea JSON behind the prefix "IDEE:".
    /// </summary>
    private static Task<StructuredResult> Analyse(LlmSettings s, string json)
    {
        var llm = new StructuredLlmService(LlmClientFactory.Create(new LlmHttpClientFactory().Create(s), s), s);
        return llm.CompleteJsonAsync(File.ReadAllText("PatentAnalyse.txt"), "IDEE:" + json,
            File.ReadAllText("AnalyseSchema.json"), "AnalyseResponse", null, CancellationToken.None);
    }

    [Fact]
    public async Task Idea_sent_with_the_schema_comes_back_as_structured_result()
    {
        using var stub = new LlmStubServer();
        var idea = new Idea { Number = "I-17", Description = "Clip instead of screw", Function = "hold cover" };

        StructuredResult r = await Analyse(Settings(stub, "v1/responses", ApiFlavor.ResponsesStyle), idea.ToAgentJson());

        Assert.Equal(1, r.Attempts);
        Assert.Contains("Clip instead of screw", stub.LastRequest);
        Assert.Contains("\"reasoning\":{\"effort\":\"medium\"}", stub.LastRequest);
        var patent = new IdeaAIPatent(new AIResponse { Content = r.PrettyJson });
        Assert.Equal(5, patent.SystemAbstraction.Count);
        Assert.Equal("0 — begruendung", patent.InnovationHeight[0].Value);

        // stored as winIdea stores it, and found again when the idea is opened from the database
        using var t = new TestDb();
        Login.As(t.Db);
        idea.Project = Login.NewProject(t.Db, "P");
        new IdeaController(t.Db).Add(idea);
        var ctrl = new AIResponseController(t.Db);
        ctrl.Add(new AIResponse { EntityType = "Idea", EntityId = idea.ID, Model = "model", CreatedAt = DateTime.UtcNow, Content = r.PrettyJson });
        ctrl.Save();
        var read = new IdeaController(t.NewContext()).Get(idea.ID);
        // The idea and its responses are read through fresh contexts, so the match comes from what
        // was saved, not from tracked objects.
        Assert.Equal(r.PrettyJson, Assert.Single(new AIResponseController(t.NewContext()).GetList(read, read.ID)).Content);
    }

    [Fact]
    public async Task Invalid_answer_is_asked_again()
    {
        // With InvalidAnswers = 1 the test expects one rejected answer and one retry, hence
        // Attempts 2 and the correction text in the last request.
        using var stub = new LlmStubServer { InvalidAnswers = 1 };

        StructuredResult r = await Analyse(Settings(stub, "v1/chat/completions", ApiFlavor.ChatCompletions), "{}");

        Assert.Equal(2, r.Attempts);
        Assert.Contains("Your answer is invalid", stub.LastRequest);
    }

    [Fact]
    public async Task Error_answer_ends_in_LlmException()
    {
        using var stub = new LlmStubServer();
        var ex = await Assert.ThrowsAsync<LlmException>(() => Analyse(Settings(stub, "v1/nothing", ApiFlavor.ResponsesStyle), "{}"));
        Assert.Contains("404", ex.Message);
    }
}
