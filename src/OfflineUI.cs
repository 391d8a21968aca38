/*
 * Works out an offline gold reward once, when built, and offers three chests to collect it: a free
 * chest (×1), a silver chest paid for by watching a rewarded ad (×2, limited by VideoCount), and a
 * gold chest costing diamonds (×10). Every chest path ends in OpenChest, which clears the static
 * GoldReward and starts the GetGold coroutine on MainUI. That coroutine spawns coins through
 * FlyToTarget and sets Flying so that Back is blocked until the coins finish. HomeUI shows its
 * offline button only while GoldReward is above zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class OfflineUI
{
	private Transform UI;
	private GameObject mGo;
	private MainUI Main;
	private Animation Anim;
    private UILabel Gold;
	public static double GoldReward;
	private Transform GoldMask;
	private Vector3 GoldTarget;
    private ParticleSystem Particle;
    private bool Flying;

	public OfflineUI(Transform ui, MainUI main)
	{
		UI = ui;
		mGo = UI.gameObject;
		Main = main;
		Gold = UI.Find("Gold/Value").GetComponent<UILabel>();
		GoldMask = UI.Find("GoldMask");
		GoldTarget = GoldMask.Find("Target").localPosition;
		this.Anim = UI.GetComponent<Animation>();

		// Each call adds a sound event to the animation's clip that calls PlaySound by name at the
		// given time.
		AddEvent(0.5f, AudioList.UI_Notice01);
		AddEvent(0.9f, AudioList.UI_Notice03);
		AddEvent(1.2f, AudioList.UI_Notice03);
		AddEvent(1.8f, AudioList.UI_ShowChest);
		AddEvent(2f, AudioList.UI_ShowChest);
		AddEvent(2.2f, AudioList.UI_ShowChest);
		AddEvent(2.6f, AudioList.UI_Slide);

		var data = Data.User;
		var oldTime = new DateTime(data.OfflineTicks);
		var time = DateTimeExt.GetReally(DateTime.Now);
		// A new date refills the video chest count.
		if (data.OfflineTicks > 0 && time.Date != oldTime.Date)
		{
			data.VideoCount = Config.Instance.VideoMax;
		}

		// The reward is computed only when none is pending and an offline time was saved.
		if (GoldReward == 0 && data.OfflineTicks > 0)
		{
			TimeSpan dt = TimeSpan.FromTicks(DateTimeExt.GetReally(DateTime.Now).Ticks - data.OfflineTicks);
			// Offline time is capped at 1440 minutes (one day).
			int minutes = (int)Math.Min(dt.TotalMinutes, 1440);
			
			float curve = 0;
			if (minutes > 0)
			{
				Config config = Config.Instance;
				minutes = Mathf.Clamp(minutes,0, 1440);
				if (data.Dps == 0)
				{
					curve = config.OfflineCurve.Evaluate(0);
				}
				else
				{
					curve = config.OfflineCurve.Evaluate((float)(data.Dps / MainUI.Level.DPSOffline));
				}
				// For example, 600 minutes at GoldOffline 5 with a curve value of 1.2 gives 3600.
				GoldReward = minutes * MainUI.Level.GoldOffline * curve;
			}
			Debug.Log(string.Format("离线时间[{0}]分钟 金币倍率[{1:f2}] 金币奖励[{2}] DPS:{3}", minutes, curve, GHTool.ShowDoubleInShortString(GoldReward), GHTool.ShowDoubleInShortString(Data.User.Dps)));
		}
		// Clearing the saved time means the same absence cannot be rewarded twice.
		data.OfflineTicks = 0;

		UI.Find("Chest_2/Cost/Param").GetComponent<UILabel>().text =string.Format("{0}/{1}", data.VideoCount, Config.Instance.VideoMax);
		UI.Find("Chest_3/Cost/Param").GetComponent<UILabel>().text = Config.Instance.GoldChestCost.ToString();
        // Chest and Back handlers are wired only when there is a reward to collect.
        if (GoldReward > 0)
		{
			Gold.text = GHTool.ShowDoubleInShortString(GoldReward);

			UIEventListener.Get(UI.Find("Chest_1").gameObject).onClick = (GameObject sender) =>
			{
				OpenChest(1);
			};
			UIEventListener.Get(UI.Find("Chest_2").gameObject).onClick = (GameObject sender) =>
			{
				ShowSilverChest();
			};
			UIEventListener.Get(UI.Find("Chest_3").gameObject).onClick = (GameObject sender) =>
			{
				ShowGoldChest();
			};

			UIEventListener.Get(UI.Find("Btn_Back").gameObject).onClick = Back;

			Internation.InitEvent += InitLanguage;
			InitLanguage();
		}
	}

	void InitLanguage()
	{
		UI.Find("Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleOffline");
	}

	void Back(GameObject sender)
	{
		// Back is ignored while coins are still flying or the panel animation is running.
		if (Flying || Anim.isPlaying) return;
		AudioManager.Play(AudioList.UI_Clcik,1);
		ShowUI(false);
		Main.ShowHome();
	}

	void ShowSilverChest()
	{
		// The silver chest needs a remaining video count. A confirmation dialog comes before the
		// ad.
		if (GoldReward > 0 && Data.User.VideoCount > 0)
		{
			DialogUI.Instance.ShowDialog(Internation.GetProperty("GetSilverChest"), ShowRewardedAd);
		}
	}

	void ShowRewardedAd()
    {
        if (Advertisement.isSupported && Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions show = new ShowOptions();
            show.resultCallback = result =>
            {
                // Only a fully watched ad grants the chest. Skipped or failed ads give nothing.
                if (result == ShowResult.Finished)
                {
                    GetSilverChest();
                }
            };
            Advertisement.Show("rewardedVideo", show);
        }
        else
        {
            DialogUI.Instance.ShowMessage(Internation.GetProperty("TxtLinkFailed"));
        }
    }

    void ShowGoldChest()
	{
		if (GoldReward > 0)
		{
            DialogUI.Instance.ShowDialog(string.Format(Internation.GetProperty("GetGoldChest"), Config.Instance.GoldChestCost), GetGoldChest);
		}
        
    }

    public void ShowUI(bool isShow)
	{
		
		if (Anim.isPlaying) return;
		if (isShow)
		{
			mGo.SetActive(true);
            Anim["Show"].normalizedTime = 0;
            Anim["Show"].speed = 1;
			Anim.Play("Show");
		}
		else
		{
			// Hiding deactivates the panel at once, with no reverse animation.
			mGo.SetActive(false);
        }

	}

	void AddEvent(float time, AudioClip clip)
	{
		AnimationEvent aEvent = new AnimationEvent();
		aEvent.time = time;
		aEvent.functionName = "PlaySound";
		aEvent.objectReferenceParameter = clip;
		Anim.clip.AddEvent(aEvent);
	}

	void OpenChest(int times)
    {
        // GoldReward is zeroed below, so a second chest cannot pay out again.
        if (GoldReward <= 0) return;
		UISprite chest = null;
		int count = 0;
		switch (times)
		{
			case 1:
				chest = UI.Find("Chest_1").GetComponent<UISprite>();
				// Random.Range with int bounds excludes the maximum, so the coin counts are 2 to
				// 3, 4 to 8 and 15 to 19.
				count = UnityEngine.Random.Range(2, 4);
			break;
			case 2:
				chest = UI.Find("Chest_2").GetComponent<UISprite>();
				count = UnityEngine.Random.Range(4, 9);
				Gold.text += " x 2";
				break;
			case 10:
				chest = UI.Find("Chest_3").GetComponent<UISprite>();
				count = UnityEngine.Random.Range(15, 20);
				Gold.text += " x 10";
				break;
		}
		chest.spriteName += "2";
		double gold = GoldReward * times;
		GoldReward = 0;
		Particle = chest.transform.Find("ChestParticle").GetComponent<ParticleSystem>();
		Particle.gameObject.SetActive(true);
		Particle.Play();
		AudioManager.Play(AudioList.UI_OpenChest, 1);

		GameStat.OfflineReward();

        Main.StartCoroutine(GetGold(chest.transform.localPosition,gold, count));
	}


    void GetSilverChest()
	{
		// The video count is used up before the chest opens and its label is refreshed.
		Data.User.VideoCount--;
		UI.Find("Chest_2/Cost/Param").GetComponent<UILabel>().text = string.Format("{0}/{1}", Data.User.VideoCount, Config.Instance.VideoMax);
		OpenChest(2);
	}

	void GetGoldChest()
	{
		// With too few diamonds, nothing happens.
		if(Data.User.Diamond  >= Config.Instance.GoldChestCost)
		{
			Data.User.Diamond -= Config.Instance.GoldChestCost;
            OpenChest(10);
        }
        
    }

    IEnumerator GetGold(Vector3 start, double totalGold, int goldCount)
    {
        Flying = true;
        // Each coin carries an equal share; 3600 across 3 coins is 1200 each. Coins launch 0.15 s
        // apart, the particles stop 0.2 s after the last one, and Flying clears 0.8 s after that.
        double getGold = totalGold / goldCount;

        while (goldCount-- > 0)
        {
            yield return new WaitForSeconds(0.15f);
            FlyToTarget(start, getGold);
        }

        yield return new WaitForSeconds(0.2f);
        Particle.Stop();

        yield return new WaitForSeconds(0.8f);
        Flying = false;
	}

	void FlyToTarget(Vector3 start, double gold)
    {
        GameObject coin = PoolManager.GetObject((int)PrefabKey.UI.IconGold);
        coin.transform.parent = GoldMask;
        coin.transform.localScale = Vector3.one;
        coin.SetActive(true);

        start = new Vector3(start.x + UnityEngine.Random.Range(-50f, 50f), 0, 0);
        Vector3 end = GoldTarget;
        // The coin follows a three-point path from a start jittered by ±50 on x, through a
        // randomly offset midpoint, to the gold target. When it arrives, iTween calls GetGold on
        // MainUI's object with this coin's share.
        Vector3 center = (end-start)/2 + start;
        center.x += UnityEngine.Random.Range(-80f,80f);
        center.y += UnityEngine.Random.Range(-50f,50f);
		Vector3[] path = new Vector3[]
        {
            start,
            center,
            end,
        };
        iTween.MoveTo(coin, iTween.Hash("path",path,"time", UnityEngine.Random.Range(0.7f, 1f), "easetype", iTween.EaseType.easeOutSine, "movetopath", false, "islocal", true, "oncomplete", "GetGold", "oncompletetarget", Main.gameObject, "oncompleteparams",gold));
	}
}
