using UnityEngine;

// add this SoundManager component to every object if you want sound effect,
// disable all the other sound component besides sound.
public class SoundManager : MonoBehaviour
{
    public Type type;
    public PlayerSounds playersounds;
    public EnemySounds enemysounds;

    public enum Type
    { // type of sound manager
        enemy,
        player
    }
} // end of sound manager

/// <summary>
/// Serializable so the clips can be assigned in the inspector on SoundManager.
/// </summary>
[System.Serializable]
//Add sounds here and in designated methods.
public class PlayerSounds
{
    public AudioClip jumpsound1;
    public AudioClip jumpsound2;
    public AudioClip dashsound;
    public AudioClip shurikenthrow;
    public AudioClip invisibilitysound;
    public AudioClip[] deathsounds;
    public AudioClip[] fallingdeathSound;

    public void DeathSound(bool fromfall)
    {
        if (fromfall)
        {
            // Random.Range with ints excludes the max, so every index can be picked. An empty
            // array throws.
            guimanager.instance.OneShotAudioSource.PlayOneShot(fallingdeathSound[Random.Range(0, fallingdeathSound.Length)]);
        }
        else
        {
            guimanager.instance.OneShotAudioSource.PlayOneShot(deathsounds[Random.Range(0, deathsounds.Length)]);
        }

    } // end of death sound

    public void JumpSound(int jumpcount)
    {
        // The value is 0 to 99, so each jump clip plays half the time.
        int x = Random.Range(0, 100);
        guimanager.instance.OneShotAudioSource.PlayOneShot(x < 50? jumpsound1 : jumpsound2);
    }

    public void DashSound()
    {
        guimanager.instance.OneShotAudioSource.PlayOneShot(dashsound);
    }

    public void Shurikenthrow()
    {
        guimanager.instance.OneShotAudioSource.PlayOneShot(shurikenthrow);
    }

    /// <summary>
    /// Uses the shared source's clip and loop rather than PlayOneShot. true loops the invisibility
    /// clip until a call with false stops the source.
    /// </summary>
    public void Invisibility(bool action)
    {
        // loop is set before Play so the clip repeats for the whole invisibility duration.
        guimanager.instance.OneShotAudioSource.loop = action;
        if (action) { guimanager.instance.OneShotAudioSource.clip = invisibilitysound; guimanager.instance.OneShotAudioSource.Play(); }
        else
        {
            guimanager.instance.OneShotAudioSource.Stop();
        }
    }

} // end of player sound eahc time sound called for its using

[System.Serializable]
public class EnemySounds
{
    public AudioClip deathsound;
    public AudioClip attacksound;

    public void Deathsound()
    {
        guimanager.instance.OneShotAudioSource.PlayOneShot(deathsound);
    } // end of death sound

    public void Attacksound()
    {
        guimanager.instance.OneShotAudioSource.PlayOneShot(attacksound);
    } // end of attack sound



} // end of enemy sound
