// Stand-in for the analytics package: a hit is written to the log; nothing is sent.
using UnityEngine;

public class Analytics
{
	public static Analytics gua = new Analytics();

	public void sendEventHit(string category, string action)
	{
		Debug.Log("Analytics: " + category + "/" + action);
	}

	public void sendEventHit(string category, string action, string label, int value)
	{
		Debug.Log("Analytics: " + category + "/" + action + "/" + label + "/" + value);
	}
}
