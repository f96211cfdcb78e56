namespace TorvoVex.AI02;

/// <summary>Role of a message in the conversation.</summary>
public enum ChatRole { System, User, Assistant }

/// <summary>Reasoning effort of the model; Default sends no field.</summary>
public enum ReasoningEffort { Default, None, Minimal, Low, Medium, High, XHigh }

/// <summary>Verbosity hint; Default sends no field.</summary>
public enum Verbosity { Default, Low, Medium, High }

/// <summary>API dialect: Chat Completions or the Responses API.</summary>
public enum ApiFlavor { ChatCompletions, ResponsesStyle }

/// <summary>How the answer schema is enforced: not at all, JSON object, or strict JSON schema.</summary>
public enum SchemaMode { Off, JsonObject, JsonSchemaStrict }

/// <summary>Windows system proxy, direct connection, or explicit proxy URL.</summary>
public enum ProxyMode { System, None, Explicit }
