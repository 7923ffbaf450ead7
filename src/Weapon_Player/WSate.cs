namespace Weapon_Player
{
    /// <summary>
    /// Weapon state as saved in PlayerPrefs. The shop rows read NotBought as Blocked and
    /// Purchased as Take.
    /// </summary>
    public enum WSate
    {
        NotBought,
        Used,
        Purchased,
        Blocked = NotBought,
        Take = Purchased
    }
}
