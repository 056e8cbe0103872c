/*
 * Lets one AudioSource follow global pause, continue and stop events raised through DoodleLegion,
 * registering in Start and unregistering in OnDestroy. canContinue records that this component
 * paused a playing source, so Continue resumes only audio it paused itself. ignoreOperator or an
 * inactive object makes it skip every event.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;

public class SoundOperator : MonoBehaviour
{
	public AudioSource audioSource;

	public bool ignoreOperator;

	public bool canContinue;

	public SoundOperator()
	{
	}

	private void OnDestroy()
	{
		Singleton<DoodleLegion>.Instance.EventUnregister<SoundOperator.OperatorType>(new Action<SoundOperator.OperatorType>(this.OnOperatorType));
	}

	private void OnOperatorType(SoundOperator.OperatorType operatorType)
	{
		if (this.ignoreOperator || !base.gameObject.active)
		{
			return;
		}
		// Playing has no branch and is ignored.
		if (operatorType == SoundOperator.OperatorType.Pause)
		{
			if (this.audioSource.isPlaying)
			{
				this.canContinue = true;
				this.audioSource.Pause();
			}
		}
		else if (operatorType == SoundOperator.OperatorType.Continue)
		{
			if (this.canContinue)
			{
				this.canContinue = false;
				this.audioSource.Play();
			}
		}
		else if (operatorType == SoundOperator.OperatorType.Stop)
		{
			this.canContinue = false;
			this.audioSource.Stop();
		}
	}

	private void Start()
	{
		// Falls back to an AudioSource on the same object when none is assigned.
		if (this.audioSource == null)
		{
			this.audioSource = base.GetComponent<AudioSource>();
		}
		Singleton<DoodleLegion>.Instance.EventRegister<SoundOperator.OperatorType>(new Action<SoundOperator.OperatorType>(this.OnOperatorType));
	}

	public enum OperatorType
	{
		Playing,
		Stop,
		Pause,
		Continue
	}
}
