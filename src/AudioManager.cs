/*
 * Pools a fixed set of AudioSource objects for sound effects, keeps one music object playing, and
 * stores the effect volume and music switch in PlayerPrefs. Inst finds or creates the single
 * manager and calls Init, and Awake calls Init too; the null check on mSources makes the second
 * call do nothing. PlayClipAt takes an idle source from the queue and adds it to the playing list.
 * Update returns finished sources to the queue, and a Volume change is reapplied to every playing
 * source. Music objects become children of the manager, so they share its lifetime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	private const string VOLUME_KEY = "AudioManager_VOLUME";
	private const string MUSIC_ENABLED_KEY = "AudioManager_MUSIC_ENABLED";
	
	/// <summary>
	/// Fixed pool size: while 20 effects are playing, further PlayClipAt calls return null until
	/// one finishes.
	/// </summary>
	private int mCapacity = 20;
	
	private Queue<AudioSource> mSources;
	private List<AudioSource> mPlayingSources;
	private float mVolume;
	private bool mMusicEnabled;
	
	public static AudioManager Inst {
		get {
			if (mInst == null) {
				mInst = (AudioManager) FindObjectOfType (typeof(AudioManager));
				if (mInst == null) {
					GameObject gameObject = new GameObject ("AudioManager");
					mInst = gameObject.AddComponent<AudioManager> ();
					mInst.Init ();
					// Only a manager created here is marked DontDestroyOnLoad; a manager found in
					// the scene keeps its scene lifetime.
					DontDestroyOnLoad (gameObject);
				} else {
					mInst.Init ();
				}
			}
			
			return mInst;
		}
	}
	
	private static AudioManager mInst;
	
	private void Awake() {
		Init ();
	}
	
	private void Init ()
	{
		if (mSources == null) {
			mVolume = PlayerPrefs.GetFloat (VOLUME_KEY, 1.0f);
			mMusicEnabled = PlayerPrefs.GetInt (MUSIC_ENABLED_KEY, 1) != 0;
			
			mSources = new Queue<AudioSource> (mCapacity);
			mPlayingSources = new List<AudioSource> (mCapacity);
		
			for (var i = 0; i < mCapacity; i++) {
				GameObject go = new GameObject ("Audio Source " + i);
				AudioSource asource = go.AddComponent<AudioSource> ();
				DontDestroyOnLoad (go);
			
				mSources.Enqueue (asource);
				go.transform.parent = transform;
			}
		}
	}
	
	public void Save() {
		// Assigning each property to itself runs its setter, which writes the value to
		// PlayerPrefs.
		Volume = Volume;
		MusicEnabled = MusicEnabled;
	}
	
	void Update ()
	{
		// Walks backwards so RemoveAt does not skip entries; destroyed sources are dropped, and
		// stopped ones are reset and queued for reuse.
		for (var i=mPlayingSources.Count-1; i>=0; i--) {
			var source = mPlayingSources [i];
			if (source == null || !source.isPlaying) {
				mPlayingSources.RemoveAt (i);
				if (source != null) {
					AddSource (source);
				}
			}
		}
	}
	
	private AudioSource GetSource ()
	{
		if (mSources.Count > 0) {
			return mSources.Dequeue ();
		} else {
			return null;
		}
	}
	
	private void UpdateVolume ()
	{
		for (var i=mPlayingSources.Count-1; i>=0; i--) {
			var source = mPlayingSources[i];
			// At zero volume, looping sources stay in the list but muted, while one-shot sources
			// are stopped and returned to the pool.
			if(Volume > 0) {
				source.volume = Volume;
			} else if (source.loop) {
				source.volume = Volume;
			} else {
				mPlayingSources.RemoveAt(i);
				AddSource(source);
			}
		}
	}
	
	private void AddSource (AudioSource source)
	{
		source.Stop ();
		source.clip = null;
		mSources.Enqueue (source);
	}
	
	public AudioSource PlayClip (AudioClip clip, bool loop = false)
	{
		return PlayClipAt (clip, Camera.main.transform.position, loop);
	}
	
	public AudioSource PlayClipAt (AudioClip clip, Vector3 position, bool loop = false)
	{
		if (Volume > 0.0f || loop) {
	        var source = GetSource ();		
	        if (source != null) {
	            source.transform.position = position;		
	            source.volume = Volume;
	            source.clip = clip;
				source.loop = loop;
	            source.Play ();
				mPlayingSources.Add (source);
	            return source;
	        }
		}

        return null;
	}
	
	public float Volume {
		get {
			return mVolume;
		}
		set {
			mVolume = value;
			PlayerPrefs.SetFloat (VOLUME_KEY, mVolume);
			UpdateVolume ();
		}
	}
	
	public bool Toggle ()
	{
		// Switches between mute and full volume: a level such as 0.4 becomes 0, and toggling again
		// gives 1, not 0.4.
		if (Volume > 0)
			Volume = 0;
		else
			Volume = 1;
		
		return Volume > 0;
	}

	public bool MusicEnabled {
		get {
			return mMusicEnabled;
		}
		set {
			mMusicEnabled = value;
			PlayerPrefs.SetInt (MUSIC_ENABLED_KEY, mMusicEnabled ? 1 : 0);
			UpdateMusic();
		}
	}
	
	public bool ToggleMusic ()
	{
		MusicEnabled = !MusicEnabled;
		return MusicEnabled;
	}
	
	private void UpdateMusic ()
	{
		// Affects the AudioSources of the music child only; the pooled effect sources, also under
		// the manager, are skipped.
		var musics = GetComponentsInChildren<AudioSource> ();
		foreach (var m in musics) {
			if (m.GetComponent<Music> () == null)
				continue;
			m.enabled = MusicEnabled;
			if(m.enabled && !m.isPlaying) {
				m.Play();
			}
		}
	}
	
	public void PlayMusic (Music music)
	{
		Music m = gameObject.GetComponentInChildren<Music> ();
		// The first music handed in wins: a later Music object is destroyed while another is still
		// a child.
		if (m == null) {
			music.gameObject.transform.parent = transform;
			UpdateMusic ();
		} else {
			Destroy (music.gameObject);
		}
	}
	
	public void StopMusic ()
	{
		Music m = GetComponentInChildren<Music> ();
		if (m != null)
			Destroy (m.gameObject);
	}
	
	private void OnDestroy ()
	{
		if (mSources != null) {
			mSources.Clear ();
		}
		if (mPlayingSources != null) {
			mPlayingSources.Clear ();
		}
	}
}
