/*
 * Defines an attribute that only stores a type, and a pair of integer game states linking a state
 * to its predecessor.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class MonoPInvokeCallbackAttribute : System.Attribute
{
	private System.Type type;
	public MonoPInvokeCallbackAttribute(System.Type t) { type = t; }
}

public class FBStateLink
{
	public int m_state;
	public int m_previous;
	public FBStateLink(int _state, int _previous)
    {
		m_state = _state;
		m_previous = _previous;
    }
}
