using UnityEngine;

public class BackgroundMusicSource : MonoBehaviour {
	static AudioSource source;
	static BackgroundMusicSource instance;

    void Awake()
    {
        if (instance != null && instance != this) // this prevents many "BackgroundMusicSource" in game after each tap on close market
            Destroy(this.gameObject);
        else
            DontDestroyOnLoad(this.gameObject); // if it is needed to save it during loading a new level.
    }

	void Start()	{
		instance = this;
		source = GetComponent<AudioSource>();
        // This replaces any clip assigned in the editor every time Start runs.
        source.clip = Resources.Load("Music/main_theme_android") as AudioClip; //Forcefully assigning the AudioClip.
	}

	/// <summary>
	/// Returns null until the first Start has run.
	/// </summary>
	public static AudioSource Source()	{
		return source;
	}

	void Update()	{
		
	}
}
