/*
 * Plays the game's sound effects through one shared AudioSource. Awake publishes the instance and
 * keeps it across scenes. Each public wrapper hands its own clip field by reference to Play, which
 * fills an empty field once and then plays the clip only while sound is on.
 */
using UnityEngine;

/// <summary>
/// The sound effects. One object in the first scene, kept across scenes; every script reaches it
/// through Instance. Each SoundX plays its clip once, and only while GameManager.key_sound is 1.
/// A clip left empty is a blank clip named after the sound.
/// </summary>
public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Null until the first Awake runs; a later AudioController's Awake replaces it.
    /// </summary>
    public static AudioController Instance;

    /// <summary>
    /// PlayOneShot lets several effects overlap on this one source.
    /// </summary>
    public AudioSource source;
    // Buttons, errors, results, pickups, jump and level-up.
    public AudioClip buttonAll, win, lose, coin, gem, jump, error, errorGun, levelUp;
    // Items, shield and pet.
    public AudioClip shield, itemAttack, itemDef, lazePet;
    // Weapon attacks.
    public AudioClip noneAtk, nunAtk, swordAtk, cloudAtk, xoayAtk, xoayRange;
    // Skills.
    public AudioClip noneSkill1, swordSkill2, swordSkill3, cloudSkill3;
    // Guns.
    public AudioClip gun1, gun2, gun3, gun4, gun5, gun6, gun6Special;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // With no source set in the Inspector, one is added so that Play never reaches a null
        // source.
        if (source == null)
            source = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Taking the field by ref stores the made clip back: the first SoundCoin with coin empty
    /// creates a clip named "coin", and every later call reuses it.
    /// </summary>
    void Play(ref AudioClip clip, string name)
    {
        // One sample, one channel, 44100 Hz, not streamed: a clip far too short to be heard.
        if (clip == null)
            clip = AudioClip.Create(name, 1, 1, 44100, false);
        // The empty field is filled even while muted; any key_sound other than 1 keeps every
        // effect silent.
        if (GameManager.key_sound == 1)
            source.PlayOneShot(clip);
    }

    /// <summary>
    /// Every wrapper passes its own field and a matching name, so a new sound needs a clip field
    /// and one line of this shape.
    /// </summary>
    public void SoundButtonAll() { Play(ref buttonAll, "buttonAll"); }
    public void SoundWin() { Play(ref win, "win"); }
    public void SoundLose() { Play(ref lose, "lose"); }
    public void SoundCoin() { Play(ref coin, "coin"); }
    public void SoundGem() { Play(ref gem, "gem"); }
    public void SoundJump() { Play(ref jump, "jump"); }
    public void SoundError() { Play(ref error, "error"); }
    public void SoundErrorGun() { Play(ref errorGun, "errorGun"); }
    public void SoundLevelUp() { Play(ref levelUp, "levelUp"); }
    public void SoundShield() { Play(ref shield, "shield"); }
    public void SoundItemAttack() { Play(ref itemAttack, "itemAttack"); }
    public void SoundItemDef() { Play(ref itemDef, "itemDef"); }
    public void SoundLazePet() { Play(ref lazePet, "lazePet"); }
    public void SoundNoneAtk() { Play(ref noneAtk, "noneAtk"); }
    public void SoundNunAtk() { Play(ref nunAtk, "nunAtk"); }
    public void SoundSwordAtk() { Play(ref swordAtk, "swordAtk"); }
    public void SoundCloudAtk() { Play(ref cloudAtk, "cloudAtk"); }
    public void SoundXoayAtk() { Play(ref xoayAtk, "xoayAtk"); }
    public void SoundXoayRange() { Play(ref xoayRange, "xoayRange"); }
    public void SoundNoneSkill1() { Play(ref noneSkill1, "noneSkill1"); }
    public void SoundSwordSkill2() { Play(ref swordSkill2, "swordSkill2"); }
    public void SoundSwordSkill3() { Play(ref swordSkill3, "swordSkill3"); }
    public void SoundCloudSkill3() { Play(ref cloudSkill3, "cloudSkill3"); }
    public void SoundGun1() { Play(ref gun1, "gun1"); }
    public void SoundGun2() { Play(ref gun2, "gun2"); }
    public void SoundGun3() { Play(ref gun3, "gun3"); }
    public void SoundGun4() { Play(ref gun4, "gun4"); }
    public void SoundGun5() { Play(ref gun5, "gun5"); }
    public void SoundGun6() { Play(ref gun6, "gun6"); }
    public void SoundGun6Special() { Play(ref gun6Special, "gun6Special"); }
}
