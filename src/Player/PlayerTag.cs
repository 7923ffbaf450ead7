/*
 * Marks which player object a PlayerObjectTag component sits on.
 */
namespace Player
{
    public enum PlayerTag
    {
        PlayerPrefab,
        TPSCamera,
        FPSPlayer
    }
}
