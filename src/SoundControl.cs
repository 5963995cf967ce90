/*
 * Keeps a volume saved under the PlayerPrefs key "sound" and applies it to the music source and to
 * one-shot clips played at the main camera. It also switches which of two indicator objects is
 * shown. Awake restores or creates the saved value and wires up the button clicks. Start then
 * takes the music clip from GControl, so GControl.instance must exist by then.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundControl : MonoBehaviour {
	public AudioClip tap;
	public AudioClip error;
	public static SoundControl instance;
	public float volume=1;
	// Use this for initialization
	void Start () {
		musicSource.clip = GControl.instance.music;
		musicSource.Play();
	}
	public GameObject yesSound;
	public GameObject noSound;
	public AudioSource musicSource;
	private void Awake() {
		instance=this;
		if(!PlayerPrefs.HasKey("sound")) {
			PlayerPrefs.SetFloat("sound",1);
			volume=1;
		} else {
			volume=PlayerPrefs.GetFloat("sound");
		}
		// Running this at startup makes the music volume and indicators match the stored setting
		// before any toggle.
		SaveSound();
		AssignButtons();
	}
	public Button retry;
	public Button shop;
	public Button sound;
	public Button tapPlay;
	public void AssignButtons() {
		if(retry!=null) {
			retry.onClick.AddListener(()=>PlayTap());
		}
		if(shop!=null) {
			shop.onClick.AddListener(()=>PlayTap());
		}
		if(sound!=null) {
			sound.onClick.AddListener(()=>TapSound());
		}
		if(tapPlay!=null) {
			tapPlay.onClick.AddListener(()=>PlayTap());
		}
	}
	public void PlayTap() {
		if(tap!=null)AudioSource.PlayClipAtPoint(tap, Camera.main.transform.position,volume);
	}
	public void PlayError() {
		if(error!=null)AudioSource.PlayClipAtPoint(error, Camera.main.transform.position,volume);
	}
	public void TapSound() {
		// Toggles between 1 and 0, so a muted game goes back to full volume.
		volume=1-volume;
		SaveSound();
	}
	public void SaveSound() {
		PlayerPrefs.SetFloat("sound",volume);
		musicSource.volume=volume;
		// Only exactly zero shows the muted indicator.
		if(volume==0) {
			yesSound.SetActive(false);
			noSound.SetActive(true);
		} else {
			yesSound.SetActive(true);
			noSound.SetActive(false);
		}
	}
	public void PlaySound(AudioClip clip) {
		AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position,volume);
	}
}
