// The game server stand-in's in-app page (gw3d_inAppServerLogs.aspx): checks a Google Play purchase that the game
// reports. It is well formed when jsonData is the purchase's JSON object with its productId, orderId and numeric
// purchaseState, the request's orderId is that order, and the signature is base64. Only a well-formed purchase in
// the purchased state (0) is answered Success (1); any other gets FailToupdate (10) with the reason.
using System;
using System.Collections.Generic;
using System.Text.Json;

public static partial class GameServer
{
    static Dictionary<string, object> InAppServerLogs(JsonElement call)
    {
        string fault = PurchaseFault(call);
        return fault == null ? Status(1, "Purchase verified.") : Status(10, fault);
    }

    static string PurchaseFault(JsonElement call)
    {
        JsonElement purchase, state;
        int purchaseState = -1;
        try { purchase = JsonDocument.Parse(call.GetProperty("jsonData").GetString()).RootElement; }
        catch (JsonException) { return "The purchase data is not JSON."; }
        if (purchase.ValueKind != JsonValueKind.Object || Text(purchase, "productId") == null
            || !purchase.TryGetProperty("purchaseState", out state) || state.ValueKind != JsonValueKind.Number || !state.TryGetInt32(out purchaseState))
            return "The purchase data has no product or state.";
        string order = Text(purchase, "orderId");
        if (order == null || order != call.GetProperty("orderId").GetString()) return "The order does not match the purchase.";
        string signature = call.GetProperty("signature").GetString() ?? "";
        if (signature.Length == 0 || !Convert.TryFromBase64String(signature, new byte[signature.Length], out _)) return "The purchase is not signed.";
        return purchaseState == 0 ? null : "The purchase is not in the purchased state.";
    }

    static string Text(JsonElement e, string name)
    {
        JsonElement value;
        return e.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String && value.GetString().Length > 0 ? value.GetString() : null;
    }
}
