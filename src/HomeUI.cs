/*
 * Builds and drives the home screen: a horizontally scrolling strip of level items with a mirrored
 * circle strip, navigation buttons that hide this screen and open other screens through MainUI,
 * and notice badges. The constructor creates one list item and one circle item per level and wraps
 * each pair in a LevelItem. Each ShowUI() call keeps the circle strip in step with the list
 * scroll, springs the list back from the far end, moves the numbers and sets LevelIndex to the
 * item nearest the centre. A press on the centred item or a click on the circle calls ChooseLevel,
 * which turns LevelIndex into the level number.
 */
using System.Collections.Generic;
using UnityEngine;

public class HomeUI
{
    private Transform UI;
	public GameObject mGo;
	private MainUI MainUI;
	private Animation Anim;
	
	private GameObject TaskNotice;
	private GameObject EquipNotice;
	private GameObject BtnOffline;
	private GameObject FxChallenge;

	private	int LevelIndex;
	private Transform ListTran;
	private Transform CenterTran;
	private UIPanel ListPanel;
	private UIPanel CenterPanel;
	private SpringPanel Spring;
	private int SpringMax;

	public HomeUI(Transform ui,MainUI main)
	{
		this.UI = ui;
		this.mGo = UI.gameObject;
		this.MainUI = main;
		this.Anim = UI.GetComponent<Animation>();

		TaskNotice = UI.Find("Btn_Task/Notice").gameObject;
		EquipNotice = UI.Find("Btn_Player/Notice").gameObject;
		BtnOffline = UI.Find("Btn_Offline").gameObject;
		FxChallenge = UI.Find("Btn_Boss/FX").gameObject;

		ListTran = UI.Find("LevelList/ScrollView");
		CenterTran = UI.Find("LevelCircle/ScrollView");
		ListPanel = ListTran.GetComponent<UIPanel>();
		CenterPanel = CenterTran.GetComponent<UIPanel>();
		Spring = ListTran.GetComponent<SpringPanel>();

		Transform tranCenter = ListTran.Find("Center");
		Transform tranCircleCenter = CenterTran.Find("Center");
		int level = Data.User.Level;
		// Items are spaced 150 apart. With level 10 and LayerMax 3, count is 18: items 1 to 13 are
		// playable and items 14 to 18 are greyed.
		int count = level + Config.Instance.LayerMax +5;
		// This is the scroll x at which the last playable item sits at the centre. In the same
		// example it is -(10+3-1)*150 = -1800, which centres item 13 at local x 1800.
		this.SpringMax = -(level + Config.Instance.LayerMax - 1) * 150;
		for (int i = 1; i<=count; i++)
		{
			GameObject aObj = GameObject.Instantiate(PrefabList.UI.LevelItem);
			Transform aTran = aObj.transform;
			aTran.parent = tranCenter;
			aTran.localScale = Vector3.one;
			aTran.localPosition = new Vector3((i-1)*150,0,0);
			aObj.name = string.Format("Level{0:000}",i);


			GameObject circleObj = GameObject.Instantiate(PrefabList.UI.LevelItemCenter);
			Transform circleTran = circleObj.transform;
			circleTran.parent = tranCircleCenter;
			circleTran.localScale = Vector3.one;
			circleTran.localPosition = new Vector3((i - 1) * 150, -50, 0);
			circleObj.name = string.Format("Level{0:000}", i);

			// Items past the playable range get grey labels and lose their collider, and the list
			// item is moved out of the Center container. Because the collider is gone,
			// LevelItem.Box stays null for them.
			if(i >level + Config.Instance.LayerMax)
			{
				aTran.GetChild(0).GetComponent<UILabel>().color = ColorTool.Gray;
				aTran.GetChild(0).GetChild(0).GetComponent<UILabel>().color = ColorTool.Gray;
				GameObject.DestroyImmediate(aTran.GetComponent<BoxCollider>());


				circleTran.GetChild(0).GetComponent<UILabel>().color = ColorTool.Gray;
				circleTran.GetChild(0).GetChild(0).GetComponent<UILabel>().color = ColorTool.Gray;
				aTran.parent = tranCenter.parent;
			}
			else
			{
				// Only playable items get the press handler, so greyed items can never start a
				// level.
				UIEventListener.Get(aObj).onPress = onPress;
			}

			if(i == level)
			{
				// Simulates a click on the current level's item so the strip starts centred on it.
				aObj.GetComponent<UICenterOnClick>().OnClick();
			}

			// Items index i holds level i+1, so LevelIndex + 1 is the level number used in
			// ChooseLevel.
			Items.Add(new LevelItem(i,aTran,circleTran));
		}

		UIEventListener.Get(UI.Find("Btn_Boss").gameObject).onClick =(GameObject sender)=>
		{
			AudioManager.Play(AudioList.UI_Clcik,1);
			ShowUI(false);
			MainUI.ShowChallenge();
		};
		UIEventListener.Get(UI.Find("Btn_Task").gameObject).onClick = (GameObject sender) =>
		{
			AudioManager.Play(AudioList.UI_Clcik, 1);
			ShowUI(false);
			MainUI.ShowTask();
		};
		UIEventListener.Get(UI.Find("Btn_Player").gameObject).onClick = (GameObject sender) =>
		{
			AudioManager.Play(AudioList.UI_Clcik, 1);
			ShowUI(false);
			MainUI.ShowPlayer();
		};
		UIEventListener.Get(UI.Find("Btn_Hero").gameObject).onClick = (GameObject sender) =>
		{
			AudioManager.Play(AudioList.UI_Clcik, 1);
			ShowUI(false);
			MainUI.ShowHero();
		};
		UIEventListener.Get(UI.Find("Btn_Rank").gameObject).onClick = (GameObject sender) =>
		{
            // Ranks must be loaded and a player entry must exist. If either is missing, a
            // link-failed message appears and the home screen stays visible.
            if (RankManager.Ranks.Count == 0 || RankManager.Player == null)
            {
                DialogUI.Instance.ShowMessage(Internation.GetProperty("TxtLinkFailed"));
            }
            else
            {
                AudioManager.Play(AudioList.UI_Clcik, 1);
                ShowUI(false);
                MainUI.ShowRank();
            }
        };
		UIEventListener.Get(UI.Find("Btn_Setting").gameObject).onClick = (GameObject sender) =>
		{
			AudioManager.Play(AudioList.UI_Clcik,1);
			ShowUI(false);
			MainUI.ShowSetting();
		};

		UIEventListener.Get(BtnOffline).onClick = (GameObject sender) =>
		{
			AudioManager.Play(AudioList.UI_Clcik,1);
			ShowUI(false);
			MainUI.ShowOffline();
		};

		UIEventListener.Get(UI.Find("LevelCircle").gameObject).onClick = (GameObject sender) =>
		{
			ChooseLevel();
		};

		// Titles refresh whenever the language changes. The player button's title is always the
		// user name, not a translated string.
		Internation.InitEvent +=InitLanguage;
		InitLanguage();
	}

