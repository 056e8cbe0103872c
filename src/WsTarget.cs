/*
 * A scoring target that slides sideways between two x bounds at a set speed. When the knife's
 * trigger touches it while it is armed, it disarms, reports the hit to the manager, scores and
 * plays a sound. Callers set speed, direction and the IsUsing flag.
 */
using UnityEngine;

public class WsTarget : AbsScoreItem 
{
	public Vector3 From, To;
	public int index;

	private TweenPosition _tweenPosition;
	public GameThreeManager _gameThreeManager;
	private bool isUsing;	//判斷是否可被命中

	//取得設定字母使用情況
	public bool IsUsing
	{
		get
		{
			return isUsing;
		}
		set
		{
			isUsing = value;
		}
	}

	private float speed = 0.5f;
	public void SetSpeed(float speed)
	{
		this.speed = speed;
	}

	//設定目前的移動方向
	private bool isLeft = false;
	public void SetLeft(bool isLeft)
	{
		this.isLeft = isLeft;
	}


	//Trigger動作 被刀片碰到
	public override void OnTriggerEnter (Collider other)
	{
		WsKnife currentknive = other.gameObject.GetComponent<WsKnife>();
		//如果不是刀片 不動作
		if (!currentknive)
			return;
		//如果字母被使用 正常動作
		if (isUsing)
		{
			// The flag is cleared before anything else, so one target scores only once until
			// IsUsing is set again.
			isUsing = false;
			_gameThreeManager.HitTarget(this);
			Score();
			jalriNor.Unity.SingletonScript<SoundManager>.Instance.PlayEffect("fruit", false);
		}

	}


	/// <summary>
	/// Overridden with an empty body so physical collisions do nothing; only trigger contact
	/// counts.
	/// </summary>
	public override void OnCollisionEnter (Collision collision)
	{
	}
	//字母左右移動
	void Update()
	{
		//決定該字母移動方向
		float move = 0f;
		//如果isLeft為true動作向左
		if (isLeft)
		{
			move = -speed * Time.deltaTime;
		}
		//如果isLeft為false動作向右
		else
		{
			move = speed * Time.deltaTime;
		}

		//實際動作
		transform.position = new Vector3(transform.position.x + move, transform.position.y, 0);

		//決定邊界狀態
		if (transform.position.x >= From.x && !isLeft)
		{
			isLeft = true;
		}
		else if (transform.position.x <= To.x && isLeft)
		{
			isLeft = false;
		}
	}

}
