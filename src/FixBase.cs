/*
 * Base for one parsed row: it holds the integer ID and supplies helpers that read one column of a
 * split line into a number, bool or DateTime. Every helper calls CheckParse first. A column past
 * the end, which also logs an error, or an empty cell gives 0, false or the current time. A
 * non-empty cell that does not parse still throws from the framework's Parse.
 */
using UnityEngine;
using System;

/// <summary>
/// カードアーケードのFIXデータ
/// </summary>
public class FixBase {
    /// <summary>
    /// ID
    /// </summary>
    public int m_id;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FixBase () {
    }

    /// <summary>
    /// IDを取得
    /// </summary>
    public int ID {
        get { return m_id; }
    }
    /// <summary>
    /// Returns false when _id is past the last column or the cell is empty; only the first case
    /// logs an error.
    /// </summary>
    protected bool CheckParse( string[] _param, int _id )
    {
        if ( _param.Length <= _id ) {
            Debug.LogError( "Out of Range: " + _id );
            return false;
        }
        if ( _param[ _id ] == string.Empty ) {
            return false;
        }
        return true;
    }
    protected bool ParseBool( string[]_param, int _id )
    {
        // Going through ParseByte makes "0" and empty cells false and 1 to 255 true, while text
        // such as "true" throws a FormatException.
        if ( ParseByte( _param, _id ) != 0 ) {
            return true;
        }
        return false;
    }

    protected sbyte ParseChar( string[] _param, int _id )
    {
        if ( CheckParse( _param, _id ) ) {
            return sbyte.Parse( _param[ _id ] );
        }
        return 0;
    }

    protected byte ParseByte( string[] _param, int _id )
    {
        if ( CheckParse( _param, _id ) ) {
            return byte.Parse( _param[ _id ] );
        }
        return 0;
    }

    protected short ParseInt16( string[] _param, int _id )
    {
        if ( CheckParse( _param, _id ) ) {
            return short.Parse( _param[ _id ] );
        }
        return 0;
    }

    protected ushort ParseUInt16( string[] _param, int _id )
    {
        if ( CheckParse( _param, _id ) ) {
            return ushort.Parse( _param[ _id ] );
        }
        return 0;
    }

    protected int ParseInt32( string[] _param, int _id )
    {
        if ( CheckParse( _param, _id ) ) {
            return int.Parse( _param[ _id ] );
        }
        return 0;
    }

    protected uint ParseUInt32( string[] _param, int _id )
    {
        if ( CheckParse( _param, _id ) ) {
            return uint.Parse( _param[ _id ] );
        }
        return 0;
    }

    protected long ParseLong( string[] _param, int _id )
    {
        if ( CheckParse( _param, _id ) ) {
            return long.Parse( _param[ _id ] );
        }
        return 0;
    }

    protected ulong ParseULong( string[] _param, int _id )
    {
        if ( CheckParse( _param, _id ) ) {
            return ulong.Parse( _param[ _id ] );
        }
        return 0;
    }

    protected DateTime ParseDateTime( string[] _param, int _id ) {
        // A "0" cell is treated like an empty one and yields DateTime.Now; any other text is
        // parsed with the current culture's date rules.
        if ( CheckParse ( _param, _id ) && !_param[ _id ].Equals("0") ) {
            return DateTime.Parse( _param[_id] );
        } else {
            return DateTime.Now;
        }
    }

    protected void CheckLocalizeID( int _id1, int _id2 ) {
        if ( _id1 != _id2 ) {
            Debug.LogError( "The index has shifted. scp:" + ToString() + " id1=" + _id1 + " id2=" + _id2 );
        }
    }
}