	void InitLanguage()
	{
		UI.Find("Btn_Boss/Title/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TitleBoss");
		UI.Find("Btn_Task/Title/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TitleTask");
		UI.Find("Btn_Player/Title/Txt").GetComponent<UILabel>().text = Data.User.Name;
		UI.Find("Btn_Hero/Title/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TitleHero");
		UI.Find("Btn_Rank/Title/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TitleRank");
		UI.Find("Btn_Setting/Title/Txt").GetComponent<UILabel>().text = Internation.GetProperty("TitleSetting");
	}

	float startPos;
	bool pressCenter;
	/// <summary>
	/// On press it records the scroll position, and pressCenter is true only if the item sits
	/// exactly at the centre. For example, an item at x 300 counts when the list is at -300. On
	/// release it chooses the level only if the list moved less than 3 units, so a drag does not
	/// count as a tap.
	/// </summary>
	void onPress(GameObject sender, bool press)
	{
		if (press)
		{
			startPos = ListTran.localPosition.x;
			pressCenter = (startPos + sender.transform.localPosition.x == 0);
		}
		else
		{
			float inc = Mathf.Abs(ListTran.localPosition.x - startPos);
			if (pressCenter && inc < 3)
			{
				ChooseLevel();
			}
		}
	}

    void ChooseLevel ()
    {
        ShowUI(false);
        // LevelIndex is zero-based and set by ShowUI, so index 4 starts level 5.
        LevelManager.LevelNumber = LevelIndex + 1;
        AudioManager.Play(AudioList.UI_Clcik, 1);
        MainUI.ShowTeam();
    }

