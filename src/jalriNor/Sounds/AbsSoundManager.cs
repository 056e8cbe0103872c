/*
 * Central sound player that looks up AudioSources in audioSources by object name and plays them as
 * music or effects, tracking what plays in currentMusics and currentEffects. Enqueue caps each
 * list by stopping the oldest entry to make room, and Dequeue drops an entry when it is stopped.
 * Delayed calls run as coroutines on the Handler singleton. Positioned effects play from pooled
 * clones kept in one AudioSourceRecycle per source, created under this object on first use. Most
 * name-based overloads go through GetAudioSource, so an unknown name becomes null and the call
 * does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Async;
using jalriNor.Unity;

namespace jalriNor.Sounds
{
	public class AbsSoundManager<TInstance> : SingletonScript<TInstance>
	where TInstance : AbsSoundManager<TInstance>
	{
		/// <summary>
		/// The sources that name lookups search; GetAudioSource matches on object name.
		/// </summary>
		public List<AudioSource> audioSources;

		public List<AudioSource> currentMusics;

		public List<AudioSource> currentEffects;

		public List<AudioSourceRecycle> audioSourceRecycles;

		/// <summary>
		/// Music list cap; starting a fourth music stops the oldest of the three.
		/// </summary>
		protected int maxMusicCount;

		protected int maxEffectCount;

		public AbsSoundManager()
		{
			this.audioSources = new List<AudioSource>();
			this.currentMusics = new List<AudioSource>();
			this.currentEffects = new List<AudioSource>();
			this.audioSourceRecycles = new List<AudioSourceRecycle>();
			this.maxMusicCount = 3;
			this.maxEffectCount = 100;
		}

		public AudioSourceRecycle AddAudioSourceRecycle(AudioSource audioSource)
		{
			// The pool object is named after the source (Hit_recycle for a source named Hit) and
			// sits under this manager. GetAudioSourceRecycle later finds it through originObj's
			// name, not through this name.
			GameObject gameObject = new GameObject(string.Concat(audioSource.name, "_recycle"));
			gameObject.transform.parent = base.transform;
			gameObject.transform.position = Vector3.zero;
			gameObject.transform.localEulerAngles = Vector3.zero;
			AudioSourceRecycle audioSourceRecycle = gameObject.AddComponent<AudioSourceRecycle>();
			audioSourceRecycle.originObj = audioSource.gameObject;
			this.audioSourceRecycles.Add(audioSourceRecycle);
			return audioSourceRecycle;
		}

		protected void Dequeue(AudioSource audioSource, List<AudioSource> list)
		{
			if (audioSource != null && list != null && list.Contains(audioSource))
			{
				list.Remove(audioSource);
			}
		}

		protected void Enqueue(AudioSource audioSource, List<AudioSource> list, int maxCount)
		{
			if (audioSource != null && list != null && !list.Contains(audioSource))
			{
				// With maxCount 3 and A, B, C listed, adding D stops A, removes it and leaves B,
				// C, D. A source already listed is neither moved nor added again.
				if (list.Count >= maxCount)
				{
					AudioSource item = list[0];
					item.Stop();
					list.Remove(item);
				}
				list.Add(audioSource);
			}
		}

		protected AudioSourceRecycle GetAudioSourceRecycle(string name)
		{
			for (int i = 0; i < this.audioSourceRecycles.Count; i++)
			{
				AudioSourceRecycle item = this.audioSourceRecycles[i];
				// The first pool whose source object name equals name wins.
				if (item.originObj.name.Equals(name))
				{
					return item;
				}
			}
			return null;
		}

		public virtual bool IsPlaying(string name)
		{
			// Returns false for an unknown name, since the lookup then yields null.
			return this.IsPlaying(this.GetAudioSource(name));
		}

		protected bool IsPlaying(AudioSource audioSource)
		{
			if (audioSource == null)
			{
				return false;
			}
			return audioSource.isPlaying;
		}

		public virtual void Loop(string name)
		{
			AudioSource audioSource = this.GetAudioSource(name);
			if (audioSource != null)
			{
				// Only sets the flag; it does not start playback.
				audioSource.loop = true;
			}
		}

		public virtual void PauseEffect(string name)
		{
			this.PauseEffect(this.GetAudioSource(name));
		}

		public virtual void PauseEffect(AudioSource audioSource)
		{
			if (audioSource == null)
			{
				return;
			}
			audioSource.Pause();
		}

		public virtual void PauseMusic(string name)
		{
			this.PauseMusic(this.GetAudioSource(name));
		}

		protected void PauseMusic(AudioSource audioSource)
		{
			if (audioSource == null)
			{
				return;
			}
			audioSource.Pause();
		}

		public virtual void PlayEffect(string name, bool restart = false)
		{
			this.PlayEffect(this.GetAudioSource(name), restart);
		}

		public virtual void PlayEffect(string name, float delay, bool restart = false)
		{
			this.PlayEffectDelay(this.GetAudioSource(name), delay, restart);
		}

		public virtual void PlayEffect(string name, Vector3 position)
		{
			this.PlayEffect(this.GetAudioSource(name), position);
		}

		public virtual void PlayEffect(string name, Vector3 position, float delay)
		{
			this.PlayEffect(this.GetAudioSource(name), position, delay);
		}

		public virtual void PlayEffect(AudioSource audioSource, bool restart = false)
		{
			// Without restart, an effect that is already playing is left alone; with restart, Play
			// starts the clip over.
			if (audioSource == null || (!restart && audioSource.isPlaying))
			{
				return;
			}
			this.Enqueue(audioSource, this.currentEffects, this.maxEffectCount);
			audioSource.Play();
		}

		protected void PlayEffectDelay(AudioSource audioSource, float delay, bool restart = false)
		{
			// Returns at once; a coroutine on the Handler singleton plays the effect later.
			SingletonScript<Handler>.Instance.StartCoroutineCustom(this.PlayEffectDelayC(audioSource, delay, restart));
		}

		protected IEnumerator PlayEffectDelayC(AudioSource audioSource, float delay, bool restart = false)
		{
			yield return new WaitForRealSeconds(delay);
			this.PlayEffect(audioSource, restart);
		}

		public virtual IEnumerator PlayEffectC(AudioSource audioSource, Vector3 position)
		{
			if (audioSource != null)
			{
				// Plays from a pooled clone rather than the shared source, so overlapping
				// positioned effects do not cut each other off.
				AudioSourceRecycle orNewAudioSourceRecycle = this.GetOrNewAudioSourceRecycle(audioSource);
				AudioSourceRecycle.AudioRecycleItem audioRecycleItem = orNewAudioSourceRecycle.Retain();
				// When the pool hands out no item, nothing plays.
				if (audioRecycleItem != null)
				{
					GameObject gameObject = audioRecycleItem.audio.gameObject;
					gameObject.transform.parent = base.transform;
					gameObject.transform.position = position;
					AudioSource component = gameObject.GetComponent<AudioSource>();
					component.PlayOneShot(component.clip);
					this.Enqueue(component, this.currentEffects, this.maxEffectCount);
					// Waits for the length of the original source's clip, then removes the clone
					// from currentEffects and returns it to the pool, whose Release stops it.
					yield return new WaitForRealSeconds(audioSource.clip.length);
					this.Dequeue(component, this.currentEffects);
					audioRecycleItem.Release();
				}
			}
		}

		protected void PlayEffectQueue(params AudioSource[] audioSources)
		{
			float single = 0f;
			AudioSource[] audioSourceArray = audioSources;
			for (int i = 0; i < (int)audioSourceArray.Length; i++)
			{
				AudioSource audioSource = audioSourceArray[i];
				if (audioSource != null)
				{
					// Each clip starts 0.2 seconds after the total length of the clips before it.
					// For three clips of 1.5, 2 and 1 seconds, the starts are 0.2, 1.7 and 3.7.
					// Null entries are skipped and add no time.
					this.PlayEffectDelay(audioSource, single + 0.2f, false);
					single += audioSource.clip.length;
				}
			}
		}

		public virtual void PlayEffectQueue(params string[] names)
		{
			// Unknown names leave null slots, which the array overload skips.
			AudioSource[] audioSource = new AudioSource[(int)names.Length];
			for (int i = 0; i < (int)names.Length; i++)
			{
				audioSource[i] = this.GetAudioSource(names[i]);
			}
			this.PlayEffectQueue(audioSource);
		}

		public virtual void PlayEffect(AudioSource audioSource, Vector3 position)
		{
			SingletonScript<Handler>.Instance.StartCoroutineCustom(this.PlayEffectC(audioSource, position));
		}

		public virtual void PlayEffect(AudioSource audioSource, Vector3 position, float delay)
		{
			SingletonScript<Handler>.Instance.StartCoroutineCustom(this.PlayEffectC(audioSource, position, delay));
		}

		public virtual IEnumerator PlayEffectC(AudioSource audioSource, Vector3 position, float delay)
		{
			// Waits delay, then starts the positioned effect in a new coroutine.
			yield return new WaitForRealSeconds(delay);
			this.PlayEffect(audioSource, position);
		}

		public virtual void PlayMusic(string name)
		{
			this.PlayMusic(this.GetAudioSource(name));
		}

		public virtual void PlayMusic(AudioSource audioSource)
		{
			if (audioSource == null)
			{
				return;
			}
			this.Enqueue(audioSource, this.currentMusics, this.maxMusicCount);
			audioSource.Play();
			// A non-looping music is stopped and dequeued once its clip length has passed, so
			// currentMusics holds only what still plays.
			if (!audioSource.loop)
			{
				this.StopMusicDelay(audioSource, audioSource.clip.length);
			}
		}

		public virtual void PlayMusicDelay(AudioSource audioSource, float delay)
		{
			SingletonScript<Handler>.Instance.StartCoroutineCustom(this.PlayMusicDelayC(audioSource, delay));
		}

		protected IEnumerator PlayMusicDelayC(AudioSource audioSource, float delay)
		{
			yield return new WaitForRealSeconds(delay);
			this.PlayMusic(audioSource);
		}

		protected AudioSourceRecycle GetOrNewAudioSourceRecycle(string name)
		{
			AudioSource audioSource = this.GetAudioSource(name);
			// name must match a source: with an unknown one, audioSource is null and reading its
			// name throws.
			AudioSourceRecycle audioSourceRecycle = this.GetAudioSourceRecycle(audioSource.name);
			if (audioSourceRecycle == null)
			{
				audioSourceRecycle = this.AddAudioSourceRecycle(audioSource);
			}
			return audioSourceRecycle;
		}

		protected AudioSourceRecycle GetOrNewAudioSourceRecycle(AudioSource audioSource)
		{
			// Reuses the pool for this source's name or creates one, so this path gives each
			// source at most one pool.
			AudioSourceRecycle audioSourceRecycle = this.GetAudioSourceRecycle(audioSource.name);
			if (audioSourceRecycle == null)
			{
				audioSourceRecycle = this.AddAudioSourceRecycle(audioSource);
			}
			return audioSourceRecycle;
		}

		public AudioSource GetAudioSource(string name)
		{
			for (int i = 0; i < this.audioSources.Count; i++)
			{
				// An exception from any entry is swallowed and the search moves on to the next
				// one; with no match the result is null.
				try
				{
					AudioSource item = this.audioSources[i];
					if (item.name.Equals(name))
					{
						return item;
					}
				}
				catch (Exception)
				{
				}
			}
			return null;
		}

		public virtual void StopAllEffect()
		{
			// Stops the listed effects but leaves them in currentEffects.
			for (int i = 0; i < this.currentEffects.Count; i++)
			{
				this.currentEffects[i].Stop();
			}
		}

		public virtual void StopAllMusic()
		{
			// Stops the listed musics without removing them from currentMusics.
			for (int i = 0; i < this.currentMusics.Count; i++)
			{
				this.currentMusics[i].Stop();
			}
		}

		public virtual void StopEffect(string name)
		{
			this.StopEffect(this.GetAudioSource(name));
		}

		public virtual void StopEffect(AudioSource audioSource)
		{
			if (audioSource == null)
			{
				return;
			}
			audioSource.Stop();
			// Removing it frees a slot, so Enqueue does not later stop it as the oldest.
			this.Dequeue(audioSource, this.currentEffects);
		}

		protected void StopEffectDelay(AudioSource audioSource, float delay)
		{
			SingletonScript<Handler>.Instance.StartCoroutineCustom(this.StopEffectDelayC(audioSource, delay));
		}

		protected IEnumerator StopEffectDelayC(AudioSource audioSource, float delay)
		{
			yield return new WaitForRealSeconds(delay);
			this.StopEffect(audioSource);
		}

		public virtual void StopMusic(string name)
		{
			this.StopMusic(this.GetAudioSource(name));
		}

		protected void StopMusic(AudioSource audioSource)
		{
			if (audioSource == null)
			{
				return;
			}
			audioSource.Stop();
			this.Dequeue(audioSource, this.currentMusics);
		}

		protected void StopMusicDelay(AudioSource audioSource, float delay)
		{
			SingletonScript<Handler>.Instance.StartCoroutineCustom(this.StopMusicDelayC(audioSource, delay));
		}

		protected IEnumerator StopMusicDelayC(AudioSource audioSource, float delay)
		{
			yield return new WaitForRealSeconds(delay);
			this.StopMusic(audioSource);
		}

		public virtual void WarmUp(string name)
		{
			AudioSourceRecycle orNewAudioSourceRecycle = this.GetOrNewAudioSourceRecycle(name);
			// Fills this name's pool with clones up to its cap before any positioned playback.
			orNewAudioSourceRecycle.WarmUp();
		}
	}
}
