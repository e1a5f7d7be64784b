/*
 * Runs the main menu screen: Init wires the buttons and toggles to handlers, and every handler
 * returns at once while the reset dialog is open. Play does not load at once: it sets a deadline
 * that Update polls, and scene loads are skipped while MainUIManager's quit handler reports quit
 * pressed. The mute and language toggles write their values into the save data held by
 * MainUIManager's resource manager and save it. Reset raises a flag that makes OnGUI draw a YES/NO
 * dialog, which rebuilds the save data on YES. InitButtonSounds must succeed first, because every
 * handler plays sounds by the clip paths it stores.
 */
using UnityEngine;

public class MainUI : Screen2D {
    public Button2D _btnPlay;
    public Button2D _btnResetData;
    public Button2D _btnHomeLink;
    public Button2D _btnHowtoPlay;

	public Toggle2D _tglMute;
	public Toggle2D _tglLang;

    public GUISkin _MessageBoxSkin;
    /// <summary>
    /// While true, OnGUI draws the reset confirmation and every event handler in this class returns
    /// without acting, so the menu beneath the dialog cannot be used.
    /// </summary>
    public bool _bShowMessage;

    /// <summary>
    /// Zero means no start is pending; any other value is the Time.time after which Update loads
    /// the stage select scene.
    /// </summary>
    public float _GameStartTime = 0.0f;
    /// <summary>
    /// Delay in seconds between pressing Play and loading, e.g. a press at Time.time 10.0 loads on
    /// the first Update after 10.5.
    /// </summary>
    public static float s_PLAY_START_INTERVAL = 0.5f;

    protected override void Init() {
        _btnPlay.AddEventListener("press", OnPlay);
        _btnResetData.AddEventListener("press", OnResetSaveData);
        _btnHomeLink.AddEventListener("press", OnHomeLink);
        _btnHowtoPlay.AddEventListener("press", OnHowToPlay);
        
        _tglMute.AddEventListener("release", OnMuteToggle);
        _tglLang.AddEventListener("release", OnLanguage);

        // Registration fails if SoundManager has no instance yet or any clip fails to load, and
        // the handlers below depend on the paths it stores.
        if (!InitButtonSounds()) {
            cUtility.Assert(false);
        }
    }

    void Update() {
        // The zero test doubles as the pending flag; clearing it before the load makes the load
        // fire only once, and a start skipped because quit was pressed is dropped, not retried.
        if (_GameStartTime != 0.0f && _GameStartTime < Time.time) {
            _GameStartTime = 0.0f;
            // A null AppQuit counts as not quitting.
            if (null == MainUIManager.s_Inst._AppQuit || MainUIManager.s_Inst._AppQuit._IsQuitPressed == false)
            {
                Application.LoadLevel("Scene_StageSelect");
            }
        }
    }

    protected void OnPlay(Event2D e) {
        if (_bShowMessage) {
            return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _btnPlay._ClickSoundStr);

        // Further presses while a start is pending keep the first deadline, so repeated taps do
        // not delay loading.
        if (_GameStartTime == 0) {
            _GameStartTime = Time.time + s_PLAY_START_INTERVAL;
        }        
    }

    protected void OnResetSaveData(Event2D e) {
        if (_bShowMessage) {
            return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _btnResetData._ClickSoundStr);

        // show message dialog.
        if (!_bShowMessage) {
            // Only raises the flag; OnGUI draws the dialog on later GUI passes and clears the flag
            // on YES or NO.
            _bShowMessage = true;
        }
    }

    
    protected void OnHomeLink(Event2D e) {
        if (_bShowMessage) {
            return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _btnHomeLink._ClickSoundStr);
        // Opens an external web page; the menu scene stays loaded.
        Application.OpenURL("http://studio.example");
    }
    protected void OnHowToPlay(Event2D e) {
        if (_bShowMessage) {
            return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _btnHowtoPlay._ClickSoundStr);
        
        // Loads the tutorial at once, without Play's delay, unless quit has been pressed.
        if (null == MainUIManager.s_Inst._AppQuit || MainUIManager.s_Inst._AppQuit._IsQuitPressed == false)
        {
            Application.LoadLevel("Scene_Tutorial");
        }
    }
    
