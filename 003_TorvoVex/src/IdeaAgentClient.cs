/*
 * Sends one Idea to an OpenAI assistant and returns the assistant's text reply. AnalyzeIdeaAsync
 * turns the idea into JSON with ToAgentJson and opens a new thread for each call. It posts the
 * JSON as a user message, starts a run against the stored assistant id, polls that run until it
 * completes, and then reads the thread's messages newest first. The client and assistant id are
 * set once in the constructor and are shared by every call.
 */
using TalriVel.Models;
using OpenAI.Assistants;

namespace TorvoVex
{
    public class IdeaAgentClient
    {
        private readonly AssistantClient _client;
        private readonly string _assistantId;

        public IdeaAgentClient(string apiKey, string assistantId)
        {
            _client = new OpenAI.OpenAIClient(apiKey).GetAssistantClient();
            _assistantId = assistantId;
        }

        public async Task<string> AnalyzeIdeaAsync(Idea idea)
        {
            string ideaJson = idea.ToAgentJson();
            var assistantClient = _client;

            // Because each call gets its own thread, no earlier idea or reply is carried into the
            // next analysis.
            var thread = await assistantClient.CreateThreadAsync();

            await assistantClient.CreateMessageAsync(thread.Value.Id, MessageRole.User, new[]
            {
                MessageContent.FromText(ideaJson)
            });

            var run = await assistantClient.CreateRunAsync(thread.Value.Id, _assistantId);

            ThreadRun threadRun = run.Value;
            // Polls every 500 ms with no upper limit; any state that cannot reach Completed
            // (failed, cancelled, expired, incomplete or awaiting tool output) leaves the loop early.
            while (threadRun.Status != RunStatus.Completed)
            {
                if (threadRun.Status == RunStatus.Failed || threadRun.Status == RunStatus.Cancelled
                    || threadRun.Status == RunStatus.Expired || threadRun.Status == RunStatus.Incomplete
                    || threadRun.Status == RunStatus.RequiresAction)
                {
                    // LastError can be null, and then the message ends right after the fixed
                    // German prefix.
                    throw new Exception("Agent fehlgeschlagen: " + threadRun.LastError?.Message);
                }

                await Task.Delay(500);

                var updated = await assistantClient.GetRunAsync(thread.Value.Id, threadRun.Id);
                threadRun = updated.Value;
            }

            // With descending order the newest assistant message comes first, and only the Text of
            // its first content part is returned.
            await foreach (var msg in _client.GetMessagesAsync(thread.Value.Id, new MessageCollectionOptions { Order = MessageCollectionOrder.Descending }))
            {
                if (msg.Role == MessageRole.Assistant)
                {
                    return msg.Content[0].Text;
                }
            }

            // This is reached only when the thread lists no assistant message at all.
            throw new Exception("Keine Antwort vom Agenten erhalten.");
        }
    }
}
