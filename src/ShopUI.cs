/*
 * Runs the shop panel with three sections: gold and chips, bought with diamonds, and diamond
 * packs, bought through ShopManager. The constructor fixes the labels and buy amounts from
 * ShopManager.ShopData, maps each diamond pack to a child row, and wires the buttons. ShowUI()
 * greys out gold and chip buttons the player cannot afford, and ShowUI(bool, string) plays a
 * section's clip. Each purchase ends in FlyToTarget, which animates an icon along a curved path
 * and then reports the amount to the main UI by callback name.
 */
using UnityEngine;

public class ShopUI
{
    Transform UI;
    GameObject mGo;
    MainUI Main;
    Animation Anim;

    ShopData Shopdata;

    UILabel[] PricesLab;

    GameObject GoldPanel;
    UISprite BtnBuyGold;
    Collider BtnColliderGold; 

    GameObject ChipPanel;
    UISprite BtnBuyChip;
    Collider BtnColliderChip;

    public ShopUI(Transform ui, MainUI main)
    {
        UI = ui;
        mGo = UI.gameObject;
        Main = main;
        Anim = UI.GetComponent<Animation>();

        Shopdata = ShopManager.ShopData;

        //Gold
        double gold = MainUI.Level.EnemyGolds * Shopdata.GoldCount;
        UI.Find("Gold/Count").GetComponent<UILabel>().text = string.Format("+ {0}", GHTool.ShowDoubleInShortString(gold));
        UI.Find("Gold/Btn_Buy/Price").GetComponent<UILabel>().text = string.Format("x {0}", Shopdata.GoldCost);

        GoldPanel = UI.Find("Gold").gameObject;
        BtnBuyGold = UI.Find("Gold/Btn_Buy").GetComponent<UISprite>();
        BtnColliderGold = BtnBuyGold.GetComponent<Collider>();

        // The lambda captures this fixed amount, so later level changes do not alter the gold
        // granted.
        UIController.RegisteredCallBack(UI.Find("Gold/Btn_Buy"), delegate
        {
            BuyGold(gold);
        });

        //Chip
        UI.Find("Chip/Count").GetComponent<UILabel>().text = string.Format("+ {0}", Shopdata.ChipCount);
        UI.Find("Chip/Btn_Buy/Price").GetComponent<UILabel>().text = string.Format("x {0}", Shopdata.ChipCost);

        ChipPanel = UI.Find("Chip").gameObject;
        BtnBuyChip = UI.Find("Chip/Btn_Buy").GetComponent<UISprite>();
        BtnColliderChip = BtnBuyChip.GetComponent<Collider>();

        UIController.RegisteredCallBack(UI.Find("Chip/Btn_Buy"), delegate
        {
            BuyChip();
        });


        UIEventListener.Get(UI.Find("Gold/Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false, "ShowGold");
        };

        UIEventListener.Get(UI.Find("Chip/Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false, "ShowChip");
        };

        UIEventListener.Get(UI.Find("Diamond/Btn_Close").gameObject).onClick = delegate(GameObject sender)
        {
            AudioManager.Play(AudioList.UI_Close);
            ShowUI(false, "ShowDiamond");
        };




        Transform listView = UI.Find("Diamond/List");
        // Pack i is shown in the i-th child of Diamond/List, so the list needs at least as many
        // children as ShopItems.
        PricesLab = new UILabel[Shopdata.ShopItems.Count];
        for (int i = 0; i < PricesLab.Length; i++)
        {
            ShopItem item = Shopdata.ShopItems[i];
            Transform itemUI = listView.GetChild(i);
            PricesLab[i] = itemUI.Find("Btn_Buy/Price").GetComponent<UILabel>();
            itemUI.Find("Count").GetComponent<UILabel>().text = string.Format("+ {0}", item.Count);
            // A zero discount shows nothing. Otherwise "p0" shows a whole percent, for example 0.2
            // becomes "+ 20 %".
            itemUI.Find("Discount").GetComponent<UILabel>().text = item.Discount == 0 ? string.Empty : string.Format("+ {0:p0}", item.Discount);

            // item and itemUI are declared inside the loop body, so each button's delegate keeps
            // its own pack and row.
            UIController.RegisteredCallBack(itemUI.Find("Btn_Buy"), delegate
            {
                BuyDiamond(itemUI.Find("Btn_Buy/Price"), item);
            });
        }


        Internation.InitEvent += InitLanguage;

        InitLanguage();
    }



    private void InitLanguage()
    {
        string txtBuy = Internation.GetProperty("TxtBuy");
        UI.Find("Gold/Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleShopGold");
        UI.Find("Gold/Btn_Buy/Name").GetComponent<UILabel>().text = txtBuy;

        UI.Find("Chip/Title").GetComponent<UILabel>().text = Internation.GetProperty("TxtChip");
        UI.Find("Chip/Btn_Buy/Name").GetComponent<UILabel>().text = txtBuy;

        UI.Find("Diamond/Title").GetComponent<UILabel>().text = Internation.GetProperty("TitleShopDiamond");

        Transform listView = UI.Find("Diamond/List");
        // Sets the buy caption on the first five rows of the diamond list.
        for (int i = 0; i < 5; i++)
        {
            listView.GetChild(i).Find("Btn_Buy/Name").GetComponent<UILabel>().text = txtBuy;
        }
    }


    public void ShowUI()
    {
        //Check if Btn_BuyGold is Enable.
        if (GoldPanel.activeSelf)//Gold Panel showing
        {
            if (Data.User.Diamond >= Shopdata.GoldCost)
            {
                BtnBuyGold.spriteName = "Btn_2";
                BtnColliderGold.enabled = true;
            }
            else
            {
                BtnBuyGold.spriteName = "Btn_Lock";
                // Disabling the collider stops the locked button from receiving clicks, along with
                // the grey sprite.
                BtnColliderGold.enabled = false;
            }
        }

        if (ChipPanel.activeSelf)
        {
            if (Data.User.Diamond >= Shopdata.ChipCost)
            {
                BtnBuyChip.spriteName = "Btn_2";
                BtnColliderChip.enabled = true;
            }
            else
            {
                BtnBuyChip.spriteName = "Btn_Lock";
                BtnColliderChip.enabled = false;
            }
        }
    }



    public void ShowUI(bool isShow, string animName)
    {
        if (animName == "ShowDiamond")
        {
            // When the store is unavailable, a message is shown and the section's clip is not
            // played, whether opening or closing.
            if (ShopManager.CanUse == false)
            {
                DialogUI.Instance.ShowMessage(Internation.GetProperty("TxtLinkFailed"), null);
                return;
            }

            for (int i = 0; i < PricesLab.Length; i++)
            {
                // Prices are copied from the store items just before the pack list animates, and
                // this runs even if the animation check below then rejects the call.
                PricesLab[i].text = Shopdata.ShopItems[i].PriceStr;
            }
        }


        // animName selects the section, and its clip shares this Animation with the others, so any
        // running clip blocks the call.
        if (Anim.isPlaying)
            return;

        if (isShow)
        {
            mGo.SetActive(true);
            Anim[animName].normalizedTime = 0;
            Anim[animName].speed = 1;
            Anim.Play(animName);
            AudioManager.Play(AudioList.UI_Slide);
        }
        else
        {
            Anim[animName].normalizedTime = 1;
            Anim[animName].speed = -1;
            Anim.Play(animName);
        }
    }


    private void BuyGold(double gold)
    {
        // The balance is checked again at purchase time, because the button state comes from the
        // last ShowUI() call.
        if (Data.User.Diamond >= Shopdata.GoldCost)
        {
            Data.User.Diamond -= Shopdata.GoldCost;

            FlyToTarget(PrefabKey.UI.IconGold, UI.Find("Gold/Btn_Buy"), gold);
            AudioManager.Play(AudioList.UI_Clcik);
        }
    }

    private void BuyChip()
    {
        if (Data.User.Diamond >= Shopdata.ChipCost)
        {
            Data.User.Diamond -= Shopdata.ChipCost;

            FlyToTarget(PrefabKey.UI.IconChip, UI.Find("Chip/Btn_Buy"), Shopdata.ChipCount);
            AudioManager.Play(AudioList.UI_Clcik);
        }
    }

    private void BuyDiamond(Transform ui, ShopItem item)
    {
        // The sound and the flying icon happen only when BuyConsumable invokes this callback.
        // item.Count is the amount passed on.
        ShopManager.BuyConsumable(item, delegate
        {
            AudioManager.Play(AudioList.UI_Clcik);
            FlyToTarget(PrefabKey.UI.IconDiamond, ui, item.Count);
        });
    }




    private void FlyToTarget(PrefabKey.UI icon, Transform startUI, double count)
    {
        string callbackName = string.Empty;
        // The name chosen here is the method called on Main's object when the flight ends. Any
        // other icon key leaves it empty.
        switch (icon)
        {
            case PrefabKey.UI.IconGold:
                callbackName = "GetGold";
                break;
            case PrefabKey.UI.IconChip:
                callbackName = "GetChip";
                break;
            case PrefabKey.UI.IconDiamond:
                callbackName = "GetDiamond";
                break;
            default:
                break;
        }

        GameObject ui = PoolManager.GetObject((int)icon);
        // Attaching to the button at local zero and then reparenting to the panel keeps the world
        // position, so the icon starts over the button, in the panel's local space.
        ui.transform.parent = startUI;
        ui.transform.localScale = Vector3.one;
        ui.transform.localPosition = Vector3.zero;
        ui.transform.parent = UI;
        ui.SetActive(true);

        Vector3 startPos = ui.transform.localPosition;
        // The flight ends at the Target held by the pooled icon's GoldChest component.
        Vector3 endPos = ui.GetComponent<GoldChest>().Target;

        // The midpoint gets a random side offset of 60 to 120 units, left or right, plus up to 50
        // up or down. For example, start (0,0) and end (200,400) give (100,200), which becomes
        // (190,215) with +90 and +15.
        Vector3 centerPos = (endPos - startPos) / 2 + startPos;
        centerPos.x += UnityEngine.Random.Range(60f, 120f) * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
        centerPos.y += UnityEngine.Random.Range(-50f, 50f);

        Vector3[] pathArray = new Vector3[3];
        pathArray[0] = startPos;
        pathArray[1] = centerPos;
        pathArray[2] = endPos;

        // The 0.7 second linear move follows the three local-space points. On completion, iTween
        // sends callbackName to Main's object with the purchased count as its argument.
        iTween.MoveTo(ui, iTween.Hash("path", pathArray, "time", 0.7f, "easetype", iTween.EaseType.linear, "movetopath", false, "islocal", true, "oncomplete", callbackName, "oncompletetarget", Main.gameObject, "oncompleteparams", count));
    }
}
