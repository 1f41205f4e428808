// The boss's states; BossDog's Update acts on the current one.
public enum EnemyState {
	IDLE,
	TO_EARTH,
	TAUNT,
	CIRCLE_EARTH,
	STUN_CHARGE,
	STUN_CHECK,
	STUN,
	STUN_END,
	HURT,
	DEFEAT,
	FLEE
}
