namespace Weapon_Player
{
    /// <summary>
    /// A weapon's Name is the text of its NameWeapon.
    /// </summary>
    public enum NameWeapon
    {
        Revolver,
        Desert_Eagle,
        Colt_Python,
        Heavy_Rifle
    }
}
