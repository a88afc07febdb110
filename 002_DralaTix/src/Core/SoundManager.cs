/*
 * Plays one-shot sounds by instantiating an audio prefab under Folder_AudioSources when the
 * player's sound setting allows it, and exposes that setting with immediate saving. The fail sound
 * also vibrates the device when vibration is on.
 */
using DralaTix.Core.soundManager;
using DralaTix.GameMisc;
using System;
using UnityEngine;

namespace DralaTix.Core
{
	public class SoundManager : MonoBehaviour
	{
		public PlayerPrefsManager PPMGR;

		public GameObject Folder_AudioSources;

		public Prefab_CoreSounds Prefabs_Core;

		public Prefab_OtherSounds Prefabs_Other;

		public Prefab_SpellSounds Prefabs_Spell;

		public Prefab_Clicks Prefabs_Click;

		public bool IsSoundOn
		{
			get
			{
				return this.PPMGR.Sound.IsSoundOn;
			}
			set
			{
				this.PPMGR.Sound.IsSoundOn = value;
				// Saving at once keeps the toggle even if the app ends abruptly.
				PlayerPrefs.Save();
			}
		}

		public void PlaySound(GameObject audioPrefab)
		{
			if (audioPrefab == this.Prefabs_Core.Fail && CoreManager.Inst.PlayerPrefsMGR.Vibrate.IsVibrateOn)
			{
				Handheld.Vibrate();
			}
			AudioDestroyer audioDestroyer;
			// With no PlayerPrefsManager there is no setting to read, so the sound always plays.
			// With one, it plays only when IsSoundOn is true.
			if (this.PPMGR == null)
			{
				// The prefab needs an AudioDestroyer component, or GetComponent returns null and
				// the next line throws.
				audioDestroyer = UnityEngine.Object.Instantiate<GameObject>(audioPrefab).GetComponent<AudioDestroyer>();
				audioDestroyer.transform.SetParent(this.Folder_AudioSources.transform);
			}
			else if (this.IsSoundOn)
			{
				audioDestroyer = UnityEngine.Object.Instantiate<GameObject>(audioPrefab).GetComponent<AudioDestroyer>();
				audioDestroyer.transform.SetParent(this.Folder_AudioSources.transform);
			}
		}

		public static SoundManager Inst
		{
			get
			{
				// The static shortcut goes through CoreManager, so CoreManager.Inst must already
				// exist.
				return CoreManager.Inst.SoundMGR;
			}
		}
	}
}
