/*
 * Plays one effect clip on its own GameObject created by SoundManager.PlayEffect, which sets
 * _TargetClip and _bLoop before Start builds the AudioSource. SetStop schedules a linear fade over
 * s_SOUNDSTOP_INTERVAL. Once the source stops, either by fade or at clip end, Update unregisters
 * the object from SoundManager and destroys it.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour 
{
    public static float s_SOUNDSTOP_INTERVAL = 0.1f;
    public static float s_EFFECTSOUND_VOL = 0.6f;

    public AudioSource _Audio;
    public AudioClip _TargetClip = null;
    public bool _bLoop = false;
    public float _StopCompleteTime = 0f;

    ~SoundPlayer()
    {
    }

    private void Start()
    {
        Camera TempCamera = Camera.main;

        if (null == TempCamera)
        {
            TempCamera = Camera.allCameras[0]; // Usually One Camera
        }

        // Parented to the camera so the sound moves with it.
        transform.parent = TempCamera.transform;

        _Audio = gameObject.AddComponent<AudioSource>();
        _Audio.loop = _bLoop;
        _Audio.playOnAwake = false;
        _Audio.clip = _TargetClip;
        _Audio.volume = s_EFFECTSOUND_VOL;
        _Audio.Play();
    }

    private void Update()
    {
        if (0f != _StopCompleteTime)
        {
            // For example, 0.05 s left of 0.1 s gives a factor of 0.5 and a volume of 0.3.
            float fTempPlayBackVolume = (_StopCompleteTime - Time.time) / s_SOUNDSTOP_INTERVAL;
            _Audio.volume = fTempPlayBackVolume * s_EFFECTSOUND_VOL;

            if (0f >= fTempPlayBackVolume)
            {
                _Audio.Stop();
            }
        }

        // Also true once a non-looping clip has played to its end.
        if (!_Audio.isPlaying)
        {
            SoundManager.s_Inst._mapPlayingList.Remove(gameObject.name);
            GameObject.Destroy(this.gameObject);
        }
    }

    public void SetStop()
    {
        _StopCompleteTime = Time.time + s_SOUNDSTOP_INTERVAL;
    }
}
