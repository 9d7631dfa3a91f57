/// <summary>
/// Kind of an item. The lower-case name is its key under the "itemType" language tag.
/// </summary>
public enum ItemType
{
    None,
    None2,
    All,
    MainGun,
    SubGun,
    Drone,
    Tank,
    Treasure,
    Coin,
    Dia,
    Cash,
    Ads
}

/// <summary>
/// How an item is paid for or obtained. Viewer indexes its goods sprites by this value.
/// </summary>
public enum BuyType
{
    Coin = 0,
    Dia = 1,
    Cash,
    Ads,
    Lottery,
    Quest
}

/// <summary>
/// Property raised by an upgrade (DataWeaponItem.upgradeType).
/// </summary>
public enum UpgradeProperty
{
    Atk,
    Duration,
    ShootSpeed,
    Hp,
    Speed
}

/// <summary>
/// Row of the attribute viewers in the item popup.
/// </summary>
public enum AttributeType
{
    First,
    Second,
    Third
}
