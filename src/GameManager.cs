/*
 * Keeps one manager alive across scene loads. It holds the game state and announces each change
 * through OnGameStateChanged. It also holds the player, player data, UI and dialogue references
 * that those components set and clear themselves. Each frame it reads the pause key, then either
 * waits to leave a finished level or checks for a fall and for the last enemy being gone.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[DisallowMultipleComponent]
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    /// <summary>
    /// The first instance becomes Instance and survives scene loads; any later one destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        
        if(Instance != null)
        {
            Destroy(gameObject);
        }   
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    #region Actions
    public delegate void GameStateChangeHandler(GameState state);
    public event GameStateChangeHandler OnGameStateChanged;
    #endregion
    #region Properties
    public GameState CurrentGameState { get; private set; }
    public UIManager UIManager { get; private set; }
    public Transform Player { get; private set; }
    public PlayerData PlayerData { get; private set; }
    public float ZLock { get; private set; } = 4f;
    public DialogueDirector DialogueDirector { get; private set; }

    #endregion

    public bool DisallowPause;
    GameState? PrepauseGameState;
    public bool onLevelEnd;
    bool isReturning;
    bool isTeleporting;
    void Start()
    {
        CurrentGameState = GameState.Gameplay;
    }
    public void Update()
    {
        CheckPauseInput();

        // Once the level has ended, the return waits for any running dialogue to finish and is
        // skipped in build index 0, and the fall and enemy checks stop.
        if(onLevelEnd)
        {
            if (CurrentGameState == GameState.Dialogue) return;
            if (SceneManager.GetActiveScene().buildIndex != 0 && !isReturning)
            {
                // Started once; Replay then loads the title and destroys this manager.
                isReturning = true;
                StartCoroutine(LoadScene());
            }          
            return;
        }
        CheckPlayerYValue();
        CheckEnemies();
    }
    /// <summary>
    /// The 0.5 s wait matches the length of the fade to black started just before it.
    /// </summary>
    IEnumerator LoadScene()
    {
        AudioManager.Instance.PlaySFX(GlobalConfig.SFX.click);
        Instance.UIManager.SceneFadeIn();
        yield return new WaitForSeconds(0.5f);
        Replay();
    }
    void CheckEnemies()
    {
        if(CountEnemies() > 0)
        {
            return;
        }

        // Update returns early once this is set, so the enemy check and its dialogue run only once
        // per level.
        onLevelEnd = true;

        if(DialogueDirector != null)
            DialogueDirector.ActivateSpecificDialogue(7);
    }
    public void CheckPlayerYValue()
    {
        if (Player == null) return;
 
        // Falling below y = -5 counts as out of the level; the player is put back at (0, 1, ZLock)
        // under a half-second fade, one teleport at a time.
        if(Player.position.y < -5 && !isTeleporting)
        {
            isTeleporting = true;
            StartCoroutine(TeleportPlayerToSpawn());
        }
    }

    IEnumerator TeleportPlayerToSpawn()
    {
        UIManager.SceneFadeIn();

        yield return new WaitForSeconds(0.5f);

  
        Player.position = new Vector3(0,1, ZLock);

        UIManager.SceneFadeOut();
        isTeleporting = false;
    }

    /// <summary>
    /// Setting the state it already has does nothing, so subscribers only hear real changes.
    /// </summary>
    public void SetGameState(GameState state)
    {
        if (state == CurrentGameState) return;
        
        Debug.Log("Gamestate now " + state.ToString());
        CurrentGameState =  state;

        OnGameStateChanged?.Invoke(state);
    }

    public int CountEnemies()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Count();
    }

    void CheckPauseInput()
    {
        if (DisallowPause) return;

        // Pause is ignored during dialogue; outside the pause menu an open panel is closed first,
        // so each press removes one panel before a press can pause.
        if (Input.GetKeyDown(GlobalConfig.Key.Pause))
        {
            if (CurrentGameState == GameState.Dialogue) return;

            if (UIManager != null && CurrentGameState != GameState.Paused && UIManager.CountActivePanels() > 0)
            {
                UIManager.ClosePanel();
                return;
            }

            PrepauseGameState = CurrentGameState != GameState.Paused ? CurrentGameState : null;
            // Only Gameplay leads to Paused; any other state, Paused or Menu included, leads to
            // Gameplay, and leaving Paused closes the pause panel on top of the stack.
            GameState requestedState = CurrentGameState switch {
                GameState.Gameplay => GameState.Paused,
                _ => GameState.Gameplay
            };

            if(requestedState == GameState.Paused) UIManager.InstantiatePanel("Panels/PauseMenu");

            if(CurrentGameState == GameState.Paused && requestedState != GameState.Paused)
            {
                UIManager.ClosePanel();
            }

            SetGameState(requestedState);
        }               
    }

    /// <summary>
    /// A destroyed Unity object compares equal to null, so a GameManager waking in the loaded scene
    /// passes the Awake check and becomes Instance.
    /// </summary>
    public void Replay()
    {
        SceneManager.LoadScene(0);
        Destroy(gameObject);
    }


    public void SetGameStateTemporary(GameState state, float duration)
    {
        StartCoroutine(SupressState(state, duration));
    }

    /// <summary>
    /// The state seen when the call begins is restored after the duration, so with 2 the given
    /// state lasts about two seconds.
    /// </summary>
    IEnumerator SupressState(GameState state, float duration)
    {
        GameState currentGameState = CurrentGameState;

        Instance.SetGameState(state);
        yield return new WaitForSeconds(duration);
        Instance.SetGameState(currentGameState);
    }
    #region Setters
    public void SetUIManager(UIManager uiMan) => this.UIManager = uiMan;

    public void SetDialogueDirector(DialogueDirector dialogueDirector) => this.DialogueDirector = dialogueDirector;
    public void SetPlayer(Transform player) => this.Player = player;
    public void SetPlayerData(PlayerData playerData) => this.PlayerData = playerData;
    #endregion

    #region Removal
    /// <summary>
    /// Each Unset clears the reference only when the caller is the registered one, so a replaced
    /// component leaves the newer reference in place.
    /// </summary>
    public void UnsetUIManager(UIManager uiMan)
    {
        if (UIManager == uiMan) UIManager = null;
    }

    public void UnsetPlayer(Transform player)
    {
        if (Player == player) Player = null;
    }
    public void UnsetPlayerData(PlayerData player)
    {
        if (PlayerData == player) PlayerData = null;
    }
    #endregion
}
