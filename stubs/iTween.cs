// Stand-in for iTween (a tween library for Unity): as in iTween, each tween is an iTween component on its object
// whose Update really scales or shakes it over its time (iTween's default ease, easeOutExpo) and then removes
// itself; PutOnPath places an object on the curve through its waypoints.
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Scale, ShakeRotation }
    Kind kind;
    Vector3 from, to, amount;
    float time, passed;
    bool begun;

    static void Launch(GameObject target, Kind kind, Vector3 value, float time)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind) Destroy(old);
        var t = target.AddComponent<iTween>();
        t.kind = kind;
        t.to = t.amount = value;
        t.time = time;
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, scale, time); }
    public static void ShakeRotation(GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakeRotation, amount, time); }

    public static void PutOnPath(GameObject target, Transform[] path, float percent)
    {
        if (path.Length == 0) return;
        if (path.Length == 1) { target.transform.position = path[0].position; return; }
        // iTween's Catmull-Rom path: the waypoints with one extrapolated control point at each end.
        int n = path.Length;
        var pts = new Vector3[n + 2];
        for (int i = 0; i < n; i++) pts[i + 1] = path[i].position;
        pts[0] = pts[1] + (pts[1] - pts[2]);
        pts[n + 1] = pts[n] + (pts[n] - pts[n - 1]);
        int sections = n - 1;
        int s = Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1);
        float u = percent * sections - s;
        Vector3 a = pts[s], b = pts[s + 1], c = pts[s + 2], d = pts[s + 3];
        target.transform.position = 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    void Update()
    {
        if (!begun)
        {
            begun = true;
            from = kind == Kind.Scale ? transform.localScale : transform.eulerAngles;
        }
        passed += Time.deltaTime;
        float r = time > 0 ? Mathf.Clamp01(passed / time) : 1;
        if (kind == Kind.Scale)
            transform.localScale = from + (to - from) * (r >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * r));
        else
        {
            transform.eulerAngles = from;
            if (r < 1)
            {
                float f = 1 - r;
                transform.Rotate(new Vector3(Random.Range(-amount.x, amount.x) * f, Random.Range(-amount.y, amount.y) * f, Random.Range(-amount.z, amount.z) * f));
            }
        }
        if (r >= 1) Destroy(this);
    }
}
