/*
 * Plays the cutscene m_cutsceneId through the sibling Flashback1992Game once m_play is set.
 * m_isplaying stops Update from starting the coroutine again during its 0.1 s wait. Both flags
 * clear after the preview call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutscenePlayer : MonoBehaviour
{
    public bool m_play;
    public int m_cutsceneId=13;
    private Flashback1992Game m_game;
    bool m_isplaying;

    // Start is called before the first frame update
    void Start()
    {
        m_game = GetComponent<Flashback1992Game>();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_game && m_play && !m_isplaying)
        {
            StartCoroutine(waitAndPlay());
        }
    }


    IEnumerator waitAndPlay()
    {
        m_isplaying = true;
        yield return new WaitForSeconds(0.1f);
        m_game.previewCutscene((uint)m_cutsceneId);
        m_play = false;
        m_isplaying = false;
    }
}
