/*
 * Runs the defeat screen as a timeline that a caller advances through Tick after Init. In Main,
 * Tick opens the overlay mask, plays the game-over sound and then builds a one-item menu. Picking
 * that item calls ToTitle through the static Inst, which switches to Close. Once CloseTime has
 * passed in Close, every Tick returns ToTitle.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSeqBattleResultLose : MonoBehaviour {
	public enum ResultType {
		None,
		ToTitle,
	}

	public enum StateType {
		Main,
		Close,
	}

	private float				mElapsed;

	public GameObject FadeMaskOver;

	public StateType State;
	
	private CMenu				mMenu;

	public float FadeOutTime=1f;
	public float BgmPlayTime=3f;
	public float ToTitleTime=4f;
	public float CloseTime=2f;
	
	
	public static CSeqBattleResultLose Inst
	{
		get;private set;
	}
	
	// 処理結果
	public ResultType Result
	{
		get;private set;
	}

	public void Init() {
		State = StateType.Main;
		mElapsed = 0;

		Singleton<SoundPlayer>.instance.stopBGM(FadeOutTime);

		Result = ResultType.None;
		Inst = this;
	}
	
	public void Update()
	{
	}
	
	// 更新
	public ResultType Tick(float iDelta)
	{	
		float cur = mElapsed + iDelta;
		switch(State)
		{
		case StateType.Main:
			// Each cue fires once, on the tick whose span crosses its time. With mElapsed 3.9,
			// iDelta 0.2 and ToTitleTime 4, cur is 4.1 and the menu is built. A cue at time 0
			// never fires, because mElapsed starts at 0.
			if(mElapsed<0.01f&&0.01f<=cur)
			{
				FadeMaskOver.animation.Play("Open");
			}
			if(mElapsed<BgmPlayTime&&BgmPlayTime<=cur){
				Singleton<SoundPlayer>.instance.playSE("se_me_gameover" , 0.75f);
			}
			
			if(mElapsed<ToTitleTime&&ToTitleTime<=cur)
				CreateMenu();
			
			break;
		case StateType.Close:
			// mElapsed keeps growing until it reaches CloseTime; after that it is not advanced
			// again, and ToTitle is returned on each call.
			if(mElapsed<CloseTime)
				break;
			
			return ResultType.ToTitle;
		}
		mElapsed += iDelta;
		
		
		return ResultType.None;
	}

	/// <summary>
	/// mMenu must exist here, and it is only set by CreateMenu at ToTitleTime.
	/// </summary>
	public void ToTitle()
	{
		State = StateType.Close;
		mElapsed = 0;

		FadeMask.Inst.Fade(FadeMask.FadeType.BlackOut, FadeMask.SpeedType.Normal);
		BattleSequencer.Inst.DestroyProgressIcons();
		mMenu.Close();
	}
	
	
	public void OnGUI()
	{
	}


	public class MI_ToTitle : CMenuItem {
		public override string GetName ()
		{
			return Message.Get ( Message.Type.EndingEnd );
		}
		
		public override void OnExec()
		{
			CSeqBattleResultLose.Inst.ToTitle();
		}
	}
	
	private void CreateMenu()
	{
		List<CMenuItem> tItems = new List<CMenuItem>();
		
		tItems.Add( new MI_ToTitle() );
		
		mMenu = UIMenu.Instance.Create( gameObject , tItems.ToArray() );
		mMenu.SetPos ( -512 , 96 );
	}

	public void CloseTitleMenu()
	{
	}
}
