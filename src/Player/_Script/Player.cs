/*
 * Runs the player character: it turns touches into ground moves or tower placement picks, walks
 * the character there, and tracks experience, MP, skill gauge, skill points and skill levels in
 * the shared _Stat object. Initialize (or InitializeForTutorial, which skips the level table and
 * skill data) must run before Update, because Update, ShowPlayer and the input methods read _Stat,
 * _Trans and the cached effects it sets. Each frame Update snaps the player to the ground on a
 * timer, dispatches on _Stat._eState, then applies the Holy Freeze aura. The small classes at the
 * end turn XML table rows into per-level player and skill data.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;

/// <summary>
/// Unity adds a CharacterController when this component is added; Initialize fetches it into
/// _Control for PlayerMoveToTarget.
/// </summary>
[RequireComponent (typeof (CharacterController))]
public class Player : MonoBehaviour
{
    public EffectManager    _EffectMgr;

    public cPlayerStat      _Stat;

    public AuraUpdater      _AuraScript;

    /// <summary>
    /// Row i holds the data for level i + 1, filled by InitPlayerTable; SetPlayerLevel and
    /// OnKilledMonster index it directly.
    /// </summary>
    public List<PlayerLevelTable>   _LevelTable = new List<PlayerLevelTable>();

    public ActiveSkillBase  _UsingSkill = null;     // End Is NULL.

    public Transform        _PickingPointer;        // Move Point Effect Object Ref.
    public Collider         _PickCollider;          // Monster Pick Sphere Collider Ref.
    public CharacterController  _Control;           // Unity CC 

    public float            _LastIdleStateTime;     // Idle State Time.
    public float            _EndTime;               // Idle-Wait or Hold end time.
    public float            _MoveVal;               // Move Character Move Value.

    public Vector3          _TargetPosition;        // Character Move Target Position. 

    public LayerMask        _PlaceLayerMask;        // Trans Mode Tower Detect Layer mask.
    public LayerMask        _GroundMask;            // Trans Mode World Detect Layer mask.
    public LayerMask        _CollisionMask;         // Trans Mode Other Collision object Detect Layer mask
                                                    // (this collision layer pass to ray, _GroundMask,
                                                    //  because world have a many troubles model objects.)

    public Animation        _Ani;                   // Player Model Animation Ref.
    public Transform        _Trans;                 // Player Transform Ref.

    public Transform        _PlaceEffect;               // Place mode could create object. effect object.
    public Transform        _PlaceDisableEffect;        // Place mode could not create object. effect object.

    public AudioClip        _Levelup;                   // Player Level up Sound Clip.
    /// <summary>
    /// Resource path registered with SoundManager in Start and later passed to PlayEffect; it stays
    /// null when no clip is assigned.
    /// </summary>
    private string          _LevelupPath;
    public AudioClip        _PickPointer;               // Move Picking Point Sound Clip.
    private string          _PickPointerPath;

    /// <summary>
    /// Seconds of unbroken Idle state before IdleUpdate switches to the idle-wait animation.
    /// </summary>
    public static float s_IDLE_WAIT_INTERVAL = 5f;
    /// <summary>
    /// Compared against Time.realtimeSinceStartup, so the ground snap throttle ignores time scale.
    /// </summary>
    public float        _NextHeightCheckTime = 0f;
    public static float s_HEIGHT_CHECK_INTERVAL = 0.1f;

    public float        _NextHolyFreezeCheckTime = 0f;
    public static float s_HOLYFREEZECHECK_INTERVAL = 0.2f;

    public static float s_MOVESTART_CHECKTIME = 0.35f;
    /// <summary>
    /// Zero means no tracked single touch; otherwise it is the real time after which a held touch
    /// counts as a drag move.
    /// </summary>
    public float        _MoveStartTime = 0f;

    /// <summary>
    /// While true, InputUpdate returns true before reading touches; nothing in this class sets it
    /// back to true.
    /// </summary>
    public bool         _IsHold;

	// Use this for initialization
	public void Start ()
    {
        // Caching Sound.
        if( null != _Levelup )
        {
            // Clips are cached by the path "Sound/" plus the clip name, which assumes the clip
            // sits under a Resources "Sound" folder with that name.
            _LevelupPath = "Sound/" + _Levelup.name;
            SoundManager.s_Inst.AddClip( _LevelupPath );
        }

        if( null != _PickPointer )
        {
            _PickPointerPath = "Sound/" + _PickPointer.name;
            SoundManager.s_Inst.AddClip( _PickPointerPath );
        }

        _IsHold = false;

    }

    /// <summary>
    /// Stat is created lazily so that stats assigned elsewhere are kept; SetPlayerData gives the
    /// stat object a back reference to this player.
    /// </summary>
    public void Initialize()
    {
        if( _Stat == null )
        {
            _Stat = new cPlayerStat();
            _Stat.SetPlayerData( this );
        }

        cUtility.Assert( null != _Stat );

        // A failed table load is only logged; setup continues with an empty _LevelTable, so later
        // level lookups would go out of range.
        if( !InitPlayerTable() )
        {
            cUtility.Error( "Player::Initialize - InitPlayerTable() Failed!" );
        }

        // Prefab data is cached before the skill lists are built from the XML skill list.
        ActiveSkillBase.CachePrefabDatas();

		_Stat.InitSkillData( GameManager.s_Inst._Resource._XMLSkillList );
		

        _Ani = this.animation;

        _Control = this.GetComponent< CharacterController >();
        cUtility.Assert( _Control );

        // The pick pointer and both placement effects are scene objects owned by this player; the
        // placement effects start hidden and are shown by PlaceModeInputUpdate.
        GameObject  PickObj = Instantiate( Resources.Load( "Effect/PickPointer" ) ) as GameObject;
        cUtility.Assert( PickObj );

        GameObject  PlaceObj = Instantiate( Resources.Load( "Effect/PlantEffect" ) ) as GameObject;
        cUtility.Assert( PlaceObj );

        _PlaceEffect = PlaceObj.transform;
        cUtility.Assert( _PlaceEffect );
        cUtility.EnableRender( _PlaceEffect, false );

        GameObject  PlaceDisableObj = Instantiate( Resources.Load( "Effect/PlantDisableEffect" ) ) as GameObject;
        cUtility.Assert( PlaceDisableObj );

        _PlaceDisableEffect = PlaceDisableObj.transform;
        cUtility.Assert( _PlaceDisableEffect );
        cUtility.EnableRender( _PlaceDisableEffect, false );

        _PickingPointer = PickObj.transform;

        Transform PickColliderTrans = transform.FindChild( "PickingCollider" );
        cUtility.Assert( PickColliderTrans );
        _PickCollider = PickColliderTrans.collider;
        cUtility.Assert( _PickCollider );  

        _Trans = transform;

        // The two layer bits differ, so adding them equals a bitwise OR; both layers block tower
        // placement.
        _PlaceLayerMask = ( 1 << LayerMask.NameToLayer( "Object" ) ) +
                          ( 1 << LayerMask.NameToLayer( "Tower" ) );

        _GroundMask = ( 1 << LayerMask.NameToLayer("Ground") );

        _CollisionMask = ( 1 << LayerMask.NameToLayer( "Collision" ) );
    }

    /// <summary>
    /// Same component and effect setup as Initialize, but it loads neither the level table nor
    /// skill data, so SetPlayerLevel and ApplyPlayerSkill with positive levels rely on those being
    /// filled elsewhere.
    /// </summary>
    public void InitializeForTutorial()
    {
        if( _Stat == null )
        {
            _Stat = new cPlayerStat();
            _Stat.SetPlayerData( this );
        }

        cUtility.Assert( null != _Stat );

        _Ani = this.animation;

        _Control = this.GetComponent< CharacterController >();
        cUtility.Assert( _Control );

        GameObject  PickObj = Instantiate( Resources.Load( "Effect/PickPointer" ) ) as GameObject;
        cUtility.Assert( PickObj );

        GameObject  PlaceObj = Instantiate( Resources.Load( "Effect/PlantEffect" ) ) as GameObject;
        cUtility.Assert( PlaceObj );

        _PlaceEffect = PlaceObj.transform;
        cUtility.Assert( _PlaceEffect );
        cUtility.EnableRender( _PlaceEffect, false );

        GameObject  PlaceDisableObj = Instantiate( Resources.Load( "Effect/PlantDisableEffect" ) ) as GameObject;
        cUtility.Assert( PlaceDisableObj );

        _PlaceDisableEffect = PlaceDisableObj.transform;
        cUtility.Assert( _PlaceDisableEffect );
        cUtility.EnableRender( _PlaceDisableEffect, false );

        _PickingPointer = PickObj.transform;

        Transform PickColliderTrans = transform.FindChild( "PickingCollider" );
        cUtility.Assert( PickColliderTrans );
        _PickCollider = PickColliderTrans.collider;
        cUtility.Assert( _PickCollider );  

        _Trans = transform;

        _PlaceLayerMask = ( 1 << LayerMask.NameToLayer( "Object" ) ) +
                          ( 1 << LayerMask.NameToLayer( "Tower" ) );

        _GroundMask = ( 1 << LayerMask.NameToLayer("Ground") );

        _CollisionMask = ( 1 << LayerMask.NameToLayer( "Collision" ) );

    }

    /// <summary>
    /// Level is 1-based: level 1 reads _LevelTable[0]. Level 0 or a level above the table size
    /// throws.
    /// </summary>
    public void SetPlayerLevel( int Level, int CurExp, int CurSp )
    {
        cUtility.Assert( null != _Stat );

        _Stat.SetPlayerLevel( CurExp, _LevelTable[Level - 1] );
        _Stat._CurrSp = CurSp;
    }

    /// <summary>
    /// Restores saved skill levels. For the four passive skills a value of zero or less leaves the
    /// current level untouched; each level indexes its data list at level - 1, so level 3 reads
    /// entry 2. The three active skill levels are stored as given, even when zero.
    /// </summary>
    public void ApplyPlayerSkill( int Insite, int Might, int Haste, int HolyFreeze, int Meteor, int IceStone, int Shuffle )
    {
        // Aura 도 지금 만들어 주고.
        if( 0 < Insite )
        {
            _Stat._InsiteLv = Insite;
            // _AuraRange must be set before CreateAuraObject, which reads it to size the aura.
            _Stat._AuraRange = _Stat._SkillInsiteList[_Stat._InsiteLv - 1].Range;
            _AuraScript = CreateAuraObject( _Stat._InsiteLv );
        }

        if( 0 < Haste )
        {
            _Stat._HasteLv = Haste;
            _Stat._HasteRate = _Stat._SkillHasteList[_Stat._HasteLv - 1].SpeedRate;
        }

        if( 0 < Might )
        {
            _Stat._MightLv = Might;
            _Stat._MightRate = _Stat._SkillMightList[_Stat._MightLv - 1].AttackIncrease;
        }

        if( 0 < HolyFreeze )
        {
            _Stat._HolyFreezeLv = HolyFreeze;
            _Stat._HolyFreezeRate = _Stat._SkillHolyFreezeList[_Stat._HolyFreezeLv - 1].HolyFreeze;
        }

        _Stat._MeteorLv = Meteor;
        _Stat._IceStoneLv = IceStone;
        _Stat._ShuffleLv = Shuffle;
    }

    public void ShowPlayer( bool bShow )
    {
        RecursiveSetRender( _Trans, bShow );
    }

    /// <summary>
    /// Walks every descendant depth first; objects without a renderer are skipped but their
    /// children are still visited.
    /// </summary>
    void RecursiveSetRender( Transform Trans, bool  bShow )
    {
        if( null != Trans.renderer )
        {
            Trans.renderer.enabled = bShow;
        }

        foreach( Transform RecChild in Trans )
        {
            RecursiveSetRender( RecChild, bShow );
        }
    }

    public void Update()
    {
        Vector3 NewHeight;

        // Throttled to once every 0.1 s; on skipped frames or when no ground is found the position
        // is left unchanged.
        if( GetHeightByWorldPosition( _Trans.position, out NewHeight, true ) )
        {
            _Trans.position = NewHeight;
        }

        switch( _Stat._eState )
        {
            case ePlayerState.Idle:
                IdleUpdate();
                break;

            case ePlayerState.Moveing:
                MoveUpdate();
                break;

            case ePlayerState.Placeing:
                PlaceingUpdate();
                break;

            // Both placement states share one update; PlaceModeUpdate tells them apart.
            case ePlayerState.PlaceMode:
            case ePlayerState.PlaceModePicked:
                PlaceModeUpdate();
                break;

            case ePlayerState.Upgrade:
                UpgradeUpdate();
                break;

            case ePlayerState.ActiveSkill:
                ActiveSkillUseUpdate();
                break;
        }

        // 몬스터 플레이어와의 거리 체크로 인한 Setting 이라, 별도로 체크
        UpdateCheckHolyFreeze();
    }

    public void OnDestroy()
    {
    }

    /// <summary>
    /// Returns false when the touch was used (active skill input, pending tap, or a started move)
    /// and true when it was not: hold, no or several fingers, or a pick that missed the ground. A
    /// touch that ends within 0.35 s of starting is a tap that moves once; a touch held longer
    /// moves toward the finger every frame until release. Example: Began at 10.0 sets 10.35; Ended
    /// at 10.2 takes the third branch and moves with the pick sound.
    /// </summary>
    public bool InputUpdate()
    {
        //Hold 0  움직이기
        
        if( _Stat._eState == ePlayerState.ActiveSkill )
        {
            // During an active skill every touch goes to the skill and none to movement.
            _UsingSkill.WaitInputUpdate();
            return false;
        }

        if( _IsHold == true )
        {
            return true;
        }
        
        int             FingerCnt   = cUtility.GetTouchCnt();

        // Any finger count but one cancels a pending tap, so a two-finger gesture never turns into
        // a move.
        if( FingerCnt != 1 )
        {
            _MoveStartTime = 0f;
            return true;
        }

        Vector2         ScrPos      = cUtility.GetTouchPos( 0 );
        TouchPhase      eInputPhase = cUtility.GetTouchPhase( 0 );

        // Past the 0.35 s deadline a held touch retargets the move each frame; Ended is excluded
        // here so release falls to the branch that plays the sound.
        if( eInputPhase != TouchPhase.Ended &&
            0f != _MoveStartTime &&
            _MoveStartTime < Time.realtimeSinceStartup )
        {
            return InputUpdateMoveCheck( eInputPhase, ScrPos );
        }
        else if( eInputPhase == TouchPhase.Began )
        {
            _MoveStartTime = Time.realtimeSinceStartup + s_MOVESTART_CHECKTIME;
        }
        else if( eInputPhase == TouchPhase.Ended && 
                 0f != _MoveStartTime )
        {
                _MoveStartTime = 0f;
                return InputUpdateMoveCheck( eInputPhase, ScrPos );                   
        }
        

        return false;
    }

    /// <summary>
    /// Returns true when the pick is rejected and false when the move was started, matching
    /// InputUpdate's meaning.
    /// </summary>
    public bool InputUpdateMoveCheck( TouchPhase eInputPhase, Vector2 ScrPos )
    {
        Ray             PickRay     = Camera.mainCamera.ScreenPointToRay( ScrPos );
        Vector3         WorldPos    = Vector3.zero;

        if( !GetWorldPosByWorldRay( PickRay, out WorldPos ) )
        {
            return true;
        }
        
        _TargetPosition  = WorldPos;
        _PickingPointer.position = _TargetPosition;

        cUtility.EnableRender( _PickingPointer, true );

        // The pick sound plays only on release, not on every frame of a drag.
        if( TouchPhase.Ended == eInputPhase )
        {
            SoundManager.s_Inst.PlayEffect( _TargetPosition, _PickPointerPath );
        }

        ChangeState( ePlayerState.Moveing );
        return false;
    }

    /// <summary>
    /// Only a single-finger release picks a spot. The hit point is snapped to the grid; a blocked
    /// cell shows the disabled effect and stays in PlaceMode, a free one becomes the walk target
    /// under PlaceModePicked.
    /// </summary>
    public void PlaceModeInputUpdate()
    {
        int             FingerCnt   = cUtility.GetTouchCnt();

        if( FingerCnt != 1 )
        {
            return;
        }

        Vector2         ScrPos      = cUtility.GetTouchPos( 0 );
        TouchPhase      eInputPhase = cUtility.GetTouchPhase( 0 );

        Ray             PickRay     = Camera.mainCamera.ScreenPointToRay( ScrPos );

        if( TouchPhase.Ended != eInputPhase )
        {
            return;
        }

        Vector3         WorldPos    = Vector3.zero;

        if( !GetWorldPosByWorldRay( PickRay, out WorldPos ) )
        {
            return;
        }

        Vector3         SetPos      = cUtility.GetGridPosition( WorldPos );

        if( false == CheckTowerPlaceAble( SetPos ) )
        {
            _PlaceDisableEffect.position = SetPos;
            cUtility.EnableRender( _PlaceDisableEffect, true );
            cUtility.EnableRender( _PlaceEffect, false );

            ChangeState( ePlayerState.PlaceMode );
        }
        else
        {
            _TargetPosition  = SetPos;

            _PlaceEffect.position   = SetPos;
            cUtility.EnableRender( _PlaceEffect, true );
            cUtility.EnableRender( _PlaceDisableEffect, false );

            ChangeState( ePlayerState.PlaceModePicked );
        }
    }

    /// <summary>
    /// Every state change restarts the idle timer, so IdleUpdate waits a full 5 s again before the
    /// wait animation.
    /// </summary>
    public void ChangeState( ePlayerState eState )
    {
        // Leaving Moveing moves the target to where the player now stands, dropping the unreached
        // pick.
        if( _Stat._eState == ePlayerState.Moveing && eState != ePlayerState.Moveing )
        {
            _TargetPosition  = _Trans.position;
        }

        _Stat._eState = eState;
        _LastIdleStateTime = Time.time;
    }

    /// <summary>
    /// MP and skill gauge are granted even when experience stops. A zero next-level threshold skips
    /// experience gain.
    /// </summary>
    public void OnKilledMonster( int GiveExp, int GiveMp, int GiveSG )
    {
        MPAdd( GiveMp ); 
        SGAdd( GiveSG );

        if( 0 == _Stat._NextLevelExp )
        {
            return;
        }

        _Stat._CurrExp += GiveExp;

        if( _Stat._NextLevelExp <= _Stat._CurrExp )
        {
            // Surplus experience carries over: threshold 100, current 90, gain 25 gives 115 and
            // passes 15 to the new level.
            int     SumExpLevelup = _Stat._CurrExp - _Stat._NextLevelExp;

            // With 1-based levels, indexing by the current level picks the row of the following
            // level.
            _Stat.LevelupPlayer( SumExpLevelup, _LevelTable[_Stat._PlayerLevel] );

            GameManager.s_Inst.SavePlayerData();

            SoundManager.s_Inst.PlayEffect( _Trans.position, _LevelupPath );
        }
    }
    
    /// <summary>
    /// Costs one skill point per successful call, taken only after _Stat accepts the level up.
    /// Skills other than Insite need Insite at level 1 or more first.
    /// </summary>
    public bool SkillAuraLevelUp( eSkillType Ty )
    {
        if( 0 >= _Stat._CurrSp )
        {
            return false;
        }

        if( 0 >= _Stat._InsiteLv && Ty != eSkillType.Insite )
        {
            return false;
        }

        if( !_Stat.SetSkillLevelUp( Ty ) )
        {
            return false;
        }

        if( Ty == eSkillType.Insite && 0 < _Stat._InsiteLv )
        {
            // CreateAuraObject stores the new aura in _AuraScript itself, so its return value is
            // not needed here.
            if( null == _AuraScript )
            {
                CreateAuraObject( _Stat._InsiteLv );
            }
            else
            {
                // An existing aura is rescaled to the current _AuraRange instead of being rebuilt.
                _AuraScript.ResetScale( _Stat._AuraRange );
            }
        }

        _Stat._CurrSp--;

        return true;
    }

    /// <summary>
    /// Same point rule as SkillAuraLevelUp without the Insite prerequisite; _Stat decides whether
    /// the level can rise.
    /// </summary>
    public bool SkillActiveLevelUp( eSkillType Type )
    {
        if( 0 >= _Stat._CurrSp )
        {
            return false;
        }

        if( !_Stat.SetSkillLevelUp( Type ) )
        {
            return false;
        }

        _Stat._CurrSp--;

        return true;
    }

    /// <summary>
    /// After 5 s in Idle the wait clip plays once: _EndTime is set to its length past now, and once
    /// that passes the timer restarts. Example: idle from t = 0 with a 2 s clip gives the wait
    /// animation from just after t = 5 to about t = 7, then normal idle until about t = 12.
    /// </summary>
    private void IdleUpdate()
    {
        if( _LastIdleStateTime + s_IDLE_WAIT_INTERVAL < Time.time )
        {
            _Ani.CrossFade( _Stat._PlayerIdle_Wait.name );

            if( _EndTime == 0.0f )
            {
                _EndTime = _Ani[_Stat._PlayerIdle_Wait.name].length + Time.time;
            }
            else if( _EndTime < Time.time )
            {
                _EndTime = 0.0f;
                _LastIdleStateTime = Time.time;
            }
        }
        else
        {
            _Ani.CrossFade( _Stat._PlayerIdle.name );
        }
    }

    private void MoveUpdate()
    {
        // On arrival the pick pointer is hidden and the player returns to Idle.
        if( PlayerMoveToTarget( ) )
        {
            cUtility.EnableRender( _PickingPointer, false );
            ChangeState( ePlayerState.Idle );
        }
    }

    private void PlaceingUpdate()
    {
    }

    private void UpgradeUpdate()
    {
    }

    private void ActiveSkillUseUpdate()
    {
        // _UsingSkill is checked after Update because SetDisableActiveSkillUse clears it and sets
        // Idle.
        _UsingSkill.Update();

        if( null != _UsingSkill )
        {
            _Ani.CrossFade( _UsingSkill._CurrAni.name );
        }
    }

    /// <summary>
    /// Runs in every state: every 0.2 s each monster within _AuraRange gets the Holy Freeze rate.
    /// It does nothing until Holy Freeze is at least level 1 or while there is no monster manager.
    /// </summary>
    private void UpdateCheckHolyFreeze()
    {
        if( 0 >= _Stat._HolyFreezeLv )
        {
            return;
        }

        if( _NextHolyFreezeCheckTime < Time.time && null != GameManager.s_Inst._MonsterMgr )
        {
            _NextHolyFreezeCheckTime = Time.time + s_HOLYFREEZECHECK_INTERVAL;

            List<MonsterAI>     MonList = null;
            GameManager.s_Inst._MonsterMgr.GetMonstersByRange( _Trans.position, _Stat._AuraRange, out MonList );

            foreach( MonsterAI Each in MonList )
            {
                Each.SetHolyFreezeByPlayer( _Stat._HolyFreezeRate );
            }
        }
    }

    private void PlaceModeUpdate()
    {
        // PlaceMode without a valid pick just idles in place.
        if( _Stat._eState != ePlayerState.PlaceModePicked )
        {
            IdleUpdate();
            return;
        }

        // Once within reach of the picked cell the tower request is sent, and again on each frame
        // the state stays PlaceModePicked.
        if( PlayerMoveToTarget( ) )
        {
            GamePlayUIManager.s_Inst.PlaceTowerRequest();
        }
    }

    /// <summary>
    /// Returns true once the player is within 0.5 units of the target, measured in 3D including
    /// height.
    /// </summary>
    private bool PlayerMoveToTarget()
    {
        // Speed eases toward _Stat._MoveSpeed instead of jumping; nothing in this class resets
        // _MoveVal, so a new move starts at the last speed.
        _MoveVal    = Mathf.Lerp( _MoveVal, _Stat._MoveSpeed, _Stat._SpeedSmoothing * Time.deltaTime );

        Vector3      TargetDir    = _TargetPosition - _Trans.position;
        // Direction is flattened to the ground plane so the player neither tilts nor climbs toward
        // a higher or lower target; height comes from the ground snap in Update.
        TargetDir.y = 0.0f;
        TargetDir.Normalize();

        Vector3      Delta        = TargetDir * _MoveVal * Time.deltaTime;
        _Control.Move( Delta );

        _Trans.rotation = Quaternion.LookRotation( TargetDir );
        // Animation playback speed follows the controller's real velocity, clamped to 0 to 1, so a
        // blocked player animates slowly.
        _Ani[ _Stat._PlayerMoveing.name ].speed = Mathf.Clamp( _Control.velocity.magnitude, 0.0f, 1.0f );
        _Ani.CrossFade( _Stat._PlayerMoveing.name );

        if( (_TargetPosition - _Trans.position).magnitude <= 0.5f )
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// Clamps only the upper bound: max 100, current 95, adding 10 gives 100. Negative amounts are
    /// not clamped at zero.
    /// </summary>
    private void MPAdd( int Mp )
    {
        _Stat._CurrMp += Mp;

        if( _Stat._MaxMp < _Stat._CurrMp )
        {
            _Stat._CurrMp = _Stat._MaxMp;
        }
    }

    /// <summary>
    /// Same upward clamp as MPAdd, against the current skill gauge cap.
    /// </summary>
    private void SGAdd( int SG )
    {
        _Stat._CurrSG += SG;

        if( _Stat._CurrMaxSG < _Stat._CurrSG )
        {
            _Stat._CurrSG = _Stat._CurrMaxSG;
        }
    }

    /// <summary>
    /// Builds one PlayerLevelTable per XML row. The last row is flagged as max level, so with 30
    /// rows index 29 gets the flag. A failing row clears the whole list and returns false, so a
    /// partial table never remains.
    /// </summary>
    private bool InitPlayerTable()
    {
        PlayerTable         Table    = GameManager.s_Inst._Resource._XMLPlayerTable;
        int                 TableCnt = Table.GetSize();
        
        for( int i = 0; i < TableCnt; ++i )
        {
            PlayerTableDataSetEntity    LocalEntity = Table.Get( i );

            PlayerLevelTable    NewTable = new PlayerLevelTable();

            if( !NewTable.Initialize( LocalEntity ) )
            {
                cUtility.Error( "Player::InitPlayerTable - NewTable.Initialize() Failed!" );
                _LevelTable.Clear();
                return false;
            }

            if( i >= TableCnt - 1 ) 
            {
                NewTable._IsMaxLevel = true;
            } 
            _LevelTable.Add( NewTable );
        }

        return true;

    }

    /// <summary>
    /// Spawns the aura effect, stores its AuraUpdater in _AuraScript and sizes it from
    /// _Stat._AuraRange.
    /// </summary>
    private AuraUpdater CreateAuraObject( int InsiteLv )
    {
        GameObject     AuraObject    = Instantiate( Resources.Load( "Effect/Skill_Oora_01" ) ) as GameObject;
        cUtility.Assert( AuraObject );

        _AuraScript = AuraObject.GetComponent< AuraUpdater >();
        cUtility.Assert( _AuraScript );
        
        _AuraScript.Initialize( this, _Stat._AuraRange );

        return _AuraScript;
    }

    /// <summary>
    /// Casts from 50 units above the position straight down for 100 units, so ground from 50 above
    /// to 50 below is found. When timed, at most one cast runs every 0.1 s of real time; skipped
    /// calls return false with retPos at zero.
    /// </summary>
    public bool GetHeightByWorldPosition( Vector3 PlayerPos, out Vector3 retPos, bool bCheckByTimer )
    {
        retPos = Vector3.zero;

        if( bCheckByTimer )
        {
            if( _NextHeightCheckTime < Time.realtimeSinceStartup )
            {
                _NextHeightCheckTime = Time.realtimeSinceStartup + s_HEIGHT_CHECK_INTERVAL;
            }
            else
            {
                return false;
            }
        }
        
        Vector3     ReqPos  = PlayerPos;
        ReqPos.y += 50.0f;

        RaycastHit      pHit;
        if( !Physics.Raycast( ReqPos, Vector3.down, out pHit, 100f, _GroundMask ) )
        {
            return false;
        }

        retPos  = pHit.point;
        
        return true;
    }

    /// <summary>
    /// Returns false when the skill gauge is below the level's requirement; the gauge is only
    /// compared here, not deducted. The level must be at least 1, since data is read at level - 1.
    /// The state is set directly rather than through ChangeState, so the idle timer and move target
    /// are left alone.
    /// </summary>
    public bool SetActiveSkillUse( eSkillType Type )
    {
        switch( Type )
        {
            case eSkillType.Meteor:
                {
                    SkillMeteorData      DataRef = _Stat._SkillMeteorList[ _Stat._MeteorLv - 1 ];

                    if( DataRef.SkillGageReq > _Stat._CurrSG )
                    {
                        return false;
                    }

                    _UsingSkill     = new ActiveSkillMeteor( this );
                    _UsingSkill.Initialize( DataRef );
                }
                break;

            case eSkillType.IceStone:
                {
                    SkillIceStoneData      DataRef = _Stat._SkillIceStoneList[ _Stat._IceStoneLv - 1 ];

                    if( DataRef.SkillGageReq > _Stat._CurrSG )
                    {
                        return false;
                    }

                    _UsingSkill     = new ActiveSkillIceStone( this );
                    _UsingSkill.Initialize( DataRef );
                }
                break;

            case eSkillType.Shuffle:
                {
                    SkillShuffleData      DataRef = _Stat._SkillShuffleList[ _Stat._ShuffleLv - 1 ];

                    if( DataRef.SkillGageReq > _Stat._CurrSG )
                    {
                        return false;
                    }

                    _UsingSkill     = new ActiveSkillShuffle( this );
                    _UsingSkill.Initialize( DataRef );
                }
                break;

            default:
                cUtility.Assert( false );
                break;
        }

        _Stat._eState = ePlayerState.ActiveSkill;

        return true;
    }

    /// <summary>
    /// Only leaves the skill when one is active; calling it in another state changes nothing.
    /// </summary>
    public void SetDisableActiveSkillUse()
    {
        if( ePlayerState.ActiveSkill == _Stat._eState )
        {
            _Stat._eState = ePlayerState.Idle;
            _UsingSkill = null;
        }
    }

    /// <summary>
    /// The collision check uses no distance order: any Collision layer hit within 100 units rejects
    /// the pick, even if ground lies nearer.
    /// </summary>
    public bool GetWorldPosByWorldRay( Ray WorldRay, out Vector3 retPickPos )
    {  
        retPickPos = Vector3.zero;

        if( Physics.Raycast( WorldRay, 100f, _CollisionMask ) )
        {
            return false;
        }

        RaycastHit      pHit;
        if( !Physics.Raycast( WorldRay, out pHit, 100f, _GroundMask ) )
        {
            return false;
        }

        retPickPos = pHit.point;
        return true;
    }

    /// <summary>
    /// Casts down from 10 units above the cell for 50 units, so any Object or Tower collider
    /// between 10 above and 40 below blocks placement.
    /// </summary>
    public bool CheckTowerPlaceAble( Vector3 Pos )
    {
        Vector3 Dir = Vector3.zero;
        Dir.y = -1.0f;

        Vector3     ReqPos = Pos;
        ReqPos.y += 10.0f;

        if( Physics.Raycast( ReqPos, Dir, 50f, _PlaceLayerMask.value ) )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Selling a tower refunds MP under the same max MP clamp.
    /// </summary>
    public void TowerSold( int Mp )
    {
        MPAdd( Mp );
    }
}

/// <summary>
/// One row of the level table: experience to the next level, max MP and skill points granted at
/// that level.
/// </summary>
public class PlayerLevelTable
{
	public int		_Level;
	public int		_NextExp;
	public int		_MaxMP;
	public int		_AddSp;
	public bool		_IsMaxLevel;

	public PlayerLevelTable()
	{
	}

	/// <summary>
	/// Values go through double before truncation, so "12.0" reads as 12. Parsing here uses the
	/// current culture, unlike the float fields below that pass InvariantCulture. It either returns
	/// true or throws on a bad number.
	/// </summary>
	public bool Initialize( PlayerTableDataSetEntity Data )
	{
		_Level   = (int)double.Parse( Data.cLevel );
		_NextExp = (int)double.Parse( Data.cExp );
		_MaxMP   = (int)double.Parse( Data.cMaxMP );
		_AddSp   = (int)double.Parse( Data.cAddSP );

		_IsMaxLevel      = false;

		return true;
	}
}

/// <summary>
/// Per-level data of the aura range skill; Range feeds _Stat._AuraRange in ApplyPlayerSkill.
/// </summary>
public class SkillInsiteData
{
	public string		NameE;
	public string		NameK;
	public int			SkillPointReq;
	public float		Range;
	public bool			IsMaxSkill;

	public SkillInsiteData( SkillListDataSetEntity Data  )
	{
		NameE                   = Data.cNameE;
		NameK                   = Data.cNameK;
		SkillPointReq           = (int)double.Parse( Data.cSkillPointRequire);
		Range                   = (float)double.Parse( Data.cAddAuraRange, CultureInfo.InvariantCulture );
		// Any value that truncates to nonzero marks the last level; 0.5 truncates to 0 and counts
		// as false.
		IsMaxSkill              = ( (int)double.Parse( Data.cIsMaxSkill ) ) == 0 ? false : true;
	}		
}

/// <summary>
/// Per-level Haste data; SpeedRate is copied into _Stat._HasteRate.
/// </summary>
public class SkillHasteData
{
	public string		NameE;
	public string		NameK;
	public int			SkillPointReq;
	public float		SpeedRate;
	public bool			IsMaxSkill;

	public SkillHasteData( SkillListDataSetEntity Data  )
	{
		NameE                   = Data.cNameE;
		NameK                   = Data.cNameK;
		SkillPointReq           = (int)double.Parse( Data.cSkillPointRequire);
		SpeedRate               = (float)double.Parse( Data.cAddAttSpeedRate, CultureInfo.InvariantCulture );
		IsMaxSkill              = ( (int)double.Parse( Data.cIsMaxSkill ) ) == 0 ? false : true;
	}		
}

/// <summary>
/// Per-level Might data; AttackIncrease is copied into _Stat._MightRate.
/// </summary>
public class SkillMightData
{
	public string		NameE;
	public string		NameK;
	public int			SkillPointReq;
	public float		AttackIncrease;
	public bool			IsMaxSkill;

	public SkillMightData( SkillListDataSetEntity Data  )
	{
		NameE                   = Data.cNameE;
		NameK                   = Data.cNameK;
		SkillPointReq           = (int)double.Parse( Data.cSkillPointRequire);
		AttackIncrease          = (float)double.Parse( Data.cAddAttRate, CultureInfo.InvariantCulture );
		IsMaxSkill              = ( (int)double.Parse( Data.cIsMaxSkill ) ) == 0 ? false : true;
	}		
}

/// <summary>
/// Per-level Holy Freeze data; its rate is what UpdateCheckHolyFreeze passes to nearby monsters.
/// </summary>
public class SkillHolyFreezeData
{
	public string		NameE;
	public string		NameK;
	public int			SkillPointReq;
	public float		HolyFreeze;
	public bool			IsMaxSkill;

	public SkillHolyFreezeData( SkillListDataSetEntity Data  )
	{
		NameE                   = Data.cNameE;
		NameK                   = Data.cNameK;
		SkillPointReq           = (int)double.Parse( Data.cSkillPointRequire);
		HolyFreeze              = (float)double.Parse( Data.cHolyFreeze, CultureInfo.InvariantCulture );
		IsMaxSkill              = ( (int)double.Parse( Data.cIsMaxSkill ) ) == 0 ? false : true;
	}		
}

/// <summary>
/// Per-level Meteor data; SkillGageReq is the gauge SetActiveSkillUse requires before casting.
/// </summary>
public class SkillMeteorData
{
	public string		NameE;
	public string		NameK;
	public int			SkillPointReq;
	public float		SkillRange;
	public float		SkillAttack;
	public int			SkillGageReq;
	public bool			IsMaxSkill;

	public SkillMeteorData( SkillListDataSetEntity Data  )
	{
		NameE                   = Data.cNameE;
		NameK                   = Data.cNameK;
		SkillPointReq           = (int)double.Parse( Data.cSkillPointRequire);
		SkillRange              = (float)double.Parse( Data.cSkillRange, CultureInfo.InvariantCulture );
		SkillAttack             = (float)double.Parse( Data.cSkillAttack, CultureInfo.InvariantCulture );
		SkillGageReq            = (int)double.Parse( Data.cSkillGage );
		IsMaxSkill              = ( (int)double.Parse( Data.cIsMaxSkill ) ) == 0 ? false : true;
	}		
}

public class SkillIceStoneData
{
	public string		NameE;
	public string		NameK;
	public int			SkillPointReq;
	public float		SkillRange;
	public float		SkillAttack;
	public int			SkillGageReq;
	public bool			IsMaxSkill;

	/// <summary>
	/// These two statics are shared by every Ice Stone level and are not read from the table.
	/// </summary>
	public static float s_FREEZERATE  = 1.5f;
	public static float s_FREEZETIME  = 8.0f;

	public SkillIceStoneData( SkillListDataSetEntity Data  )
	{
		NameE                   = Data.cNameE;
		NameK                   = Data.cNameK;
		SkillPointReq           = (int)double.Parse( Data.cSkillPointRequire);
		SkillRange              = (float)double.Parse( Data.cSkillRange, CultureInfo.InvariantCulture );
		SkillAttack             = (float)double.Parse( Data.cSkillAttack, CultureInfo.InvariantCulture );
		SkillGageReq            = (int)double.Parse( Data.cSkillGage );
		IsMaxSkill              = ( (int)double.Parse( Data.cIsMaxSkill ) ) == 0 ? false : true;
	}		
}

/// <summary>
/// Per-level Shuffle data, which has a hold time and no range field.
/// </summary>
public class SkillShuffleData
{
	public string		NameE;
	public string		NameK;
	public int			SkillPointReq;
	public float		SkillAttack;
	public int			SkillGageReq;
	public float		HoldTime;
	public bool			IsMaxSkill;

	public SkillShuffleData( SkillListDataSetEntity Data  )
	{
		NameE                   = Data.cNameE;
		NameK                   = Data.cNameK;
		SkillPointReq           = (int)double.Parse( Data.cSkillPointRequire);
		SkillAttack             = (float)double.Parse( Data.cSkillAttack, CultureInfo.InvariantCulture );
		SkillGageReq            = (int)double.Parse( Data.cSkillGage );
		HoldTime                = (float)double.Parse( Data.cHoldTime, CultureInfo.InvariantCulture );
		IsMaxSkill              = ( (int)double.Parse( Data.cIsMaxSkill ) ) == 0 ? false : true;
	}		
}
