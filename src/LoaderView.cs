/*
 * Sets up the lobby. Awake gives the lobby views a money-refresh callback and initialises the
 * weapon and level controllers with their databases. Start hides the weapon window, shows the
 * saved gold and starts the lobby music. OnWeaponClick swaps the lobby panel for the weapon
 * window.
 */
using Player;
using TMPro;
using Ui;
using UnityEngine;
using Weapon_Player;

public class LoaderView : MonoBehaviour
{

    [SerializeField] 
    private WeaponDatebase _weaponDatebase;

    [SerializeField] 
    private WeaponsWindowView _weaponsWindowView;

    [SerializeField] 
    private PlayerWeaponView _playerWeaponView;

    [SerializeField] 
    private MiddlePanelInLobby _middlePanelInLobby;

    [SerializeField] 
    private LevelsDatabase _levelsDatabase;
    
    [SerializeField] 
    private GameObject _weaponWindow;
    
    [SerializeField] 
    private GameObject _lobbyPanel;

    [SerializeField] 
    private TextMeshProUGUI _moneyText;


    private void Awake()
    {
        // Both views receive TextUpdate so they can refresh the gold label themselves.
        _weaponsWindowView.UpdateMoneyText = TextUpdate;
        _middlePanelInLobby.UpdateMoneyText = TextUpdate;
        
        // Runs in Awake, so the controllers hold their databases before any Start in this scene
        // runs.
        WeaponController.Instance.Init(_weaponDatebase, _weaponsWindowView, _playerWeaponView);
        LevelController.Instance.Init(_levelsDatabase);
    }

    private void Start()
    {
        _weaponWindow.SetActive(false);
        TextUpdate();
        SoundManager.Instance.PlayMusic("Lobby");
    }
    
    void OnWeaponClick()
    {
        _weaponWindow.SetActive(true);
        _weaponsWindowView.SetScroll();
        _lobbyPanel.SetActive(false);
    }  

    public void TextUpdate()
    {
        _moneyText.text = Global.GoldAmount.ToString();
    }

    [ContextMenu("Удалить сохранения!")]
    void OnReset()
    {
        // Erases every PlayerPrefs key, which returns all Global values to their defaults; for
        // example, gold goes back to 100.
        PlayerPrefs.DeleteAll();
    }

}
