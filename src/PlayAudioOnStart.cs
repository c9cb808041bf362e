using UnityEngine;
using UnityEngine.Assertions;

public class PlayAudioOnStart : MonoBehaviour {
    public AudioSource audioSource;
    public AudioClip audioClip;
    // Use this for initialization
    void Start () {
        // audioSource and audioClip must both be assigned; PlayOneShot does not stop other sounds
        // on the source.
        audioSource.PlayOneShot(audioClip);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
