/*
 * A scene singleton that ties the aid-kit button to the player's health. Awake finds the
 * PlayerHealth and reads the heal amount from the player database. Start binds the button and
 * shows the saved count. A click heals by that amount and spends one kit. Item pickups add kits
 * through AidKitAmount, which saves the count and updates the button.
 */
using Player;
using Ui;
using UnityEngine;

public class PlayerHealthController : SingletonAsComponent<PlayerHealthController>
{
    [SerializeField]
    private PlayerDatabase _playerDatabase;
    [SerializeField] 
    private ConsumablesButtonsView _aidKitButton;
    
    private PlayerHealth _playerHealth;
    private int _aidKitAmount;

    public PlayerHealth PlayerHealth
    {
        get
        {
            return _playerHealth;
        }
        set
        {
            _playerHealth = value;
        }
    }
    
    private int HealthCount { get; set; }

    public static PlayerHealthController Instance
    {
        get { return (PlayerHealthController)_instance; }
        set { _instance = value; }
    }

    public int AidKitAmount
    {
        // The getter reloads from Global every time, so the saved count is what counts. The setter
        // saves the value and redraws the button.
        get {
            _aidKitAmount = Global.AidKitAmount;
            return _aidKitAmount;
        }
        set
        {
            _aidKitAmount = value;
            Global.AidKitAmount = value;
            _aidKitButton.SetConsumableButton(_aidKitAmount);
        }
    }
    
    private void Awake()
    {
        _playerHealth = FindObjectOfType<PlayerHealth>();
        // HealthCount is the amount each kit heals, fixed at Awake.
        HealthCount = _playerDatabase.Get().HpCount;
    }

    private void Start()
    {
        _aidKitButton.SetAction(OnClickButton);
        _aidKitButton.SetConsumableButton(AidKitAmount);
    }

    private void OnClickButton()
    {
        // Checks the saved count, so a click with zero kits does nothing.
        if (Global.AidKitAmount > 0)
        {
            _playerHealth.GiveHealth(HealthCount);

            // Decrements the saved count, then writes it back through AidKitAmount so the button
            // gets the new count; for example, 3 kits become 2.
            Global.AidKitAmount--;
            AidKitAmount = Global.AidKitAmount;
        }
    }
}
