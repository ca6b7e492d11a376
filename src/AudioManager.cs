/*
 * Plays the game's sounds: each method plays the clip of its name from Resources/Sounds. The music
 * and the wind loop, each on a source of its own; the other sounds share one source.
 */
using UnityEngine;

public static class AudioManager
{
    private static AudioSource effects;

    public static void PlayJump() { Play("Jump"); }
    public static void PlayLanding() { Play("Landing"); }
    public static void PlayDeath() { Play("Death"); }
    public static void PlayOneUp() { Play("OneUp"); }
    public static void PlayPickup() { Play("Pickup"); }
    public static void PlayImpact() { Play("Impact"); }
    public static void PlaymainThrow() { Play("mainThrow"); }
    public static void PlaymainFireShoot() { Play("mainFireShoot"); }
    public static void PlaymainLightningShoot() { Play("mainLightningShoot"); }
    public static void PlaymainRockHit() { Play("mainRockHit"); }
    public static void PlaymainIceHit() { Play("mainIceHit"); }
    public static void PlayBattleOfKings() { Loop("BattleOfKings"); }
    public static void PlayWind() { Loop("Wind"); }

    private static void Play(string clipName)
    {
        if (effects == null)
        {
            effects = new GameObject("Sounds").AddComponent<AudioSource>();
        }
        effects.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + clipName));
    }

    private static void Loop(string clipName)
    {
        AudioSource source = new GameObject(clipName).AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Sounds/" + clipName);
        source.loop = true;
        source.Play();
    }
}
