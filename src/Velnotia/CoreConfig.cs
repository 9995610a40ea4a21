namespace Velnotia
{
    /// <summary>
    /// Cross-scene settings: NextScene is the scene the loading scene opens next.
    /// </summary>
    public static class CoreConfig
    {
        public static string NextScene { get; set; }
    }
}
