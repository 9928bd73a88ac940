using System.Collections.Generic;

/// <summary>
/// A server reply's status: the message under the status code's number.
/// </summary>
public class ResponseStatus
{
    public Dictionary<int, string> info;
}
