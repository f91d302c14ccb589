// Stand-in for Ox (its C# binding and runtime library), which can't be had here. It is no Ox
// interpreter: it runs only the statements of this repository's .ox programs, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Imitates the Ox runtime by keeping values in a dictionary keyed by a counting handle. OxMainCmd
/// splits the named .ox file into class member lists and function bodies, each ending at a line
/// that starts with a closing brace. The call and object functions run those bodies through Run,
/// which recognises a few statement shapes by regular expression and calls C# methods on objects
/// made by reflection. Constructors and member functions run with the object's own fields as their
/// variables, while plain functions start from no variables.
/// </summary>
static class Ox
{
    class OxObject : Dictionary<string, object>
    {
        public string Class;
    }

    static Dictionary<IntPtr, object> Stores = new();
    static Dictionary<string, string[]> Functions = new();
    static Dictionary<string, string[]> Classes = new();
    static int lastStore;

    // Reads name.ox from "-r- name" and compiles it; main() is never run.
    public static int OxMainCmd(string cmd)
    {
        string file = cmd.Split(' ').Last() + ".ox";
        if (!File.Exists(file))
            return 0;
        string[] lines = File.ReadAllLines(file);
        for (int i = 0; i < lines.Length; i++)
        {
            Match m = Regex.Match(lines[i], @"^(class )?([\w:]+)");
            if (!m.Success)
                continue;
            int start = i;
            while (!lines[++i].StartsWith("}"))
                ;
            string[] body = lines[(start + 1)..i].Select(l => l.Trim()).ToArray();
            if (m.Groups[1].Success)
                Classes[m.Groups[2].Value] = body.Where(l => l.StartsWith("decl ")).Select(l => l[5..^1]).ToArray();
            else
                Functions[m.Groups[2].Value] = body;
        }
        return 2;
    }

    public static void OxRunExit()
    {
    }

    public static void OxMainExit()
    {
    }

    /// <summary>
    /// This stub ignores n and makes one slot per call, whereas Ox's OxStoreCreate allocates an
    /// array of n values.
    /// </summary>
    public static IntPtr OxStoreCreate(int n)
    {
        Stores[++lastStore] = null;
        return lastStore;
    }

    public static void OxStoreDelete(IntPtr pv, int n)
    {
        Stores.Remove(pv);
    }

    public static void OxValSetString(IntPtr pv, string s)
    {
        Stores[pv] = s;
    }

    public static void OxValSetMatZero(IntPtr pv, int r, int c)
    {
        Stores[pv] = Enumerable.Range(0, r).Select(i => new double[c]).ToArray();
    }

    public static int OxValHasType(IntPtr pv, int type)
    {
        return type == 3 && Stores[pv] is double[][] ? 1 : 0;
    }

    public static int OxValGetMatr(IntPtr pv)
    {
        return Stores[pv] is double[][] m ? m.Length : 0;
    }

    public static int OxValGetMatc(IntPtr pv)
    {
        return Stores[pv] is double[][] m ? m[0].Length : 0;
    }

    // Copies the matrix row after row.
    public static void OxValGetVecr(IntPtr pv, double[] v)
    {
        ((double[][])Stores[pv]).SelectMany(r => r).ToArray().CopyTo(v, 0);
    }

    public static int FOxCallBack(IntPtr pName, IntPtr pRet, IntPtr pArgs, int nArgs)
    {
        if (!Functions.TryGetValue((string)Stores[pName], out string[] body))
            return 0;
        Stores[pRet] = Run(body, new());
        return 1;
    }

    public static int FOxCreateObject(string cls, IntPtr pRet, IntPtr pArgs, int nArgs)
    {
        if (!Classes.TryGetValue(cls, out string[] members))
            return 0;
        OxObject obj = new() { Class = cls };
        foreach (string member in members)
            obj[member] = null;
        if (Functions.TryGetValue(cls + "::" + cls, out string[] body))
            Run(body, obj);
        Stores[pRet] = obj;
        return 1;
    }

    public static int FOxCallBackMember(IntPtr pObj, string member, IntPtr pRet, IntPtr pArgs, int nArgs)
    {
        OxObject obj = (OxObject)Stores[pObj];
        if (!Functions.TryGetValue(obj.Class + "::" + member, out string[] body))
            return 0;
        Stores[pRet] = Run(body, obj);
        return 1;
    }

    public static int FOxSetDataMember(IntPtr pObj, string member, IntPtr pVal)
    {
        OxObject obj = (OxObject)Stores[pObj];
        if (!obj.ContainsKey(member))
            return 0;
        obj[member] = Stores[pVal];
        return 1;
    }

    static object Run(string[] body, Dictionary<string, object> vars)
    {
        foreach (string line in body)
        {
            Match m;
            if ((m = Regex.Match(line, @"^(\w+) = <(.*)>;")).Success)
                vars[m.Groups[1].Value] = m.Groups[2].Value.Split(';').Select(r => r.Split(',').Select(Number).ToArray()).ToArray();
            else if ((m = Regex.Match(line, @"^println\((.*)\);")).Success)
            {
                foreach (Match arg in Regex.Matches(m.Groups[1].Value, "\"(.*?)\"|(\\w+)"))
                    Console.Write(arg.Groups[1].Success ? arg.Groups[1].Value : Format((double[][])vars[arg.Value]));
                Console.WriteLine();
            }
            else if ((m = Regex.Match(line, @"^decl (\w+) = new (\w+)\(\);")).Success)
                vars[m.Groups[1].Value] = Activator.CreateInstance(Type.GetType(m.Groups[2].Value));
            else if ((m = Regex.Match(line, @"^(return )?(\w+)\.(\w+)\((.*)\);")).Success)
            {
                object obj = vars[m.Groups[2].Value];
                object[] args = Regex.Matches(m.Groups[4].Value, "\"(.*?)\"").Select(a => a.Groups[1].Value).ToArray();
                object ret = obj.GetType().GetMethod(m.Groups[3].Value).Invoke(obj, args);
                if (m.Groups[1].Success)
                    return ret;
            }
            else if ((m = Regex.Match(line, @"^return (\w+);")).Success)
                return vars[m.Groups[1].Value];
        }
        return null;
    }

    // A matrix prints a row a line.
    static string Format(double[][] m)
    {
        return string.Concat(m.Select(r => "\n" + string.Concat(r.Select(x => x.ToString("F4", CultureInfo.InvariantCulture).PadLeft(13)))));
    }

    public static double Number(string s)
    {
        return double.Parse(s, CultureInfo.InvariantCulture);
    }
}

// Stands in for Ox's ARFIMA package, which estimates by exact maximum likelihood. This one takes
// d from the first autocorrelation of fractional noise, rho(1) = d / (1 - d), so d = r1 / (1 + r1),
// and the constant from the mean.
class Arfima
{
    string[] lines;
    double[] y;
    double d;
    double mean;

    public void Load(string file)
    {
        lines = File.ReadAllLines(file);
    }

    public void Select(string name)
    {
        int col = Array.IndexOf(lines[0].Split(','), name);
        y = lines.Skip(1).Select(l => Ox.Number(l.Split(',')[col])).ToArray();
    }

    public void Estimate()
    {
        mean = y.Average();
        double[] e = y.Select(x => x - mean).ToArray();
        double c0 = e.Sum(x => x * x);
        double c1 = e.Skip(1).Zip(e, (a, b) => a * b).Sum();
        d = c1 / (c0 + c1);
    }

    public double[][] GetPar()
    {
        return new[] { new[] { d }, new[] { mean } };
    }
}
