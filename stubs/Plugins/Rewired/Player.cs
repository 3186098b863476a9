// Replacement for the Rewired input package: a player, its action buttons and axes and the
// controllers it owns, only the members the game's scripts call.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Rewired
{
    /// <summary>
    /// One player. Its actions are named buttons and axes that the host drives through
    /// ReInput.StandIn; a button is held while any controller holds it, and GetButtonDown and
    /// GetButtonUp are true only in the frame the held state changed.
    /// </summary>
    public sealed class Player
    {
        private sealed class ActionState
        {
            public readonly HashSet<Controller> m_heldBy = new HashSet<Controller>();
            public int m_downFrame = -1;
            public int m_upFrame = -1;
            public float m_axis;
            public Controller m_axisFrom;
        }

        private readonly int m_id;
        private readonly string m_name;
        private readonly Dictionary<string, ActionState> m_actions = new Dictionary<string, ActionState>();
        private readonly ControllerHelper m_controllers;

        internal Player(int id, string name)
        {
            m_id = id;
            m_name = name;
            m_controllers = new ControllerHelper(this);
        }

        public int id { get { return m_id; } }
        public string name { get { return m_name; } }
        public ControllerHelper controllers { get { return m_controllers; } }

        /// <summary>True while the action is held (a press released before a frame saw it is held for one frame).</summary>
        public bool GetButton(string actionName)
        {
            ActionState state = Find(actionName);
            if (state == null)
            {
                return false;
            }
            int frame = ReInput.CurrentFrame;
            return state.m_heldBy.Count > 0 || (state.m_downFrame <= frame && frame < state.m_upFrame);
        }

        public bool GetButtonDown(string actionName)
        {
            ActionState state = Find(actionName);
            return state != null && state.m_downFrame == ReInput.CurrentFrame;
        }

        public bool GetButtonUp(string actionName)
        {
            ActionState state = Find(actionName);
            return state != null && state.m_upFrame == ReInput.CurrentFrame;
        }

        public float GetAxis(string actionName)
        {
            ActionState state = Find(actionName);
            return state != null ? state.m_axis : 0f;
        }

        private ActionState Find(string actionName)
        {
            ActionState state;
            return actionName != null && m_actions.TryGetValue(actionName, out state) ? state : null;
        }

        private ActionState Get(string actionName)
        {
            ActionState state;
            if (!m_actions.TryGetValue(actionName, out state))
            {
                state = new ActionState();
                m_actions.Add(actionName, state);
            }
            return state;
        }

        // Host side (through ReInput.StandIn) -----------------------------------------------

        internal void SetButton(string actionName, Controller controller, bool held)
        {
            ActionState state = Get(actionName);
            bool wasHeld = state.m_heldBy.Count > 0;
            if (held)
            {
                state.m_heldBy.Add(controller);
            }
            else
            {
                state.m_heldBy.Remove(controller);
            }
            bool isHeld = state.m_heldBy.Count > 0;
            int frame = ReInput.InputFrame;
            if (isHeld && !wasHeld)
            {
                if (state.m_upFrame >= frame)
                {
                    // Released and pressed again before a frame saw the release: the press goes on.
                    state.m_upFrame = -1;
                }
                else
                {
                    state.m_downFrame = frame;
                }
            }
            else if (wasHeld && !isHeld)
            {
                // A press released before any frame saw it is seen for one frame, then its release
                // in the next, so a script never gets the down and the up in the same frame.
                state.m_upFrame = System.Math.Max(frame, state.m_downFrame + 1);
            }
        }

        internal void SetAxis(string actionName, float value, Controller controller)
        {
            ActionState state = Get(actionName);
            state.m_axis = value;
            state.m_axisFrom = controller;
        }

        /// <summary>Lets go of everything a controller held, buttons and axes (it was disconnected).</summary>
        internal void ReleaseAll(Controller controller)
        {
            foreach (KeyValuePair<string, ActionState> pair in m_actions)
            {
                if (pair.Value.m_heldBy.Contains(controller))
                {
                    SetButton(pair.Key, controller, false);
                }
                if (pair.Value.m_axisFrom == controller)
                {
                    pair.Value.m_axis = 0f;
                    pair.Value.m_axisFrom = null;
                }
            }
        }

        /// <summary>The controllers of one player: keyboard, mouse and touch, plus its joysticks.</summary>
        public sealed class ControllerHelper
        {
            private readonly Player m_player;
            private readonly List<Joystick> m_joysticks = new List<Joystick>();
            private readonly ReadOnlyCollection<Joystick> m_joysticksView;
            private Controller m_lastActive;

            internal ControllerHelper(Player player)
            {
                m_player = player;
                m_joysticksView = m_joysticks.AsReadOnly();
            }

            public int joystickCount { get { return m_joysticks.Count; } }
            public IList<Joystick> Joysticks { get { return m_joysticksView; } }

            /// <summary>The controller of this player used last, or null before any use.</summary>
            public Controller GetLastActiveController()
            {
                return m_lastActive;
            }

            /// <summary>
            /// Gives a joystick to this player; with removeFromOtherPlayers it is taken from any
            /// other player first. Keyboard, mouse and touch always belong to player 0.
            /// </summary>
            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                Joystick joystick = controller as Joystick;
                if (joystick == null || m_joysticks.Contains(joystick))
                {
                    return;
                }
                if (removeFromOtherPlayers)
                {
                    foreach (Player other in ReInput.players.Players)
                    {
                        if (other != m_player)
                        {
                            other.m_controllers.Remove(joystick);
                        }
                    }
                }
                m_joysticks.Add(joystick);
            }

            internal bool Has(Controller controller)
            {
                Joystick joystick = controller as Joystick;
                return joystick != null ? m_joysticks.Contains(joystick) : m_player.m_id == 0;
            }

            internal void Remove(Joystick joystick)
            {
                if (m_joysticks.Remove(joystick))
                {
                    m_player.ReleaseAll(joystick);
                    if (m_lastActive == joystick)
                    {
                        m_lastActive = null;
                    }
                }
            }

            internal void SetLastActive(Controller controller)
            {
                m_lastActive = controller;
            }
        }
    }
}
