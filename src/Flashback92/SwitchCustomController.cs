/*
 * An empty Unity component that holds no fields or behaviour beyond its default constructor.
 */
using UnityEngine;

namespace Flashback92
{
    public class SwitchCustomController : MonoBehaviour
    {
        public SwitchCustomController()
        {
        }
    }
}
