// Stand-in for the iTween library, not the library: ScaleTo sets the scale at once, and the
// camera fade is an object whose amount is set and logged.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public float amount;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 s = target.transform.localScale;
        target.transform.localScale = new Vector3(Get(args, "x", s.x), Get(args, "y", s.y), Get(args, "z", s.z));
    }

    static float Get(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise;

    public static void CameraFadeAdd()
    {
        if (GameObject.Find("iTween Camera Fade") == null) new GameObject("iTween Camera Fade", typeof(iTween));
    }

    public static void CameraFadeTo(Hashtable args)
    {
        var fade = GameObject.Find("iTween Camera Fade").GetComponent<iTween>();
        fade.amount = Get(args, "amount", fade.amount);
        Debug.Log("iTween: camera fade to " + fade.amount + " in " + Get(args, "time", 1) + " s after " + Get(args, "delay", 0) + " s");
    }
}
