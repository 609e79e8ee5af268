/*
 * Builds and drives the battle command menu in two stages. Setup stores the acting battler, its
 * commands and the enemies, and SetMode(Command) turns each command into a ViewText row. Clicking
 * an enabled row stores SelectedAction and rebuilds the rows as targets in SetMode(Target), with a
 * back row at the end. OnHover, fed by the row senders, keeps SelectedIndex, the help bar, the
 * cross-line tween and the target cursor in step with the hovered row, and OnClick acts on
 * SelectedIndex. maViewTexts is the row list both methods index, and Close sets Done while leaving
 * SelectedAction and SelectedTargets for the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommandUI : MonoBehaviour
{
    /// <summary> 選択なしを示す値 </summary>
    public static readonly int NO_SELECT = -1;

    /// <summary> 選択可能/不可を示す </summary>
    public enum EnableType
    {
        /// <summary>
        /// DisableRange comes from the melee reach check and DisableKemuri from the MP and SP
        /// checks; OnClick ignores any row that is not Enable, and SetMode gives such rows the
        /// disabled hover colour.
        /// </summary>
        Enable,
        DisableRange,
        DisableKemuri,
    }

    /// <summary> 各選択項目に関する情報 </summary>
    public class ViewText
    {
        /// <summary> 表示する文字 </summary>
        public string show;
        /// <summary> そのコマンドの説明 </summary>
        public string help;
        /// <summary> 消費するMP シナリオの為に警告を出したいがkpは0以上なので-1の時はそもそもGUIを出さない
        /// -1 が特殊値であることに注意</summary>
        public int kp;

        /// <summary>
        /// The parameterless form starts kp at -1, so OnHover's kp &gt;= 0 check skips rows built
        /// without a cost; isCancel stays false, so these rows can be confirmed.
        /// </summary>
        public ViewText()
        {
            this.kp = -1;
        }

        /// <summary> 選択可能なコマンドかどうか カーソルの色や、選択時に選択されないで済む </summary>
        public EnableType enable;

        /// <summary> ターゲット認証前に戻るかどうか </summary>
        public bool isCancel;

        /// <summary> カーソル移動先実体 </summary>
        public Battler[] targets;

        /// <summary> もどるの時のタグ作成 </summary>
        public ViewText(string iShow,string iHelp)
        {
            // Back-row form: isCancel makes hovering it clear SelectedIndex, and null targets mean
            // no icons light and the target cursor does not move; kp is not set here and stays 0.
            show = iShow;
            help = iHelp;
            enable = EnableType.Enable;
            isCancel = true;
            targets = null;
        }


    };
    /// <summary> インスタンスキャッシュ </summary>
    static CommandUI s_pInst;
    /// <summary> デバッグ描画ONOFF </summary>
    public bool dDebug;
    /// <summary> 決定エフェクト </summary>
    public GameObject DecideEffect;
    /// <summary>
    /// Entered when target mode starts and exited on back or on target confirmation; OnHover moves
    /// it over the first target of the hovered row.
    /// </summary>
    public EffectTargetCursor TargetCursor;
    /// <summary> ロード中はNULLな可能性があるので実行時に値を保存する </summary>
    public static CommandUI Instance { get { return s_pInst; } }
    /// <summary>  HPバー横に来てる十字 </summary>
    public GUICrossLine CrossLine;
    /// <summary> 十字が矢印に飛んでいく動き </summary>
    public TweenPosition CrossLinePos;

    public BoxCollider[] Coliders;
    /// <summary> 選択項目の上部タイトル </summary>
    public UILabel TitleLabel;
    /// <summary> 4つの選択肢[制約上最大4つ] </summary>
    public UILabel[] Labels;

    /// <summary>  冒険メニューの一番上を表示すると行の高 </summary>
    public float RowHeight = 52f;

    /// <summary> メニュー中の選んだ番号 </summary>
    public int SelectedIndex;
    /// <summary> メニュー選択モード </summary>
    public enum Mode
    {
        Command,
        Target,
    }
    /// <summary> メニュー選択モード </summary>
    Mode CurrentMode { get; set; }
    /// <summary> 選んだアクション </summary>
    public ActionInfo SelectedAction;
    /// <summary> 選んだアクションのターゲット </summary>
    public Battler[] SelectedTargets;
    /// <summary> メニュー選択中 </summary>
    public bool Done { get; private set; }

    /// <summary>
    /// Set by Setup; in command mode each row index equals the index into m_aCommands, which
    /// OnClick relies on to look up the chosen action.
    /// </summary>
    private CommandType[] m_aCommands;
    private Battler m_Me;
    /// <summary>
    /// Source of the Solo rows (one row per enemy, in this order) and of the single AllEnemy row.
    /// </summary>
    private Battler[] m_aEnemies;

    /// <summary> メニュー選択肢 </summary>
    ViewText[] maViewTexts;

    /// <summary> 背景 </summary>
    public Transform BGTrans;

    /// <summary> ヘルプを書く場所 </summary>
    public GameObject HelpBar;
    public UILabel HelpText;

    /// <summary> ターゲットの可視情報を作成する </summary>
    /// <param name="iInfo">選んだアクション</param>
    /// <param name="iBattler">選んだターゲット null可</param>
    /// <returns></returns>
    ViewText CreateViewTextCommand(ActionInfo iInfo, Battler iBattler)
    {
        ViewText vt = new ViewText();
        vt.show = iInfo.Name;
        vt.help = iInfo.HelpText;
        vt.enable = EnableType.Enable;

        // Copying the cost into kp lets OnHover preview it on the status panel, including for
        // zero-cost actions.
        vt.kp = iInfo.MP;

        // MP確認
        if (iInfo.MP > 0)
        {
            vt.help += string.Format(Message.Get(Message.Type.HelpUseMp), iInfo.MP);
            // The SP check comes first, so an action with bit 32 of ExEffect set and fewer than 2
            // SP is disabled even when MP suffices.
            if( (iInfo.ExEffect & 32u) > 0 && 2 > iBattler.SP ){
                vt.help += Message.Get(Message.Type.HelpCantExecOther);
                vt.enable = EnableType.DisableKemuri;
            }else if (iBattler.MP < iInfo.MP)
            {
                // Example: cost 5 with 3 MP appends a shortfall of 2 and marks the row
                // DisableKemuri.
                vt.help += string.Format(Message.Get(Message.Type.HelpCantExecMp), iInfo.MP - iBattler.MP);
                vt.enable = EnableType.DisableKemuri;
            }
        }

        return vt;
    }
    
    /// <summary>
    /// A Solo non-ranged action reaches iBattler when it stands in front, or when no other living
    /// enemy stands in front; a back-row target behind a living front-row enemy is out of reach,
    /// while one whose front row is all dead is reachable.
    /// </summary>
    bool IsNearRange( Battler iBattler ){
        /// 生存が前衛ならば何でも攻撃できる
        if( iBattler.Formation == FormationType.Front )
        {
            return true;
        }

        /// 生きている敵全てに関して
        /// 前衛がいるか  後衛がいる とどいてない
        /// 上記以外ならば[前衛自身には何も言わないが、後衛に来た場合に同様の処置を受ける] 届く
        var lives = BattleSequencer.Inst.Enemies.FindAll(b => b.HP > 0); // 生きている敵
        foreach (var live in lives)
        {
            // 条件を越えて来たのは前衛もしくは　どっちも後衛
            if (live == iBattler)
            {
                continue;
            }

            // 攻撃してきたのが、後衛 aiidaeも後衛
            if (live.Formation == FormationType.Back)
            {
                continue;
            }

            if (live.Formation == FormationType.Front)
            {
                return false;
            }

        }
        // 良い前衛がいないので

        return true;
    }

    /// <summary> ターゲットの可視情報を作成する </summary>
    /// <param name="iInfo">選んだアクション</param>
    /// <param name="iBattler">選んだターゲット null可</param>
    /// <param name="iTargets">カーソル移動先 </param>
    /// <returns></returns>
    ViewText CreateViewTextTarget(ActionInfo iInfo,Battler iBattler,Battler[]iTargets)
    {
        // Rows default to Enable; a null battler means the all-enemy row, which shows the
        // all-targets text as both label and help.
        ViewText vt = new ViewText();
        vt.targets = iTargets;
        vt.enable = EnableType.Enable;
        if (iBattler == null)
        {
            vt.show = Message.Get(Message.Type.HelpTargetAll);
            vt.help = Message.Get(Message.Type.HelpTargetAll);
        }
        else
        {
            vt.show = iBattler.InstanceName;
            vt.help = iBattler.InstanceName;

            // レベル0観察
            if (iBattler.ScoutedLevel >= Battler.ScoutedType.ShowHP)
            {
                // With ShowHP scouting, targets whose max HP is under 20 show current and max HP,
                // and tougher ones show the unknown-HP text instead; MHP 15 shows both numbers,
                // MHP 40 does not.
                if (iBattler.MHP < 20)
                {
                    vt.help += string.Format(Message.Get(Message.Type.HelpHP), iBattler.HP, iBattler.MHP);
                }
                else
                {
                    vt.help += string.Format(Message.Get(Message.Type.HelpHPUnknown));
                }
            }
            else
            {
                // むむむ？見えない
                vt.help += string.Format(Message.Get(Message.Type.HelpHPUndefined));
            }
            
            // レベル1観察
            if (iBattler.ScoutedLevel >= Battler.ScoutedType.ShowTarget)
            {
                // With ShowTarget scouting, the intended targets are listed only while the enemy
                // waits with a fixed next action; the bracket tags open and close a colour around
                // that part.
                vt.help += Message.Get(Message.Type.HelpTarget);
                vt.help += "[db9f37]";

                if (iBattler.State == Battler.StateType.WaitAction)
                {
                    if (iBattler.NextAction.Target == TargetType.AllPlayer)
                    {
                        vt.help += " " +Message.Get(Message.Type.HelpTargetAll);
                    }
                    else
                    {
                        foreach (Battler target in iBattler.Targets)
                        {
                            vt.help += " " + target.InstanceName;
                        }
                    }
                }
                else
                {
                    vt.help += Message.Get(Message.Type.HelpTargetUnfixed);
                }
                vt.help += "[-]";
            }
        }

        // Bit 2u of ExEffect is read as the ranged flag; only Solo non-ranged actions go through
        // the reach check, so the AllEnemy row, whose battler is null, never reaches IsNearRange.
        bool isRanged = (iInfo.ExEffect & 2u) > 0;
        // 遠距離属性のない攻撃で隔たりがあるか
        if( iInfo.Target == TargetType.Solo &&
            !isRanged &&
            !IsNearRange(iBattler) )
        {
            vt.help += Message.Get(Message.Type.HelpCantExecFar);
            vt.enable = EnableType.DisableRange;
        }

        return vt;
    }

    /// <summary>  メニューの状態を設定する </summary>
    /// <param name="iMode"> メニュー選択情報 </param>
    void SetMode(Mode iMode)
    {
        // CurrentMode is set first because the OnHover call made while building target rows reads
        // it.
        CurrentMode = iMode;

        List<ViewText> viewTexts = new List<ViewText>();

        int vtCount = 0;
        switch (iMode)
        {
            case Mode.Command:
                TitleLabel.text = Message.Get(Message.Type.HelpSelectAction);

                foreach (CommandType ct in m_aCommands)
                {
                    viewTexts.Add(CreateViewTextCommand(ActionInfo.Get(ct), m_Me));
                }

                vtCount = viewTexts.Count;
                break;

            case Mode.Target:
				// The target cursor is entered before any row exists; OnClick's back and confirm
				// paths exit it.
				TargetCursor.Enter();

                TitleLabel.text = Message.Get(Message.Type.HelpSelectTarget);

                List<Battler> vTarget = new List<Battler>();
                switch (SelectedAction.Target)
                {
                    case TargetType.Self:
                        vTarget.Add(m_Me);

                        // A self action gets a single row showing SP, marked as not a cancel row,
                        // so hovering it selects index 0.
                        ViewText vt = new ViewText();
                        vt.show = m_Me.InstanceName;
                        vt.help = string.Format(Message.Get(Message.Type.HelpSp), m_Me.SP, m_Me.MSP);
                        vt.enable = EnableType.Enable;
                        vt.targets = vTarget.ToArray();

                        vt.isCancel = false;

                        viewTexts.Add(vt);
                        break;

                    case TargetType.Solo:

                        // Each enemy gets its own row with a one-element target array, in
                        // m_aEnemies order.
                        foreach (Battler enemy in m_aEnemies)
                        {
                            List<Battler> vTarget2 = new List<Battler>();
                            vTarget2.Add(enemy);
                            viewTexts.Add(CreateViewTextTarget(SelectedAction, enemy,vTarget2.ToArray()));
                        }
                        break;

                    case TargetType.AllEnemy:
                        viewTexts.Add(CreateViewTextTarget(SelectedAction, null, m_aEnemies));
                        break;
                }

                // The back row is always appended last, so target mode always has at least one
                // row.
                viewTexts.Add(new ViewText(Message.Get(Message.Type.HelpBackCommand), Message.Get(Message.Type.HelpBackInfo)));

                /// この行はバグある限定に挿入します
                OnHover(0);

                break;
        }

        // 各文字列の設定
        foreach (UILabel label in Labels)
        {
            // All labels are hidden and cleared first, so rows left over from a longer previous
            // list disappear.
            label.transform.parent.gameObject.SetActive(false);
            label.text = string.Empty;
        }

        for (int i = 0; i < viewTexts.Count; ++i)
        {
            string align = string.Empty;

            if (Labels[i] == null)
            {
                continue;
            }

            Labels[i].text = string.Format("{0}", viewTexts[i].show);
            Labels[i].transform.parent.gameObject.SetActive(true);

            UIButtonColor buttonColor = Labels[i].transform.parent.GetComponent<UIButtonColor>();
            // 選択できる
            if (viewTexts[i].enable == EnableType.Enable)
            {
                // Enabled rows get a fixed hover colour, and disabled ones reuse the button's
                // disabled colour.
                buttonColor.hover = new Color(0.05882353f, 0.77254903f, 0.21176471f, 1f);
            }
            else
            {
                buttonColor.hover = buttonColor.disabledColor;
            }
        }

        // アニメーションはScaleで動いているのでリサイズは出きない

        UIWidget bgWidget = BGTrans.GetComponent<UIWidget>();
        Vector4 dimensions = bgWidget.drawingDimensions;

        // Height is RowHeight times the row count, with RowHeight truncated before multiplying (3
        // rows at 52 give 156); the width keeps the current drawingDimensions.z.
        bgWidget.SetDimensions((int)(dimensions.z), (int)RowHeight * viewTexts.Count);

        // maViewTexts is replaced only after the labels are set, so OnHover and OnClick index the
        // new rows from here on.
        animation.Play("Open");
        maViewTexts = viewTexts.ToArray();
    }

    

    // Use this for initialization
    void Start()
    {
        // Close is played and jumped to its end so the menu starts hidden without animating, and
        // Done starts true so no selection is pending.
        s_pInst = this;
        Done = true;
        animation.Play("Close");
        animation["Close"].time = animation["Close"].length;
    }

    /// <summary> メニュー選択前処理 </summary>
    /// <param name="iCommands"> 選択可能の項目 </param>
    /// <param name="iMe"> チェックするMEのバトラー　性格にはMe側のMPの権利を持つクラス </param>
    /// <param name="iEnemies"> チェックする敵のバトラー </param>
    public void Setup( CommandType[] iCommands, Battler iMe, Battler[] iEnemies )
    {
        // Resetting the result fields and clearing Done before building the rows marks a new
        // selection as pending.
        SelectedIndex = NO_SELECT;
        SelectedTargets = null;
        Done = false;

        m_aCommands = iCommands;
        m_Me = iMe;
        m_aEnemies = iEnemies;

        SetMode(Mode.Command);
    }

    /// <summary> GUI表示 </summary>
    public void Open()
    {
        // Replays both show animations at normal speed, clears the help text and hovers row 0, so
        // the help and cursor match the first row.
        SelectedIndex = NO_SELECT;

        animation["Open"].speed = 1.0f;
        animation.Play("Open");

        HelpBar.SetActive(true);
        HelpBar.animation["Open"].speed = 1.0f;
        HelpBar.animation.Play("Open");
        HelpText.text = string.Empty;

        OnHover(0);
    }

    /// <summary> GUI閉じる </summary>
    public void Close()
    {
        // Done becoming true marks the selection as finished; SelectedAction and SelectedTargets
        // keep their values.
        animation.Play("Close");
        HelpBar.animation.Play("Close");

        Done = true;
    }

    /// <summary> 指定したインデックスのターゲットのIconを光らせたい </summary>
    /// <param name="iIndex"> 出せるタイトル 最後はもどるのためにターゲット表示を無くすのでChecks </param>
    /// <param name="iOn"> ターゲット選択のモードだけ出す </param>
    public void LightTargetIcons(int iIndex, bool iOn)
    {
        // Icons light only in target mode and only for a valid row; the back row's null targets
        // are passed on as they are.
        if (maViewTexts == null)
        {
            return;
        }

        if (iIndex < 0 || maViewTexts.Length <= iIndex)
        {
            return;
        }

        if (CurrentMode != Mode.Target)
        {
            return;
        }

		BattleSequencer.Inst.LightProgressIcon( maViewTexts[iIndex].targets, iOn );
    }

    /// <summary> 選択中移動中のカーソルをクリックの判定だけ 見た目のSelectと別 </summary>
    /// <param name="iIndex"> 選ばれたインデックス </param>
    public void OnHover(int iIndex)
    {
        if (maViewTexts == null)
        {
            Debug.LogError("null in OnHover " + iIndex );
            return;
        }
        // The cross line tweens from its current place to x 128 and y -(index*52+26), the centre
        // of the row, so index 2 gives -130; it moves before the index check, so an out-of-range
        // index still moves it.
        Vector3 to = new Vector3(128, -(iIndex * 52f + 26f), 0);
        CrossLinePos.SetStartToCurrentValue();
        CrossLinePos.ResetToBeginning();
        CrossLinePos.to = to;
        CrossLinePos.PlayForward();
                
		// An out-of-range index falls back to row 0 for the selection and the help text.
		if (iIndex < 0 || maViewTexts.Length <= iIndex) {
            Debug.LogError("Index in OnHover " + iIndex);
			iIndex = 0;
		}
		
        // Hovering a back row clears SelectedIndex, so a click on it means going back.
        if( maViewTexts[iIndex].isCancel )
        {
            SelectedIndex = NO_SELECT;
        }
        else
        {
            SelectedIndex = iIndex;
        }

        // 一行ごとのHelpの設定
        HelpText.text = maViewTexts[iIndex].help;

        // コマンドモードの時のみ
        if (CurrentMode == Mode.Command)
        {
            // In command mode the hovered row's MP cost lights on the status panel at
            // GetRin.Index; rows with a negative kp leave it unchanged.
            var targetID = BattleSequencer.Inst.GetRin.Index;
            var kp = maViewTexts[iIndex].kp;
            if( kp >= 0 )
            // セットしたkpがもう0以上しかないので単にsetすれば良い
            BattleSequencer.Inst.Statuses[targetID].SetKpLight(kp);
        }

        // モードに応じたガイドカーソルを移動
        if (CurrentMode == Mode.Target && maViewTexts[iIndex].targets != null)
        {
            // The cursor goes to the screen point 2 units above the first target's ActionBasePos,
            // so the all-enemy row points at the first enemy in the list.
            Vector3 posi = maViewTexts[iIndex].targets[0].ActionBasePos + new Vector3(0, 2f, 0);
            Vector3 worldToScreenPoint = CameraManager.Inst.GetCamera().WorldToScreenPoint(posi);

            TargetCursor.SetMoveTo(worldToScreenPoint);
        }

    }



    /// <summary> カーソルの決定ボタンの代替え　自動ベザードマーク 実体のButtonはない </summary>
    public void OnClick()
    {
        // キャンセルで戻る場合
        if (SelectedIndex == NO_SELECT)
        {
            // A back click exits the cursor and rebuilds the command rows, returning before the
            // re-hover below.
            Singleton<SoundPlayer>.instance.playSE("se_sys_window_close", 1f);
            TargetCursor.Exit(false);
            SetMode(Mode.Command);    /// 1つ戻る
            return;
        }
        // Clicking a disabled row does nothing and leaves the menu as it is.
        if (maViewTexts[SelectedIndex].enable == EnableType.Enable)
        {
            switch (CurrentMode)
            {
                case Mode.Command:
                    // The action is looked up in m_aCommands by row index, and target rows are
                    // then built for it.
                    SelectedAction = ActionInfo.Get(m_aCommands[SelectedIndex]);
                    SetMode(Mode.Target);
                	Singleton<SoundPlayer>.instance.playSE("se_sys_cursor_decide", 1.5f);
                    break;
                case Mode.Target:
                    TargetCursor.Exit(false);
                    // Confirming copies the row's target array and closes the menu, which sets
                    // Done.
                    SelectedTargets = maViewTexts[SelectedIndex].targets;
                    Close();
                    break;
            }

            // SetMode may have changed the row count, so the old index is re-hovered only if it
            // still exists; picking command 3 and then getting two enemy rows plus back gives
            // three rows, so row 0 is hovered.
            if (maViewTexts.Length > SelectedIndex)
            {
                this.OnHover(SelectedIndex);
            }
            else
            {
                // 死んでいる敵にカーソルがあった時用
                SelectedIndex = 0;
                this.OnHover(0);
            }
            
        }
    }

	void OnGUI()
    {
        if (!dDebug)
            return;
	}
}
