namespace Velnotia
{
    /// <summary>
    /// Snapshot of the player's movement input; a new one means no input.
    /// </summary>
    public class PlayerInput
    {
        public float Horizontal;
        public float Vertical;
    }
}
