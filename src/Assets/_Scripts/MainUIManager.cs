/*
 * Holds the main menu's shared state: a static instance set at construction, the resource data
 * whose save file holds the options, the MainUI screen and the quit handler. Start calls Launch
 * and builds the resource data if none was assigned. It then pushes the saved mute and language
 * values into SoundManager and the toggles, and creates AppQuit last. MainUI reads s_Inst and
 * _AppQuit from its handlers, and Update and OnGUI forward to AppQuit each frame.
 */
using UnityEngine;

public class MainUIManager : Screen2DManager {
    public static MainUIManager s_Inst = null;
    
    // ----------------------    
    // var
    // ----------------------    
    public ResourceData _ResourceMgr;

    public MainUI       _MainUI;
    public AppQuit      _AppQuit;

    MainUIManager() {
        s_Inst = this;
    }
    // ----------------------    
    // public
    // ----------------------
    void Start() {
        
        Launch();

        if (null == _ResourceMgr) {
            _ResourceMgr = new ResourceData();
            if (!_ResourceMgr.InitializeForMainMenu()) {
                cUtility.Error("StageSelecUIManager::Start - ResourceMgr.InitializeForStageSelect Failed!");
                // An early return skips ApplyOptionData and AppQuit creation, leaving _AppQuit
                // null, which the screens treat as quit not pressed.
                return;
            }
        }

        ApplyOptionData();

        if( null == _AppQuit )
        {
            _AppQuit = new AppQuit();
        }
    }

    /// <summary>
    /// Also called after a save reset, so it must read the current save entity rather than cache
    /// it; mute is true only when saved as mute, language true only for Korean.
    /// </summary>
    public void ApplyOptionData() {
        bool val = false;

        if( _ResourceMgr._XMLSave._SaveData._Entity._IsMute )
        {
            val = true;
        }

        SoundManager.s_Inst.SetMute(val);
        _MainUI._tglMute.SetVal(val);

        val = false;
        if( _ResourceMgr._XMLSave._SaveData._Entity._Language == (int)eLanguage.Korea )
        {
            val = true;
        }

        _MainUI._tglLang.SetVal(val);
    }

    // ----------------------    
    // private
    // ----------------------
    private void Update()
    {
        if( null != _AppQuit && _AppQuit.InputUpdate() )
        {
            return;
        }
    }

    void OnGUI()
    {
        if( null != _AppQuit )
        {
            _AppQuit.OnGUI();
        }
    }

}
