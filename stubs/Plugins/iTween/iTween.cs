// Replacement for the iTween package: only the members the game's scripts call.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Hash builds the argument table from name/value pairs. ShakePosition waits "delay" seconds,
/// then for "time" seconds moves the object's localPosition randomly around where it was, by up
/// to "x"/"y"/"z" (or the Vector3 "amount") on each axis, the reach shrinking to nothing by the
/// end, and puts it back. A new shake on an object ends the one it has (the object back in place
/// first).
/// </summary>
public class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs name/value pairs");
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        Vector3 amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
        amount.x = GetFloat(args, "x", amount.x);
        amount.y = GetFloat(args, "y", amount.y);
        amount.z = GetFloat(args, "z", amount.z);
        foreach (iTweenShake running in target.GetComponents<iTweenShake>())
        {
            running.Stop();
        }
        iTweenShake shake = target.AddComponent<iTweenShake>();
        shake.hideFlags = HideFlags.HideInInspector;
        shake.Setup(amount, GetFloat(args, "time", 1f), GetFloat(args, "delay", 0f));
    }

    private static float GetFloat(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key], System.Globalization.CultureInfo.InvariantCulture) : fallback;
    }
}

/// <summary>
/// One running shake, on the shaken object. It removes itself when done.
/// </summary>
internal class iTweenShake : MonoBehaviour
{
    private Vector3 m_amount;
    private float m_duration;
    private float m_delay;
    private float m_elapsed;
    private bool m_shaking;
    private bool m_stopped;
    private Vector3 m_origin;

    internal void Setup(Vector3 amount, float duration, float delay)
    {
        m_amount = amount;
        m_duration = Mathf.Max(0f, duration);
        m_delay = Mathf.Max(0f, delay);
    }

    internal void Stop()
    {
        if (m_stopped)
        {
            return;
        }
        m_stopped = true;
        if (m_shaking)
        {
            transform.localPosition = m_origin;
            m_shaking = false;
        }
        Destroy(this);
    }

    private void Update()
    {
        if (m_stopped)
        {
            return;
        }
        if (m_delay > 0f)
        {
            m_delay -= Time.deltaTime;
            if (m_delay > 0f)
            {
                return;
            }
        }
        if (!m_shaking)
        {
            m_shaking = true;
            m_origin = transform.localPosition;
        }
        m_elapsed += Time.deltaTime;
        if (m_elapsed >= m_duration)
        {
            Stop();
            return;
        }
        float reach = 1f - m_elapsed / m_duration;
        transform.localPosition = m_origin + new Vector3(
            UnityEngine.Random.Range(-1f, 1f) * m_amount.x * reach,
            UnityEngine.Random.Range(-1f, 1f) * m_amount.y * reach,
            UnityEngine.Random.Range(-1f, 1f) * m_amount.z * reach);
    }

    private void OnDisable()
    {
        // An object switched off mid-shake is left in place; the shake ends.
        Stop();
    }
}
