/*
 * Watches a thrown knife and calls the manager's KnifeDown when it leaves the play area. It also
 * calls KnifeDown when a flung knife hits something below a height of 1. Reset returns it to the
 * origin at rest and re-enables input.
 */
using UnityEngine;

/// <summary>
/// 武士刀的動作 當出界時回呼gameManager
/// </summary>
public class WsKnife : MonoBehaviour
{
	private bool isFling;

	public GameThreeManager gameManager;

	//是否已被拋出
	public bool IsFling
	{
		get
		{
			return isFling;
		}
		set
		{
			isFling = value;
		}
	}

	void Start ()
	{
		Reset();
	}
	void Update ()
	{
		//當刀超出一定範圍時 呼叫KnifeDown
		if (transform.position.y < -1f || transform.position.x < -2f || transform.position.x > 2f)
			gameManager.KnifeDown();
	}
	public void Reset()
	{
		transform.position = new Vector3(0, 0f,0f);
		transform.localEulerAngles = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		// The rigidbody is put to sleep so the knife stays at the origin until a throw calls
		// WakeUp.
		rigidbody.Sleep();
		isFling = false;
		gameManager.input.enabled = true;
	}

	void OnCollisionEnter(Collision col)
	{
		//如果高度低於1f 且刀片已拋出 呼叫動作
		if (transform.position.y < 1f && isFling)
		{
			gameManager.KnifeDown();
		}
	}
}
