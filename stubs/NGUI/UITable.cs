// Stand-in for NGUI's UITable (the NGUI plug-in is not available here).
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public float cellHeight = 100f;

	// Lays the active children out top to bottom, in name order, one cell apart.
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.active) children.Add(child);
		}
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++)
		{
			children[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
		}
	}
}
