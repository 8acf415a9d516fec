namespace Beltenex
{
    /// <summary>
    /// The principal components of the level, each one sets its own reference in its Awake
    /// </summary>
    public static class ReferencesHolder
    {
        public static GameManager gameManager;
        public static SelectedUnits selectedUnits;
        public static UnitGeneration unitGeneration;
    }
}
