using System.Collections.Generic;

/// <summary>
/// A request to the game server: its parameters, the page among them.
/// </summary>
public class request
{
    public Dictionary<string, object> call_params = new Dictionary<string, object>();
}
