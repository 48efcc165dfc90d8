// Stand-in for NGUI's UICamera as the host program uses it: clicks on objects by name, and a text view of the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class UIHost
{
    // The NGUI click on the nth active object of that name: false (and nothing happens) if none takes clicks.
    // The click holds Fire1 down in the next frame, as a tap on the screen does.
    public static bool Click(string name, int nth = 1)
    {
        var go = Clickables().Where(g => g.name == name).ElementAtOrDefault(nth - 1);
        if (go == null)
        {
            return false;
        }
        Input.fire1Frame = Time.frameCount + 1;
        var listener = go.GetComponents<UIEventListener>().FirstOrDefault();
        if (listener != null && listener.onClick != null)
        {
            listener.onClick(go);
        }
        if (ClickMethods(go).Any())
        {
            go.SendMessage("OnClick");
        }
        return true;
    }

    // The texts of the active labels, one a line, then a line naming the objects that take clicks ("NAME xN" for N of a name).
    public static string Show()
    {
        var lines = UnityEngine.Object.FindObjectsOfType<UILabel>()
            .Where(l => l.enabled && !string.IsNullOrEmpty(l.text) && InView(l.transform))
            .OrderBy(l => PathOf(l.transform), StringComparer.Ordinal)
            .Select(l => l.text)
            .ToList();
        var names = Clickables().GroupBy(g => g.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)
            .OrderBy(n => n, StringComparer.Ordinal);
        lines.Add("clickable: " + string.Join(", ", names));
        return string.Join(Environment.NewLine, lines);
    }

    // Active objects inside their panels' clip regions with a click receiver (a listener's onClick
    // or a script's OnClick()) whose collider and button, where present, are enabled.
    static List<GameObject> Clickables()
    {
        var objects = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).Distinct();
        return objects.Where(go =>
        {
            // GetComponents, not GetComponent: asking a blank object for a component would add one.
            var listener = go.GetComponents<UIEventListener>().FirstOrDefault();
            bool receives = (listener != null && listener.enabled && listener.onClick != null) || ClickMethods(go).Any();
            if (!receives)
            {
                return false;
            }
            var button = go.GetComponents<UIButton>().FirstOrDefault();
            if (button != null && !button.isEnabled)
            {
                return false;
            }
            return go.GetComponents<Collider>().All(c => c.enabled) && InView(go.transform);
        }).OrderBy(go => PathOf(go.transform), StringComparer.Ordinal).ToList();
    }

    static IEnumerable<MonoBehaviour> ClickMethods(GameObject go)
    {
        return go.GetComponents<MonoBehaviour>().Where(b => b.enabled && b.GetType().GetMethod("OnClick",
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
    }

    // NGUI clipping: inside the clip region (centre x, centre y, width, height) of every clipping
    // panel at or above it.
    static bool InView(Transform t)
    {
        for (var p = t; p != null; p = p.parent)
        {
            foreach (var panel in p.GetComponents<UIPanel>().Where(c => c.clipping != UIDrawCall.Clipping.None))
            {
                var at = t.position - p.position;
                var region = panel.baseClipRegion;
                if (Math.Abs(at.x - region.x) > region.z / 2 || Math.Abs(at.y - region.y) > region.w / 2)
                {
                    return false;
                }
            }
        }
        return true;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
