/*
 * Pools clones of one AudioSource prefab for the sound manager. NewRecycleItem wraps a clone's
 * AudioSource, WarmUp fills the pool up to its cap, and Pause and Stop act on every pooled clone
 * at once. Each item records through isUsing whether it is handed out: Retain sets the flag, and
 * Release stops the audio and then clears it.
 */
using System;
using UnityEngine;

public class AudioSourceRecycle : AbsRecycle<AudioSourceRecycle.AudioRecycleItem>
{
	public AudioSourceRecycle()
	{
	}

	public override AudioSourceRecycle.AudioRecycleItem NewRecycleItem(UnityEngine.Object newObj)
	{
		AudioSourceRecycle.AudioRecycleItem audioRecycleItem = new AudioSourceRecycle.AudioRecycleItem()
		{
			audio = ((GameObject)newObj).GetComponent<AudioSource>()
		};
		return audioRecycleItem;
	}

	public virtual void Pause()
	{
		for (int i = 0; i < this.recycleItems.Count; i++)
		{
			this.recycleItems[i].audio.Pause();
		}
	}

	public virtual void Stop()
	{
		for (int i = 0; i < this.recycleItems.Count; i++)
		{
			this.recycleItems[i].audio.Stop();
		}
	}

	public override void WarmUp()
	{
		// Stops once the pool reaches max; a null originObj leaves the pool untouched.
		while (this.originObj != null && this.recycleItems.Count < this.max)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.originObj) as GameObject;
			gameObject.transform.parent = base.transform;
			AbsRecycleItem absRecycleItem = this.NewRecycleItem(gameObject);
			this.recycleItems.Add(absRecycleItem as AudioSourceRecycle.AudioRecycleItem);
		}
	}

	[Serializable]
	public class AudioRecycleItem : AbsRecycleItem
	{
		public AudioSource audio;

		public bool isUsing;

		public AudioRecycleItem()
		{
		}

		public override bool IsUsing()
		{
			return this.isUsing;
		}

		public override void Release()
		{
			this.audio.Stop();
			this.isUsing = false;
		}

		public override void Retain()
		{
			this.isUsing = true;
		}
	}
}
