/*
 * Plays five effect clips through one effectsSource at full volume. The first SoundManager to wake
 * becomes the shared instance that SharedController returns. PlayOneShot lets a new effect overlap
 * one that is still playing on the same source.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects once each on effectsSource.
/// </summary>
public class SoundManager : MonoBehaviour {
	
	public AudioSource effectsSource;
	public AudioClip explosionClip, timeIncrementClip, poopClip, cheerClip, gameOverClip;
	
	private static SoundManager sharedInstance;
	
	void Awake() {
		if (sharedInstance == null) {
			sharedInstance = this;
		}
	}
	
	public static SoundManager SharedController()
	{
		return sharedInstance;
	}
	
	public void PlayExplosionSound () {
		effectsSource.PlayOneShot(explosionClip, 1f);
	}
	
	public void PlayTimeIncrementSound () {
		effectsSource.PlayOneShot(timeIncrementClip, 1f);
	}
	
	public void PlayPoopSound () {
		effectsSource.PlayOneShot(poopClip, 1f);
	}
	
	public void PlayCheerSound () {
		effectsSource.PlayOneShot(cheerClip, 1f);
	}
	
	public void PlayGameOverSound () {
		effectsSource.PlayOneShot(gameOverClip, 1f);
	}
}
