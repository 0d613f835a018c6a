/*
 * Drives a melee enemy on a NavMesh. Each gameplay frame it checks spheres around itself for the
 * player and then patrols, chases or attacks, with a delay between attacks. Patrol points are
 * random x offsets on the game manager's fixed z plane and must lie above ground. TakeHit applies
 * damage and animates the health bar; once health reads zero, Update starts a death coroutine that
 * destroys the object two seconds later. Pause and menu states switch off the component, the agent
 * and the animator, and footsteps sound only during gameplay.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

[RequireComponent(typeof(NavMeshAgent)), DisallowMultipleComponent]
public class EnemyAI : MonoBehaviour
{
    private NavMeshAgent agent;
    private Animator animator;
    private Transform player;
    private Rigidbody rb;

    [SerializeField] private AudioSource _sfxAudioSource;

    // footsteps
    [SerializeField] private AudioClip[] walk;

    // layers
    [SerializeField] private LayerMask whatIsGround, whatIsPlayer;

    // health
    [SerializeField] private CanvasGroup healthBarCanvas;
    [SerializeField] private Slider healthBar;

    // walking
    [SerializeField] private Vector3 walkPoint;
    private bool walkPointSet;
    private bool isIdle;
    [SerializeField] private float walkPointRange;

    // attacking
    [SerializeField] private float timeBetweenAttacks;
    /// <summary>
    /// Set when an attack starts and cleared by ResetAttack after timeBetweenAttacks seconds.
    /// </summary>
    public bool alreadyAttacked;

    // states
    private float originalSightRange;
    [SerializeField] private float sightRange, attackRange;
    private bool playerInSightRange;
    /// <summary>
    /// The attack hitbox reads this to decide whether a collision deals damage.
    /// </summary>
    public bool playerInAttackRange {get; private set;}
    /// <summary>
    /// Sphere reaching one unit beyond attackRange; while the player is inside it, the run
    /// animation is switched off.
    /// </summary>
    private bool playerInAttackAnimationBuffer;
    private bool playDeathSequence;

    // stats
    public int maxHealth;
    public int currentHealth;
    public int damage;

    // audio
    private bool playSound;
    private bool hasInvoked;

    private void Awake()
	{
        GameManager.Instance.OnGameStateChanged += OnGameStateChanged;
        player = GameManager.Instance.Player.transform;
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        // Saved so that patrol can restore the sight range after ChasePlayer widens it.
        originalSightRange = sightRange;
    }

    private void OnDestroy()
    {
        GameManager.Instance.OnGameStateChanged -= OnGameStateChanged;
    }

    public void ApplyStats(int maxHealth, int damage) {
        this.maxHealth = maxHealth;
        currentHealth = maxHealth;

        this.damage = damage;

        healthBar.minValue = 0;
        healthBar.maxValue = maxHealth;
        healthBar.value = currentHealth;
    }

    public void TakeHit(int damage) {
        currentHealth -= damage;
        // Health never goes below zero, and reaching it fades the bar out; Update starts the death
        // sequence once it reads exactly zero.
        if (currentHealth <= 0) {
            currentHealth = 0;
            healthBarCanvas.DOFade(0, 0.2f);
        }

        healthBar.DOValue(currentHealth, 0.3f).SetEase(Ease.InOutQuint);
        rb.AddForce(transform.forward * 50, ForceMode.Force);
        animator.SetTrigger("hit");
        Debug.Log("Got hit. New health is " + currentHealth + " out of " + maxHealth);
    }

	private void Start()
	{
        rb = GetComponent<Rigidbody>();
        // Fixed stats replace any inspector values: 800 health and 20 damage.
        ApplyStats(800, 20);
        OnGameStateChanged(GameManager.Instance.CurrentGameState);
        playSound = GameManager.Instance.CurrentGameState == GameState.Gameplay;
    }

    private void OnGameStateChanged(GameState state) {
        // Only Paused and Menu disable this component; in other non-gameplay states Update still
        // runs and handles them itself.
        enabled = state != GameState.Paused && state != GameState.Menu;
        agent.enabled = state != GameState.Paused && state != GameState.Menu;
        animator.enabled = state != GameState.Paused && state != GameState.Menu;

        playSound = state == GameState.Gameplay;
    }

    private void Update()
    {
        // In any enabled state other than Gameplay, the enemy stands still with its agent off.
        if (GameManager.Instance.CurrentGameState != GameState.Gameplay) {
            animator.SetBool("run", false);
            agent.enabled = false;
            return;
        }

        agent.enabled = true;

        if (playDeathSequence)
            return;
        
        if (currentHealth == 0 && !playDeathSequence)
        {
            StartCoroutine(PlayDeathSequence());
            // Set in the same frame, so the coroutine starts only once and the early return above
            // freezes all other behaviour while it runs.
            playDeathSequence = true;
        }

        HandleWalking();

        playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);
        playerInAttackAnimationBuffer = Physics.CheckSphere(transform.position, attackRange + 1f, whatIsPlayer);

        if (playerInAttackAnimationBuffer) {
            animator.SetBool("run", false);
        }

        // Always turn the health bar towards the camera
        healthBarCanvas.transform.LookAt(Camera.main.transform.position);

        // The cases do not overlap. E.g. with sightRange 10 and attackRange 2, a player 5 units
        // away is chased and one 1.5 units away is attacked. A player in attack range but out of
        // sight, which happens only when attackRange exceeds sightRange, triggers nothing.
        if (!playerInSightRange && !playerInAttackRange)
            Patroling();
        if (playerInSightRange && !playerInAttackRange)
            ChasePlayer();
        if (playerInAttackRange && playerInSightRange)
            AttackPlayer();
    }

    private IEnumerator PlayDeathSequence() {
        animator.SetTrigger("die");
        AudioManager.Instance.PlaySFX(GlobalConfig.SFX.enemy_die);
        // Gives the death animation and sound two seconds before the object is removed.
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    private void Patroling()
    {
        // While Idle waits, patrol does nothing; when the wait ends, Idle clears walkPointSet so
        // that a new point is picked.
        if (isIdle)
            return;

        // reset sight range
        sightRange = originalSightRange;
        
        if (!walkPointSet) 
            SearchWalkPoint();

        if (walkPointSet) 
            agent.SetDestination(walkPoint);

        Vector3 distanceToWalkPoint = transform.position - walkPoint;

        // walkpoint reached
        if (distanceToWalkPoint.magnitude < 1f) {
            // Idle sets isIdle before its first yield, so later frames return early and only one
            // wait starts.
            StartCoroutine(Idle(UnityEngine.Random.Range(1f, 4f)));
        }

        animator.SetBool("run", distanceToWalkPoint.magnitude > 1f); // prevents sliding
    }

    private IEnumerator Idle(float seconds) {
        isIdle = true;
        animator.SetBool("run", false);
        yield return new WaitForSeconds(seconds);
        walkPointSet = false;
        isIdle = false;
    }

    private void SearchWalkPoint()
    {
        // calculate random point in range
        float randomZ = UnityEngine.Random.Range(-walkPointRange, walkPointRange);

        // randomZ offsets x, while z comes from ZLock so patrol stays on one plane; e.g. at x 10
        // with walkPointRange 5, the point falls between x 5 and 15.
        walkPoint = new Vector3(transform.position.x + randomZ, transform.position.y, GameManager.Instance.ZLock);

        // A point is kept only if ground lies within 2 units below it; otherwise Patroling tries
        // again next frame.
        if (Physics.Raycast(walkPoint, -transform.up, 2f, whatIsGround))
            walkPointSet = true;
    }

    private void ChasePlayer()
    {
        agent.SetDestination(player.position);
        animator.SetBool("run", true);
        // heighten sight range
        sightRange = originalSightRange * 1.4f;
    }

    private void AttackPlayer()
    {
        // Stop moving
        agent.SetDestination(transform.position);

        transform.LookAt(player);

        if (!alreadyAttacked)
        {
            AudioManager.Instance.PlaySFX(GlobalConfig.SFX.enemy_punch);
            animator.applyRootMotion = true;
            animator.SetTrigger("attack");
            alreadyAttacked = true;
            // With timeBetweenAttacks at 1.5, the next attack can start 1.5 seconds later if the
            // player is still in range.
            Invoke(nameof(ResetAttack), timeBetweenAttacks);
        }
    }
    private void ResetAttack()
    {
        alreadyAttacked = false;
    }

    private void HandleWalking()
    {
        if (!playSound)
            return;

        if (!animator.GetBool("run"))
            return;

        // PlayStepSound holds hasInvoked for 0.35 s, giving at most one footstep every 0.35 s
        // while running.
        if (hasInvoked)
            return;

        StartCoroutine(PlayStepSound());
    }

    private IEnumerator PlayStepSound() {
        if (!hasInvoked)
        {
            hasInvoked = true;
            // The int overload of Random.Range excludes its upper bound, so every index in walk
            // can be picked.
            _sfxAudioSource.PlayOneShot(walk[UnityEngine.Random.Range(0, walk.Length)]);
            yield return new WaitForSeconds(0.35f);
            hasInvoked = false;
        }
    }

    /// <summary>
    /// Draws the attack radius in red and the current sight radius in yellow in the editor.
    /// </summary>
    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);
    }
}
