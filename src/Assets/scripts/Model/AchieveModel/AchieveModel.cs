/*
 * Holds the accepted achievements keyed by id, the point balance and the lottery round, and raises
 * AchieveEvent notifications through SendEvent when these change. InitAchieve replaces all of this
 * from saved JSON, and GenerateAchieveData serialises the dictionary back. An achievement enters
 * through AcceptAchieve as ACCEPTED. AddCheckCnt makes it COMPLETE once its count reaches the
 * template's iCheckCnt. AwardAchieve then grants points and removes it, unless its template type
 * repeats.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public sealed class AchieveModel : ModelBase
{
    static readonly AchieveModel _inst = new AchieveModel();
    public Dictionary<uint, Achieve> dicAchieve;

    private AchieveModel()
    {
        achievePoint = 0;
        dicAchieve = new Dictionary<uint, Achieve>();
    }

    public static AchieveModel inst { get { return _inst; } }

    public int achievePoint { get; private set; }
    public int lotteryRound { get; private set; }

    public void InitAchieve(string json, int point, int round)
    {
        // Swaps in a new dictionary wholesale; no events are raised during this restore.
        dicAchieve = JsonUtlis.JsonToDic<uint, Achieve>(json);
        achievePoint = point;
        lotteryRound = round;
    }

    public string GenerateAchieveData()
    {
        return JsonUtlis.DicToJson(dicAchieve);
    }

    public Achieve GetAchieve(uint id)
    {
        if (dicAchieve.ContainsKey(id))
        {
            return dicAchieve[id];
        }
        return null;
    }

    public List<Achieve> GetAchieveList()
    {
        return dicAchieve.Values.ToList();
    }

    public void AddAchievePoint(int point)
    {
        achievePoint += point;
        SendEvent(AchieveEvent.ACHIEVE_POINT_CHANGE);
    }

    /// <summary>
    /// Leaves the balance unchanged and returns false when it is too small; a cost of 0 always
    /// succeeds.
    /// </summary>
    public bool UseAchievePoint(int point)
    {
        if (achievePoint < point)
        {
            return false;
        }

        achievePoint -= point;
        SendEvent(AchieveEvent.ACHIEVE_POINT_CHANGE);
        return true;
    }

    /// <summary>
    /// The event fires only on an actual change of round.
    /// </summary>
    public void SetLotteryRound(int round)
    {
        if (lotteryRound == round)
        {
            return;
        }

        lotteryRound = round;
        SendEvent(AchieveEvent.ACHIEVE_LOTTERY_UPDATE);
    }

    public void AcceptAchieve(uint id, bool init=false)
    {
        // Accepting an id that is already held replaces its entry, which resets checkCnt to 0 and
        // restamps acceptTime.
        if (dicAchieve.ContainsKey(id))
        {
            dicAchieve.Remove(id);
        }

        dicAchieve.Add(id, new Achieve { id = id, state = ACH_STATE.ACCEPTED, acceptTime = TimeTool.GetUtcSecond() });
        // Passing init as true suppresses the event, so restoring many achievements does not
        // notify listeners one by one.
        if (!init)
        {
            SendEvent(AchieveEvent.ACHIEVE_ACCEPTED, id);
        }
    }

    public void AddCheckCnt(uint id, int cnt)
    {
        if (!dicAchieve.ContainsKey(id))
        {
            Debug.LogWarning("@AchieveModel->AddCheckCnt un accept this achieve id = " + id);
            return;
        }

        Achieve achieve = dicAchieve[id];
        achieve.checkCnt += cnt;

        AchieveTemplate template = AchieveTemplateData.GetData(id);
        // The state check sends ACHIEVE_COMPLETE once; later counts still add up but raise
        // nothing.
        if(achieve.checkCnt >= template.iCheckCnt && achieve.state < ACH_STATE.COMPLETE)
        {
            achieve.state = ACH_STATE.COMPLETE;
            SendEvent(AchieveEvent.ACHIEVE_COMPLETE, id);
        }
    }

    public void AwardAchieve(uint id)
    {
        if (!dicAchieve.ContainsKey(id))
        {
            Debug.LogWarning("@AchieveModel->AwardAchieve un accept this achieve id = " + id);
            return;
        }

        Achieve achieve = dicAchieve[id];
        if(achieve.state != ACH_STATE.COMPLETE)
        {
            Debug.LogWarning("@AchieveModel->AwardAchieve achieve is not complete " + id);
            return;
        }

        AchieveTemplate template = AchieveTemplateData.GetData(id);
        // Random.Range with ints excludes its upper bound, so +1 makes iMaxPoint reachable: iPoint
        // 5 and iMaxPoint 10 gives 5 to 10.
        int incPoint = (template.iMaxPoint > 0) ? UnityEngine.Random.Range(template.iPoint, template.iMaxPoint + 1) : template.iPoint;
        AddAchievePoint(incPoint);

        // CYCLE and REPEAT entries stay in the dictionary still marked COMPLETE, so AwardAchieve's
        // state check lets them be awarded again.
        if (template.iType != ACH_TYPE.CYCLE && template.iType != ACH_TYPE.REPEAT)
        {
            dicAchieve.Remove(id);
        }

        SendEvent(AchieveEvent.ACHIEVE_AWARDED, id);
    }
}
