/*
 * Runs the in-game pause screen. Init wires the mute toggle and three buttons to handlers and
 * registers their sounds with the SoundManager. Each button or toggle handler first returns if the
 * shared yes/no popup is showing, so taps behind it are ignored. Resume hands control back to
 * GamePlayUIManager. Quit resets time scale and game speed to 1 and loads the stage select scene.
 * Save-and-quit goes through the yes/no popup, whose yes callback saves continue data and then
 * does the same reset and load.
 */
using UnityEngine;

public class PauseUI : Screen2D
{
    public Toggle2D _tglMute;
    public Button2D _btnResume;
    public Button2D _btnQuit;
    public Button2D _btnSaveAndQuit;

    protected override void Init()
    {
        // ==============
        // buttons init
        // ==============
        _tglMute.AddEventListener("release", OnMute);
        _btnResume.AddEventListener("press", OnResume);
        _btnQuit.AddEventListener("press", OnQuitGame);
        _btnSaveAndQuit.AddEventListener("press", OnSaveAndQuit);

        // ==============
        // button sounds init
        // ==============
        bool isSuccess = InitButtonSounds();
        // The handlers play the _OnSoundStr, _OffSoundStr and _ClickSoundStr paths that
        // InitButtonSounds fills in. A false result, from a missing SoundManager or a failed
        // AddClip, trips this assert.
        cUtility.Assert(isSuccess);
    }

    protected void OnMute(Event2D e)
    {
        if (GamePlayUIManager.s_Inst._YesNoPopupScr._IsPopupShow)
            return;

        // The toggle value is read on release, so it is already the new state. True plays the on
        // sound and false the off sound, and the sound plays before SetSoundMute applies that
        // state.
        bool isMute = _tglMute.val;
        if (true == isMute)
            SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _tglMute._OnSoundStr);
        else
            SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _tglMute._OffSoundStr);

        GameManager.s_Inst.SetSoundMute(isMute);
    }

    protected void OnResume(Event2D e)
    {
        if (GamePlayUIManager.s_Inst._YesNoPopupScr._IsPopupShow)
            return;

        SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnResume._ClickSoundStr);

        GamePlayUIManager.s_Inst.OnClosePause();
    }

    protected void OnQuitGame(Event2D e)
    {
        if (GamePlayUIManager.s_Inst._YesNoPopupScr._IsPopupShow)
            return;

		SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnQuit._ClickSoundStr);

        Input.ResetInputAxes();
		// Time.timeScale is global and carries over into the next scene, so it and the game speed
		// are put back to 1 before leaving.
		Time.timeScale = 1;
        GameManager.s_Inst._GameSpeed = 1f;

        // Loading is skipped once the app-quit object reports that its quit was pressed. With no
        // such object the scene always loads.
        if (null == GameManager.s_Inst._AppQuit || false == GameManager.s_Inst._AppQuit._IsQuitPressed)
            Application.LoadLevel("Scene_StageSelect");
    }

    protected void OnSaveAndQuit(Event2D e)
    {
        if (GamePlayUIManager.s_Inst._YesNoPopupScr._IsPopupShow)
            return;

		SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnSaveAndQuit._ClickSoundStr);

        // The popup is not opened while an app quit is pending. Otherwise yes runs OnYesSaveQuit
        // and no runs OnNoSaveQuit.
        if (null != GameManager.s_Inst._AppQuit && true == GameManager.s_Inst._AppQuit._IsQuitPressed)
            return;

		GamePlayUIManager.s_Inst._YesNoPopupScr.SetPopup(OnYesSaveQuit, OnNoSaveQuit, ePOPUP_TYPE.SaveAndQuitRemind);
    }

    public void OnYesSaveQuit(Event2D e)
    {
		GameManager.s_Inst._Resource.SaveContinueData(false);
		cUtility.WaitLoop(1f);
		Time.timeScale = 1;
		GameManager.s_Inst._GameSpeed = 1f;
		Application.LoadLevel("Scene_StageSelect");
    }

    /// <summary>
    /// Declining has nothing to do here, so the pause screen stays as it was.
    /// </summary>
    public void OnNoSaveQuit(Event2D e)
    {
    }

    /// <summary>
    /// Stops at the first AddClip failure, leaving the controls checked after it without a sound
    /// path.
    /// </summary>
    private bool InitButtonSounds()
    {
        string PATH = SoundManager.s_PATH_BUTTONSOUNDPATH;
        SoundManager soundManager = SoundManager.s_Inst;

        if (null == soundManager)
            return false;

        string path;

        if (null != _tglMute._OnSound && false == cUtility.IsEmptyString(_tglMute._OnSound.name))
        {
            path = PATH + _tglMute._OnSound.name;
            _tglMute._OnSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _tglMute._OffSound && false == cUtility.IsEmptyString(_tglMute._OffSound.name))
        {
            path = PATH + _tglMute._OffSound.name;
            _tglMute._OffSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _btnQuit._ClickSound && false == cUtility.IsEmptyString(_btnQuit._ClickSound.name))
        {
            path = PATH + _btnQuit._ClickSound.name;
            _btnQuit._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _btnResume._ClickSound && false == cUtility.IsEmptyString(_btnResume._ClickSound.name))
        {
            path = PATH + _btnResume._ClickSound.name;
            _btnResume._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _btnSaveAndQuit._ClickSound && false == cUtility.IsEmptyString(_btnSaveAndQuit._ClickSound.name))
        {
            path = PATH + _btnSaveAndQuit._ClickSound.name;
            _btnSaveAndQuit._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        return true;
    }
}
