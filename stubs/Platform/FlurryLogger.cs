// Stand-in for the Flurry analytics service (not available here): each event is written to the log.
using UnityEngine;

/// <summary>
/// Writes each analytics event, its arguments joined by spaces, to the Unity log through one shared
/// instance.
/// </summary>
public class FlurryLogger
{
	public static readonly FlurryLogger Instance = new FlurryLogger();

	static void Log(string line)
	{
		Debug.Log("[analytics] " + line);
	}

	public void Mode(string mode) { Log("Mode " + mode); }
	public void Daily_Reward(string day) { Log("Daily_Reward " + day); }
	public void Reward_Open(string id) { Log("Reward_Open " + id); }
	public void gold_Out(string source, int count) { Log("gold_Out " + source + " " + count); }
	public void Mode_1_Score(int score) { Log("Mode_1_Score " + score); }
	public void Mode_2_Score(int score) { Log("Mode_2_Score " + score); }
	public void Mode_3_Score(int score) { Log("Mode_3_Score " + score); }
	public void gold_Purchased(string pack) { Log("gold_Purchased " + pack); }
	public void Rate_Open() { Log("Rate_Open"); }
	public void gold_Consume(string reason, int count) { Log("gold_Consume " + reason + " " + count); }
	public void Knife_Collection(string knifeId) { Log("Knife_Collection " + knifeId); }
	public void Main_Page_Btn(string button) { Log("Main_Page_Btn " + button); }
}
