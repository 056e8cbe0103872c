/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class SlotAction : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
