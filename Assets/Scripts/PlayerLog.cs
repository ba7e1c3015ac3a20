/*
 * Plain counters of one player's actions during a game. Each starts at zero, and nothing in this
 * class changes them.
 */
using UnityEngine;

public class PlayerLog {
	public int						rollCount;
	public int						maxRoll;
	public int						walkStep;
	public int						stair;
	public int						fall;
	public int						activateTrap;
	public int						stuckTrap;
	public int						escapeTrap;
	public int						skipTurn;
	public int						luckyDraw;
	public int						chestDraw;
	public int						supplyDrop;
	public int						hitObstacle;
	public int						cardUsed;
}