	List<LevelItem> Items = new List<LevelItem>();
	class LevelItem
	{
		const int OffsetX = 70;
		const int NumY = -20;
		const int NumY2 = -50;

		Transform mTran;
		Transform NumTran;
		BoxCollider Box;

		Transform NumTranCenter;

		public float X { get { return mTran.localPosition.x; } }
		public LevelItem(int lv,Transform tran,Transform center)
		{
			this.mTran = tran;
			this.NumTran = mTran.Find("Number");
			this.NumTran.GetComponent<UILabel>().text = lv.ToString();
			this.Box = mTran.GetComponent<BoxCollider>();

			this.NumTranCenter = center.Find("Number");
			this.NumTranCenter.GetComponent<UILabel>().text = lv.ToString();
		}

		public void SetX(float offset)
		{
			// The offset lies in [-1, 1], so the number labels shift by up to ±70.
			float x = offset * OffsetX;
			NumTran.localPosition = new Vector3(x,NumY,0);
			NumTranCenter.localPosition = new Vector3(x, NumY2, 0);

			if(Box != null && Box.enabled)
			{
				Box.center = new Vector3(x , 0 , 0);
				// The collider is 300 wide when centred (offset 0) and 150 at offset ±1, which
				// makes the centred item easier to hit.
				float scale =150+ ( 1 - Mathf.Abs(offset)) * 150;
				Box.size = new Vector3(scale ,300, 1);
			}
		}
	}
	
	public void ShowUI()
	{
		// Does nothing while the screen is inactive, so no slide sound plays and the badges are
		// not updated then.
		if (!mGo.activeSelf) return;

		this.CenterTran.localPosition = ListTran.localPosition;
		// The circle strip copies the list's position and horizontal clip offset, keeping its
		// vertical clip at -55.
		this.CenterPanel.clipOffset = new Vector2(ListPanel.clipOffset.x,-55);

		// If the list is scrolled past the last playable item, the spring is aimed at SpringMax.
		// It is only retargeted when it is idle or aimed even further out.
		if(this.ListTran.localPosition.x < SpringMax)
		{
			if((!Spring.enabled )|| Spring.target.x < SpringMax)
			{
				Spring.enabled = true;
				Spring.target = new Vector3(SpringMax,0,0);
			}
		}

		float scrollX = -ListTran.localPosition.x;
		for (int i = 0; i < Items.Count; i++)
		{
			LevelItem item = Items[i];
			// Distance from the centre in item widths. An item at 450 with scrollX 300 gives 1,
			// which is the clamp edge.
			float inc = (item.X - scrollX)/150;
			inc = Mathf.Clamp(inc, -1, 1);
			item.SetX(inc);

			// Any item within 0.2 of the centre (30 units) becomes LevelIndex, and the slide sound
			// plays only when the index changes.
			if (i != LevelIndex && Mathf.Abs(inc) <= 0.2f)
			{
				LevelIndex = i;
				AudioManager.Play(AudioList.UI_Slide, 1);
			}
		}

		TaskNotice.SetActive(TaskManager.HaveNotice());
		EquipNotice.SetActive( Data.User.HasNewEquip || Data.User.HasNewSkill);
		BtnOffline.SetActive(OfflineUI.GoldReward > 0);
		FxChallenge.SetActive(!ChallengeManager.IsFinish);
	}
	
	public void ShowUI(bool isShow)
	{
		// Calls made while an animation is playing are dropped. Hiding plays "Show" backwards from
		// its end and leaves the object active.
		if (Anim.isPlaying) return;
		if(isShow)
		{
			mGo.SetActive(true);
			Anim["Show"].normalizedTime = 0;
			Anim["Show"].speed = 1;
			Anim.Play("Show");
		}
		else
		{
            Anim["Show"].normalizedTime = 1;
            Anim["Show"].speed = -1;
            Anim.Play("Show");
		}
	}
}
