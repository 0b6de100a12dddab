/*
 * Exposes a static SUCCESS property that other code can set within the assembly; it stays null
 * until assigned.
 */
using UnityEngine;

public class UnibillState {

	public static UnibillState SUCCESS { get; internal set; }
}
