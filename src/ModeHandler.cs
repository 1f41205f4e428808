/*
 * Keeps one of four overlay screens visible to match the current mode, and changes music and time
 * scale as the mode changes. Awake starts in the start menu with time frozen. Update reapplies
 * screen visibility for the current mode every frame, so each handler only has to set
 * currentState. Nothing in this class calls those private handlers, so they are reached by name
 * through Unity messaging.
 */
using UnityEngine;

public class ModeHandler : MonoBehaviour {

	public GameObject startMenu;
	public GameObject pauseScreen;
	public GameObject gameOverScreen;
	public GameObject levelEndScreen;
    private ModeState currentState;

	void Awake()
	{

		
		

		// Screens not set in the inspector are looked up by object name. GameObject.Find only
		// returns active objects, so these must be active when Awake runs.
		if(!pauseScreen)
		   pauseScreen = GameObject.Find("_Pause");

		if(!levelEndScreen)
		   levelEndScreen = GameObject.Find("_LevelEnd");

		if(!startMenu)
		   startMenu = GameObject.Find("_Start");

		if(!gameOverScreen)
		   gameOverScreen = GameObject.Find("_GameOver");


		currentState = ModeState.START_MENU;
		// A time scale of 0 stops time-based movement until OnStartGame or Reset applies the game
		// speed from GameManager.
		Time.timeScale = 0;
	}

    // Use this for initialization
    void Start()
    {
        SoundManager.PlayConnection("MainMenu");
    }
    
    // Update is called once per frame
    void Update()
    {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored on the start menu, game over and level end screens. In game or
			// paused, it hands over to GameManager.Pause, and the state changes only when OnPause
			// or OnUnpause runs here.
			if(currentState == ModeState.IN_GAME || currentState == ModeState.PAUSE)
				GameManager.Pause();
		}

        switch (currentState)
        {
            case ModeState.START_MENU:
				startMenu.SetActive(true);
				gameOverScreen.SetActive(false);
				pauseScreen.SetActive(false);
				levelEndScreen.SetActive(false);
                break;
            case ModeState.PAUSE:
				startMenu.SetActive(false);
				gameOverScreen.SetActive(false);
				pauseScreen.SetActive(true);
				levelEndScreen.SetActive(false);
                break;
            case ModeState.IN_GAME:
				startMenu.SetActive(false);
				pauseScreen.SetActive(false);
				gameOverScreen.SetActive(false);
				levelEndScreen.SetActive(false);
                break;
            case ModeState.GAME_OVER:
				gameOverScreen.SetActive(true);
				pauseScreen.SetActive(false);
				startMenu.SetActive(false);
				levelEndScreen.SetActive(false);
                break;
			case ModeState.LEVEL_END:
				levelEndScreen.SetActive(true);
				gameOverScreen.SetActive(false);
				pauseScreen.SetActive(false);
				startMenu.SetActive(false);
				break;
            default:
                break;
        }
    }

    private void Reset()
    {
		Time.timeScale = GameManager.GetGameSpeed();
		
		currentState = ModeState.IN_GAME;
		
		GameManager.ResetScore();

        SoundManager.PlayConnection("GamePlay");
    }

	private void OnStartGame()
    {
		Time.timeScale = GameManager.GetGameSpeed();

		currentState = ModeState.IN_GAME;

	    GameManager.ResetScore();

        SoundManager.PlayConnection("GamePlay");
    }

    private void OnPause()
    {
        currentState = ModeState.PAUSE;

        SoundManager.Pause();
    }

    private void OnUnpause()
    {
        currentState = ModeState.IN_GAME;

        SoundManager.UnPause();
    }

    private void GameOver()
    {
		currentState = ModeState.GAME_OVER;

        SoundManager.PlayConnection("GameOver");
    }

	private void LevelEnd()
	{
        currentState = ModeState.LEVEL_END;

        SoundManager.PlayConnection("GameComplete");
	}
}
