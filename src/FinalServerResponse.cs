using System.Collections.Generic;

/// <summary>
/// The envelope of a server reply: ServerResponse.Response holds JSON texts by name, e.g. "ResponseStatus".
/// </summary>
public class FinalServerResponse
{
    public ServerResponseBody ServerResponse;

    public class ServerResponseBody
    {
        public Dictionary<string, string> Response;
    }
}
