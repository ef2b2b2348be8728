/*
 * Plays a character's sound clips from parameterless methods that nothing in this class calls, so
 * they are triggered by name from outside. Every clip goes through the one AudioSource that
 * RequireComponent guarantees, which is cached in Start. Volume follows
 * StaticClass.volume_sound_effect_current, lowered by 0.2 for the two attack clips and by 0.4 for
 * the walk clip. Each method skips when its clip is unassigned or its array is empty, and the
 * random methods pick any clip with equal chance.
 */
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class AnimationPlayAudio : MonoBehaviour
{
    public AudioClip still;
    public AudioClip walk;
    public AudioClip slide;
    public AudioClip[] randomHurt;
    public AudioClip dead;

    public AudioClip attack1;
    public AudioClip attack2;
    public AudioClip skill1;
    public AudioClip skill2;
    public AudioClip skill3;
    public AudioClip skill4;

    public AudioClip[] randomAttack;
    public AudioClip[] randomSkill;

    private AudioSource audios;

    public AudioSource effect;
    void Start()
    {
        // Every play method uses this cached source, so none of them may run before Start.
        audios = GetComponent<AudioSource>();
    }

    //------------Attack
    void PlayAttack1()
    {
        if (attack1)
        {
            // At a current volume of 1, the attack plays at 0.8.
            audios.PlayOneShot(attack1, StaticClass.volume_sound_effect_current - 0.2f);
        }
    }

    void PlayAttack2()
    {
        if (attack2)
        {
            audios.PlayOneShot(attack2, StaticClass.volume_sound_effect_current - 0.2f);
        }
    }

    void PlaySkill1()
    {
        if (skill1)
        {
            audios.PlayOneShot(skill1, StaticClass.volume_sound_effect_current);
        }
    }

    void PlaySkill2()
    {
        if (skill2)
        {
            audios.PlayOneShot(skill2, StaticClass.volume_sound_effect_current);
        }
    }

    void PlaySkill3()
    {
        if (skill3)
        {
            audios.PlayOneShot(skill3, StaticClass.volume_sound_effect_current);
        }
    }

    void PlaySkill4()
    {
        if (skill4)
        {
            audios.PlayOneShot(skill4, StaticClass.volume_sound_effect_current);
        }
    }


    void PlayStill()
    {
        if (still)
        {
            audios.PlayOneShot(still, StaticClass.volume_sound_effect_current);
        }
    }

    void PlayWalk()
    {
        if (walk)
        {
            // This is 0.4 lower than the other clips, so a current volume of 1 gives 0.6.
            audios.PlayOneShot(walk, StaticClass.volume_sound_effect_current - 0.4f);
        }
    }

    void PlaySlide()
    {
        if (slide)
        {
            audios.PlayOneShot(slide, StaticClass.volume_sound_effect_current);
        }
    }

    void StopAudio()
    {
        // Stop acts on the same source that every clip in this class is played through.
        audios.Stop();
    }

    void PlayRandomHurt()
    {
        if (randomHurt.Length > 0)
        {
            if (randomHurt.Length == 1)
            {
                audios.PlayOneShot(randomHurt[0], StaticClass.volume_sound_effect_current);
            }
            else
            {
                int index = Random.Range(0, randomHurt.Length);
                audios.PlayOneShot(randomHurt[index], StaticClass.volume_sound_effect_current);
            }
        }
    }

    void PlayRandomAttack()
    {
        if (randomAttack.Length > 0)
        {
            // Integer Random.Range excludes its upper bound, so the index always falls inside the
            // array; with four clips it is 0 to 3.
            int index = Random.Range(0, randomAttack.Length);
            audios.PlayOneShot(randomAttack[index], StaticClass.volume_sound_effect_current);
        }
    }

    void PlayRandomSkill()
    {
        if (randomSkill.Length > 0)
        {
            int index = Random.Range(0, randomSkill.Length);
            audios.PlayOneShot(randomSkill[index], StaticClass.volume_sound_effect_current);
        }
    }

    void PlayDead()
    {
        if (dead)
        {
            audios.PlayOneShot(dead, StaticClass.volume_sound_effect_current);
        }
    }
}