	protected void OnMuteToggle(Event2D e) {
        if (_bShowMessage) {
            return;
        }

        // The toggle value read here is the new state, with true meaning muted.
        bool isMute = _tglMute.val;

        // Sound state and the save file are touched only when the value differs from
        // SoundManager's current mute state.
        if (isMute != SoundManager.s_Inst._IsMute) {
            SoundManager.s_Inst.SetMute(isMute);
            MainUIManager.s_Inst._ResourceMgr._XMLSave.UpdateSoundData(isMute);

            // Saving writes the player data tagged with the current version string.
            MainUIManager.s_Inst._ResourceMgr._XMLSave.SavePlayer(MainUIManager.s_Inst._ResourceMgr._LastVersionStr);
        }

        // The feedback clip follows the new state: the on clip when muting, the off clip when
        // unmuting.
        if (isMute) {
            SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _tglMute._OnSoundStr);
        } else {
            SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _tglMute._OffSoundStr);
        }
	}
    protected void OnLanguage(Event2D e) {
        if (_bShowMessage) {
            return;
        }

        // True selects Korean and false English, matching ApplyOptionData, which sets this toggle
        // true only for Korean.
        bool isKor = _tglLang.val;

        if (false == isKor)
        {
            // The stored language is an int compared with the enum value; the save file is written
            // only when the language actually changes.
            if( MainUIManager.s_Inst._ResourceMgr._XMLSave._SaveData._Entity._Language != (int)eLanguage.English)
            {
                MainUIManager.s_Inst._ResourceMgr._XMLSave.UpdateLanguageData(MainUIManager.s_Inst._ResourceMgr, eLanguage.English);

                MainUIManager.s_Inst._ResourceMgr._XMLSave.SavePlayer(MainUIManager.s_Inst._ResourceMgr._LastVersionStr);
            }

        }
        else
        {
            if( MainUIManager.s_Inst._ResourceMgr._XMLSave._SaveData._Entity._Language != (int)eLanguage.Korea)
            {
                MainUIManager.s_Inst._ResourceMgr._XMLSave.UpdateLanguageData(MainUIManager.s_Inst._ResourceMgr, eLanguage.Korea);

                MainUIManager.s_Inst._ResourceMgr._XMLSave.SavePlayer(MainUIManager.s_Inst._ResourceMgr._LastVersionStr);
            }
        }

        if (isKor)
        {
            SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _tglLang._OnSoundStr);
        }
        else
        {
            SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _tglLang._OffSoundStr);
        }
    }

    protected void OnGUI() {
        if (_bShowMessage) {
            // A 320 by 140 group centred horizontally, its origin at half width minus 160 and half
            // height minus 100, e.g. (480, 260) on a 1280 by 720 screen.
            GUI.BeginGroup(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 100, 320, 140));
            GUI.skin = _MessageBoxSkin;
            GUI.Box(new Rect(0, 0, 320, 140), "All Save Data Will Lost Continue?");
            // GUI.Button is true only on the pass where it is clicked. YES replaces the player and
            // rank data with new data for the current version and writes both save files. It then
            // reapplies mute and language so that SoundManager and the toggles match the new data.
            if (GUI.Button(new Rect(5, 30, 150, 100), "YES")) {
                VersionManager.CreateNewSaveData(MainUIManager.s_Inst._ResourceMgr._LastVersionStr, MainUIManager.s_Inst._ResourceMgr._XMLSave._SaveData, MainUIManager.s_Inst._ResourceMgr._XMLSave._SaveRankData);
                MainUIManager.s_Inst._ResourceMgr._XMLSave.SavePlayer(MainUIManager.s_Inst._ResourceMgr._LastVersionStr);
                MainUIManager.s_Inst._ResourceMgr._XMLSave.SaveGame  (MainUIManager.s_Inst._ResourceMgr._LastVersionStr);

                MainUIManager.s_Inst.ApplyOptionData();

                cUtility.WaitLoop(0.5f);
                _bShowMessage = false;
            }
            if (GUI.Button(new Rect(165, 30, 150, 100), "NO")) {
                cUtility.WaitLoop(0.5f);
                _bShowMessage = false;
            }
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// For each control whose clip is assigned and has a non-empty name, the path is the sound
    /// folder prefix plus the clip name. That path is stored on the control for later PlayEffect
    /// calls and registered with SoundManager. The first failed AddClip returns false, leaving the
    /// later controls without paths.
    /// </summary>
    bool InitButtonSounds() {
        string path = SoundManager.s_PATH_BUTTONSOUNDPATH;
        SoundManager sound = SoundManager.s_Inst;

        // Without a SoundManager instance nothing is registered and Init's assert fails.
        if (null == sound) {
            return false;
        }

        if (null != this._tglMute._OnSound && false == cUtility.IsEmptyString(this._tglMute._OnSound.name)) {
            string clipPath = path + this._tglMute._OnSound.name;
            this._tglMute._OnSoundStr = clipPath;
            if (!sound.AddClip(clipPath)) {
                return false;
            }
        }
        if (null != this._tglMute._OffSound && false == cUtility.IsEmptyString(this._tglMute._OffSound.name)) {
            string clipPath = path + this._tglMute._OffSound.name;
            this._tglMute._OffSoundStr = clipPath;
            if (!sound.AddClip(clipPath)) {
                return false;
            }
        }
        if (null != this._tglLang._OnSound && false == cUtility.IsEmptyString(this._tglLang._OnSound.name)) {
            string clipPath = path + this._tglLang._OnSound.name;
            this._tglLang._OnSoundStr = clipPath;
            if (!sound.AddClip(clipPath)) {
                return false;
            }
        }
        if (null != this._tglLang._OffSound && false == cUtility.IsEmptyString(this._tglLang._OffSound.name)) {
            string clipPath = path + this._tglLang._OffSound.name;
            this._tglLang._OffSoundStr = clipPath;
            if (!sound.AddClip(clipPath)) {
                return false;
            }
        }

        if (null != this._btnPlay._ClickSound && false == cUtility.IsEmptyString(this._btnPlay._ClickSound.name))
        {
            string clipPath = path + this._btnPlay._ClickSound.name;
            this._btnPlay._ClickSoundStr = clipPath;

            if (!sound.AddClip(clipPath))
            {
                return false;
            }
        }
        if( null != this._btnResetData._ClickSound && false == cUtility.IsEmptyString(this._btnResetData._ClickSound.name))
        {
            string clipPath = path + this._btnResetData._ClickSound.name;
            this._btnResetData._ClickSoundStr = clipPath;
            if( !sound.AddClip(clipPath) )
            {
                return false;
            }
        }
        if( null != this._btnHomeLink._ClickSound && false == cUtility.IsEmptyString(this._btnHomeLink._ClickSound.name))
        {
            string clipPath = path + this._btnHomeLink._ClickSound.name;
            this._btnHomeLink._ClickSoundStr = clipPath;
            if( !sound.AddClip(clipPath) )
            {
                return false;
            }
        }
        if (null != this._btnHowtoPlay._ClickSound && false == cUtility.IsEmptyString(this._btnHowtoPlay._ClickSound.name))
        {
            string clipPath = path + this._btnHowtoPlay._ClickSound.name;
            this._btnHowtoPlay._ClickSoundStr = clipPath;
            if( !sound.AddClip(clipPath) )
            {
                return false;
            }
        }

        return true;
    }
}
