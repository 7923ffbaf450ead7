/*
 * A scene singleton that ties the power button to the player's shooting. Awake finds the
 * ShootPlayer and reads PowerCount from the player database. Start binds the button and shows the
 * saved charges. A click with at least one charge calls StartPower and spends one. PowerAmount
 * saves the count and updates the button.
 */
using Player;
using Ui;
using UnityEngine;


public class PlayerPowerController : SingletonAsComponent<PlayerPowerController>
{
    [SerializeField]
    private PlayerDatabase _playerDatabase;
    [SerializeField] 
    private ConsumablesButtonsView _powerButton;
    
    private ShootPlayer _shootPlayer;
    private int _powerAmount;
    private int PowerCount { get; set; }
    
    public static PlayerPowerController Instance
    {
        get { return (PlayerPowerController)_instance; }
        set { _instance = value; }
    }
    
    public int PowerAmount
    {
        get { 
            _powerAmount = Global.PowerAmount;
            return _powerAmount;
        }
        set
        {
            _powerAmount = value;
            Global.PowerAmount = value;
            _powerButton.SetConsumableButton(_powerAmount);
        }
    }
    
    private void Awake()
    {
        _shootPlayer = FindObjectOfType<ShootPlayer>();
        PowerCount = _playerDatabase.Get().PowerCount;
    }

    private void Start()
    {
        _powerButton.SetAction(OnClickButton);
        _powerButton.SetConsumableButton(PowerAmount);
    }

    private void OnClickButton()
    {
        if (Global.PowerAmount < 1) return;
        
        _shootPlayer.StartPower();
        
        // Saves the decrement, then passes it through PowerAmount so the button gets the new
        // count.
        Global.PowerAmount--;
        PowerAmount = Global.PowerAmount;
    }
}
