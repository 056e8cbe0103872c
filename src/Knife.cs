/*
 * Concrete knife type; all its behaviour comes from AbsKnife.
 */
using UnityEngine;

public class Knife : AbsKnife
{
	public Knife()
	{

	}
}
