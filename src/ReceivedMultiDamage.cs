/*
 * Hull, sail and crew damage amounts attributed to one dealing party.
 */
using System;

[Serializable]
public class ReceivedMultiDamage
{
	public eParty byParty;

	public float hull;

	public float sail;

	public float crew;
}
