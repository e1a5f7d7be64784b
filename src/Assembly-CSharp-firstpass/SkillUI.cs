/*
 * Drives the skill-point menu during play. Its buttons spend skill points through GameManager to
 * level aura skills (Insite, Haste, Might, HolyFreeze) or active skills (Meteor, IceStone). While
 * the menu is open, Update redraws the SP count and each skill's level text from the player's
 * cPlayerStat every frame. Haste, Might and HolyFreeze are moved aside while Insite is at level 0
 * and moved back to the positions recorded in Init once it rises. Back does not close the menu at
 * once: it sets a deadline that Update checks before asking GamePlayUIManager to close the skill
 * menu.
 */
using UnityEngine;

public class SkillUI : Screen2D
{
    // ==============
    // buttons
    // ==============
    public Button2D _btnInsite;
    public Button2D _btnHaste;
    public Button2D _btnMight;
    public Button2D _btnHolyFreeze;
    public Button2D _btnMeteor;
    public Button2D _btnIceStone;
    public Button2D _btnBack;
    // ==============
    // texts
    // ==============
    public TextMesh _txtSp;
    public TextMesh _txtInsiteLv;
    public TextMesh _txtMightLv;
    public TextMesh _txtHasteLv;
    public TextMesh _txtHolyFreezeLv;
    public TextMesh _txtMeteorLv;
    public TextMesh _txtIceStoneLv;

    // ==============
    // etc
    // ==============
    public cPlayerStat _PlayerStat;
    /// <summary>
    /// -9999 marks a position not yet recorded; Init overwrites all three with the buttons' actual
    /// local x.
    /// </summary>
    public float _OrigHasteXPos = -9999f;
    public float _OrigMightXPos = -9999f;
    public float _OrigHolyFreezeXPos = -9999f;
    /// <summary>
    /// The x positions Update writes to the three buttons each frame, either the recorded originals
    /// or s_BUTTON_HIDE_X_POSITION.
    /// </summary>
    public float _CurHasteXPos;
    public float _CurMightXPos;
    public float _CurHolyFreezeXPos;
    /// <summary>
    /// True while the three dependent level texts are shown. Update flips it only when Insite
    /// crosses between 0 and above, so the positions are swapped once per change.
    /// </summary>
    public bool _RenderTexts;
    /// <summary>
    /// Realtime deadline set by OnBack; once _bCloseEvented is true and this time has passed,
    /// Update closes the menu.
    /// </summary>
    public float _MenuCloseTime;
    public bool _IsSpRemain;
    public bool _bCloseEvented;

    // ==============
    // constants
    // ==============
    public static string s_MAX_STRING = ":MAX";
    public static string s_STRING_SP = "Sp : ";
    /// <summary>
    /// Local x given to the hidden buttons while Insite is at level 0.
    /// </summary>
    public static float s_BUTTON_HIDE_X_POSITION = -6000f;

    protected override void Init()
    {
        // ==============
        // buttons init
        // ==============
        _btnInsite.AddEventListener("press", OnInsite);
        _btnHaste.AddEventListener("press", OnHaste);
        _btnMight.AddEventListener("press", OnMight);
        _btnHolyFreeze.AddEventListener("press", OnHolyFreeze);
        _btnMeteor.AddEventListener("press", OnMeteor);
        _btnIceStone.AddEventListener("press", OnIceStone);
        _btnBack.AddEventListener("press", OnBack);

        // ==============
        // set original positions
        // ==============
        _OrigMightXPos = _btnMight.transform.localPosition.x;
        _OrigHasteXPos = _btnHaste.transform.localPosition.x;
        _OrigHolyFreezeXPos = _btnHolyFreeze.transform.localPosition.x;

        _CurMightXPos = _OrigMightXPos;
        _CurHasteXPos = _OrigHasteXPos;
        _CurHolyFreezeXPos = _OrigHolyFreezeXPos;

        // ==============
        // render init
        // ==============
        _bCloseEvented = false;
        _RenderTexts = true;

        // ==============
        // button sounds init
        // ==============
        bool isSuccess = InitButtonSounds();
        cUtility.Assert(isSuccess);
    }

