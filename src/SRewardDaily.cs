/*
 * Holds one daily reward row; the constructor parses _days with the exact invariant-culture
 * "yyyy-MM-dd HH:mm:ss" pattern and throws on any other shape.
 */
using UnityEngine;
using System;
using System.Globalization;

public class SRewardDaily
{
    public ushort m_competition_id;
    public uint   m_order;
    public DateTime m_days = DateTime.Now;

    public SRewardDaily(ushort _id, string _days, uint _order)
    {
        m_competition_id = _id;
        m_days = DateTime.ParseExact( _days, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture );
        m_order = _order;
    }
}
