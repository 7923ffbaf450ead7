/*
 * Plays an enemy's named clips through a pool of 3D AudioSources on the object, using a
 * name-to-clip table built from SoundManager in Awake, and plays footsteps while the character
 * moves forward.
 */
using System.Collections.Generic;
using System.Linq;
using Standard_Assets.Characters.ThirdPersonCharacter.Scripts;
using UnityEngine;

namespace Enemy
{
    public class EnemySounds : MonoBehaviour
    {
        private AudioFile[] _audioClips;
        private Dictionary<string, AudioClip> _soundBase = new Dictionary<string, AudioClip>();
        private List<AudioSource> _audioSources = new List<AudioSource>();
        private ThirdPersonCharacter _thirdPersonCharacter;
        private float _timerSound = 1f;

        private void Awake()
        {
            _thirdPersonCharacter = GetComponent<ThirdPersonCharacter>();
            
            // Starts with seven sources that fade linearly to silence at 21 units.
            for (int i = 0; i < 7; i++)
            {
                AudioSource audioSource = gameObject.AddComponent<AudioSource>();
                audioSource.maxDistance = 21;
                audioSource.spatialBlend = 1;
                audioSource.rolloffMode = AudioRolloffMode.Linear;
                _audioSources.Add(audioSource);
            }

            _audioClips = SoundManager.Instance.GetAudioForMonsters();

            // Dictionary.Add throws if two clips share a name.
            foreach (var audioClip in _audioClips)
                _soundBase.Add(audioClip.NameAudio, audioClip.AudioClip);
        }

        private void Update()
        {
            _timerSound += Time.deltaTime;

            // Steps repeat at the clip's length: with a 0.6 s clip, a step plays each time 0.6 s
            // have passed while MForwardAmount is above 0.2.
            if (_thirdPersonCharacter && _thirdPersonCharacter.MForwardAmount > .2f && _timerSound >= GetSoundLength("MonsterSteps"))
            {
                float pitch = Random.Range(.85f, 1.15f);
                PlaySound("MonsterSteps", pitch);
                _timerSound = 0;
            }
        }

        private float GetSoundLength(string nameAudio)
        {
            return _soundBase[nameAudio].length;
        }
        
        public void PlaySound(string nameAudio, float pitch = 1f)
        {
            AudioClip audioClip;
            try
            {
                audioClip = _soundBase[nameAudio];
            }
            catch (System.Exception e)
            {
                // A missing name is logged and the exception rethrown, so the caller still sees
                // the failure.
                Debug.LogError("Аудо клип " + nameAudio + " отсутствует в EnemySounds");
                System.Console.WriteLine(e);
                throw;
            }
            
            PlaySound(audioClip, pitch);
        }

        private void PlaySound(AudioClip audioClip, float pitch = 1f, float volume = 1f)
        {
            // GetInt returns 0 for an absent key, so nothing plays unless SoundState was saved as
            // 1.
            if (PlayerPrefs.GetInt("SoundState") != 1)
                return;
            
            var audioSource = _audioSources.FirstOrDefault(a => !a.isPlaying);

            // When all sources are busy, a new one is added to the pool and this call returns
            // without playing; later calls can use it.
            if (!audioSource)
            {
                AudioSource newAS = gameObject.AddComponent<AudioSource>();
                newAS.maxDistance = 21;
                newAS.spatialBlend = 1;
                newAS.rolloffMode = AudioRolloffMode.Linear;
                _audioSources.Add(newAS);
                return;
            }
            
            audioSource.clip = audioClip;
            audioSource.pitch = pitch;
            audioSource.volume = volume;
            audioSource.Play();
        }
    }
}
