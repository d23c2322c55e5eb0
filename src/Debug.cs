/*
 * Wraps UnityEngine.Debug logging and line drawing so that each call is forwarded only in a debug
 * build. In other builds every method returns before doing anything. The overloads mirror the
 * Unity ones, with and without a context object.
 */
using UnityEngine;

public class Debug {
	/// <summary>
	/// Every other method in this class checks this first, so it is the single switch for all
	/// output.
	/// </summary>
	public static bool IsEnable()
	{
		return UnityEngine.Debug.isDebugBuild;
	}
	public static void LogWarning(object _mes)
	{
		if( IsEnable() == false ) {
			return;
		}
		UnityEngine.Debug.LogWarning( _mes );
	}
	public static void LogWarning( object _mes, Object _context ) {
		if( IsEnable() == false ) {
			return;
		}
		UnityEngine.Debug.LogWarning( _mes, _context );
	}
	public static void LogError( object _mes ) {
		if( IsEnable() == false ) {
			return;
		}
		UnityEngine.Debug.LogError( _mes );
	}
	public static void LogError( object _mes, Object _context ) {
		if( IsEnable() == false ) {
			return;
		}
		UnityEngine.Debug.LogError( _mes, _context );
	}
	public static void Log( object _mes ) {
		if( IsEnable() == false ) {
			return;
		}
		UnityEngine.Debug.Log( _mes );
	}
	public static void Log( object _mes, Object _context ) {
		if( IsEnable() == false ) {
			return;
		}
		UnityEngine.Debug.Log( _mes, _context );
	}
	public static void DrawLine( Vector3 _start, Vector3 _end, Color _col ) {
		if( IsEnable() == false ) {
			return;
		}
		UnityEngine.Debug.DrawLine( _start, _end, _col );
	}
	public static void DrawLine( Vector3 _start, Vector3 _end ) {
		if( IsEnable() == false ) {
			return;
		}
		UnityEngine.Debug.DrawLine( _start, _end );
	}

}
