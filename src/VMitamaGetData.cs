/*
 * Keeps the mitama IDs from the last S_RECV_MITAMA_GET_DATA message: SetData clears and refills
 * the list in received order, keeping duplicates. GetMitamaID reads by position and returns 0 when
 * the position is out of range, and IsGainMitama does a linear search for an ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class VMitamaGetData : VarBase
{
    private List<ushort> m_arData;

    public VMitamaGetData()
    {
        m_arData = new List<ushort>();
    }

    public int NUM				{ get { return m_arData.Count; } }

    public ushort GetMitamaID( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id];
        }
        return 0;
    }

    public bool IsGainMitama( ushort _mitama_id )
    {
        for(int i = 0; i < NUM; ++i)
        {
            if(m_arData[i] == _mitama_id)
            {
                return true;
            }
        }
        return false;
    }

    public void SetData( S_RECV_MITAMA_GET_DATA _param )
    {
        if(_param == null) { return; }

        m_arData.Clear();
        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( _param.m_mitama_id[i] );
        }
    }

    private bool IsValidData( int _id )
    {
        if(_id < 0 || NUM <= _id) { return false; }
        return true;
    }
}
