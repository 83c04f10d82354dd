/// <summary>
/// Stores up to 32 on/off flags in anti-cheat obscured ints and packs them into one integer string
/// for saving, with bit i holding flag i. Has treats index 0 as always present. It reports false
/// until Init or a load has filled the array.
/// </summary>
[System.Serializable]
public class Upgrade
{
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] u;
    protected virtual bool GetVal(int i)
    {
        return u[i].value != 0;
    }
    protected virtual void SetVal(int i, bool val)
    {
        u[i] = val ? 1 : 0;
    }
    public virtual void Init()
    {
        u = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[32];
        for (int i = 0; i < 32; i++)
            SetVal(i, false);
        Print("Upg init");
    }
    public virtual string GetSaveString()
    {
        int res = 0;
        for (int i = 0; i < 32; i++)
        {
            if (GetVal(i))
                res += 1 << (i & 31);
        }
        Print("Upg save [" + res + "] ");
        return "" + res;
    }
    public virtual void LoadFromString(string str)
    {
        // Loading before Init creates the array first, so a freshly constructed object can load
        // directly.
        if (u == null)
            Init();
        int save = int.Parse(str);
        for (int i = 0; i < 32; i++)
            SetVal(i, ((save >> (i & 31)) & 1) > 0);
        Print("Upg Load [" + str + "] ");
    }
    public virtual bool Has(int i)
    {
        if (i == 0)
            return true;
        if (u == null || u.Length < 32)
            return false;
        return GetVal(i);
    }
    public virtual bool Has(eUpgrade i) { return Has((int)i); }
    public virtual bool Has(eUpg i) { return Has((int)i); }
    public virtual void Add(int i)
    {
        SetVal(i, true);
    }
    public virtual void Remove(int i)
    {
        SetVal(i, false);
    }
    public virtual void Print(string t)
    {
    }
    public static int Num()
    {
        // Both counts return 29, whatever flags are set.
        return 30 - 1;
    }
    public static int SkillNum()
    {
        return 30 - 1;
    }
    public virtual int Count()
    {
        int res = 0;
        for (int i = 0; i < 32; i++)
        {
            if (GetVal(i))
                res++;
        }
        return res;
    }
}