    protected void Update()
    {
        if (false == IsOpen)
            return;

        // realtimeSinceStartup ignores Time.timeScale, so the close delay still runs out while the
        // game is paused or slowed.
        if (true == _bCloseEvented && _MenuCloseTime < Time.realtimeSinceStartup)
        {
            _bCloseEvented = false;
            GamePlayUIManager.s_Inst.OnCloseSkillMenu();
            return;
        }

        // The player stat is fetched on the first open frame and nothing is drawn until the next
        // frame. Every later step and the button handlers read _PlayerStat without a null check.
        if (null == _PlayerStat)
        {
            _PlayerStat = GameManager.s_Inst._PlayerScript._Stat;
            return;
        }

        _txtSp.text = s_STRING_SP + _PlayerStat._CurrSp.ToString();
        // Red when SP was flagged as remaining but has run out, yellow whenever the flag is false;
        // otherwise the color is left as it is.
        if (true == _IsSpRemain && false == IsSPRemained())
            _txtSp.renderer.material.color = Color.red;
        else if (false == _IsSpRemain)
            _txtSp.renderer.material.color = Color.yellow;
        // ==============
        // x positioning
        // ==============
        if (0 >= _PlayerStat._InsiteLv)
        {
            // With Insite at 0 the three dependent buttons and their texts are hidden. For
            // example, Insite going from 0 to 1 restores the recorded x positions on that frame
            // and sets _RenderTexts back to true.
            if (true == _RenderTexts)
            {
                _CurHasteXPos = s_BUTTON_HIDE_X_POSITION;
                _CurMightXPos = s_BUTTON_HIDE_X_POSITION;
                _CurHolyFreezeXPos = s_BUTTON_HIDE_X_POSITION;
                _RenderTexts = false;
            }
        }
        else
        {
            if (false == _RenderTexts)
            {
                _CurHasteXPos = _OrigHasteXPos;
                _CurMightXPos = _OrigMightXPos;
                _CurHolyFreezeXPos = _OrigHolyFreezeXPos;
                _RenderTexts = true;
            }
        }

		
		// Positions are reapplied every frame from the _Cur values, keeping each button's y and z.
		Vector3 pos = _btnHaste.transform.localPosition;
        pos.x = _CurHasteXPos;
        _btnHaste.transform.localPosition = pos;

        pos = _btnMight.transform.localPosition;
        pos.x = _CurMightXPos;
        _btnMight.transform.localPosition = pos;

        pos = _btnHolyFreeze.transform.localPosition;
        pos.x = _CurHolyFreezeXPos;
        _btnHolyFreeze.transform.localPosition = pos;
     
		_txtHasteLv.renderer.enabled = _RenderTexts;
        _txtMightLv.renderer.enabled = _RenderTexts;
        _txtHolyFreezeLv.renderer.enabled = _RenderTexts;

        UpdateSkillLevelString();
    }

    protected void OnInsite(Event2D e)
    {
        // A level of 0 skips the max lookup. For level 2, the list entry at index 2 decides
        // whether the skill is already maxed and the press is ignored.
        int lv = _PlayerStat._InsiteLv;

        if (false == IsSPRemained())
            return;

        if (0 < lv)
        {
            if (true == _PlayerStat._SkillInsiteList[lv].IsMaxSkill)
                return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnInsite._ClickSoundStr);
        // The level change itself is left to GameManager; Update picks up the new level and SP on
        // the next frame.
        GameManager.s_Inst.SkillAuraLevelUp(eSkillType.Insite);
    }

