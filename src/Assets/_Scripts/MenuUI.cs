/*
 * Runs the stage select menu bar with back, next and previous buttons. Each handler ignores
 * presses while StageSelecUIManager shows a stage detail or a yes/no popup, or before it has
 * launched, then plays that button's click sound. Back returns to the main scene unless quit was
 * pressed, and next and previous page the stage list through the manager. Init registers the click
 * clips with SoundManager first, because the handlers play sounds by the stored paths.
 */
using UnityEngine;

public class MenuUI : Screen2D {
    public Button2D _btnBack;
    public Button2D _btnNext;
    public Button2D _btnPrev;

    public static Vector3 s_BUTTON_DIFFPOS = Vector3.zero;
    
    protected override void Init() {
        _btnBack.AddEventListener("press", OnBack);
        _btnNext.AddEventListener("press", OnNext);
        _btnPrev.AddEventListener("press", OnPrev);

        if (!InitButtonSounds()) {
            cUtility.Assert(false);
        }
    }

    public void OnBack(Event2D e) {
        // The guard reads StageSelecUIManager.s_Inst and its popup, so both must exist before any
        // press reaches this handler.
        if (StageSelecUIManager.s_Inst._IsStageDetail || StageSelecUIManager.s_Inst._YesNoPopupUI._IsPopupShow || !StageSelecUIManager.s_Inst._bLaunched) { 
            return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _btnBack._ClickSoundStr);

        // A null AppQuit counts as not quitting, so the main scene loads.
        if (null == StageSelecUIManager.s_Inst._AppQuit || StageSelecUIManager.s_Inst._AppQuit._IsQuitPressed == false)
        {
            Application.LoadLevel("Scene_Main");
        }
    }
    public void OnPrev(Event2D e) {
        if (StageSelecUIManager.s_Inst._IsStageDetail || StageSelecUIManager.s_Inst._YesNoPopupUI._IsPopupShow || !StageSelecUIManager.s_Inst._bLaunched) { 
            return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _btnPrev._ClickSoundStr);
	    // Paging is left to the manager; this handler only gates the press and plays the sound.
	    StageSelecUIManager.s_Inst.OnShowPrevList();
    }
    public void OnNext(Event2D e) {
        if (StageSelecUIManager.s_Inst._IsStageDetail || StageSelecUIManager.s_Inst._YesNoPopupUI._IsPopupShow || !StageSelecUIManager.s_Inst._bLaunched) { 
            return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.allCameras[0].transform.position, _btnNext._ClickSoundStr);
	    StageSelecUIManager.s_Inst.OnShowNextList();
    }

    bool InitButtonSounds() {
        string path = SoundManager.s_PATH_BUTTONSOUNDPATH;
        SoundManager sound = SoundManager.s_Inst;

        if (null == SoundManager.s_Inst) {
            // When no instance is set yet, the SoundManager component on the scene object named
            // AudioManager is found and stored as the static instance, so registration can go
            // ahead.
            SoundManager.s_Inst = GameObject.Find("AudioManager").GetComponent<SoundManager>();
            sound = SoundManager.s_Inst;
        }


        // Same pattern as MainUI: the path is the prefix plus the clip name, stored for
        // PlayEffect. The first failed AddClip returns false, and the buttons after it get no
        // path.
        if( null != this._btnBack._ClickSound && false == cUtility.IsEmptyString(this._btnBack._ClickSound.name))
        {
            string clipPath = path + this._btnBack._ClickSound.name;
            this._btnBack._ClickSoundStr = clipPath;
            if( !sound.AddClip(clipPath) )
            {
                return false;
            }
        }
        if( null != this._btnNext._ClickSound && false == cUtility.IsEmptyString(this._btnNext._ClickSound.name))
        {
            string clipPath = path + this._btnNext._ClickSound.name;
            this._btnNext._ClickSoundStr = clipPath;
            if( !sound.AddClip(clipPath) )
            {
                return false;
            }
        }
        if( null != this._btnPrev._ClickSound && false == cUtility.IsEmptyString(this._btnPrev._ClickSound.name))
        {
            string clipPath = path + this._btnPrev._ClickSound.name;
            this._btnPrev._ClickSoundStr = clipPath;
            if( !sound.AddClip(clipPath) )
            {
                return false;
            }
        }

        return true;
    }
}
