/*
 * Carries one byte, the tutorial counter, in a JSONPack reply.
 */
using UnityEngine;

public class S_RECV_TUTORIAL_DATA : JSONPack
{
	/*	param[""tutorial_counter""]
	 */
    public byte m_tutorial_counter;
}
