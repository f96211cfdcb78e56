using System.Net.Http;

namespace TorvoVex.AI02;

/// <summary>Picks the client for the API dialect of the settings.</summary>
public static class LlmClientFactory
{
    public static ILlmChatClient Create(HttpClient http, LlmSettings s) => s.ApiFlavor switch
    {
        ApiFlavor.ResponsesStyle => new ResponsesClient(http, s),
        _ => new ChatCompletionsClient(http, s),
    };
}
