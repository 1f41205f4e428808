// The screens ModeHandler switches between.
public enum ModeState {
	START_MENU,
	PAUSE,
	IN_GAME,
	GAME_OVER,
	LEVEL_END
}
