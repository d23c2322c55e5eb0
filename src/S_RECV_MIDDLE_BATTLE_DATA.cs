/*
 * Declares a JSONPack reply type that has no fields of its own.
 */
using UnityEngine;

public class S_RECV_MIDDLE_BATTLE_DATA : JSONPack
{
}
