/*
 * Holds a list of required amounts for each mission and checks collected amounts against one of
 * them, giving back that mission's finish or not-finish message.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CheckRequire : MonoBehaviour
{
    public static CheckRequire instance;
    public List<ListMissionCollect> listRequire = new List<ListMissionCollect>();
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Requirements and _amount are matched by index, so _amount needs at least as many entries as
    /// the mission's list; the first requirement above its collected amount fails the check.
    /// </summary>
    public bool CheckFinish(int id, int[] _amount, out string txtmesage)
    {
        ListMissionCollect mis = listRequire[id];
        for (int i = 0; i < mis.listAllmissions.Count; ++i)
        {
            if (mis.listAllmissions[i].amount > _amount[i])
            {
                txtmesage = mis.txtNotFinish;
                return false;
            }
        }
        txtmesage = mis.txtFinish;
        return true;
    }
}
[System.Serializable]
public class ListMissionCollect
{
    public List<RequireNumber> listAllmissions = new List<RequireNumber>();
    public string txtFinish = "you finish this mission you can get over";
    public string txtNotFinish = "you need t0 find more material";
}
[System.Serializable]
public class RequireNumber
{
    public int id;
    public Require rq;
    public int amount;
}
