/*
 * Counts kills and headshots for a level, writes the progress text into KillStatus[0] every frame,
 * and tells LevelControl the level is clear when the headshot goal is met. Other code calls Kill
 * and Headshot. A limit of -1 means that limit is off. When gunLimit is set, a hit counts only if
 * playerWeapons.childNum equals gunLimit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScores : MonoBehaviour {
	public int headshots{
		get;
		private set;
	}
	public int kills{
		get;
		private set;
	}

	public Text[] KillStatus;
	[SerializeField] private PlayerWeapons playerWeapons;

	public int reward = 1000;
	/// <summary>
	/// gunLimit is used both as an index into playerWeapons.weaponOrder and as the value compared
	/// with playerWeapons.childNum.
	/// </summary>
	public int gunLimit = -1;
	public int headshotLimit = -1;
	public int KillLimit = -1;
	// Use this for initialization
	void Awake () {
	
		headshots = 0;
		kills = 0;

		// If nothing was assigned in the Inspector, the component is taken from the object tagged
		// "gun".
		if(playerWeapons == null)
		{
			playerWeapons = GameObject.FindGameObjectWithTag ("gun").GetComponent<PlayerWeapons>();
		}
	}

	void Update(){
		// Combinations not listed, such as kill and headshot limits both set, fall through to the
		// last branch and show an unlimited kill count.
		if (KillLimit == -1 && headshotLimit == -1 && gunLimit == -1) {
			KillStatus [0].text = kills + " / ∞ Kills";
		}
		else if (KillLimit != -1 && headshotLimit == -1 && gunLimit == -1) {
			KillStatus [0].text = kills + " / " + KillLimit + " Kills";
		}
		else if (KillLimit != -1 && headshotLimit == -1 && gunLimit != -1) {
			KillStatus [0].text = kills + " / " + KillLimit + " Kills";
		}
		else if (KillLimit == -1 && headshotLimit != -1 && gunLimit == -1) {
			KillStatus [0].text = headshots + " / " + headshotLimit + " Headshots";
		}
		else if (KillLimit == -1 && headshotLimit != -1 && gunLimit != -1) {
			// Example: headshots 3, headshotLimit 5, gunLimit 2 gives "3 / 5 Headshots (" followed
			// by the name of weaponOrder[2] and ")".
			KillStatus [0].text = headshots + " / " + headshotLimit + " Headshots (" + playerWeapons.weaponOrder [gunLimit].name +")";
		}
		else{
			KillStatus [0].text = kills + " / ∞ Kills";
		}
	}
	public void Headshot()
	{	
		headshots++;

		 // The increment is undone, so a headshot with the wrong weapon leaves the count
		 // unchanged, but only while a headshot limit is set.
		 if(gunLimit != -1 && playerWeapons.childNum != gunLimit && headshotLimit != -1)
		{
			headshots--;
		}

		// Between them the two branches cover every gunLimit value. For example, with a limit of
		// 5, the call that brings headshots to 5 clears the level.
		if (headshotLimit != -1 && gunLimit != -1 && headshots >= headshotLimit ) 
		{
			GetComponent<LevelControl>().GameStatusChange(GameStatus.Clear);
		} 
		else if (headshotLimit != -1 && headshots >= headshotLimit && gunLimit == -1) {
			GetComponent<LevelControl> ().GameStatusChange (GameStatus.Clear);
		}
	}
	public void Kill()
	{
		kills++;

		// Unlike Headshot, this undo does not depend on headshotLimit. Kill never changes the game
		// status.
		if(gunLimit != -1 && playerWeapons.childNum != gunLimit)
		{
			kills--;
		}

	}
}
