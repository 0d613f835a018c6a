/*
 * Holds the player's stats, ammunition and currency as public fields, registering with GameManager
 * on Awake and clearing that on destroy, so other components read it through
 * GameManager.PlayerData.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class PlayerData : MonoBehaviour
{
    public int CurrentLevel = 1;    
    public int CurrentHealth = 1200;
    public int MaxHealth = 1200;

    public int MaxDamageMultiplier = 1;
    public int Defense = 80;
    public int MeleeDamage = 80;
    public int RangeDamage = 100;

    public int CurrentBullets = 5;
    public int MaxBullets = 5;

    public int BulletPiercing;
    public int Currency;

    public Dictionary<int, Item> obtainedItems;

    void Awake()
    {
        if(GameManager.Instance == null) return;
        GameManager.Instance.SetPlayerData(this);
    }
    void OnDestroy()
    {
        if(GameManager.Instance == null) return;
        GameManager.Instance.UnsetPlayerData(this);
    }
}
