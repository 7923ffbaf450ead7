/*
 * Camera mode of the player; the level's shooter uses FPS.
 */
namespace Player
{
    public enum TypePers
    {
        FPS,
        TPS
    }
}
