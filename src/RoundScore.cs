/*
 * Serialisable score of one round, used in both the per-player and the whole-game score lists.
 */
using System;

[Serializable]
public class RoundScore {
	public float round;
	public float score;
}
