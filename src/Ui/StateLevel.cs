namespace Ui
{
    /// <summary>
    /// Named level states: 1 is open and not yet done, 2 is locked. Done levels keep 0, 20 or 30.
    /// </summary>
    public enum StateLevel
    {
        PassedButUncompleted = 1,
        PassLevel = 2
    }
}
