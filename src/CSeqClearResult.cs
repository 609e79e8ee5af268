/*
 * Runs the game-clear screen as a timeline that Tick drives after Init. In Main it reveals the
 * clear mask, then shows the survivors message with face icons and stores the survivor count, then
 * builds a one-item menu. That item calls ToThanks through the static Inst. ToThanks closes the
 * menu, fades out the music and plays both reveal animations backwards. Once FadeOutTime has
 * passed in Close, Tick returns ToThanks on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSeqClearResult : MonoBehaviour {
	public enum ResultType {
		None,
		ToThanks,
	}

	public enum StateType {
		Main,
		Close,
	}

	private float				mElapsed;

	public GameObject			FaceIconRoot;
	public UILabel				TextTitle;
	public float				TextTime;
	public float				IconTime;
	public float				IconTimeOffset=0;
	public float				MenuTime;
	public float				FadeOutTime;
	
	public GameObject			GameClearMessage;
	
	public GameObject			FadeMaskGameClear;
	
	private StateType			State;
	
	private CMenu				mMenu;
	

	public static CSeqClearResult Inst
	{
		get;private set;
	}
	
	// 処理結果
	private ResultType			Result;

	public void Init() {
		State = StateType.Main;
		mElapsed = 0;

		Result = ResultType.None;
		Inst = this;
	}
	/// <summary>
	/// Counts one survivor unconditionally. It then adds Rina's remaining revives, plus one if she
	/// is alive, and adds Ritsu if alive, and stores the total in GlobalParam. With ReviveRest 2
	/// and both of them alive, the total is 1 + 3 + 1 = 5.
	/// </summary>
	void SetupIcons()
	{
		int count = 0;
		
		count += 1;
		
		// The i-th Rina icon is the child named Rina plus the i-th entry, so a count of 3 lights
		// Rina1, Rina3 and Rina6. The list has seven entries, so the Rina count must not exceed
		// seven.
		List<int> tDispOrder = new List<int>();
		tDispOrder.Add (1);
		tDispOrder.Add (3);
		tDispOrder.Add (6);
		tDispOrder.Add (4);
		tDispOrder.Add (2);
		tDispOrder.Add (5);
		tDispOrder.Add (7);
		
		
		int tRinaCount = ( BattleSequencer.Inst.GetRina.ReviveRest );
		if( BattleSequencer.Inst.GetRina.HP > 0 ) { tRinaCount ++; }
		
		count += tRinaCount;
		for( int i = 0; i < tRinaCount ; i++ ){
			// The Rina root and all of its children are activated on every pass. Only the chosen
			// child is tinted white.
			Transform rinaT = FaceIconRoot.transform.Find ("Rina");
			NGUITools.SetActive ( rinaT.gameObject , true);
			NGUITools.SetActiveChildren ( rinaT.gameObject , true);
			
			string tChoice = string.Format ( "Rina{0}" , tDispOrder[i]);
			Transform rinaPT = rinaT.Find ( tChoice );

			UISprite s = rinaPT.gameObject.GetComponent <UISprite >();
			s.color = Color.white;
			NGUITools.SetActive ( s.gameObject , true);
		}
		if( BattleSequencer.Inst.GetRitsu.HP > 0 ){
			UISprite s = FaceIconRoot.transform.Find ("Ritsu").gameObject.GetComponent< UISprite >();
			s.color = Color.white;
			count++;
		}
		GlobalParam.Inst.Result.Survivors = count;
	}
	
	// 更新
	public CSeqClearResult.ResultType Tick(float iDelta)
	{	
		float cur = mElapsed + iDelta;
		switch(State)
		{
		case StateType.Main:
			
			// Fires on the first tick, because any positive iDelta from 0 crosses 0.01.
			if(mElapsed<0.01f&&0.01f<=cur)
			{
				FadeMaskGameClear.SetActive ( true );
				FadeMaskGameClear.animation.Play("Open");
			}
			
			
			if(mElapsed<TextTime&&TextTime<=cur)
			{
				NGUITools.SetActive ( GameClearMessage , true );
				GameClearMessage.animation.Play ( "MessageShow" );
				TextTitle.text = Message.Get(Message.Type.EndingSurvivors);
				
				SetupIcons();
				
			}
			
			if(mElapsed<MenuTime&&MenuTime<=cur)
				CreateMenu();
			
			break;
		case StateType.Close:
			if(mElapsed<FadeOutTime)
				break;

			return ResultType.ToThanks;
		}
		mElapsed += iDelta;


		return ResultType.None;
	}

	public void ToThanks()
	{
		// Resetting mElapsed makes FadeOutTime count from this call.
		State = StateType.Close;;
		mElapsed = 0;
		
		mMenu.Close();

		Singleton<SoundPlayer>.instance.stopBGM( 2f );
		
		
		// Speed -1, with time set to the clip length, makes Play run the reveal from its end back
		// to its start. The mask below is reversed the same way.
		GameClearMessage.animation["MessageShow"].speed = -1;
		GameClearMessage.animation["MessageShow"].time = GameClearMessage.animation[ "MessageShow" ].length;
		GameClearMessage.animation.Play ("MessageShow");
		
		FadeMaskGameClear.animation["Open"].speed = -1;
		FadeMaskGameClear.animation["Open"].time = FadeMaskGameClear.animation[ "Open" ].length;
		FadeMaskGameClear.animation.Play ("Open");
	}


	public class MI_End : CMenuItem {
		public override string GetName ()
		{
			return Message.Get ( Message.Type.EndingEnd );
		}
		
		public override void OnExec()
		{
			CSeqClearResult.Inst.ToThanks();
		}

		/// <summary>
		/// Returning false skips the click sound for this item.
		/// </summary>
		public override bool NeedPlayClickSe ()
		{
			return false;
		}
	}
	
	private void CreateMenu()
	{
		List<CMenuItem> tItems = new List<CMenuItem>();
		
		tItems.Add( new MI_End() );
		
		mMenu = UIMenu.Instance.Create( gameObject , tItems.ToArray() );
		mMenu.SetPos ( -576 , -192 );
	}
}
