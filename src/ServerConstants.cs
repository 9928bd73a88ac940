using System.Text.RegularExpressions;
using Newtonsoft.Json;

/// <summary>
/// Values shared with the game server: the device and session IDs, the status codes it answers with and the
/// JSON conversion of its requests and replies.
/// </summary>
public static class ServerConstants
{
    public enum ResponceStatusCodes
    {
        Success = 1,
        NoResponce,
        ForceUpdateBuild,
        UserDoesNotExist,
        DuplicateEmail,
        DuplicateValues_EMAIL_IMEI_NAME,
        StoreNotEnoughGold,
        StoreNotEnoughCash,
        NotEnoughEnergy,
        FailToupdate
    }

    public static string IMEI_VALUE { get; set; }
    public static string SessionID { get; set; }

    public static string GetJSONFromObject(object value)
    {
        return JsonConvert.SerializeObject(value);
    }

    /// <summary>Throws on text that is not JSON of that shape.</summary>
    public static T GetValueFromJSON<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }

    /// <summary>The server answers in plain text, so its reply is used as it comes.</summary>
    public static string GetDecryptedText(string text)
    {
        return text;
    }

    /// <summary>3 to 20 letters, digits, spaces or underscores.</summary>
    public static bool ValidateGangName(string name)
    {
        return name != null && Regex.IsMatch(name, "^[A-Za-z0-9_ ]{3,20}$");
    }
}
