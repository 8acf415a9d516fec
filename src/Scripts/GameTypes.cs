/*
 * Enumerations that the scripts share: the phases of a game, the two sides, and the kinds of step
 * the AI can take.
 */
namespace Beltenex
{
    public enum GameState
    {
        UpgradingUnits,
        Playing,
        Pause,
        GameOver
    }

    public enum Team
    {
        Player,
        AI
    }

    public enum AI_ActionType
    {
        Wait,
        Spawn,
        RandomSpawn
    }
}