    protected void OnHaste(Event2D e)
    {
        int lv = _PlayerStat._HasteLv;

        if (false == IsSPRemained())
            return;

        if (0 < lv)
        {
            if (true == _PlayerStat._SkillHasteList[lv].IsMaxSkill)
                return;
        }
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnHaste._ClickSoundStr);
        GameManager.s_Inst.SkillAuraLevelUp(eSkillType.Haste);
    }

    protected void OnMight(Event2D e)
    {
        int lv = _PlayerStat._MightLv;

        if (false == IsSPRemained())
            return;

        if (0 < lv)
        {
            if (true == _PlayerStat._SkillMightList[lv].IsMaxSkill)
                return;
        }
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnMight._ClickSoundStr);
        GameManager.s_Inst.SkillAuraLevelUp(eSkillType.Might);
    }

    protected void OnHolyFreeze(Event2D e)
    {
        int lv = _PlayerStat._HolyFreezeLv;

        if (false == IsSPRemained())
            return;

        if (0 < lv)
        {
            if (true == _PlayerStat._SkillHolyFreezeList[lv].IsMaxSkill)
                return;
        }
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnHolyFreeze._ClickSoundStr);
        GameManager.s_Inst.SkillAuraLevelUp(eSkillType.HolyFreeze);
    }

    protected void OnMeteor(Event2D e)
    {
        int lv = _PlayerStat._MeteorLv;

        if (false == IsSPRemained())
            return;

        if (0 < lv)
        {
            if (true == _PlayerStat._SkillMeteorList[lv].IsMaxSkill)
                return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnMeteor._ClickSoundStr);
        // Meteor and IceStone use SkillActiveLevelUp instead of the aura call, after the same SP
        // and max checks.
        GameManager.s_Inst.SkillActiveLevelUp(eSkillType.Meteor);
    }

    protected void OnIceStone(Event2D e)
    {
        int lv = _PlayerStat._IceStoneLv;

        if (false == IsSPRemained())
            return;

        if (0 < lv)
        {
            if (true == _PlayerStat._SkillIceStoneList[lv].IsMaxSkill)
                return;
        }

        SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnIceStone._ClickSoundStr);
        GameManager.s_Inst.SkillActiveLevelUp(eSkillType.IceStone);
    }

    protected void OnBack(Event2D e)
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.position, _btnBack._ClickSoundStr);
        // The close waits GamePlayUIManager.s_MenuCloseInterval. Pressing Back again before it
        // fires only pushes the deadline later.
        _MenuCloseTime = Time.realtimeSinceStartup + GamePlayUIManager.s_MenuCloseInterval;
        _bCloseEvented = true;
    }

    private bool IsSPRemained()
    {
        // Any SP of 0 or below counts as none; for example _CurrSp 1 passes, while 0 or -1 fails.
        if (0 >= _PlayerStat._CurrSp)
            return false;

        return true;
    }

    private void UpdateSkillLevelString()
    {
        // Each lookup uses the current level as a list index only when it is in range. With 4
        // entries and level 3, the entry at 3 is read; at level 4 the data stays null and no MAX
        // suffix is added.
        SkillInsiteData insite = null;
        SkillHasteData haste = null;
        SkillMightData might = null;
        SkillHolyFreezeData holyFreeze = null;
        SkillMeteorData meteor = null;
        SkillIceStoneData iceStone = null;
        SkillShuffleData shuffle = null;

        // max check for level up
        if (_PlayerStat._SkillInsiteList.Count > _PlayerStat._InsiteLv)
            insite = _PlayerStat._SkillInsiteList[_PlayerStat._InsiteLv];

        if (_PlayerStat._SkillHasteList.Count > _PlayerStat._HasteLv)
            haste = _PlayerStat._SkillHasteList[_PlayerStat._HasteLv];

        if (_PlayerStat._SkillMightList.Count > _PlayerStat._MightLv)
            might = _PlayerStat._SkillMightList[_PlayerStat._MightLv];

        if (_PlayerStat._SkillHolyFreezeList.Count > _PlayerStat._HolyFreezeLv)
            holyFreeze = _PlayerStat._SkillHolyFreezeList[_PlayerStat._HolyFreezeLv];

        if (_PlayerStat._SkillMeteorList.Count > _PlayerStat._MeteorLv)
            meteor = _PlayerStat._SkillMeteorList[_PlayerStat._MeteorLv];

        if (_PlayerStat._SkillIceStoneList.Count > _PlayerStat._IceStoneLv)
            iceStone = _PlayerStat._SkillIceStoneList[_PlayerStat._IceStoneLv];

        if (_PlayerStat._SkillShuffleList.Count > _PlayerStat._ShuffleLv)
            shuffle = _PlayerStat._SkillShuffleList[_PlayerStat._ShuffleLv];

        // ==============
        // update ui
        // ==============
        _txtInsiteLv.text = _PlayerStat._InsiteLv.ToString();
        // The text starts as the bare level and gets s_MAX_STRING appended when that level's data
        // is maxed; for example, level 5 shows 5:MAX.
        if (null != insite)
        {
            if (true == insite.IsMaxSkill)
                _txtInsiteLv.text += s_MAX_STRING;
        }

        _txtHasteLv.text = _PlayerStat._HasteLv.ToString();
        if (null != haste)
        {
            if (true == haste.IsMaxSkill)
                _txtHasteLv.text += s_MAX_STRING;
        }

        _txtMightLv.text = _PlayerStat._MightLv.ToString();
        if (null != might)
        {
            if (true == might.IsMaxSkill)
                _txtMightLv.text += s_MAX_STRING;
        }

        _txtHolyFreezeLv.text = _PlayerStat._HolyFreezeLv.ToString();
        if (null != holyFreeze)
        {
            if (true == holyFreeze.IsMaxSkill)
                _txtHolyFreezeLv.text += s_MAX_STRING;
        }

        _txtMeteorLv.text = _PlayerStat._MeteorLv.ToString();
        if (null != meteor)
        {
            if (true == meteor.IsMaxSkill)
                _txtMeteorLv.text += s_MAX_STRING;
        }

        _txtIceStoneLv.text = _PlayerStat._IceStoneLv.ToString();
        if (null != iceStone)
        {
            if (true == iceStone.IsMaxSkill)
                _txtIceStoneLv.text += s_MAX_STRING;
        }
    }

    /// <summary>
    /// Each button with an assigned clip of non-empty name gets s_PATH_BUTTONSOUNDPATH plus the
    /// clip name, stored as its _ClickSoundStr and registered with AddClip. A button without a clip
    /// keeps its existing path. The first AddClip failure returns false at once, so buttons checked
    /// after it get no path.
    /// </summary>
    private bool InitButtonSounds()
    {
        string PATH = SoundManager.s_PATH_BUTTONSOUNDPATH;
        SoundManager soundManager = SoundManager.s_Inst;

        // Without a SoundManager nothing is registered and the assert in Init fails.
        if (null == soundManager)
            return false;

        string path;

        if (null != _btnInsite._ClickSound && false == cUtility.IsEmptyString(_btnInsite._ClickSound.name))
        {
            path = PATH + _btnInsite._ClickSound.name;
            _btnInsite._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _btnHaste._ClickSound && false == cUtility.IsEmptyString(_btnHaste._ClickSound.name))
        {
            path = PATH + _btnHaste._ClickSound.name;
            _btnHaste._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _btnMight._ClickSound && false == cUtility.IsEmptyString(_btnMight._ClickSound.name))
        {
            path = PATH + _btnMight._ClickSound.name;
            _btnMight._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _btnHolyFreeze._ClickSound && false == cUtility.IsEmptyString(_btnHolyFreeze._ClickSound.name))
        {
            path = PATH + _btnHolyFreeze._ClickSound.name;
            _btnHolyFreeze._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _btnMeteor._ClickSound && false == cUtility.IsEmptyString(_btnMeteor._ClickSound.name))
        {
            path = PATH + _btnMeteor._ClickSound.name;
            _btnMeteor._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _btnIceStone._ClickSound && false == cUtility.IsEmptyString(_btnIceStone._ClickSound.name))
        {
            path = PATH + _btnIceStone._ClickSound.name;
            _btnIceStone._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        if (null != _btnBack._ClickSound && false == cUtility.IsEmptyString(_btnBack._ClickSound.name))
        {
            path = PATH + _btnBack._ClickSound.name;
            _btnBack._ClickSoundStr = path;

            if (false == soundManager.AddClip(path))
                return false;
        }

        return true;
    }
}
