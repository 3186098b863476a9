/*
 * Empty MonoBehaviour marked ExecuteInEditMode, with no members of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class xARMProxy : MonoBehaviour
{
}
