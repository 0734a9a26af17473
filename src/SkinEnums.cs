public enum Availability
{
    None,
    Free,
    Pay,
    PayCurrency,
    MiniGame,
    Special,
    Facebook,
    PromotedGame,
    RateGame
}

public enum Rarity
{
    Common,
    Rare,
    Legendary,
    Special
}

/// <summary>
/// Skins with a game mode of their own; their names give the hint keys.
/// </summary>
public enum SpecialSkin
{
    Orca = 84,
    Shark = 91
}

public enum SkinUnlockType
{
    Pay,
    Promotion
}

public enum InfoIcon
{
    Success,
    Fail
}
