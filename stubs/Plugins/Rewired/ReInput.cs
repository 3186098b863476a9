// Replacement for the Rewired input package: ReInput (players, controllers, connection events,
// last-active controller) and the host's own input calls, only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Entry point of the input system. One player (id 0, "Player0") owns the keyboard, the mouse
    /// and the touch controls, and the joysticks the host connects. There are no devices: the host
    /// presses and releases actions through <see cref="StandIn"/>.
    /// </summary>
    public static class ReInput
    {
        private static PlayerHelper s_players;
        private static ControllerHelper s_controllers;

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        static ReInput()
        {
            PlayerLoop.OnReset += Reset;
            Reset();
        }

        /// <summary>Always ready: there is no device to wait for.</summary>
        public static bool isReady { get { return true; } }
        public static PlayerHelper players { get { return s_players; } }
        public static ControllerHelper controllers { get { return s_controllers; } }

        /// <summary>The frame the scripts are reading input in.</summary>
        internal static int CurrentFrame { get { return Time.frameCount; } }

        /// <summary>The frame in which a change made now is seen (input is read at a frame start).</summary>
        internal static int InputFrame { get { return Time.frameCount + 1; } }

        private static void Reset()
        {
            s_players = new PlayerHelper();
            s_controllers = new ControllerHelper();
            ControllerConnectedEvent = null;
            ControllerPreDisconnectEvent = null;
            ControllerDisconnectedEvent = null;
        }

        public sealed class PlayerHelper
        {
            private readonly List<Player> m_players = new List<Player>();
            private readonly ReadOnlyCollection<Player> m_view;

            internal PlayerHelper()
            {
                m_players.Add(new Player(0, "Player0"));
                m_view = m_players.AsReadOnly();
            }

            public IList<Player> Players { get { return m_view; } }

            public Player GetPlayer(int playerId)
            {
                return playerId >= 0 && playerId < m_players.Count ? m_players[playerId] : null;
            }

            internal Player OwnerOf(Controller controller)
            {
                foreach (Player player in m_players)
                {
                    if (player.controllers.Has(controller))
                    {
                        return player;
                    }
                }
                return null;
            }
        }

        public sealed class ControllerHelper
        {
            private readonly List<Joystick> m_joysticks = new List<Joystick>();
            private readonly ReadOnlyCollection<Joystick> m_view;
            private readonly List<Action<Controller>> m_lastActiveChanged = new List<Action<Controller>>();
            internal readonly Keyboard m_keyboard = new Keyboard();
            internal readonly Mouse m_mouse = new Mouse();
            internal readonly CustomController m_touch = new CustomController(0, "Touch Controller");
            internal Controller m_lastActive;
            internal int m_nextJoystickId;

            internal ControllerHelper()
            {
                m_view = m_joysticks.AsReadOnly();
            }

            /// <summary>The connected joysticks, assigned or not.</summary>
            public IList<Joystick> Joysticks { get { return m_view; } }

            public bool IsJoystickAssigned(Joystick joystick)
            {
                return joystick != null && ReInput.players.OwnerOf(joystick) != null;
            }

            /// <summary>The delegate is called with the new controller each time another one is used.</summary>
            public void AddLastActiveControllerChangedDelegate(Action<Controller> callback)
            {
                if (callback != null)
                {
                    m_lastActiveChanged.Add(callback);
                }
            }

            public void RemoveLastActiveControllerChangedDelegate(Action<Controller> callback)
            {
                m_lastActiveChanged.Remove(callback);
            }

            internal List<Joystick> JoystickList { get { return m_joysticks; } }

            /// <summary>Marks a controller used; a change of controller is told to the delegates.</summary>
            internal void Activate(Controller controller)
            {
                Player owner = ReInput.players.OwnerOf(controller);
                if (owner != null)
                {
                    owner.controllers.SetLastActive(controller);
                }
                if (m_lastActive == controller)
                {
                    return;
                }
                m_lastActive = controller;
                foreach (Action<Controller> callback in m_lastActiveChanged.ToArray())
                {
                    callback(controller);
                }
            }
        }

        /// <summary>
        /// The host's side (the stand-in's own, not Rewired's): it presses and releases actions on
        /// a controller, moves axes, and plugs and unplugs joysticks. A change is seen by the
        /// scripts from the next frame on: GetButtonDown/GetButtonUp are true in that frame only.
        /// The controller used becomes the last active one.
        /// </summary>
        public static class StandIn
        {
            public static Keyboard Keyboard { get { return s_controllers.m_keyboard; } }
            public static Mouse Mouse { get { return s_controllers.m_mouse; } }
            public static CustomController Touch { get { return s_controllers.m_touch; } }

            /// <summary>Presses an action on the keyboard.</summary>
            public static void Press(string action)
            {
                Press(action, Keyboard);
            }

            /// <summary>Presses an action on a controller; the action reaches the player owning it.</summary>
            public static void Press(string action, Controller controller)
            {
                SetButton(action, controller, true);
            }

            /// <summary>Releases an action on the keyboard.</summary>
            public static void Release(string action)
            {
                Release(action, Keyboard);
            }

            public static void Release(string action, Controller controller)
            {
                SetButton(action, controller, false);
            }

            /// <summary>Sets an axis action (for example "Horizontal", -1 to 1) from the keyboard.</summary>
            public static void SetAxis(string action, float value)
            {
                SetAxis(action, value, Keyboard);
            }

            public static void SetAxis(string action, float value, Controller controller)
            {
                if (string.IsNullOrEmpty(action) || controller == null)
                {
                    return;
                }
                Player owner = s_players.OwnerOf(controller);
                if (owner != null)
                {
                    owner.SetAxis(action, value, controller);
                }
                if (value != 0f)
                {
                    s_controllers.Activate(controller);
                }
            }

            /// <summary>Use of a controller without an action (the mouse moved): it becomes the last active one.</summary>
            public static void Use(Controller controller)
            {
                if (controller != null)
                {
                    s_controllers.Activate(controller);
                }
            }

            /// <summary>
            /// Plugs in a joystick: it goes to the first player without one, the connected event is
            /// raised and it becomes the last active controller.
            /// </summary>
            public static Joystick ConnectJoystick(Guid hardwareTypeGuid, string name)
            {
                Joystick joystick = new Joystick(s_controllers.m_nextJoystickId++, name ?? "Joystick", hardwareTypeGuid);
                s_controllers.JoystickList.Add(joystick);
                foreach (Player player in s_players.Players)
                {
                    if (player.controllers.joystickCount == 0)
                    {
                        player.controllers.AddController(joystick, false);
                        break;
                    }
                }
                Debug.Log("Rewired: joystick connected " + joystick);
                ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick.name, joystick.id, ControllerType.Joystick));
                s_controllers.Activate(joystick);
                return joystick;
            }

            /// <summary>Unplugs the joystick connected last.</summary>
            public static void DisconnectJoystick()
            {
                List<Joystick> list = s_controllers.JoystickList;
                if (list.Count > 0)
                {
                    DisconnectJoystick(list[list.Count - 1]);
                }
            }

            /// <summary>
            /// Unplugs a joystick: the pre-disconnect event, then it is taken from its player (what it
            /// held is released) and the disconnected event. If it was the last active controller,
            /// there is none until the next use.
            /// </summary>
            public static void DisconnectJoystick(Joystick joystick)
            {
                if (joystick == null || !s_controllers.JoystickList.Contains(joystick))
                {
                    return;
                }
                ControllerStatusChangedEventArgs args = new ControllerStatusChangedEventArgs(joystick.name, joystick.id, ControllerType.Joystick);
                ControllerPreDisconnectEvent?.Invoke(args);
                s_controllers.JoystickList.Remove(joystick);
                foreach (Player player in s_players.Players)
                {
                    player.controllers.Remove(joystick);
                }
                if (s_controllers.m_lastActive == joystick)
                {
                    s_controllers.m_lastActive = null;
                }
                Debug.Log("Rewired: joystick disconnected " + joystick);
                ControllerDisconnectedEvent?.Invoke(args);
            }

            private static void SetButton(string action, Controller controller, bool held)
            {
                if (string.IsNullOrEmpty(action) || controller == null)
                {
                    return;
                }
                Player owner = s_players.OwnerOf(controller);
                if (owner != null)
                {
                    owner.SetButton(action, controller, held);
                }
                s_controllers.Activate(controller);
            }
        }
    }
}
