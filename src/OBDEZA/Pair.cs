/*
 * Holds two values of any types in public, Serializable fields. The x/y and v0/v1 properties read
 * and write the same two fields.
 */
using System;
using UnityEngine;

namespace OBDEZA {

// class Pair -----------------------------------------------------------
// note: Inspector device: Unity doesn't serialize generic class

[System.Serializable]
public class Pair<T,U> {
  public T first;
	public U second;

	// func --------------------------------------------------------------
  public Pair()     {}

  public Pair(T f, U s) {
    this.first = f;
		this.second = s;
	}

  /// <summary>
  /// Setting x changes first, so v0 changes with it.
  /// </summary>
  public T x { get { return first; } set { first = value;} }
  public U y { get { return second; } set { second = value;} }

  public T v0 { get { return first; } set { first = value;} }
  public U v1 { get { return second; } set { second = value;} }
}

} // namespace
