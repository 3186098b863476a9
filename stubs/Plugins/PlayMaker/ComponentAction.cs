// Replacement for the PlayMaker package: the base of actions that work on a component of type T.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public abstract class ComponentAction<T> : FsmStateAction where T : Component
    {
    }
}
