/*
 * Answers I2 Localization parameters named after input actions with TextMeshPro sprite tags that
 * fit the current device. Enabling the component registers it with LocalizationManager and
 * re-localizes everything, and disabling it unregisters it. GetParameterValue matches a name
 * against m_keys and reads the same index from one of four value tables. It picks the table from
 * the keyboardPadSwitchManager singleton's keyboard and mouse flags and from isPS4Pad. Unknown
 * names return null.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class FlashbackGlobalLocalizer : MonoBehaviour, ILocalizationParamsManager
{
    /// <summary>
    /// Parameter names, compared after upper-casing. Index i picks entry i of each value table, so
    /// all five arrays must keep the same length and order.
    /// </summary>
    private string[] m_keys =
    {
    "BUTTON_SHIFT",             //0
    "BUTTON_LH",                //1
    "BUTTON_ESCAPE",            //2
    "BUTTON_CANCEL",            //3
    "BUTTON_SUBMIT",            //4
    "BUTTON_DELETE",            //5
    "BUTTON_UP",                //6
    "BUTTON_DOWN",              //7    
    "BUTTON_LEFT",              //8    
    "BUTTON_RIGHT",             //9    
    "BUTTON_INVENTORY",         //10
    "BUTTON_USE",               //11
    "BUTTON_GUN",               //12
    "BUTTON_FIRE",              //13
    "BUTTON_GUN2",              //14
    "BUTTON_SWITCH"             //15   
    };

    /// <summary>
    /// Used when the keyboard flag is set and the mouse flag is not.
    /// </summary>
    string[] m_values =
    {
    "<sprite=\"kbMouseSA\" index=66>",                                                          //0
    "<sprite=\"kbMouseSA\" index=93> <sprite=\"kbMouseSA\" index=95>",                          //1
    "<sprite=\"kbMouseSA\" index=0>",                                                           //2
    "<sprite=\"kbMouseSA\" index=0>",                                                           //3
    "<sprite=\"kbMouseSA\" index=40>",                                                          //4
    "<sprite=\"kbMouseSA\" index=78>",                                                          //5
    "<sprite=\"kbMouseSA\" index=85>",                                                          //6
    "<sprite=\"kbMouseSA\" index=94>",                                                          //7
    "<sprite=\"kbMouseSA\" index=93>",                                                          //8
    "<sprite=\"kbMouseSA\" index=95>",                                                          //9
    "<sprite=\"kbMouseSA\" index=26>",                                                          //10
    "<sprite=\"kbMouseSA\" index=40>",                                                          //11
    "<sprite=\"kbMouseSA\" index=68>",                                                          //12
    "<sprite=\"kbMouseSA\" index=66>",                                                          //13
    "<sprite=\"kbMouseSA\" index=69>",                                                          //14
    "<sprite=\"kbMouseSA\" index=78>"                                                           //15    
    };

    /// <summary>
    /// Used for any non-keyboard device that isPS4Pad does not match.
    /// </summary>
    string[] m_values_pad =
    {
    "<sprite=\"PS4_X1_SA\" index=0>",                                                           //0
    "<sprite=\"PS4_X1_SA\" index=22>",                                                          //1
    "<sprite=\"PS4_X1_SA\" index=4>",                                                           //2
    "<sprite=\"PS4_X1_SA\" index=2>",                                                           //3
    "<sprite=\"PS4_X1_SA\" index=0>",                                                           //4
    "<sprite=\"PS4_X1_SA\" index=1>",                                                           //5
    "<sprite=\"PS4_X1_SA\" index=18>",                                                          //6
    "<sprite=\"PS4_X1_SA\" index=21>",                                                          //7
    "<sprite=\"PS4_X1_SA\" index=19>",                                                          //8
    "<sprite=\"PS4_X1_SA\" index=20>",                                                          //9
    "<sprite=\"PS4_X1_SA\" index=1>",                                                           //10
    "<sprite=\"PS4_X1_SA\" index=2>",                                                           //11
    "<sprite=\"PS4_X1_SA\" index=3>",                                                           //12
    "<sprite=\"PS4_X1_SA\" index=10>",                                                          //13
    "<sprite=\"PS4_X1_SA\" index=15>",                                                          //14
    "<sprite=\"PS4_X1_SA\" index=1>"                                                            //15    
    };

    /// <summary>
    /// Used for non-keyboard devices whose GUID isPS4Pad matches.
    /// </summary>
    string[] m_values_padps4 =
    {
    "<sprite=\"PS4_X1_SA\" index=8>",//0
    "<sprite=\"PS4_X1_SA\" index=22>",//1
    "<sprite=\"PS4_X1_SA\" index=13>",//2
    "<sprite=\"PS4_X1_SA\" index=7>",//3
    "<sprite=\"PS4_X1_SA\" index=8>",//4
    "<sprite=\"PS4_X1_SA\" index=5>",//5
    "<sprite=\"PS4_X1_SA\" index=18>",//6
    "<sprite=\"PS4_X1_SA\" index=21>",//7
    "<sprite=\"PS4_X1_SA\" index=19>",//8
    "<sprite=\"PS4_X1_SA\" index=20>",//9
    "<sprite=\"PS4_X1_SA\" index=5>",//10
    "<sprite=\"PS4_X1_SA\" index=7>",//11
    "<sprite=\"PS4_X1_SA\" index=6>",//12
    "<sprite=\"PS4_X1_SA\" index=12>",//13
    "<sprite=\"PS4_X1_SA\" index=17>",//14
    "<sprite=\"PS4_X1_SA\" index=5>"//15    
    };

    /// <summary>
    /// Used when both the keyboard and mouse flags are set. Its last two entries come from a
    /// different sprite asset than the rest.
    /// </summary>
    string[] m_values_mobile =
    {
    "<sprite=\"MobileSprites\" index=0>",                                                           //0
    "<sprite=\"MobileSprites\" index=9> <sprite=\"MobileSprites\" index=7>",                        //1
    "<sprite=\"MobileSprites\" index=4>",                                                           //2
    string.Empty,                                                                                   //3
    string.Empty,                                                                                   //4
    string.Empty,                                                                                   //5
    "<sprite=\"MobileSprites\" index=6>",                                                           //6
    "<sprite=\"MobileSprites\" index=8>",                                                           //7
    "<sprite=\"MobileSprites\" index=9>",                                                           //8
    "<sprite=\"MobileSprites\" index=7>",                                                           //9
    "<sprite=\"MobileSprites\" index=5>",                                                           //10
    "<sprite=\"MobileSprites\" index=1>",                                                           //11
    "<sprite=\"MobileSprites\" index=2>",                                                           //12
    "<sprite=\"MobileSprites\" index=0>",                                                           //13
    "<sprite=\"PS4_X1_SA\" index=15>",                                                              //14
    "<sprite=\"PS4_X1_SA\" index=1>"                                                                //15    
    };


    public virtual void OnEnable()
    {
        // The Contains guard stops a second registration when the component is enabled again.
        // LocalizeAll(true) forces texts already on screen to fetch these values.
        if (!LocalizationManager.ParamManagers.Contains(this))
        {
            LocalizationManager.ParamManagers.Add(this);
            LocalizationManager.LocalizeAll(true);
        }
    }

    public virtual void OnDisable()
    {
        // Once removed, a disabled instance no longer answers parameter lookups.
        LocalizationManager.ParamManagers.Remove(this);
    }

    public string GetParameterValue(string ParamName)
    {
        // Matching ignores case. For example, "button_use" becomes "BUTTON_USE", which is index
        // 11, so a keyboard without the mouse flag gets m_values[11].
        var ParamNameCaps = ParamName.ToUpper();
        for (int i = 0; i < m_keys.Length; ++i)
        {
            if (ParamNameCaps == m_keys[i])
            {
                // Device state is read on every lookup rather than cached.
                bool keyboard = Singleton<keyboardPadSwitchManager>.Instance.m_keyboard;
                if (keyboard)
                {
                    if (Singleton<keyboardPadSwitchManager>.Instance.m_isMouse)
                    {
                        return m_values_mobile[i];
                    }
                    else
                    {
                        return m_values[i];
                    }
                }
                else
                {
                    if (isPS4Pad())
                    {
                        return m_values_padps4[i];
                    }
                    else {
                        return m_values_pad[i];
                    }
                }
            }
        }
        return null; // default parameter is unknown
    }

    /// <summary>
    /// Returns false whenever the keyboard flag is set. Otherwise it returns true only if
    /// m_deviceGuid equals one of the three fixed GUIDs, which are parsed again on each call.
    /// </summary>
    bool isPS4Pad()
    {
        if (!Singleton<keyboardPadSwitchManager>.Instance.m_keyboard)
        {
            if (Singleton<keyboardPadSwitchManager>.Instance.m_deviceGuid == new System.Guid("c3ad3cad-c7cf-4ca8-8c2e-e3df8d9960bb") ||
                Singleton<keyboardPadSwitchManager>.Instance.m_deviceGuid == new System.Guid("71dfe6c8-9e81-428f-a58e-c7e664b7fbed") ||
                Singleton<keyboardPadSwitchManager>.Instance.m_deviceGuid == new System.Guid("cd9718bf-a87a-44bc-8716-60a0def28a9f"))
            {
                return true;
            }
            return false;
        }
        return false;
    }
}
