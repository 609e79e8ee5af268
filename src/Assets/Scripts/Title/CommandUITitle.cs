/*
 * Defines the title menu items and the component that builds the menu from them. Each item gives
 * its label through GetName and acts in OnExec. Start switches SeqTitle to the battle transition,
 * how-to and info open a child menu bound to the current one together with a dialog and a camera
 * shot, language toggles the setting, and tweet opens a share page with the last result. The close
 * items undo the child menu, the dialog and the camera shot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MI_PlayStart : CMenuItem
{
    public override string GetName()
    {
        return Message.Get(Message.Type.TitleStart);
    }

    public override void OnExec()
    {
        // Setting this mode makes SeqTitle close the menu and start the jump and the start jingle.
        SeqTitle.Inst.Mode = SeqTitle.ModeType.ToBattle;
    }

    /// <summary>
    /// Returns false, so no click sound plays over the start jingle.
    /// </summary>
    public override bool NeedPlayClickSe()
    {
        return false;
    }
};

public class MI_HowTo : CMenuItem
{
    /// <summary>
    /// Holds the dialog last created by CreateDlg, which CloseDlg closes.
    /// </summary>
    static Dialog Dlg { get; set; }

    public class MI_Close : CMenuItem
    {
        public override string GetName()
        {
            return Message.Get(Message.Type.TitleClose);
        }

        public override void OnExec()
        {
            // The close item belongs to the child menu, so GetMenu here closes that menu before
            // the dialog closes and the camera goes back.
            GetMenu().Close();
            MI_HowTo.CloseDlg();
            SeqTitle.Inst.PlayCam("Main");
        }
    };

    internal static void CreateDlg(CMenu iMenu)
    {
        Dlg = Dialog.Create("Dialog/Complex/HowTo", iMenu.UIRoot);
        Dlg.Open(Message.Get(Message.Type.TitleInfoHowTo));

        Dlg.SetSize(new Vector2(648,253));
    }

    internal static void CloseDlg()
    {
        Dlg.Close();
    }

    public override string GetName()
    {
        return Message.Get(Message.Type.TitleHowTo);
    }

    public override void OnExec()
    {
        List<CMenuItem> items = new List<CMenuItem>();
        items.Add(new MI_Close());

        // The child menu holds only a close item and is bound to this item's menu; the dialog is
        // created under that menu's UIRoot.
        CMenu newMenu = CMenu.CreateBind(GetMenu(), items.ToArray());

        CreateDlg(GetMenu());

        SeqTitle.Inst.PlayCam("HowTo");
    }
};

public class MI_Info : CMenuItem
{
    static Dialog Dlg { get; set; }

    public override string GetName()
    {
        return Message.Get(Message.Type.TitleInfo);
    }

    public class MI_InfoClose : CMenuItem
    {
        public override string GetName()
        {
            return Message.Get(Message.Type.TitleClose);
        }

        public override void OnExec()
        {
            GetMenu().Close();
            MI_Info.CloseDlg();
            SeqTitle.Inst.PlayCam("Main");
        }
    };

    public class MI_LinkQuavirio : CMenuItem
    {
        public override string GetName()
        {
            return Message.Get(Message.Type.LinkQuavirio);
        }

        public override void OnExec()
        {
            // Each link item opens an external page in the browser through Application.OpenURL.
            Application.OpenURL("http://www.studio-site.example/animation.html#kmk");
        }
    };

    public class MI_LinkYoutube : CMenuItem
    {
        public override string GetName()
        {
            return Message.Get(Message.Type.LinkYoutube);
        }

        public override void OnExec()
        {
            Application.OpenURL("http://www.youtube.com/watch?v=EXAMPLEVIDEO/");
        }
    };

    public class MI_LinkMusMus : CMenuItem
    {
        public override string GetName()
        {
            return Message.Get(Message.Type.LinkMusMus);
        }

        public override void OnExec()
        {
            Application.OpenURL("http://music-site.example/");
        }
    };

    internal static void CreateDlg(CMenu iMenu)
    {
        Dlg = Dialog.Create("Dialog/Complex/Info", iMenu.UIRoot);
        Dlg.Open(Message.Get(Message.Type.TitleInfoDialog));
    }

    internal static void CloseDlg()
    {
        Dlg.Close();
    }

    public override void OnExec()
    {
        // The info child menu lists the three link items first and the close item last.
        List<CMenuItem> items = new List<CMenuItem>();
        items.Add(new MI_LinkQuavirio());    // 制作元ページ
        items.Add(new MI_LinkYoutube());    // youtubeリンク
        items.Add(new MI_LinkMusMus());     // 音楽素材ページ
        items.Add(new MI_InfoClose());      // もどる

        CMenu newMenu = CMenu.CreateBind(GetMenu(), items.ToArray());

        CreateDlg(GetMenu());

        SeqTitle.Inst.PlayCam("Info");
    }
};

public class MI_Language : CMenuItem
{
    public override string GetName()
    {
        return Message.Get(Message.Type.TitleLanguage);
    }

    public override void OnExec()
    {
        // Toggles between the two languages; any setting other than English becomes English.
        if (GlobalParam.Inst.Lang == Message.LangType.LANG_EN)
        {
            GlobalParam.Inst.Lang = Message.LangType.LANG_JP;
        }
        else
        {
            GlobalParam.Inst.Lang = Message.LangType.LANG_EN;
        }

        // The menu is updated afterwards because the item labels come from Message.Get.
        GetMenu().Update();
    }
};

public class MI_Tweet : CMenuItem
{
    public override string GetName()
    {
        return Message.Get(Message.Type.Tweet);
    }

    public override void OnExec()
    {
        string tweet = string.Empty;
        GameResult res = GlobalParam.Inst.Result;
        // The message depends on the result: a perfect run gives the try count, a clear adds
        // survivors, and a loss adds Stage plus one.
        if (GlobalParam.Inst.IsPerfect())
        {
            tweet = string.Format(Message.Get(Message.Type.TweetPerfect), res.TryCount);
        }
        else if (GlobalParam.Inst.Result.IsClear)
        {
            tweet = string.Format(Message.Get(Message.Type.TweetClear), res.TryCount,res.Survivors);
        }
        else
        {
            tweet = string.Format(Message.Get(Message.Type.TweetLose), res.TryCount,res.Stage+1);
        }

        // The text is URL-escaped before being appended as the text parameter of the tweet intent
        // page.
        Application.OpenURL("http://twitter.com/intent/tweet?text="+WWW.EscapeURL(tweet));

    }
};

public class CommandUITitle : MonoBehaviour
{
    CMenu mMenu;

    /// <summary>
    /// Reference resolution used only to place the menu: x is -1280/2 + 128 = -512, and y is 96.
    /// </summary>
    readonly Vector2 CurResolution = new Vector2( 1280,800);




    /// <summary> ロード中はNULLな可能性があるので実行時に値を保存する </summary>
    public static CommandUITitle Instance { get; private set; }

    void Awake()
    {
        // Set in Awake so that SeqTitle.Start, which creates the menu through Instance, finds it.
        Instance = this;
    }

    public void CreateTitleMenu()
    {
        List<CMenuItem> items = new List<CMenuItem>();

        // コマンドの作成
        items.Add(new MI_PlayStart());  // プレイする
        items.Add(new MI_HowTo());      // ゲームの説明
        items.Add(new MI_Info());       // クレジット
        items.Add(new MI_Language());   // ゲームの言語
        // The tweet item appears only after at least one try, since it reports the last result.
        if (GlobalParam.Inst.Result.TryCount > 0)
        {
            items.Add(new MI_Tweet());
        }
        mMenu = UIMenu.Instance.Create(gameObject, items.ToArray());
        mMenu.SetPos(-CurResolution.x / 2 + 128, 96);
    }

    public void CloseTitleMenu()
    {
        mMenu.Close();
    }



}
