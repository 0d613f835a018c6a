/*
 * Runs the player's health display, melee input, bullet use and death, reading stats through
 * GameManager.PlayerData. It follows GameManager's state events. The first time health reaches
 * zero it starts a death sequence that ends in GameManager.Replay, and stops its own per-frame
 * work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;

[RequireComponent(typeof(PlayerData))]
[DisallowMultipleComponent]
public class PlayerCombat : MonoBehaviour
{
    Rigidbody rb;
    Animator animator;

    float zInputTime = 1f;
    bool lockAttackInput;
    /// <summary>
    /// Cleared for one second after a swing sound, so rapid presses play at most one swing per
    /// second.
    /// </summary>
    bool playSound = true;

    PlayerData pd;

    [SerializeField] Slider playerHealthSlider;
    [SerializeField] TextMeshProUGUI playerHealthTMP;
    bool playDeathSequence;
    /// <summary>
    /// Subscribing here and unsubscribing in OnDestroy keeps the persistent GameManager from
    /// calling this component after it is gone.
    /// </summary>
    void Awake()
    {
        if (GameManager.Instance == null) return;
        GameManager.Instance.OnGameStateChanged += OnGameStateChanged;
    }
    void OnDestroy()
    {
        if(GameManager.Instance == null) return;
        GameManager.Instance.OnGameStateChanged -= OnGameStateChanged;
    }
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();

        pd = GameManager.Instance.PlayerData;
        // The event only fires on changes, so the current state is applied once here, after
        // animator is assigned.
        OnGameStateChanged(GameManager.Instance.CurrentGameState);

        playerHealthSlider.maxValue = pd.MaxHealth;
        playerHealthSlider.minValue = 0f;
        playerHealthSlider.value = pd.CurrentHealth;
        playerHealthTMP.text = $"{pd.CurrentHealth}\n/ {pd.MaxHealth}";
    }

    void OnGameStateChanged(GameState state)
    {
        // Combat keeps running in every state but Paused and Menu, including AnimationsOnly, which
        // it sets itself on death.
        enabled = state != GameState.Paused && state != GameState.Menu;
        animator.enabled = state != GameState.Paused && state != GameState.Menu;
    }
    void Update()
    {
        if(playDeathSequence) return;
        
        if(pd.CurrentHealth == 0 && !playDeathSequence)
        {
            StartCoroutine(PlayDeathSequence());
            GameManager.Instance.SetGameState(GameState.AnimationsOnly);
            playDeathSequence = true;
        }

        HandleHealth();
        HandleZAttack();
        HandleXAttack();
    }

    public void TakeDamage(int damage)
    {
        // Clamping at zero lets Update's equality check catch death: 50 health hit for 80 becomes
        // 0, not -30.
        pd.CurrentHealth -= damage;
        if (pd.CurrentHealth < 0)
        {
            pd.CurrentHealth = 0;
        }   
    }

    IEnumerator PlayDeathSequence()
    {
        animator.SetTrigger("die");

        AudioManager.Instance.PlaySFX(GlobalConfig.SFX.player_die);

        yield return new WaitForSeconds(3);

        GameManager.Instance.UIManager.SceneFadeIn();

        yield return new WaitForSeconds(0.5f);

        GameManager.Instance.Replay();

    }
    void HandleHealth()
    {

        // Updates only when the shown value differs from health, then pops the text from size 8 to
        // 14 over 0.2 s.
        if ((int)playerHealthSlider.value != pd.CurrentHealth)
        {
            playerHealthSlider.value = pd.CurrentHealth;

            playerHealthTMP.fontSize = 8;
            playerHealthTMP.text = $"{pd.CurrentHealth}\n/ {pd.MaxHealth}";
            playerHealthTMP.DOFontSize(14, 0.2f).SetEase(Ease.OutQuint);
        }

    }
    void HandleZAttack()
    {                  
        if (Input.GetKeyDown(KeyCode.Z))
        {
            animator.applyRootMotion = true;
            animator.SetBool("attackMelee", true);
            // Each press restarts the one-second window, so attackMelee and root motion stay on
            // until a full second passes without Z.
            zInputTime = 1f;

            if (playSound)
            {
                AudioManager.Instance.PlaySFX(GlobalConfig.SFX.player_swing);
                StartCoroutine(HandleSFX());
            }
        }

        zInputTime -= Time.deltaTime;

        if (zInputTime <= 0f)
        {
            animator.applyRootMotion = false;
            animator.SetBool("attackMelee", false);
            zInputTime = 0f;
        }
    }

    IEnumerator HandleSFX()
    {
        playSound = false;
        yield return new WaitForSeconds(1f);
        playSound = true;
    }


        void HandleXAttack()
    {
        // One bullet is taken in the frame X is pressed, while any remain.
        if (!Input.GetKeyDown(KeyCode.X)) return;
        if (pd.CurrentBullets <= 0)  return;

        pd.CurrentBullets--;
    }

    IEnumerator SupressAttackInput(float duration)
    {
        lockAttackInput = true;
        yield return new WaitForSeconds(duration);
        lockAttackInput = false;
    }
}
