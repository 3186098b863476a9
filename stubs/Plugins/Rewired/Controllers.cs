// Replacement for the Rewired input package: the controllers (keyboard, mouse, joysticks) and the
// connection event arguments, only the members the game's scripts call.
using System;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    /// <summary>
    /// One input device. The keyboard, the mouse and the custom (touch) controller always exist;
    /// joysticks come and go through the host (ReInput.StandIn).
    /// </summary>
    public class Controller
    {
        private readonly int m_id;
        private readonly string m_name;
        private readonly ControllerType m_type;

        protected Controller(int id, string name, ControllerType type)
        {
            m_id = id;
            m_name = name;
            m_type = type;
        }

        public int id { get { return m_id; } }
        public string name { get { return m_name; } }
        public ControllerType type { get { return m_type; } }
        public override string ToString()
        {
            return m_type + " " + m_id + " (" + m_name + ")";
        }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard)
        {
        }
    }

    public sealed class Mouse : Controller
    {
        internal Mouse() : base(0, "Mouse", ControllerType.Mouse)
        {
        }
    }

    /// <summary>The on-screen touch controls, which the scripts treat like the mouse.</summary>
    public sealed class CustomController : Controller
    {
        internal CustomController(int id, string name) : base(id, name, ControllerType.Custom)
        {
        }
    }

    public sealed class Joystick : Controller
    {
        private readonly Guid m_hardwareTypeGuid;

        internal Joystick(int id, string name, Guid hardwareTypeGuid) : base(id, name, ControllerType.Joystick)
        {
            m_hardwareTypeGuid = hardwareTypeGuid;
        }

        /// <summary>Identifies the model of pad (the scripts pick button prompts from it).</summary>
        public Guid hardwareTypeGuid { get { return m_hardwareTypeGuid; } }
    }

    /// <summary>Passed to ReInput's connected, pre-disconnect and disconnected events.</summary>
    public sealed class ControllerStatusChangedEventArgs : EventArgs
    {
        private readonly string m_name;
        private readonly int m_controllerId;
        private readonly ControllerType m_controllerType;

        public ControllerStatusChangedEventArgs(string name, int controllerId, ControllerType controllerType)
        {
            m_name = name;
            m_controllerId = controllerId;
            m_controllerType = controllerType;
        }

        public string name { get { return m_name; } }
        public int controllerId { get { return m_controllerId; } }
        public ControllerType controllerType { get { return m_controllerType; } }
    }
}
