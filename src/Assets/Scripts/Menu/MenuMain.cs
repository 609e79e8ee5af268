/*
 * Code-built NGUI menus. CMenu instantiates a panel, a background and one item object per
 * CMenuItem from Resources, then stacks the items downward by mHeight from mPos over a background
 * sized to fit. OnClickSender on each item forwards clicks to its CMenuItem, which subclasses
 * override for name, action and click sound. CreateBind opens a child menu: the parent is dimmed
 * and its colliders disabled, and the child sits one depth higher at an offset. Closing the child
 * re-enables the parent.
 */
using UnityEngine;

public class OnClickSender : MonoBehaviour
{
	private CMenuItem mItem;
 
	public void SetMenuItem(CMenuItem iItem)
	{
		mItem = iItem;
	}

    void OnClick()
	{
		// The CMenu constructor links the item; a sender with no item ignores clicks.
		if ( mItem == null ) { return; }

		if ( mItem.NeedPlayClickSe() )
		{
			Singleton<SoundPlayer>.instance.playSE("se_sys_cursor_hover", 0.5f);
		}

		mItem.OnExec();
	}
}

/// <summary>
/// Base for menu entries. The CMenu constructor fills m_pMenu and m_pGo, so they are null until the
/// item is passed to a menu.
/// </summary>
public class CMenuItem
{
	internal CMenu m_pMenu;
	internal GameObject m_pGo;

	public CMenuItem(){}
	
	virtual public CMenu GetMenu()            { return m_pMenu; }
	virtual public string GetName()	          { return string.Empty; }
	virtual public void OnExec()              { }
	virtual public bool NeedPlayClickSe()     { return true; }
}

public class CMenu
{
	CMenu		mParent;
	Vector2		mPos;
	/// <summary>
	/// Serves as both the row spacing and the per-row background height.
	/// </summary>
	float       mHeight = 52.0f;
	UIPanel		mRoot;
	GameObject	mBg;
	CMenuItem[] maItems;

	private static readonly float     Alpha_Enable		= 0.75f;
	private static readonly float     Alpha_Disable		= 0.4f;
	private static readonly Vector2   MenuOffset        = new Vector2(32.0f, -32.0f);
	private static readonly string    PanelResName      = "Menu/Parts/Panel";
	private static readonly string    BgResName         = "Menu/Parts/BG";
	private static readonly string    ItemResName       = "Menu/Parts/Item";

	/// <summary>
	/// Looked up by tag on every access.
	/// </summary>
	public GameObject UIRoot {
		get { return GameObject.FindGameObjectWithTag("UIRoot"); }
	}
	public UIPanel Root {
		get { return mRoot; }
	}
	
	/// <summary>
	/// Places the child MenuOffset away from the parent. For example, a parent at (100, 0) gives a
	/// child at (132, −32).
	/// </summary>
	public static CMenu CreateBind(CMenu iParent, CMenuItem[] items)
	{
		iParent.Bind();

		CMenu menu = new CMenu(items, iParent.UIRoot);
		menu.mParent = iParent;
		menu.mRoot.depth = iParent.mRoot.depth + 1;

		menu.SetPos( iParent.mPos + MenuOffset );

		return menu;
	}

	public CMenu(CMenuItem[] items, GameObject iRoot)
	{
		UIPanel      prefabP = Resources.Load<UIPanel>(PanelResName);
		GameObject   prefabB = Resources.Load<GameObject>(BgResName);
		GameObject   prefabI = Resources.Load<GameObject>(ItemResName);

		mRoot = (UIPanel)GameObject.Instantiate(prefabP, Vector3.zero, Quaternion.identity);
		mRoot.name = "UIMenu";
		mRoot.transform.parent = iRoot.transform;
		mRoot.transform.localScale = Vector3.one;
		mRoot.transform.localPosition = Vector3.zero;
		mRoot.alpha = Alpha_Enable;

		mBg = (GameObject)GameObject.Instantiate(prefabB);
		mBg.transform.parent = mRoot.transform;
		mBg.transform.localScale = Vector3.one;
		mBg.transform.localPosition = Vector3.zero;

		maItems = items;
		foreach ( CMenuItem item in maItems )
		{
			item.m_pMenu = this;
			item.m_pGo = (GameObject)GameObject.Instantiate(prefabI);
			item.m_pGo.transform.parent = mRoot.transform;
			item.m_pGo.transform.localScale = Vector3.one;
			item.m_pGo.transform.localPosition = Vector3.zero;

			// The item prefab must carry an OnClickSender, since the result is used without a
			// check.
			OnClickSender sender = item.m_pGo.GetComponent<OnClickSender>();
			sender.SetMenuItem(item);
		}

		Update();
	}

	/// <summary>
	/// Items without a BoxCollider are skipped.
	/// </summary>
	void SetEnableCollider(bool b)
	{
		foreach ( CMenuItem item in maItems )
		{
			BoxCollider col = item.m_pGo.GetComponent<BoxCollider>();
			if ( col == null ) { continue; }
			col.enabled = b;
		}
	}
	public void Bind() {
		SetEnableCollider(false);
		mRoot.alpha = Alpha_Disable;
	}
	public void UnBind() {
		SetEnableCollider(true);
		mRoot.alpha = Alpha_Enable;
	}

	public void SetPos(float x, float y) {
		SetPos(new Vector2(x, y));
	}
	public void SetPos(Vector2 iPos) {
		mPos = iPos;
		Update();
	}

	/// <summary>
	/// Also refreshes every label from GetName, so calling it applies name changes. For example,
	/// three items at mPos (0,0) sit at y 0, −52 and −104, over a 256×156 background.
	/// </summary>
	public void Update()
	{
		Vector2 pos = mPos;
		float w = 256.0f;
		foreach ( CMenuItem item in maItems )
		{
			Vector3 target = item.m_pGo.transform.localPosition;
			target.Set(pos.x, pos.y, target.z);
			item.m_pGo.transform.localPosition = target;

			UILabel lb = item.m_pGo.GetComponentInChildren<UILabel>();
			lb.text = item.GetName();
			lb.UpdateNGUIText();

			pos.y -= mHeight;
		}
		UIWidget widget = mBg.GetComponent<UIWidget>();
		{
			Vector3 target = mBg.transform.localPosition;
			target.Set(mPos.x, mPos.y, target.z);
			mBg.transform.localPosition = target;
		}
		Vector4 v = widget.drawingDimensions;
		widget.SetDimensions((int)w, (int)mHeight * maItems.Length);
	}

	public void Close()
	{
		if ( mParent != null ) {
			// The parent is unbound first so it becomes clickable and bright again.
			mParent.UnBind();
		}
		mRoot.gameObject.AddComponent<AutoDestructTimer>().LifeTime = 0.1f;
	}
}

public class UIMenu : MonoBehaviour
{
	public UIRoot Root;
	public UIFont UseFont;
	/// <summary>
	/// Set in Awake, so it is available once this component has woken.
	/// </summary>
	public static UIMenu Instance  { get; private set; }

	void Awake()
	{
		Instance = this;
	}
	
	public CMenu Create(GameObject iParent, CMenuItem[] iItems) {
		return new CMenu(iItems, gameObject);
	}
	public CMenu CreateBind(CMenu iMenu, CMenuItem[] iItems) {
		return CMenu.CreateBind(iMenu, iItems);
	}

	void Update()
	{
	}
}
