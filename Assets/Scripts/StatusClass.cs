using UnityEngine;

public class StatusClass {
	//	AddStatus picks a random one of values 1 to 5.
	public enum StatusType{noStat,confuse,shock,judgement,slow,plus,random};

	/// <summary>
	/// A new status is noStat with turnInt and statusValue at zero.
	/// </summary>
	public StatusType				type = StatusType.noStat;
	public int						turnInt;
	public int						statusValue;
}
