namespace Beltenex.EventSystem
{
    /// <summary>
    /// The events that the EventManager can send
    /// </summary>
    public enum EventTypes
    {
        GameStarted,
        LevelComplete,
        LevelFailed
    }
}
