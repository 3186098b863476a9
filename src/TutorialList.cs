/*
 * Asset holding an ordered list of TutorialItem assets, created from the Tutorial/List menu entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "TutorialList", menuName = "Tutorial/List", order = 2)]
public class TutorialList : ScriptableObject
{
    public List<TutorialItem> m_tutorialList;

}
