/*
 * Delegate for handlers told, by name, which property of a sender changed.
 */
using UnityEngine;

public delegate void SROptionsPropertyChanged(object sender, string propertyName);
