/*
 * Declares identifiers for every game sound and the modes a sound can play in.
 */
using UnityEngine;

public enum SoundID
{
    MainMenu,
    MainGame1,
    MainGame2,
    MainGame3,
    MainGame4,

    ButtonClose,
    ButtonOpen,
    ButtonChangeScene,
    Wrong,
    Coin,

    StartMove,
    SnakeTurn,
    SnakeDamage,
    SnakeDie,
    GetStar,

    GetFood,
    GetShield,
    BreakShield,
    GetRevert,
    Teleport,

    Explose,
    Crack,
    GateOpen,
    Confirm,
    Success,

    MonsterDie,
    Slow,
    Punch,
    RunFast,
    Raven,

    Whale,
    Bee,
    Star1,
    Star2,
    Star3,

    WinGame,
    LoseGame,

    /// <summary>
    /// Count gets the value 37, the number of members above it, because enum values start at zero
    /// and rise by one, so new sounds belong above it.
    /// </summary>
    Count
};

public enum SoundType
{
    Replace,
    New,
    Only,
    Loop
};
