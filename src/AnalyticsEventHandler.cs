/*
 * Sends the game's analytics events, such as level progress, revives, purchases, refunds, shares
 * and language choice, to the Umeng SDK through one persistent instance. The first instance whose
 * Start runs becomes the shared instance, survives scene loads and starts the SDK, and any later
 * copy destroys itself. The level events read the current level number from the "Gate" PlayerPrefs
 * entry, so it must be saved before they are reported.
 */
using UnityEngine;

public class AnalyticsEventHandler : MonoBehaviour
{
    private static AnalyticsEventHandler _instance = null;
    public static AnalyticsEventHandler Instance
    {
        // Stays null until an instance's Start has run, so calls made before that get null.
        get { return _instance; }
    }

    private void Start()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Pelvomex_SanWang");
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public string GetConfig(string key)
    {
        return Umeng.Analytics.GetConfigParamForKey(key);
    }

    /// <summary>
    /// 关卡开始
    /// </summary>
    public void StartLevel()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so an unsaved "Gate" is reported as
        // level "0".
        Umeng.GA.StartLevel(PlayerPrefs.GetInt("Gate").ToString());
    }

    /// <summary>
    /// 关卡结束
    /// </summary>
    public void EndLevel()
    {
        Umeng.GA.FinishLevel(PlayerPrefs.GetInt("Gate").ToString());
    }

    /// <summary>
    /// 关卡挑战失败
    /// </summary>
    public void FailLevel()
    {
        Umeng.GA.FailLevel(PlayerPrefs.GetInt("Gate").ToString());
    }

    /// <summary>
    /// 战斗中复活
    /// </summary>
    public void Revive()
    {
        Umeng.Analytics.Event("revive", PlayerPrefs.GetInt("Gate").ToString());
    }

    /// <summary>
    /// 放弃复活
    /// </summary>
    public void GiveUp()
    {
        Umeng.Analytics.Event("giveup", PlayerPrefs.GetInt("Gate").ToString());
    }

    /// <summary>
    /// 数据异常
    /// </summary>
    /// <param name="type">0：金币，1：钻石</param>
    public void DataDirty(int type)
    {
        // Any value other than 0 is reported as "gem", not only 1.
        if (type == 0)
        {
            Umeng.Analytics.Event("data_dirty", "coin");
        }
        else
        {
            Umeng.Analytics.Event("data_dirty", "gem");
        }
    }

    /// <summary>
    /// 去应用市场评价
    /// </summary>
    public void Evaluate()
    {
        Umeng.Analytics.Event("evaluate");
    }

    /// <summary>
    /// 分享
    /// </summary>
    public void Share()
    {
        Umeng.Analytics.Event("share");
    }

    /// <summary>
    /// 每日登陆奖励
    /// </summary>
    public void DailyBonus()
    {
        Umeng.Analytics.Event("daily_bonus", PlayerPrefs.GetInt("daycount").ToString());
    }

    /// <summary>
    /// 开始购买
    /// </summary>
    public void PurchaseStart(string itemID)
    {
        // The item ID itself is the event name and the stage is its value, so each item gets its
        // own event.
        Umeng.Analytics.Event(itemID, "start");
    }

    /// <summary>
    /// 完成购买
    /// </summary>
    public void PurchaseComplete(string itemID)
    {
        // The price comes from the first substring found, checked from "zero" through "five". For
        // example, an ID containing "three" reports 10.0, and an ID with none of these words
        // reports 0.0.
        double money = 0.0;
        if (itemID.IndexOf("zero") != -1)
        {
            money = 1.0;
        }
        else if (itemID.IndexOf("one") != -1)
        {
            money = 3.0;
        }
        else if (itemID.IndexOf("two") != -1)
        {
            money = 5.0;
        }
        else if (itemID.IndexOf("three") != -1)
        {
            money = 10.0;
        }
        else if (itemID.IndexOf("four") != -1)
        {
            money = 20.0;
        }
        else if (itemID.IndexOf("five") != -1)
        {
            money = 30.0;
        }
        Umeng.GA.Pay(money, Umeng.GA.PaySource.AppStore, itemID, 1, 1.0);
        Umeng.Analytics.Event(itemID, "complete");
    }

    /// <summary>
    /// 退款
    /// </summary>
    public void Refund(string itemID)
    {
        Umeng.Analytics.Event("refund", itemID);
    }

    public void Language(string lang_code)
    {
        Umeng.Analytics.Event("language", lang_code);
    }

}
