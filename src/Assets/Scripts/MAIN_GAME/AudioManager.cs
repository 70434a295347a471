/*
 * Keeps one shared audio manager: the first to wake becomes instance, and any later one destroys
 * its own GameObject. PlayerSFX plays clips as one-shots on the effects source, overlapping what
 * that source already plays.
 */
using UnityEngine;

namespace MainGame
{
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager instance;

        public AudioSource musicSource_Orin_Theme;
        public AudioSource sfxSource;
        public AudioClip death;
        public AudioClip death_meow;

        private void Awake()
        {
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
        }

        public void PlayerSFX(AudioClip clip)
        {
            sfxSource.PlayOneShot(clip);
        }
    }
}
