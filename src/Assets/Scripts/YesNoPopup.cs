/*
 * Shows a yes/no question, chosen by ePOPUP_TYPE, in Korean or English. The popup holds the
 * caller's two handlers until either button is pressed. The press closes the popup, clears both
 * handlers and then calls the handler of the pressed button. Because the handlers are cleared, a
 * later press calls nothing until SetPopup runs again.
 */
using UnityEngine;

// YES / NO 질문 팝업 : 어느 버튼이든 팝업을 닫고 그 버튼의 처리를 부른다.
public class YesNoPopup : Screen2D
{
	// ePOPUP_TYPE 순서 : Continue, RemoveContinue, SaveAndQuitRemind, WarpRemind
	public static string[]		s_QUESTION_EN		= {	"Continue the saved game?",
														"The saved game will be lost. Start a new game?",
														"Save the game and quit?",
														"Move the tower here?" };
	/// <summary>
	/// This array must keep the same order and length as the English one, because SetPopup checks
	/// the index against the English array only.
	/// </summary>
	public static string[]		s_QUESTION_KO		= {	"저장된 게임을 계속 하시겠습니까?",
														"저장된 게임이 지워집니다. 새로 시작하시겠습니까?",
														"게임을 저장하고 나가시겠습니까?",
														"타워를 이곳으로 옮기시겠습니까?" };

	public Button2D				_btnYes;
	public Button2D				_btnNo;
	public TextMesh				_txtQuestion;

	public bool					_IsPopupShow;

	private Event2DHandler	_OnYes;
	private Event2DHandler	_OnNo;

	protected override void Init()
	{
		_btnYes.AddEventListener( "press", OnYes );
		_btnNo.AddEventListener( "press", OnNo );

		_txtQuestion.text		= string.Empty;
	}

	public void SetPopup( Event2DHandler Yes, Event2DHandler No, ePOPUP_TYPE Type )
	{
		// For an out-of-range type, the error is logged and the popup keeps its current text and
		// handlers.
		if( 0 > (int)Type || s_QUESTION_EN.Length <= (int)Type )
		{
			cUtility.Error( "YesNoPopup::SetPopup - Wrong Type! - ", Type.ToString() );
			return;
		}

		_OnYes					= Yes;
		_OnNo					= No;

		_txtQuestion.text		= ( eLanguage.Korea == GetLanguage() ) ? s_QUESTION_KO[ (int)Type ] : s_QUESTION_EN[ (int)Type ];
		_IsPopupShow			= true;

		Open();
	}

	private void OnYes( Event2D e )
	{
		// The handler is copied before Hide clears the field. This lets a handler call SetPopup
		// again: its new handlers are set after the clearing, so they stay in place.
		Event2DHandler		handler		= _OnYes;

		Hide();

		if( null != handler )
		{
			handler( e );
		}
	}

	private void OnNo( Event2D e )
	{
		Event2DHandler		handler		= _OnNo;

		Hide();

		if( null != handler )
		{
			handler( e );
		}
	}

	private void Hide()
	{
		_OnYes					= null;
		_OnNo					= null;
		_txtQuestion.text		= string.Empty;
		_IsPopupShow			= false;

		Close();
	}

	// 지금 씬의 ResourceData 에 저장된 언어.
	private eLanguage GetLanguage()
	{
		// The stage-select manager is checked before the game manager. When neither manager
		// exists, the language is English.
		ResourceData	resource	= null;

		if( null != StageSelecUIManager.s_Inst )
		{
			resource		= StageSelecUIManager.s_Inst._ResourceMgr;
		}
		else if( null != GameManager.s_Inst )
		{
			resource		= GameManager.s_Inst._Resource;
		}

		return ( null == resource ) ? eLanguage.English : resource._eLanguage;
	}
}
