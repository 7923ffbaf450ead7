namespace Enemy
{
    /// <summary>
    /// The int value indexes SpownerEnemy's enemy prefabs.
    /// </summary>
    public enum TypeEnemy
    {
        Zombie,
        Shooter,
        Flyer,
        Boss
    }
}
