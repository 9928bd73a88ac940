using System.Collections.Generic;

/// <summary>
/// The server's weapon list reply: the weapons under the key "weapons".
/// </summary>
public class WeaponCategory
{
    public Dictionary<string, List<WeaponInfo>> weaponList;
}
