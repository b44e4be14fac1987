/*
 * Declares game-wide enums for chapter rock sizes, toolkit kinds, controller modes and log event
 * kinds.
 */
using UnityEngine;


public enum RockTypeChapter { Chapter1Small, Chapter1Big, Chapter2Small, Chapter2Big };

/// <summary>
/// Nine toolkit kinds, written across two lines.
/// </summary>
public enum ToolkitType
{
    TOOLKIT_REVERSE_FOOD, TOOLKIT_SHIELD, TOOLKIT_MONSTER_HUNTER, TOOLKIT_TIME_FREEZE, TOOLKIT_TIME_SLOW,
    TOOLKIT_SURVIVAL, TOOLKIT_STAR_EATER, TOOLKIT_IMMORTAL_SNAKE, TOOLKIT_STAR_FRAGMENT_EATER
};

public enum ControllerType { DungeonCrawlerToggle, RealTimeStratToggle };

public enum LogLevelType { Play, Win, Lose, Quit };
