/*
 * Moves the player sideways with a force capped to a set speed, turns the model toward the input
 * and switches to an idle camera after a stretch without input. It registers its transform as
 * GameManager's Player and runs only in Gameplay. Input is read in Update and applied in
 * FixedUpdate through the shared horizontal vector.
 */
using UnityEngine;
using DG.Tweening;
using Cinemachine;

[RequireComponent(typeof(Rigidbody))]
[DisallowMultipleComponent]
public class PlayerController : MonoBehaviour
{
    [SerializeField] CinemachineVirtualCamera gameCamera;
    [SerializeField] CinemachineVirtualCamera idleCamera;


    Rigidbody rb;
    [SerializeField] float speed = 1f;
    Vector3 horizontal;

    Animator animator;
    
    bool rotatePlayer;

    float idleTimer;

    [SerializeField] float InvokeIdleTime = 7f;
    bool onIdle;

    void Awake()
    {
        if (GameManager.Instance == null) return;
        GameManager.Instance.SetPlayer(gameObject.transform);

        GameManager.Instance.OnGameStateChanged += OnGameStateChanged;
    }

    /// <summary>
    /// Undoing registration and subscription here leaves the persistent GameManager with no
    /// reference or handler from a destroyed player.
    /// </summary>
    void OnDestroy()
    {

        if(GameManager.Instance == null) return;
        GameManager.Instance.UnsetPlayer(gameObject.transform);
        GameManager.Instance.OnGameStateChanged -= OnGameStateChanged;
    }
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();

        OnGameStateChanged(GameManager.Instance.CurrentGameState);
    }

    void OnGameStateChanged(GameState state)
    {
        Debug.Log("Player Controller invoked with: " + (state != GameState.Paused && state != GameState.Menu).ToString());
        // Any state other than Gameplay disables movement, the idle camera and the animator.
        enabled = state == GameState.Gameplay;
        animator.enabled = state == GameState.Gameplay;
    }
    void Update()
    {
        HandleIdle();
        SpeedControl();
        HandleRun();
    }

    void HandleIdle()
    {
        if (GameManager.Instance.CurrentGameState != GameState.Gameplay) return;
        if (animator.GetBool("attackMelee")) return;

        Cinemachine.CinemachineVirtualCamera cam = FindObjectOfType<CinemachineVirtualCamera>();
 

        // While not idle, the game camera is active and the field of view is tweened back to 60
        // over 0.2 s whenever it differs.
        if (!onIdle)
        {
     
            idleCamera.enabled = false;
            gameCamera.enabled = true;

            if (cam.m_Lens.FieldOfView != 60)
            {
                float fov = cam.m_Lens.FieldOfView;

                DOTween.To(() => fov, x => fov = x, 60f, 0.2f).SetEase(Ease.OutQuad).OnUpdate(() =>
                {
                    cam.m_Lens.FieldOfView = fov;
                });
            }
        }

        if (Input.GetAxisRaw("Horizontal") != 0)
        {
            onIdle = false;
            idleTimer = 0;
            return;
        }

        // With InvokeIdleTime 7, idle starts after 7 s without horizontal input; at 12 s the timer
        // and flag reset, so the next frame returns to the game camera.
        idleTimer += Time.deltaTime;
     
        if(idleTimer >= InvokeIdleTime + 5)
        {
            onIdle = false;
            idleTimer = 0;
        }


        if(idleTimer >= InvokeIdleTime && !onIdle)
        {
            idleCamera.enabled = true;
            gameCamera.enabled = false;

            float fov = cam.m_Lens.FieldOfView;

            DOTween.To(() => fov, x => fov = x, 30f, 0.5f).SetEase(Ease.OutQuad).OnUpdate(()=> 
            {
                cam.m_Lens.FieldOfView = fov;
            });
   
            onIdle = true;
            animator.SetTrigger("idle");
            // Idle turns the model to 180 degrees on Y and narrows the view to 30 over 0.5 s.
            transform.DOLocalRotateQuaternion(Quaternion.Euler(0,180, 0), 0.3f).SetEase(Ease.OutQuad);
        }
        

    }

    void FixedUpdate()
    {
        MovePlayer();
    }
 
    void HandleRun()
    {
        horizontal = new Vector3(Input.GetAxisRaw("Horizontal"), 0, 0);
        animator.SetBool("run", Input.GetAxisRaw("Horizontal") != 0);
     

        // Holding a direction turns once, to 90 for right or -90 for left; the axis must return to
        // the neutral band, setting rotatePlayer, before another turn.
        if (horizontal.x > 0.95f)
        {
            if (!rotatePlayer) return;
            transform.DORotateQuaternion(Quaternion.Euler(0f,90,0), 0.3f).SetEase(Ease.OutQuad);

            rotatePlayer = false;
        }
        else if (horizontal.x < -0.95f)
        {
            if (!rotatePlayer) return;
                   
            transform.DORotateQuaternion(Quaternion.Euler(0, -90f, 0), 0.3f).SetEase(Ease.OutQuad);

            rotatePlayer = false;

        }
        else
        {
            rotatePlayer = true;
        }

    }
    void MovePlayer()
    {
        // With speed 1 and full input the force is 10 along x.
        Vector3 force = horizontal * speed * 10f;

        rb.AddForce(force, ForceMode.Force);
    }

    void SpeedControl()
    {
        // Caps x and z speed, keeping vertical velocity: a flat velocity of (3, 0, 4) with speed 1
        // becomes (0.6, 0, 0.8).
        Vector3 flatVelocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
        if (flatVelocity.magnitude > speed)
        {
            Vector3 limitedVelocity = flatVelocity.normalized * speed;

            rb.velocity = new Vector3(limitedVelocity.x, 
                rb.velocity.y, 
                limitedVelocity.z);
        }
    }
}
