/*
 * Shows a cut food item breaking in two. Both halves are snapped back to their local origin with
 * motion cleared, and the object is moved to the hit point and shown. Each half is then thrown to
 * its own side with random spin, and the object hides itself 1.1 seconds later. GameThreeManager
 * supplies the height band that sets how hard the halves fly.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

public class FoodSplit : MonoBehaviour
{
	public GameObject goLeft;
	public GameObject goRight;

	public string effectType;
	public GameThreeManager gameManeger;

	void Awake()
	{
		Reset();
	}

	public void Reset()
	{
		ResetHalf(goLeft);
		ResetHalf(goRight);
	}

	private void ResetHalf(GameObject go)
	{
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;

		go.rigidbody.velocity = Vector3.zero;
		go.rigidbody.angularVelocity = Vector3.zero;
		go.rigidbody.Sleep();
	}

	private bool isUpFood(Vector3 position)
	{
		// Compares against the midpoint of the band: with 0.8 and 1.4 the threshold is 1.1, and
		// hits above it throw the halves harder.
		return position.y > (gameManeger.positions[0].y + gameManeger.positions[1].y) / 2;
	}

	public void Split(Vector3 position)
	{
		Reset();

		gameObject.transform.position = position;
		gameObject.SetActiveRecursively(true);

		SingletonScript<EffectManager>.Instance.Play(effectType, position);

		if (isUpFood(position))
		{
			goLeft.rigidbody.velocity = new Vector3(-Random.Range(2f, 3f), Random.Range(-1f, 1f), 0);
			goRight.rigidbody.velocity = new Vector3(Random.Range(2f, 3f), Random.Range(-1f, 1f), 0);
		}
		else
		{
			goLeft.rigidbody.velocity = new Vector3(-Random.Range(0.5f, 2), Random.Range(-1f, 1f), 0);
			goRight.rigidbody.velocity = new Vector3(Random.Range(0.5f, 2), Random.Range(-1f, 1f), 0);
		}

		goLeft.rigidbody.angularVelocity = new Vector3(Random.Range(10, 50), Random.Range(10, 50), Random.Range(10, 50));
		goRight.rigidbody.angularVelocity = new Vector3(Random.Range(10, 50), Random.Range(10, 50), Random.Range(10, 50));

		// Cancels a pending hide from an earlier split, so a reused object is not hidden
		// mid-throw.
		StopAllCoroutines();
		StartCoroutine(HideSelfLater(1.1f));
	}

	private IEnumerator HideSelfLater(float delay)
	{
		yield return new WaitForSeconds(delay);
		gameObject.SetActiveRecursively(false);
	}
}
