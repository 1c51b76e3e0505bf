/*
 * Maps string IDs to audio clips in a static table and plays them through EazySoundManager as
 * sounds, music or UI sounds. Awake fills the table: every clip under the "sound" resources folder
 * is keyed by its asset name, then three music clips are added under fixed IDs. Each play call
 * stores the returned Audio back into its entry. The volume methods set EazySoundManager's global
 * volumes and also save each value in PlayerPrefs, so the levels persist between runs.
 */
using System.Collections.Generic;
using Hellmade.Sound;
using UnityEngine;

namespace CommonWorkFlow.SoundManager
{
	public class MSoundManager : MonoBehaviour
	{
		/// <summary>
		/// The table is static; a second run (the scene loaded again) sets the same keys anew.
		/// </summary>
		private void Awake()
		{
			MSoundManager.AddAllSoundDemoAudioData();
			MSoundManager.AddSoundDemoAudioData("BGM00", Resources.Load<AudioClip>("music/Bgm01"));
			MSoundManager.AddSoundDemoAudioData("BGM01", Resources.Load<AudioClip>("music/Bgm02"));
			MSoundManager.AddSoundDemoAudioData("BGM02", Resources.Load<AudioClip>("music/Bgm03"));
		}

		public static void AddSoundDemoAudioData(string _strID, AudioClip _dataAudioClip)
		{
			// A fresh entry replaces any earlier one for the same ID, which drops an Audio stored
			// by earlier playback.
			MSoundManager.SoundDemoAudioData item = default(MSoundManager.SoundDemoAudioData);
			item.audioclip = _dataAudioClip;
			MSoundManager.soundDemoAudioDatas[_strID] = item;
		}

		public static void AddAllSoundDemoAudioData()
		{
			AudioClip[] clips = Resources.LoadAll<AudioClip>("sound");
			for (int i = 0; i < clips.Length; i++)
			{
				MSoundManager.SoundDemoAudioData item = default(MSoundManager.SoundDemoAudioData);
				item.audioclip = clips[i];
				// Two clips with the same asset name share one key, so the later one loaded wins.
				MSoundManager.soundDemoAudioDatas[clips[i].name] = item;
			}
		}

		public static void PlaySound(string _strID, float vol = 1f)
		{
			// Of the lookups, only PlaySound checks the key. PlayMusic, PlayUISound and
			// getAudioPlayIndex index the dictionary directly and throw KeyNotFoundException for
			// an unknown ID.
			if (!MSoundManager.soundDemoAudioDatas.ContainsKey(_strID))
			{
				Debug.LogError("音乐列表不存在Key:" + _strID);
				return;
			}
			MSoundManager.SoundDemoAudioData value = MSoundManager.soundDemoAudioDatas[_strID];
			int newAudioLoopID = EazySoundManager.PlaySound(value.audioclip, vol);
			value.audio = EazySoundManager.GetAudio(newAudioLoopID);
			// The entry is a struct copy, so the new Audio only sticks once the copy is written
			// back.
			MSoundManager.soundDemoAudioDatas[_strID] = value;
		}

		public static void PlayMusic(string _strID, float vol = 1f, bool isloop = true)
		{
			MSoundManager.SoundDemoAudioData value = MSoundManager.soundDemoAudioDatas[_strID];
			int newAudioLoopID = EazySoundManager.PlayMusic(value.audioclip, vol);
			value.audio = EazySoundManager.GetAudio(newAudioLoopID);
			// Looping is set on the Audio after playback has started. MapRoot passes false, so
			// each track ends on its own.
			value.audio.Loop = isloop;
			MSoundManager.soundDemoAudioDatas[_strID] = value;
		}

		public static void PlayUISound(string _strID, float vol = 1f)
		{
			MSoundManager.SoundDemoAudioData value = MSoundManager.soundDemoAudioDatas[_strID];
			int newAudioLoopID = EazySoundManager.PlayUISound(value.audioclip, vol);
			value.audio = EazySoundManager.GetAudio(newAudioLoopID);
			MSoundManager.soundDemoAudioDatas[_strID] = value;
		}

		public static float getAudioPlayIndex(string _strID)
		{
			// Returns the clip's full length in seconds, not a playback position.
			return MSoundManager.soundDemoAudioDatas[_strID].audioclip.length;
		}

		public static void StopAllSound()
		{
			// Playback is not stopped. All three volumes drop to 0 and the zeros are saved to
			// PlayerPrefs.
			MSoundManager.GlobalVolumeChanged(0f);
			MSoundManager.GlobalMusicVolumeChanged(0f);
			MSoundManager.GlobalSoundVolumeChanged(0f);
		}

		public static void OpenAllSound()
		{
			MSoundManager.GlobalVolumeChanged(1f);
			MSoundManager.GlobalMusicVolumeChanged(1f);
			MSoundManager.GlobalSoundVolumeChanged(1f);
		}

		public static void SwitchBGM(float value)
		{
			MSoundManager.GlobalMusicVolumeChanged(value);
		}

		public static void SwitchSound(float value)
		{
			MSoundManager.GlobalSoundVolumeChanged(value);
		}

		public static void GlobalVolumeChanged(float _value)
		{
			EazySoundManager.GlobalVolume = _value;
			PlayerPrefs.SetFloat("GlobalVolume", _value);
		}

		public static void GlobalMusicVolumeChanged(float _value)
		{
			EazySoundManager.GlobalMusicVolume = _value;
			PlayerPrefs.SetFloat("GlobalBGM", _value);
		}

		public static void GlobalSoundVolumeChanged(float _value)
		{
			EazySoundManager.GlobalSoundsVolume = _value;
			PlayerPrefs.SetFloat("GlobalSound", _value);
		}

		public static bool isAllVolumeOn()
		{
			// GetFloat returns 0 for a key never saved, so this is false until a volume of exactly
			// 1 has been stored; 0.5 also gives false.
			return PlayerPrefs.GetFloat("GlobalVolume") == 1f;
		}

		private static Dictionary<string, MSoundManager.SoundDemoAudioData> soundDemoAudioDatas = new Dictionary<string, MSoundManager.SoundDemoAudioData>();

		private struct SoundDemoAudioData
		{
			public AudioClip audioclip;

			public Audio audio;
		}
	}
}
