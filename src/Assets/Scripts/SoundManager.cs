/*
 * Plays background music on the main camera's AudioSource and spawns one SoundPlayer object per
 * sound effect, using clips that AddClip has loaded into _mapSoundClip under their Resources path.
 * PlayBGM only records the requested track. Update starts that track whenever the camera source is
 * idle, and it also runs the fade-out scheduled in _BGMStopCompleteTime, so a track change fades
 * the old music for s_BGM_STOP_DELAY seconds before the new one begins. PlayEffect returns a
 * generated name that keys _mapPlayingList and serves as the handle for StopSound, and each
 * SoundPlayer removes its own entry when it finishes. SetMute silences both paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    public static SoundManager s_Inst = null;
    public static string s_SOUNDMGR_NAME = "AudioManager";
    public static string s_PATH_BUTTONSOUNDPATH = "Sound/Buttons/";
    public static float s_BGM_STOP_DELAY = 0.5f;

    public Dictionary<string, AudioClip> _mapSoundClip = new Dictionary<string, AudioClip>();
    public Dictionary<string, SoundPlayer> _mapPlayingList = new Dictionary<string, SoundPlayer>();

    public string _CurrBGM;
    public bool _IsLoopBGM;
    public int _PlayCnt = 0;
    public bool _IsMute = false;

    public AudioSource _CamAudio;

    public int _Idx = 0;

    public float _BGMStopCompleteTime = 0f;

    SoundManager()
    {
        // The most recently constructed instance becomes s_Inst, which SoundPlayer uses to
        // unregister itself.
        s_Inst = this;
    }

    public void Start()
    {
        _Idx = 0;

        Camera TempCamera = Camera.main;

        if (null == TempCamera)
        {
            // Camera.main is null when no camera is tagged as main, and this fallback needs at
            // least one enabled camera.
            TempCamera = Camera.allCameras[0]; // Usually One Camera
        }

        if (null == TempCamera.audio)
        {
            _CamAudio = TempCamera.gameObject.AddComponent<AudioSource>();

            cUtility.Assert(_CamAudio);
        }
        // Whether it was found or just added, _CamAudio ends up as the camera's own AudioSource.
        _CamAudio = TempCamera.audio;
        _CamAudio.playOnAwake = true;
    }

    void Update()
    {
        if (!_CamAudio.isPlaying && string.Empty != _CurrBGM)
        {
            // A non-looping track that has already started once is not replayed after it ends,
            // while a looping one is restarted whenever the source has been stopped.
            if (0 < _PlayCnt && !_IsLoopBGM)
            {
                return;
            }

            AudioClip Temp = null;
            if (_mapSoundClip.TryGetValue(_CurrBGM, out Temp))
            {
                // Volume is reset because a previous fade leaves it at or below zero, and when
                // muted it stays at 0.
                if (!_IsMute) 
                {
                    _CamAudio.volume = 1.0f;
                }
                _CamAudio.clip = Temp;
                _CamAudio.loop = _IsLoopBGM;
                _CamAudio.Play();

                _PlayCnt++;
            }
        }

        if (0f != _BGMStopCompleteTime)
        {
            // Linear fade: for example, with 0.2 s left of the 0.5 s delay the volume is 0.4.
            float fTempPlayBackVolume = (_BGMStopCompleteTime - Time.time) / s_BGM_STOP_DELAY;

            if (!_IsMute) {
                _CamAudio.volume = fTempPlayBackVolume;
            }

            if (0f >= fTempPlayBackVolume)
            {
                _CamAudio.Stop();
                // Zero marks that no fade is pending, and the stopped source lets the next Update
                // start the newly requested track.
                _BGMStopCompleteTime = 0f;
            }
        }
    }

    /// <summary>
    /// Returns true for an already cached path without reloading, and false when the Resources
    /// asset is missing or is not an AudioClip.
    /// </summary>
    public bool AddClip( string Sound )
    {
        if (_mapSoundClip.ContainsKey(Sound))
        {
            return true;
        }
        AudioClip TargetClip = Resources.Load(Sound) as AudioClip;
        if (null == TargetClip)
        {
            return false;
        }

        _mapSoundClip.Add(Sound, TargetClip);

        return true;
    }

    public void PlayBGM(string Sound, bool bReplay)
    {
        if (_IsMute)
        {
            return;
        }
        // 이미 재생 중이면 무시하기
        if (Sound == _CurrBGM)
        {
            return;
        }

        // 기존 BGM 이 재생 중이면, Loop 종료하기
        if (string.Empty == Sound || string.Empty != _CurrBGM)
        {
            if (_CamAudio.isPlaying)
            {
                _BGMStopCompleteTime = s_BGM_STOP_DELAY + Time.time;
            }
            else
            {
                _CamAudio.Stop();
            }
        }
        
        // Playback is left to Update, and while the fade runs the source is still playing, so the
        // new track waits for the fade to finish.
        _CurrBGM = Sound;
        _IsLoopBGM = bReplay;
        _PlayCnt = 0;
    }

    public string PlayEffect(Vector3 Pos, string Sound)
    {
        return PlayEffect(Pos, Sound, false);
    }

    public string PlayEffect(Vector3 Pos, string Sound, bool bLoop)
    {
        // Returns string.Empty when muted, when given no name, or when the clip was never added by
        // AddClip.
        if (_IsMute)
        {
            return string.Empty;
        }
        AudioClip TargetClip = null;

        if (null == Sound || string.Empty == Sound)
        {
            return string.Empty;   
        }

        if (!_mapSoundClip.TryGetValue(Sound, out TargetClip))
        {
            cUtility.Error("Target Sound Was Not Found! - '", Sound, "'");
            return string.Empty;
        }
        // The name is the sound path plus a running counter, so "Sound/Hit" with _Idx 3 becomes
        // "Sound/Hit3".
        GameObject NewSoundPlayer = new GameObject( Sound + _Idx.ToString() );
        _Idx++;

        SoundPlayer NewPlayer = NewSoundPlayer.AddComponent<SoundPlayer>();
        // SoundPlayer reads these in its own Start, which runs after this method returns.
        NewPlayer._TargetClip = TargetClip;
        NewPlayer._bLoop = bLoop;

        _mapPlayingList.Add(NewSoundPlayer.name, NewPlayer);

        NewPlayer.transform.position = Pos;

        return NewSoundPlayer.name;
    }

    public void StopSound(string StopSoundName)
    {
        if (null == StopSoundName || string.Empty == StopSoundName)
        {
            return;
        }

        SoundPlayer Temp = null;

        if (_mapPlayingList.TryGetValue(StopSoundName, out Temp))
	    {
            Temp.SetStop();
	    }
        // The entry is removed right away so the handle stops working, and the later self-removal
        // in SoundPlayer.Update then finds nothing.
        _mapPlayingList.Remove(StopSoundName);
    }

    public void SetMute(bool IsMute)
    {
        _IsMute = IsMute;
        if (_IsMute)
        {
            // Effects get their short fade and are dropped from tracking, music keeps its clip but
            // plays at volume 0, and a pending music fade is cut short.
            foreach (KeyValuePair<string, SoundPlayer> pair in _mapPlayingList) {
                 pair.Value.SetStop();
            }
            _mapPlayingList.Clear();
            _CamAudio.volume = 0;
            if (0f != _BGMStopCompleteTime)
            {
                _CamAudio.Stop();
            }
            _BGMStopCompleteTime = 0f;
        }
        else 
        {
            _CamAudio.volume = 1;
        }
    }
}
