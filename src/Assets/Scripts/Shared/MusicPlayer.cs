/*
 * Manages music through the shared background source: volumes and on/off flags saved in settings,
 * and a playlist with a current index. Awake keeps the player across scenes and loads the built-in
 * tracks. PlayUserPlaylist swaps in the files from the Music folder. Next and Prev wrap around the
 * list, and Play puts tracks[current] on the source and starts it.
 */
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Shared
{
	/// <summary>
	/// Plays the built-in tracks, or the player's own ones, through the background music source.
	/// </summary>
	public class MusicPlayer : MonoSingleton<MusicPlayer>
	{
		static readonly string[] DefaultTracks = { "Music/main_theme_android", "Music/calm_theme" };

		AudioClip[] tracks;
		int current;

		/// <summary>
		/// Both volumes read as 1 until a value is saved.
		/// </summary>
		public static float SoundVolume { get { return PlayerPrefs.GetFloat("sound_volume", 1f); } set { PlayerPrefs.SetFloat("sound_volume", value); } }

		public static float MusicVolume { get { return PlayerPrefs.GetFloat("music_volume", 1f); } }

		public static bool isSoundEnabled { get { return SettingsManager.GetBoolean("sound_enabled", true); } set { SettingsManager.SetBoolean("sound_enabled", value); } }

		public static bool isMusicEnabled
		{
			get { return SettingsManager.GetBoolean("music_enabled", true); }
			// Turning music off mutes the source at once rather than stopping it, so the track
			// keeps its place.
			set
			{
				SettingsManager.SetBoolean("music_enabled", value);
				BackgroundMusicSource.Source().mute = !value;
			}
		}

		/// <summary>
		/// Saves the volume and applies it to the source right away.
		/// </summary>
		public static void SeMusicVolume(float volume)
		{
			PlayerPrefs.SetFloat("music_volume", volume);
			BackgroundMusicSource.Source().volume = volume;
		}

		public bool PlayerStopped { get { return !BackgroundMusicSource.Source().isPlaying; } }

		public bool UserPlaylistPlaying { get; private set; }

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			tracks = Playlist(false);
		}

		static AudioClip[] Playlist(bool userPlaylist)
		{
			if (!userPlaylist)
				return DefaultTracks.Select(track => Resources.Load<AudioClip>(track)).ToArray();
			string folder = Path.Combine(Application.persistentDataPath, "Music");
			// A missing Music folder gives an empty list.
			return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(file => new AudioClip { name = Path.GetFileName(file) }).ToArray() : new AudioClip[0];
		}

		public void Play()
		{
			BackgroundMusicSource.Source().clip = tracks[current];
			BackgroundMusicSource.Source().Play();
		}

		public void Stop() { BackgroundMusicSource.Source().Stop(); }

		public void Next()
		{
			// With 2 tracks, index 1 steps to (1+1)%2 = 0, back to the start.
			current = (current + 1) % tracks.Length;
			Play();
		}

		public void Prev()
		{
			// Adding tracks.Length before subtracting keeps the index from going negative: at 0
			// with 2 tracks, (0+2-1)%2 = 1.
			current = (current + tracks.Length - 1) % tracks.Length;
			Play();
		}

		public void Loop() { BackgroundMusicSource.Source().loop = !BackgroundMusicSource.Source().loop; }

		/// <summary>The frame is where a device's picker would show; here the player's tracks are those in the Music folder.</summary>
		public void ShowMediaLibrary(float[] frame) { PlayUserPlaylist(true); }

		public void PlayUserPlaylist(bool userPlaylist)
		{
			AudioClip[] playlist = Playlist(userPlaylist);
			// An empty list leaves the current tracks and UserPlaylistPlaying unchanged.
			if (playlist.Length == 0)
				return;
			tracks = playlist;
			UserPlaylistPlaying = userPlaylist;
			current = 0;
			Play();
		}
	}
}
